/*
 * Loads a teacher's video study materials for the student's current class and subject, lists them,
 * and opens a tapped one in a player page. When the page appears, GetMeterials runs on a worker
 * thread: it queries the web service with the shared GlobalStudent selection and turns the XML
 * reply into items with a date, title and link. The list view is then bound and the loading
 * spinner hidden. Tapping a label builds a YouTube address from its command parameter and pushes
 * PlayVideos.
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
    public partial class CourseYoutube : ContentPage
    {
        public CourseYoutube()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Task.Run keeps the blocking web call off the UI thread; the list is bound after
                // the await resumes.
                List<BEStudyMeterial> list = await Task.Run(() => GetMeterials());
                lvStudyMeterials.ItemsSource = list;
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
            catch (Exception ex)
            {
                // The spinner is hidden on both paths, so a failed load does not leave it
                // spinning.
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }
        public List<BEStudyMeterial> GetMeterials()
        {
            string parameters = "type=5&classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID.ToString() + "&empID=" + GlobalStudent.MySubject_empID;
            string responseString = DBHelper.ExecuteWebServiceLink("materials_links", parameters);
            responseString = responseString.Replace("<fileLocation>http://mis.school.example/study-files/</fileLocation>", "");
            List<BEStudyMeterial> materials = new List<BEStudyMeterial>();
            // A reply holding an <error> element gives an empty list.
            if (!responseString.Contains("<error>"))
            {
                // XML element names cannot start with a digit, so numbered tags are renamed before
                // parsing, e.g. <3>…</3> becomes <subject3>…</subject3>.
                for (int i = 0; i < 40; i++)
                {
                    string subject = "subject" + i.ToString();
                    responseString = responseString.Replace("<" + i.ToString() + ">", "<" + subject + ">");
                    responseString = responseString.Replace("</" + i.ToString() + ">", "</" + subject + ">");
                }
                // Reading stops at the first index for which the helper returns null, so later
                // numbered groups are skipped.
                for (int index = 0; index < 40; index++)
                {
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(responseString.Trim(), "subject" + index.ToString());
                    if (nodes == null)
                    {
                        break;
                    }
                    foreach (XmlNode xmlNode in nodes)
                    {
                        BEStudyMeterial material = new BEStudyMeterial();
                        // A missing date, title or URL child makes this throw, which OnAppearing
                        // turns into an alert.
                        material.date = xmlNode["date"].InnerText;
                        material.title = xmlNode["title"].InnerText;
                        material.fileName = xmlNode["URL"].InnerText; // youtube link....
                        materials.Add(material);
                    }
                }
            }
            return materials;
        }
        [Obsolete]
        async private void OnlinkTapped(object sender, EventArgs e)
        {
            try
            {
                // The sender must be a Label whose first gesture recognizer is a
                // TapGestureRecognizer.
                string filename = ((TapGestureRecognizer)((Label)sender).GestureRecognizers[0]).CommandParameter.ToString();
                string address = "";
                if(filename.Contains("www.youtube.com"))
                {
                    address = filename;
                }
                else
                {
                    address = "https://www.youtube.com/watch?v=" + filename;
                }

                await Navigation.PushAsync(new PlayVideos(address));
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }
    }
}
