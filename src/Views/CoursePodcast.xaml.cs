/*
 * Loads the podcast study materials for the student's current class, subject and employee, taken
 * from the shared GlobalStudent values, and shows them in a list. OnAppearing runs GetMeterials on
 * a background task, binds the result and hides the loading spinner whether or not the load fails.
 * Tapping a link label opens the chosen file in the browser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TALVANIA.Services;
using TALVANIA.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoursePodcast : ContentPage
    {
        public CoursePodcast()
        {
            InitializeComponent();

        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {

                // The web service call runs inside Task.Run, so the UI thread is not blocked.
                // After the await, the code returns to the page's context, where setting
                // ItemsSource is allowed.
                List<BEStudyMeterial> list = await Task.Run(() => GetMeterials());
                lvStudyMeterials.ItemsSource = list;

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




        public List<BEStudyMeterial> GetMeterials()
        {
            var parameters = "classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID + "&empID=" + GlobalStudent.MySubject_empID;
            var xml = DBHelper.ExecuteWebServiceLink("materials_podcast", parameters);
            xml = xml.Replace(@"<fileLocation>http://lms-portal.example/study-files/</fileLocation>", @"");

            List<BEStudyMeterial> list = new List<BEStudyMeterial>();

            // A reply holding an <error> element gives an empty list.
            if (!xml.Contains("<error>"))
            {
                // XML element names cannot start with a digit, so the tags <0> to <39> are renamed
                // to <subject0> to <subject39> before parsing. For example, <3>…</3> becomes
                // <subject3>…</subject3>.
                for (int xIndex = 0; xIndex < 40; xIndex++)
                {
                    xml = xml.Replace("<" + xIndex.ToString() + ">", "<subject" + xIndex.ToString() + ">");
                    xml = xml.Replace("</" + xIndex.ToString() + ">", "</subject" + xIndex.ToString() + ">");

                }

                // Reads the groups in index order and stops at the first index for which no node
                // list comes back. Any later groups are not read.
                for (int xIndex = 0; xIndex < 40; xIndex++)
                {
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(xml.Trim(), "subject" + xIndex.ToString());

                    if (nodes == null)
                        break;

                    foreach (XmlNode item in nodes)
                    {
                        BEStudyMeterial bEStudyMeterial = new BEStudyMeterial();
                        // If an item has no date, title or fileName child, this line throws.
                        // OnAppearing catches that and shows it as an alert.
                        bEStudyMeterial.date = item["date"].InnerText;
                        bEStudyMeterial.title = item["title"].InnerText;
                        bEStudyMeterial.fileName = item["fileName"].InnerText;
                        list.Add(bEStudyMeterial);
                    }
                }
            }

            return list;
        }

        [Obsolete]
        private void OnlinkTapped(object sender, EventArgs e)
        {


            try
            {
                var label = sender as Label;
                // Only the label's first gesture recognizer is used. Its CommandParameter holds
                // the file name that is added to the base URL.
                var recognizer = label.GestureRecognizers[0];
                var fileName = (recognizer as TapGestureRecognizer).CommandParameter.ToString();
                Device.OpenUri(new Uri("http://lms-portal.example//study-files//" + fileName));
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
    }
}
