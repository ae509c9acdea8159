/*
 * Fetches study materials for the selected class, subject and employee from a web service and
 * lists them. On appearing, GetMeterials runs on a background thread, builds the request from
 * GlobalStudent values and parses the XML reply into BEStudyMeterial items bound to
 * lvStudyMeterials. Tapping a link label opens that file in the browser.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseSlideShare : ContentPage
    {
        public CourseSlideShare()
        {
            InitializeComponent();

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Runs the blocking web-service call off the UI thread before the list is bound.
                List<BEStudyMeterial> MyMeterials = await Task.Run(() => GetMeterials());
                lvStudyMeterials.ItemsSource = MyMeterials;
                isloading.IsRunning = false;
                isloading.IsVisible = false;


            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
                // The loading indicator is hidden on failure too, so it does not keep spinning
                // after an error.
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }

        public List<BEStudyMeterial> GetMeterials()
        {
            string parameters = "type=9&classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID + "&empID=" + GlobalStudent.MySubject_empID;
            string output = DBHelper.ExecuteWebServiceLink("materials_links",parameters);
            // Removes the fixed folder element; OnlinkTapped adds the folder back when opening a
            // file.
            output = output.Replace("<fileLocation>http://mis.university.example/study-files/</fileLocation>", "");

            List<BEStudyMeterial> list = new List<BEStudyMeterial>();

            // A reply holding an <error> element yields an empty list.
            if (!output.Contains("<error>"))
            {

                // reading xml by list document

                for (int i = 0; i < 40; i++)
                {
                    // XML element names cannot start with a digit, so tags <0> to <39> are renamed
                    // first, e.g. <3>…</3> becomes <subject3>…</subject3>.
                    output = output.Replace("<" + i + ">", "<subject" + i + ">");
                    output = output.Replace("</" + i + ">", "</subject" + i + ">");

                }
                for (int j = 0; j < 40; j++)
                {
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(output.Trim(), "subject" + j);
                    // Reading stops at the first index whose lookup returns null, so items after a
                    // gap are not read.
                    if (nodes == null)
                        break;

                    foreach (XmlNode node in nodes)
                    {
                        // A node without date, title or URL throws here, and OnAppearing shows the
                        // alert.
                        var material = new BEStudyMeterial()
                        {
                            date = node["date"].InnerText,
                            title = node["title"].InnerText,
                            fileName = node["URL"].InnerText
                        };


                        list.Add(material);
                    }

                }

            }
            return list;
        }

        [Obsolete]
        void OnlinkTapped(object sender, EventArgs e)
        {
            try
            {
                Label label = (Label)sender;
                // The sender's first gesture recognizer must be a TapGestureRecognizer carrying
                // the file name.
                string fileName = (label.GestureRecognizers[0] as TapGestureRecognizer).CommandParameter.ToString();
                Device.OpenUri(new Uri("http://mis.university.example//study-files//" + fileName));
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }

        }


    }
}
