/*
 * Keeps shared state in static fields: the current student's profile, a selected subject ID,
 * MySubject details and a discussion board title and description. Fields start as empty strings or
 * 0 and are read and overwritten directly by any code, so values persist until reassigned.
 */
namespace TALVANIA.Models
{
    public static class GlobalStudent
    {
        /// <summary>
        /// Mirrors BEStudent's fields except status.
        /// </summary>
        public static string regNo = "";
        public static string kankorStudentID = "";
        public static string studentName = "";
        public static string fatherName = "";
        public static string grandFatherName = "";
        public static string contact  = "";
        public static string email = "";
        public static string tazkera = "";
        public static string dateOfBirth = "";
        public static string picture = "";
        public static string gender = "";
        public static string programID = "";
        public static string programName = "";
        public static string batchID = "";
        public static string shift = "";
        public static string section = "";
        public static string semester = "";

        public static int subjectID_selectedsubject = 0;



        /// <summary>
        /// Not synced with subjectID_selectedsubject; each is assigned on its own.
        /// </summary>
        public static int MySubject_subjectID = 0;
        public static string MySubject_subjectName = "";
        public static string MySubject_empID = "";
        public static string MySubject_empName = "";
        public static string MySubject_classID = "";


        public static string DiscussionBoard_Tilte = "";
        public static string DiscussionBoard_Description = "";


    }
}
