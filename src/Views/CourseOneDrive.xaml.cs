/*
 * Shows the study-material links for the student's current subject and opens a tapped link in the
 * browser. When the page appears, GetMeterials runs on a background thread and queries the web
 * service with the class, subject and employee IDs held in GlobalStudent. The parsed list is bound
 * to the list view, and then the loading spinner is hidden.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TALVANIA.Models;
using TALVANIA.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseOneDrive : ContentPage
    {
        public CourseOneDrive()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Task.Run keeps the blocking web call off the UI thread, and the await resumes on
                // the captured UI context before ItemsSource is set.
                List<BEStudyMeterial> links = await Task.Run(() => GetMeterials());
                lvStudyMeterials.ItemsSource = links;
                isloading.IsRunning = false;
                isloading.IsVisible = false;


            }
            catch (Exception ex)
            {
                // The spinner is hidden here too, so a failed load does not leave it running.
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }
        public List<BEStudyMeterial> GetMeterials()
        {

            string parameters = "type=8&classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID.ToString() + "&empID=" + GlobalStudent.MySubject_empID;

            string Result = DBHelper.ExecuteWebServiceLink("materials_links", parameters);

            // Drops the fixed base-location element; OnlinkTapped prepends that same base to each
            // file name.
            Result = Result.Replace("<fileLocation>http://mis.university.example/study-files/</fileLocation>", "");
            List<BEStudyMeterial> BeStudyMeterialList = new List<BEStudyMeterial>();

            // If the reply holds an <error> element, the result is an empty list.
            if (!Result.Contains("<error>"))
            {

                // Numeric tags such as <3> are not valid XML names, so they become <subject3>.
                // Only indexes 0 to 39 are renamed.
                for (int i = 0; i < 40; i++)
                {
                    Result = Result.Replace("<" + i.ToString() + ">", "<subject" + i.ToString() + ">");
                    Result = Result.Replace("</" + i.ToString() + ">", "</subject" + i.ToString() + ">");
                }
                for (int i = 0; i < 40; i++)
                {


                    // Looping stops at the first index that yields null, so items are read only
                    // while the indexes run on without a gap from 0.
                    XmlNodeList nodeList = DBHelper.ConvertStringToNodeList(Result.Trim(), "subject" + i.ToString());
                    if (nodeList == null)
                    {
                        break;
                    }
                    foreach (XmlNode node in nodeList)
                    {
                        BEStudyMeterial beStudyMeterial = new BEStudyMeterial();
                        // Each node needs date, title and URL children. If one is missing,
                        // InnerText throws, and OnAppearing shows that error as an alert.
                        beStudyMeterial.date = node["date"].InnerText;
                        beStudyMeterial.title = node["title"].InnerText;
                        beStudyMeterial.fileName = node["URL"].InnerText;
                        BeStudyMeterialList.Add(beStudyMeterial);
                    }
                }
            }




            return BeStudyMeterialList;
        }

        [Obsolete]
        void OnlinkTapped(object sender, EventArgs e)
        {
            try
            {

                // The sender must be a Label whose first gesture recognizer is a
                // TapGestureRecognizer carrying the file name; otherwise the cast throws.
                string fileName = ((TapGestureRecognizer)((Label)sender).GestureRecognizers[0]).CommandParameter.ToString();
                Device.OpenUri(new Uri("http://mis.university.example//study-files//" + fileName));
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

    }
}
