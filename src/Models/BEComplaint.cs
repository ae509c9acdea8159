/*
 * Records one complaint tied to a regNo, pairing its date, details and status with a response date
 * and response text.
 */
namespace TALVANIA.Models
{
    public class BEComplaint
    {
        public string regNo { get; set; }
        public string complaint_date { get; set; }       
        public string complaint_details { get; set; }      
        public string complaint_status { get; set; }
        public string response_date { get; set; }
        public string response { get; set; }
    }
}
