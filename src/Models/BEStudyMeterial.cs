/*
 * One study material item: ID, date, title, details and an attached file name, all strings.
 */
namespace TALVANIA.Models
{
    public class BEStudyMeterial
    {
        public string materialID { get; set; }
        public string date { get; set; }
        public string title { get; set; }
        public string details { get; set; }
        public string fileName { get; set; }
    }
}
