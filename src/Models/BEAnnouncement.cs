/*
 * Holds one announcement's ID, title, description and date, with the date kept as text.
 */
namespace TALVANIA.Models
{
    public class BEAnnouncement
    {
        public int AnnouncementID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Date { get; set; }
    }
}
