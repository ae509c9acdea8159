/*
 * Carries one student's full profile as strings: identity and contact data, picture, gender,
 * program, batch, shift, section, semester and status.
 */
namespace TALVANIA.Models
{
    public class BEStudent
    {
        public string kankorStudentID { get; set; }
        public string regNo { get; set; }
        public string studentName { get; set; }
        public string fatherName { get; set; }
        public string grandFatherName { get; set; }
        public string contact { get; set; }
        public string email { get; set; }
        public string tazkera { get; set; }
        public string dateOfBirth { get; set; }
        public string picture { get; set; }
        public string gender { get; set; }
        public string programID { get; set; }
        /// <summary>
        /// Sits beside programID, so the two must be kept consistent when either changes.
        /// </summary>
        public string programName { get; set; }
        public string batchID { get; set; }
        public string shift { get; set; }
        public string section { get; set; }
        public string semester { get; set; }
        /// <summary>
        /// A string here, while BELogin keeps its status as an int.
        /// </summary>
        public string status { get; set; }
    }
}
