/*
 * Fetches the study materials for the student's selected class, subject and employee from a web
 * service and shows them in a list view; tapping an entry opens its file in the browser.
 * OnAppearing runs GetMeterials on a background thread, binds the result and hides the loading
 * indicator whether loading succeeds or fails.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Xml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseGoogleDrive : ContentPage
    {


        public CourseGoogleDrive()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The web request blocks, so it runs off the UI thread; after the await, the list
                // is bound back on the page's context.
                var meterials = await Task.Run(() => GetMeterials());
                lvStudyMeterials.ItemsSource = meterials;
                isloading.IsRunning = false;
                isloading.IsVisible = false;

            }
            catch (Exception ee)
            {
                DisplayAlert("Alert", ee.Message, "OK");
                // The indicator is hidden here too, so a failed load does not leave it spinning.
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }

        }


        public List<BEStudyMeterial> GetMeterials()
        {
            string parameters = "type=7&classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID + "&empID=" + GlobalStudent.MySubject_empID;
            var strMeterials = DBHelper.ExecuteWebServiceLink("materials_links", parameters).Replace("<fileLocation>http://mis.campus.example/study-files/</fileLocation>", "");
            List<BEStudyMeterial> result = new List<BEStudyMeterial>();

            // A reply holding an <error> element gives an empty list.
            if (!strMeterials.Contains("<error>"))
            {
                // Element names that start with a digit are not valid XML, so tags 0 to 39 are
                // renamed, e.g. "<3>" becomes "<subject3>".
                for (int i = 0; i < 40; i++)
                {
                    strMeterials = strMeterials.Replace("<" + i.ToString() + ">", "<subject" + i.ToString() + ">");
                    strMeterials = strMeterials.Replace("</" + i.ToString() + ">", "</subject" + i.ToString() + ">");
                }
                for (int i = 0; i < 40; i++)
                {
                    // Groups are read upward from subject0, and the first missing group ends the
                    // loop.
                    XmlNodeList list = DBHelper.ConvertStringToNodeList(strMeterials.Trim(), "subject" + i.ToString());
                    if (list == null)
                    {
                        break;//Exit for loop
                    }
                    foreach (XmlNode node in list)
                    {
                        BEStudyMeterial studyMeterial = new BEStudyMeterial();
                        // A node without a date, title or URL child makes its indexer return null,
                        // and reading InnerText then throws.
                        studyMeterial.date = node["date"].InnerText;
                        studyMeterial.title = node["title"].InnerText;
                        studyMeterial.fileName = node["URL"].InnerText;
                        result.Add(studyMeterial);
                    }
                }
            }
            return result;
        }

        [Obsolete]
        private void OnlinkTapped(object sender, EventArgs e)
        {
            try
            {
                var tapGestureRecognize = ((Label)sender).GestureRecognizers[0] as TapGestureRecognizer;
                // The file name is taken from the label's first tap recognizer and appended to the
                // study-files base address.
                var file = tapGestureRecognize.CommandParameter.ToString();
                Device.OpenUri(new Uri("http://mis.campus.example//study-files//" + file));
            }
            catch (Exception ee)
            {
                DisplayAlert("Alert", ee.Message, "OK");
            }



        }



    }
}
