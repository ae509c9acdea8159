namespace TALVANIA.Models
{
    /// <summary>
    /// Discussion board topic of a subject; every field stays the string the service sent.
    /// </summary>
    public class BEDiscussionBoard
    {
        public string gdbID { get; set; }
        public string empID { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string title { get; set; }
        public string description { get; set; }
    }
}
