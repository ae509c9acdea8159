namespace TALVANIA.Views
{
    /// <summary>
    /// One entry of the side menu; Master matches Title to pick the page.
    /// </summary>
    public class MasterMasterMenuItem
    {
        public string Title { get; set; }
    }
}
