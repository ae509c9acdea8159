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
                List<BEResult> savedAssignments = await Task.Run(() => GetResult());
                lvResults.ItemsSource = savedAssignments;
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }

        }

        public List<BEResult> GetResult()
        {
            string parameters = "regNo=" + GlobalStudent.regNo;

            string result = DBHelper.ExecuteWebServiceLink("result", parameters);
            List<BEResult> getResults = new List<BEResult>();
            // A reply holding an <error> element gives an empty list.
            if (!result.Contains("<error>"))
            {
                string result9000 = result;
                // XML element names cannot start with a digit, so the numbered tags <0> to <9> are
                // renamed to <subject0> to <subject9> before parsing. Only these ten groups are
                // handled.
                for (int i = 0; i < 10; i++)
                {
                    string subject = "subject" + i.ToString();
                    result9000 = result9000.Replace("<" +
                     i.ToString() + ">", "<" + subject + ">");
                    result9000 = result9000.Replace("</" +
                    i.ToString() + ">", "</" + subject + ">");
                }
                for (int i = 0; i < 10; i++)
                {
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(result9000.Trim(), "subject" + i.ToString());
                    // Stops at the first missing group, so a gap in the numbering leaves later
                    // groups unread.
                    if (nodes == null) { break; }
                    foreach (XmlNode node in nodes)
                    {

                        BEResult kMResult = new BEResult();
                        // A record without one of these children throws, which surfaces as the
                        // alert in OnAppearing.
                        kMResult.semester = node["semester"].InnerText;
                        kMResult.resultDate = node["resultDate"].InnerText;
                        kMResult.fileName = node["fileName"].InnerText;
                        getResults.Add(kMResult);

                    }
                }

            }
            return getResults;
        }
        private string ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
        /// <summary>
        /// Keeps Device.OpenUri from raising an obsolete warning here.
        /// </summary>
        [Obsolete]
        void OnlinkTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Relies on the template's tap recognizer being the label's first one. Its
                // parameter is fileName, which must be an absolute URI.
                var cmnd = ((Label)sender).GestureRecognizers[0];
                var param = ((TapGestureRecognizer)cmnd).CommandParameter;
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
