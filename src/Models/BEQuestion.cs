/*
 * One question raised under a regNo, with its date, details and status, the response date and
 * text, and the empID and subjectID it concerns.
 */
namespace TALVANIA.Models
{
    public class BEQuestion
    {
        public string regNo { get; set; }
        public string question_date { get; set; }
        public string question_details { get; set; }
        public string question_status { get; set; }
        public string response_date { get; set; }
        public string response { get; set; }       
        public string empID { get; set; }
        public string subjectID { get; set; }
    }
}
