/*
 * Loads the discussion topics for the current student's subject when the page appears, shows them
 * in the list and opens a comments page for the topic the user picks. GetDiscussionBoard builds a
 * query from GlobalStudent fields, calls the "gdb_topic" web service and converts its JSON reply
 * to XML under a "root" element. It renames up to 40 <output> elements to subject0 through
 * subject39, then reads each renamed element into a BEDiscussionBoard. The loading indicator is
 * hidden whether loading succeeds or throws.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TALVANIA.Models;
using TALVANIA.Services;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscussionBoard : ContentPage
    {
        public DiscussionBoard()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Task.Run keeps the blocking web call off the UI thread, and the await resumes
                // here so the page's controls can be set.
                List<BEDiscussionBoard> topics = await Task.Run(() => GetDiscussionBoard());
                this.BindingContext = topics;
                lvDiscussionBoard.ItemsSource = topics;
                isloading.IsRunning = false;
                isloading.IsVisible = false;


            }
            catch (Exception ex)
            {
                // The alert is not awaited, so the indicator is hidden straight away.
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }


        private async void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selecteditem = (BEDiscussionBoard)e.SelectedItem;
            var des = Convert.ToInt32(selecteditem?.gdbID);
            if (selecteditem != null)
            {
                // Title and description go into GlobalStudent before navigation, and the selected
                // item is also passed to the new page.
                GlobalStudent.DiscussionBoard_Description = selecteditem.description;
                GlobalStudent.DiscussionBoard_Tilte = selecteditem.title;
                await Navigation.PushAsync(new DiscussionBoardComments(selecteditem));
            }
        }
        public List<BEDiscussionBoard> GetDiscussionBoard()
        {
            string _requestParameter = "regNo=" + GlobalStudent.regNo + "&classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID + "&empID=" + GlobalStudent.MySubject_empID;
            string _result = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("gdb_topic", _requestParameter), "root").InnerXml;
            List<BEDiscussionBoard> topics = new List<BEDiscussionBoard>();
            // A reply holding an <error> element yields an empty list.
            if (!_result.Contains("<error>"))
            {
                // Each pass renames only the first remaining <output> pair, so three outputs
                // become subject0, subject1 and subject2, and any output past the 40th keeps its
                // name and is never read.
                for (int x = 0; x < 40; x++)
                {
                    string _tagname = "subject" + x.ToString();
                    _result = ReplaceFirst(_result, "<output>", "<" + _tagname + ">");
                    _result = ReplaceFirst(_result, "</output>", "</" + _tagname + ">");
                }

                _result = "<?xml version=\"1.0\"?>" + _result;
                _result = _result.Replace("?xml version=\"1.0\"?", "?xml version=\"1.0\" encoding=\"UTF - 8\"?");
                // An escaped "&nbsp;" is dropped; other ampersands stay in the text.
                _result = _result.Replace("&amp;nbsp;", "");

                for (int x = 0; x < 40; x++)
                {
                    var _nodeList = DBHelper.ConvertStringToNodeList(_result, "subject" + x.ToString());
                    // Reading stops at the first index where the helper returns null, so later
                    // indices are not checked.
                    if (_nodeList == null) break;
                    foreach (XmlNode _xnode in _nodeList)
                    {
                        BEDiscussionBoard topic = new BEDiscussionBoard();
                        // A missing child element makes the indexer return null, and the resulting
                        // exception reaches the alert in OnAppearing.
                        topic.gdbID = _xnode["gdbID"].InnerText;
                        topic.empID = _xnode["empID"].InnerText;
                        topic.startDate = _xnode["startDate"].InnerText;
                        topic.endDate = _xnode["endDate"].InnerText;
                        topic.title = _xnode["title"].InnerText;
                        topic.description = _xnode["description"].InnerText;
                        topics.Add(topic);
                    }
                }

            }
            return topics;
        }

        /// <summary>
        /// Only the first match is replaced, and text without a match comes back unchanged; for
        /// example, replacing "&lt;output&gt;" in "&lt;output&gt;a&lt;/output&gt;&lt;output&gt;"
        /// with "&lt;subject0&gt;" gives "&lt;subject0&gt;a&lt;/output&gt;&lt;output&gt;".
        /// </summary>
        private string ReplaceFirst(string text, string search, string replace)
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
