/*
 * Links a subject, whose ID alone is an int, to an employee and a class ID.
 */
namespace TALVANIA.Models
{
    public class BECourse
    {
        public int subjectID { get; set; }
        public string subjectName { get; set; }
        public string empID { get; set; }
        public string empName { get; set; }
        public string classID { get; set; }
    }
}
