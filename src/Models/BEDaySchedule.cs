/*
 * One timetable entry: a day, class number, subject name and employee name.
 */
namespace TALVANIA.Models
{
    public class BEDaySchedule
    {
        public string day { get; set; }
        public string class_number { get; set; }
        public string subjectName { get; set; }
        public string empName { get; set; }
    }
}
