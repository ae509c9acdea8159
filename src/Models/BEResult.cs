/*
 * One semester result: its semester, result date and file name as strings.
 */
namespace TALVANIA.Models
{
    public class BEResult
    {      
        public string semester { get; set; }
        public string resultDate { get; set; }
        public string fileName { get; set; }
    }
}
