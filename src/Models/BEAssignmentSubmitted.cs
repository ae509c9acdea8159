/*
 * Carries one submitted assignment answer with its status, feedback and marks, all as strings,
 * with no behavior of its own.
 */
namespace TALVANIA.Models
{
    public class BEAssignmentSubmitted
    {
        public string answerID { get; set; }   
        public string assignmentID { get; set; }
        public string description { get; set; }
        public string subjectName { get; set; }
        public string answer_date { get; set; }      
        public string answer { get; set; }
        public string fileName { get; set; }       
        public string answer_status { get; set; }
        public string feedback { get; set; }
        /// <summary>
        /// A string, so it must be parsed before any arithmetic.
        /// </summary>
        public string marks { get; set; }
        public string submitStatus { get; set; }
    }
}
