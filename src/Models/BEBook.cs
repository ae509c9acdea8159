/*
 * Describes one book: its ID, title, author, ISBN, field name and file name, each held as a
 * string.
 */
namespace TALVANIA.Models
{
    public class BEBook
    {
        public string bookID { get; set; }
        public string title { get; set; }
        public string authorName { get; set; }
        public string isbn { get; set; }
        public string fieldName { get; set; }
        public string fileName { get; set; }
    }
}
