/*
 * Fetches the study materials for the class, subject and employee held in GlobalStudent, lists
 * them, and opens a tapped item's file in the browser. OnAppearing runs GetMeterials on a worker
 * thread, binds its result to lvStudyMeterials and hides the spinner even on failure. OnlinkTapped
 * rebuilds the file address from the tapped label's file name.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using TALVANIA.Views;
using System.Xml;
using System.Threading.Tasks;
namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseDropbox : ContentPage
    {
        public CourseDropbox()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {             
                // The web call blocks, so it runs off the UI thread; the await resumes on the UI
                // thread before ItemsSource is set.
                List<BEStudyMeterial> oStudyMeterials = await Task.Run(() => GetMeterials());
                lvStudyMeterials.ItemsSource = oStudyMeterials;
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
            string parameters = "type=6&classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID + "&empID=" + GlobalStudent.MySubject_empID;
            string reply = DBHelper.ExecuteWebServiceLink("materials_links", parameters);
            // Removes the file-location element before parsing; OnlinkTapped adds the base address
            // back.
            reply = reply.Replace("<fileLocation>http://mis.campus.example/study-files/</fileLocation>", "");
            List<BEStudyMeterial> oStudyMeterials = new List<BEStudyMeterial>();
            // A reply holding an <error> element yields an empty list.
            if (!reply.Contains("<error>"))
            {
                for (int i = 0; i < 40; i++)
                {
                    // XML element names cannot begin with a digit, so each numbered tag is
                    // renamed, for example <3> becomes <subject3>; only indices below 40 are
                    // handled.
                    reply = reply.Replace("<" + i + ">", "<subject" + i + ">");
                    reply = reply.Replace("</" + i + ">", "</subject" + i + ">");
                }
                for (int i = 0; i < 40; i++)
                {
                    XmlNodeList xmlNodeSubjects = DBHelper.ConvertStringToNodeList(reply.Trim(), "subject" + i);
                    // Reading stops at the first index whose lookup returns null, so items after a
                    // gap in the numbering are skipped.
                    if (xmlNodeSubjects == null)
                        break;
                    foreach (XmlNode xmlNodeSubject in xmlNodeSubjects)
                    {
                        BEStudyMeterial oStudyMeterial = new BEStudyMeterial();
                        // A missing date, title or URL child gives null here, and the exception
                        // surfaces in OnAppearing's catch.
                        oStudyMeterial.date = xmlNodeSubject["date"].InnerText;
                        oStudyMeterial.title = xmlNodeSubject["title"].InnerText;
                        oStudyMeterial.fileName = xmlNodeSubject["URL"].InnerText;
                        oStudyMeterials.Add(oStudyMeterial);
                    }
                }
            }
            return oStudyMeterials;
        }
        [System.Obsolete]
        void OnlinkTapped(object sender, EventArgs e)
        {
            try
            {
                var label = (Label)sender;
                // Expects the label's first gesture recognizer to be a TapGestureRecognizer
                // carrying the file name.
                var command = ((TapGestureRecognizer)label.GestureRecognizers[0]).CommandParameter;
                string fileName = command.ToString();
                string url = "http://mis.campus.example//study-files//" + fileName;
                Device.OpenUri(new Uri(url));              
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }

        }
    }
}
