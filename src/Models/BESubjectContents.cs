/*
 * Describes one subject by ID, code, name, credit hours and contents text, every value a string.
 */
namespace TALVANIA.Models
{
    public class BESubjectContents
    {
        public string subjectID { get; set; }
        public string subjectCode { get; set; }
        public string subjectName { get; set; }
        public string creditHours { get; set; }
        public string subjectContents { get; set; }
    }
}
