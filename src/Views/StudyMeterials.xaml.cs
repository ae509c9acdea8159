/*
 * Loads study materials for the student's current class, subject and employee identifiers, which
 * are read from GlobalStudent, and shows them in a list. When the page appears, GetMeterials runs
 * off the UI thread, queries the web service and turns its XML reply into BEStudyMeterial items.
 * Tapping a label opens the matching file by building a link from the tapped label's command
 * parameter.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudyMeterials : ContentPage
    {
        public StudyMeterials()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // The blocking web call runs on a worker thread, and the await resumes on the UI
                // thread, where ItemsSource can be set.
                List<BEStudyMeterial> list = await Task.Run(() => GetMeterials());
                lvStudyMeterials.ItemsSource = list;

                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
            catch (Exception ex)
            {
                // The loading indicator is hidden on the error path as well as on success.
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }

        public List<BEStudyMeterial> GetMeterials()
        {
            string parameters = "classID=" + GlobalStudent.MySubject_classID + "&subjectID=" +
                          GlobalStudent.MySubject_subjectID.ToString() + "&empID=" + GlobalStudent.MySubject_empID;


            string reply = DBHelper.ExecuteWebServiceLink("materials_study", parameters);

            reply = reply.Replace("<fileLocation>http://mis.university.example/study-files/</fileLocation>", "");

            List<BEStudyMeterial> materials = new List<BEStudyMeterial>();
            // A reply holding an <error> element gives an empty list.
            if (!reply.Contains("<error>"))
            {
                // XML element names cannot begin with a digit, so the reply's numbered tags 0 to
                // 39 are renamed before parsing; for example, "<3>" and "</3>" become "<subject3>"
                // and "</subject3>".
                for (int i = 0; i < 40; i++)
                {
                    string tagName = "subject" + i.ToString();

                    reply = reply.Replace("<" + i.ToString() + ">", "<" + tagName + ">");
                    reply = reply.Replace("</" + i.ToString() + ">", "</" + tagName + ">");
                }



                // Renamed elements are read one index at a time, and reading stops at the first
                // index for which the helper returns null.
                for (int i = 0; i < 40; i++)
                {
                    XmlNodeList list = DBHelper.ConvertStringToNodeList(reply.Trim(), "subject" + i.ToString());
                    if (list == null)
                        break;

                    foreach (XmlNode node in list)
                    {
                        BEStudyMeterial material = new BEStudyMeterial();
                        // Each node needs date, title and fileName children, because a missing
                        // child makes the indexer return null and the InnerText access throw.
                        material.date = node["date"].InnerText;
                        material.title = node["title"].InnerText;
                        material.fileName = node["fileName"].InnerText;
                        materials.Add(material);
                    }
                }

            }

            return materials;
        }


        [Obsolete]
        void OnlinkTapped(object sender, EventArgs e)
        {

            try
            {


                Label label = (Label)sender;
                // The label's first gesture recognizer must be a TapGestureRecognizer whose
                // CommandParameter holds the file name, or the cast throws.
                string fileName = ((TapGestureRecognizer)label.GestureRecognizers[0]).CommandParameter.ToString();


                string link = "http://mis.university.example//study-files//" + fileName;
                Device.OpenUri(new Uri(link));


            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
           
    }

}
