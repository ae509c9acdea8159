/*
 * Holds login data: a numeric login ID and status, plus user name, password and regNo strings.
 */
namespace TALVANIA.Models
{
    public class BELogin
    {
        public int studentLoginID { get; set; }
        public string studentUserName { get; set; }
        public string Password { get; set; }
        public string regNo { get; set; }
        public int status { get; set; }
    }
}
