/*
 * Describes one assignment: its identifiers, file name, description, and deadline and date as
 * plain strings, plus flags for a passed deadline and for submission, and a linked submission
 * record.
 */
namespace TALVANIA.Models
{
    public class BEAssignment
    {
        public string assignmentID { get; set; }
        public string assignmentNo { get; set; }
        public string fileName { get; set; }
        public string description { get; set; }
        public string deadline { get; set; }
        public string date { get; set; }
        public bool datepassed { get; set; }
        public bool submitted { get; set; }

        public BEAssignmentSubmitted BEAssignment_Submitted { get; set; }
    }
}
