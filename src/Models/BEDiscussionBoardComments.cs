namespace TALVANIA.Models
{
    /// <summary>
    /// One comment on a discussion board topic, with who wrote it and when.
    /// </summary>
    public class BEDiscussionBoardComments
    {
        public string description { get; set; }
        public string date { get; set; }
        public string userType { get; set; }
        public string userID { get; set; }
        public string userName { get; set; }
    }
}
