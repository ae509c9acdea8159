/*
 * Loads the current student's notice-board announcements from a web service when the page appears,
 * shows them in a list, and opens a details page for the tapped item. The fetch runs on a
 * background task. The JSON reply is turned into XML, and the first forty <output> elements are
 * renamed subject0 to subject39 so each can be looked up separately. Each one's title, description
 * and date then become a BEAnnouncement. The loading spinner is hidden whether the fetch succeeds
 * or fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TALVANIA.Models;
using TALVANIA.Services;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Announcements : ContentPage
    {
        public Announcements()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The blocking web call runs through Task.Run, and the list view is filled only
                // after the await returns.
                List<BEAnnouncement> AnnouncementList = await Task.Run(() => GetAnnouncementsByAPI());

                lvAnnouncement.ItemsSource = AnnouncementList;
                this.BindingContext = AnnouncementList;
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
            catch (Exception ex)
            {
                // The alert is not awaited, so the spinner is hidden while the message is still
                // showing.
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }

        }

        async void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var announcement = (BEAnnouncement)e.SelectedItem;
                // The selection event can carry a null item, for example when the selection is
                // cleared, so nothing is opened then.
                if (announcement != null)
                {
                    await Navigation.PushAsync(new AnnouncementDetails(announcement));
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public List<BEAnnouncement> GetAnnouncementsByAPI()
        {
            // The reply depends on GlobalStudent.regNo being set before this page appears.
            string parameters = "regNo=" + GlobalStudent.regNo;

            var reply = DBHelper.ExecuteWebServiceLinkWithJson("notice_board", parameters);

            // Wraps the JSON under a "root" element, so each JSON property named output becomes an
            // <output> element.
            var NoticeXml = JsonConvert.DeserializeXmlNode(reply, "root");

            var StringAsXml = NoticeXml.InnerXml;

            // The renaming goes in document order. The first <output> pair becomes <subject0>, the
            // second becomes <subject1>, and so on. Any element past the fortieth keeps its
            // <output> name and is never read.
            for (int i = 0; i < 40; i++)
            {
                var subject = "subject" + i.ToString();
                StringAsXml = ReplaceFirst(StringAsXml, "<output>", "<" + subject + ">");
                StringAsXml = ReplaceFirst(StringAsXml, "</output>", "</" + subject + ">");
            }

            StringAsXml = "<?xml version=\"1.0\"?>" + StringAsXml;
            var announcementList = new List<BEAnnouncement>();
            StringAsXml = StringAsXml.Replace("?xml version=\"1.0\"?", "?xml version=\"1.0\" encoding=\"UTF - 8\"?");
            StringAsXml = StringAsXml.Replace("&amp;nbsp;", "");

            // If the reply holds an <error> element, the list comes back empty.
            if (!StringAsXml.Contains("<error>"))
            {
                for (int i = 0; i < 40; i++)
                {
                    var subject = "subject" + i.ToString();

                    // The loop stops at the first subject name for which this returns null.
                    var SubjectNodes = DBHelper.ConvertStringToNodeList(StringAsXml, subject);
                    if (SubjectNodes == null)
                        break;

                    foreach (XmlNode item in SubjectNodes)
                    {
                        BEAnnouncement announcement = new BEAnnouncement();

                        // A missing title, description or date child makes the indexer return
                        // null. The read then throws, and OnAppearing shows the exception message
                        // as an alert.
                        announcement.Title = item["title"].InnerText;
                       
                        announcement.Description = item["description"].InnerText;

                        announcement.Date = item["date"].InnerText;

                        announcementList.Add(announcement);
                    }
                }

            }
            return announcementList;
        }

        private string ReplaceFirst(string text, string search, string replace)
        {
            // Only the first match is replaced. For example, ("a<o>b<o>", "<o>", "X") finds
            // position 1 and returns "aXb<o>". If there is no match, the text comes back
            // unchanged.
            var pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
    }
}
