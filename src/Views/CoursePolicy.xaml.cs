/*
 * Loads the course-policy study materials for the current class, subject and employee from a web
 * service, lists them, and opens a material's file when its label is tapped. OnAppearing runs
 * GetMeterials off the UI thread, binds the result and hides the loading indicator on success or
 * failure. GetMeterials renames numbered reply elements so they can be looked up, then maps each
 * one into a BEStudyMeterial.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TALVANIA.Models;
using TALVANIA.Services;
using System.Xml;
using System.Threading.Tasks;


namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoursePolicy : ContentPage
    {
        public CoursePolicy()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {

            base.OnAppearing();
            try
            {
                // The blocking web call runs on a worker thread; any exception it throws is
                // rethrown by the await and handled below.
                List<BEStudyMeterial> lstMeterials = await Task.Run(() => GetMeterials());
                lvStudyMeterials.ItemsSource = lstMeterials;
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
            string parameters = "classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID + "&empID=" + GlobalStudent.MySubject_empID;

            string xmlStr = DBHelper.ExecuteWebServiceLink("materials_course_policy", parameters);
            xmlStr = xmlStr.Replace("<fileLocation>http://mis.campus.example/study-files/</fileLocation>", "");
            List<BEStudyMeterial> lstMeterials = new List<BEStudyMeterial>();
            // A reply holding an <error> element yields an empty list rather than an exception.
            if (!xmlStr.Contains("<error>"))
            {
                // Bare numbers are not valid XML element names, so each numbered tag from 0 to 39
                // is renamed; for example <3> becomes <subject3>.
                for (int i = 0; i < 40; i++)
                {
                    xmlStr = xmlStr.Replace("<" + i.ToString() + ">", "<subject" + i.ToString() + ">");
                    xmlStr = xmlStr.Replace("</" + i.ToString() + ">", "</subject" + i.ToString() + ">");
                }
                // Lookup stops at the first index whose result is null, so any later numbered
                // items are skipped.
                for (int j = 0; j < 40; j++)
                {
                    string tagName = "subject" + j.ToString();
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(xmlStr.Trim(), tagName);
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            BEStudyMeterial material = new BEStudyMeterial();
                            // A missing date, title or fileName child makes the indexer return
                            // null and this line throw, which OnAppearing shows as an alert.
                            material.date = node["date"].InnerText;
                            material.title = node["title"].InnerText;
                            material.fileName = node["fileName"].InnerText;
                            lstMeterials.Add(material);
                        }
                    }
                    else
                        break;
                }
            }
            return lstMeterials;
        }

        [Obsolete]
        void OnlinkTapped(object sender, EventArgs e)
        {
            try
            {
                var label = sender as Label;
                // The cast assumes the label's first gesture recognizer is a TapGestureRecognizer
                // whose CommandParameter holds the file name.
                var tapGestureRecognizer = label.GestureRecognizers[0] as TapGestureRecognizer;
                var FileName = tapGestureRecognizer.CommandParameter;
                Device.OpenUri(new Uri("http://mis.campus.example//study-files//" + FileName.ToString()));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
