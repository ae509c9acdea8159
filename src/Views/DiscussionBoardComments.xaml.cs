/*
 * Shows the comments of one discussion board topic. The constructor keeps the topic, and when the
 * page appears the comments are fetched, bound to the list view and the loading indicator is
 * hidden. The fetch sends the student's registration number and the topic id, renames each
 * repeated output element to a numbered subject element, and reads five fields per comment. The
 * add button opens the add-comment page for the same topic id.
 */
using TALVANIA.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TALVANIA.Services;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscussionBoardComments : ContentPage
    {
        /// <summary>
        /// The topic supplies the gdbID used both in the fetch query and when opening the
        /// add-comment page.
        /// </summary>
        BEDiscussionBoard g_DiscussionBoard;
        public DiscussionBoardComments(BEDiscussionBoard topic)
        {
            InitializeComponent();
            g_DiscussionBoard = topic;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The web call runs off the UI thread and is repeated every time the page appears,
                // including on the return from the add-comment page.
                List<BEDiscussionBoardComments> list = await Task.Run(() => GetBEDiscussionBoardComments());
                lvDiscussionBoardComments.ItemsSource = list;
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
            catch (Exception er)
            {

                DisplayAlert("Alert", er.Message, "OK");
                // The indicator is hidden on failure too, so a failed load does not leave the
                // spinner running.
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }

        async void OnAddCommentClicked(object sender, EventArgs e)
        {
            try
            {
                
                await Navigation.PushAsync(new DiscussionBoardCommentsAdd(g_DiscussionBoard.gdbID));
            
            }
            catch (Exception er)
            {
                await DisplayAlert("Alert", er.Message, "OK");
            }
        }

        private List<BEDiscussionBoardComments> GetBEDiscussionBoardComments()
        {
            string parameters = "regNo=" + GlobalStudent.regNo + "&gdbID=" + g_DiscussionBoard.gdbID.ToString();

            // The JSON reply is turned into XML under a "root" element. A reply holding an
            // <error> element yields an empty list.
            string strData = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("gdb_live", parameters), "root").InnerXml;

            List<BEDiscussionBoardComments> comments = new List<BEDiscussionBoardComments>();
            if (!strData.Contains("<error>"))
            {
                // Each pass renames only the first remaining output pair, so repeated entries get
                // distinct names: three outputs become subject0, subject1 and subject2. Later
                // passes change nothing, and entries past the fortieth keep their output name and
                // are never read.
                for (int i = 0; i < 40; i++)
                {
                    string tagName = "subject" + i.ToString();
                    strData = ReplaceFirst(strData, "<output>", "<" + tagName + ">");
                    strData = ReplaceFirst(strData, "</output>", "</" + tagName + ">");
                }
                strData = "<?xml version=\"1.0\"?>" + strData;
                strData = strData.Replace("?xml version=\"1.0\"?", "?xml version=\"1.0\" encoding=\"UTF - 8\"?");
                strData = strData.Replace("&amp;nbsp;", "");
                for (int i = 0; i < 40; i++)
                {
                    var nodes = DBHelper.ConvertStringToNodeList(strData, "subject" + i.ToString());
                    // Reading stops at the first subject index whose lookup returns null.
                    if (nodes == null)
                        break;
                    foreach (System.Xml.XmlNode node in nodes)
                    {
                        BEDiscussionBoardComments comment = new BEDiscussionBoardComments();
                        // Each entry must have all five child elements. A missing one makes the
                        // indexer give null, and the resulting exception reaches the alert in
                        // OnAppearing.
                        comment.description = node["description"].InnerText;
                        comment.date = node["date"].InnerText;
                        comment.userType = node["userType"].InnerText;
                        comment.userID = node["userID"].InnerText;
                        comment.userName = node["userName"].InnerText;
                        comments.Add(comment);
                    }
                }
            }
            return comments;
        }
        /// <summary>
        /// Used only on the first match: "a&lt;output&gt;b&lt;output&gt;" with "&lt;s0&gt;" becomes
        /// "a&lt;s0&gt;b&lt;output&gt;". The text comes back unchanged when the search string is
        /// absent.
        /// </summary>
        string ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
    }
}
