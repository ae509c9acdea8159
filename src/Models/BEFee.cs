/*
 * One fee record for a regNo, holding a master ID, date, description, sequence, month and year as
 * strings.
 */
namespace TALVANIA.Models
{
    public class BEFee
    {
        public string feeMasterID { get; set; }
        public string regNo { get; set; }
        public string feeDate { get; set; }
        public string description { get; set; }
        public string sequence { get; set; }
        public string month { get; set; }
        public string year { get; set; }
    }
}
