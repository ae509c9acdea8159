/*
 * A library field's ID and name plus its total_books count, held as a string.
 */
namespace TALVANIA.Models
{
    public class BELibrary
    {
        public string fieldID { get; set; }
        public string fieldName { get; set; }
        public string total_books { get; set; }
    }
}
