namespace TALVANIA.Models
{
    /// <summary>
    /// Attendance totals of one subject; the counts and percentage stay strings.
    /// </summary>
    public class BESubjectAttendance
    {
        public string subjectName { get; set; }
        public string totalClass { get; set; }
        public string present { get; set; }
        public string absent { get; set; }
        public string leave { get; set; }
        public string percentage { get; set; }
    }
}
