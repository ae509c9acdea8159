/*
 * Shows a student's attendance for one subject, taken from a web service. The page binds to
 * itself, so reading getAttendance in the XAML calls getAttendancebyAPI. That method sends the
 * student's registration number and subject id, turns the JSON reply into XML, and maps each node
 * into a BESubjectAttendance record. A failure shows an alert and returns whatever records were
 * collected.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubjectAttendance : ContentPage
    {
        public SubjectAttendance()
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML read getAttendance directly.
            BindingContext = this;
            isloading.IsRunning = false;
            isloading.IsVisible = false;
        }
        /// <summary>
        /// Nothing is cached, so each read of this property starts a new web service call.
        /// </summary>
        public List<BESubjectAttendance> getAttendance
        {
            get
            {
                return getAttendancebyAPI();
            }
        }

        public List<BESubjectAttendance> getAttendancebyAPI()
        {
            // Both values come from the shared GlobalStudent state, so they must be set before
            // this page binds.
            string parameters = "regNo=" + GlobalStudent.regNo + "&subjectID=" + GlobalStudent.MySubject_subjectID;

            List<BESubjectAttendance> attendance = new List<BESubjectAttendance>();

            try
            {
                // The JSON reply becomes an XML document whose top element is named root. InnerXml
                // returns that element together with its tags.
                string all_Data = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("student_attendance", parameters), "root").InnerXml;

                // A reply holding an <error> element skips parsing and yields an empty list, with
                // no alert shown.
                if (!all_Data.Contains("<error>"))
                {
                    all_Data = "<?xml version=\"1.0\"?>" + all_Data;


                    // This and the next replacement wrap all of root's content in one Attandance
                    // element, the name later passed to ConvertStringToNodeList.
                    all_Data = all_Data.Replace("<root>", "<root><Attandance>");


                    all_Data = all_Data.Replace("</root>", "</Attandance></root>");

                    XmlNodeList nodeList = DBHelper.ConvertStringToNodeList(all_Data, "Attandance");

                    if (nodeList != null)
                    {
                        foreach (XmlNode node in nodeList)
                        {
                            BESubjectAttendance subjectAttendance = new BESubjectAttendance();
                            // If a node lacks any of these children, the indexer returns null and
                            // InnerText throws. The catch then shows the alert, and records added
                            // before that node are kept.
                            subjectAttendance.subjectName = node["subjectName"].InnerText;
                            subjectAttendance.totalClass = node["totalClass"].InnerText;
                            subjectAttendance.present = node["present"].InnerText;
                            subjectAttendance.absent = node["absent"].InnerText;
                            subjectAttendance.leave = node["leave"].InnerText;
                            subjectAttendance.percentage = node["percentage"].InnerText;
                            attendance.Add(subjectAttendance);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The alert is not awaited, so the method returns at once.
                DisplayAlert("Alert", ex.Message, "OK");
            }

            return attendance;
        }
        /// <summary>
        /// Replaces only the first match and returns the text unchanged when there is none. For
        /// example, ("a-b-c", "-", "+") finds pos 1 and gives "a+b-c".
        /// </summary>
        private string ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
    }
}
