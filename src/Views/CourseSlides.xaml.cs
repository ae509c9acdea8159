/*
 * Loads the study materials for the student's current class, subject and employee and shows them
 * in a list when the page appears. OnAppearing runs GetMeterials on a background task, binds the
 * result to the list view and hides the loading indicator whether the load succeeds or fails.
 * GetMeterials builds a query from GlobalStudent values, calls DBHelper's web-service helper and
 * reads date, title and fileName from each returned node. Tapping a link label opens the named
 * file in the browser.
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
    public partial class CourseSlides : ContentPage
    {
        public CourseSlides()
        {
            InitializeComponent();
        }
        /// <summary>
        /// An async void override, so any exception must be caught here; nothing can await it.
        /// </summary>
        protected override async void OnAppearing()
        {

            base.OnAppearing();
            try
            {

                // Task.Run keeps the web call and XML parsing off the UI thread, and the code
                // after the await resumes on the UI context, where the controls can be updated.
                var meterials = await Task.Run(() => GetMeterials());

                lvStudyMeterials.ItemsSource = meterials;
                this.isloading.IsRunning = false;
                this.isloading.IsVisible = false;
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
            string parameters = "classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID + "&empID=" + GlobalStudent.MySubject_empID;

            // The fileLocation element is removed before parsing, leaving only the numbered
            // entries.
            string reply = DBHelper.ExecuteWebServiceLink("materials_slides", parameters).Replace("<fileLocation>http://portal.example/study-files/</fileLocation>", "");
            var meterials = new List<BEStudyMeterial>();
            // A reply holding an <error> element yields an empty list.
            if (!reply.Contains("<error>"))
            {
                // XML element names cannot start with a digit, so tags 0 to 39 are renamed; for
                // example "<3>" becomes "<subject3>". Entries numbered 40 or above keep their
                // numeric tags.
                for (int i = 0; i < 40; i++)
                {
                    reply = reply.Replace("<" + i.ToString() + ">", "<subject" + i.ToString() + ">");
                    reply = reply.Replace("</" + i.ToString() + ">", "</subject" + i.ToString() + ">");
                }


                for (int i = 0; i < 40; i++)
                {
                    var meterialsAsXmlNodeList = DBHelper.ConvertStringToNodeList(reply.Trim(), "subject" + i.ToString());

                    // A null result ends the scan, so indexes after the first null are never read.
                    if (meterialsAsXmlNodeList == null)
                    {
                        break;
                    }
                    foreach (XmlNode xnode in meterialsAsXmlNodeList)
                    {
                        var material = new BEStudyMeterial();
                        // Each node needs date, title and fileName children; a missing one makes
                        // InnerText throw, and OnAppearing shows that error in an alert.
                        material.date = xnode["date"].InnerText;
                        material.title = xnode["title"].InnerText;
                        material.fileName = xnode["fileName"].InnerText;
                        meterials.Add(material);
                    }
                }
            }
            return meterials;
        }
        [Obsolete]
        void OnlinkTapped(object sender, EventArgs e)
        {
            try
            {
                var label = (Label)sender;
                // A failed cast or missing parameter throws here and is shown in the alert below.
                string fileName = ((TapGestureRecognizer)label.GestureRecognizers[0]).CommandParameter.ToString();
                Device.OpenUri(new Uri("http://portal.example//study-files//" + fileName));
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }
    }
}
