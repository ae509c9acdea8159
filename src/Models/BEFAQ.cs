namespace TALVANIA.Models
{
    /// <summary>
    /// One frequently asked question with its answer.
    /// </summary>
    public class BEFAQ
    {
        public int FAQID { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
    }
}
