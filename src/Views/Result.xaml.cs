/*
 * Shows a student's results list. When the page appears, the result service is queried off the UI
 * thread with the stored registration number. The XML reply is parsed into BEResult items, which
 * are bound to lvResults, and the loading indicator is hidden. Tapping a row's link label opens
 * that link as a URI, and errors from loading or tapping are shown in an alert.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using System;
using System.Collections.Generic;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Result : ContentPage
    {
        public Result()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Awaiting the background task brings exceptions from GetResult, such as a missing
                // child element, into the catch below.
                List<BEResult> results = await Task.Run(() => GetResult());
                lvResults.ItemsSource = results;
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
                // The indicator is also hidden on failure, so it does not keep spinning after the
                // alert.
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }

        }

        public List<BEResult> GetResult()
        {
            string parameters = "regNo=" + GlobalStudent.regNo;

            string reply = DBHelper.ExecuteWebServiceLink("result", parameters);
            List<BEResult> results = new List<BEResult>();
            // A reply holding an <error> element gives an empty list.
            if (!reply.Contains("<error>"))
            {
                // XML element names cannot start with a digit, so tags are renamed before parsing.
                // For example, <3>...</3> becomes <subject3>...</subject3>; only indices 0 to 9
                // are handled.
                for (int i = 0; i < 10; i++)
                {
                    string subject = "subject" + i.ToString();
                    reply = reply.Replace("<" +
                     i.ToString() + ">", "<" + subject + ">");
                    reply = reply.Replace("</" +
                    i.ToString() + ">", "</" + subject + ">");
                }
                for (int i = 0; i < 10; i++)
                {
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(reply.Trim(), "subject" + i.ToString());
                    // Stops at the first index with no node list, so subjects after a gap are not
                    // read.
                    if (nodes == null) { break; }
                    foreach (XmlNode node in nodes)
                    {

                        BEResult result = new BEResult();
                        // Each node needs semester, resultDate and fileName children; a missing
                        // one gives null and throws here.
                        result.semester = node["semester"].InnerText;
                        result.resultDate = node["resultDate"].InnerText;
                        result.fileName = node["fileName"].InnerText;
                        results.Add(result);

                    }
                }

            }
            return results;
        }
        private string ReplaceFirst(string text, string search, string replace)
        {
            // Only the first match is replaced; text without the search string comes back
            // unchanged.
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
        [Obsolete]
        void OnlinkTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The link is the CommandParameter of the label's first gesture recognizer; a
                // malformed string makes the Uri constructor throw, which the alert reports.
                var recognizer = ((Label)sender).GestureRecognizers[0];
                var param = ((TapGestureRecognizer)recognizer).CommandParameter;
                String link = param.ToString();

                Uri uri = new Uri(link);
                Device.OpenUri(uri);
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }



        }
    }
}
