/*
 * Shows the student's subjects in a list and opens a details page for the one tapped. When the
 * page appears, the subjects are fetched on a background thread and bound to lvCourse, and the
 * loading indicator is hidden whether or not the fetch succeeds. The fetch calls the subject_info
 * web service with the registration number, converts the JSON reply to XML and reads each subject
 * into a BECourse row. Tapping a row copies its fields into GlobalStudent static fields before
 * CourseDetails is pushed.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Courses : ContentPage
    {
        public Courses()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Task.Run keeps the blocking web call off the UI thread, and the await resumes
                // here before the list is bound.
                List<BECourse> courses = await Task.Run(() => GetCourses());
                lvCourse.ItemsSource = courses;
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
        async void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // SelectedItem is null when the selection is cleared, so the handler returns
                // before the cast.
                if (e.SelectedItem == null)
                    return;

                var course = (BECourse)e.SelectedItem;

                GlobalStudent.MySubject_subjectID = course.subjectID;
                GlobalStudent.MySubject_subjectName = course.subjectName;
                GlobalStudent.MySubject_empID = course.empID;
                GlobalStudent.MySubject_empName = course.empName;
                GlobalStudent.MySubject_classID = course.classID;

                GlobalStudent.subjectID_selectedsubject = course.subjectID;
                await Navigation.PushAsync(new CourseDetails());
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }
        public List<BECourse> GetCourses()
        {
            List<BECourse> courseslist = new List<BECourse>();
            string parameters = "regNo=" + GlobalStudent.regNo;
            string content;
            XmlDocument xmlDoc;
            content = DBHelper.ExecuteWebServiceLinkWithJson("subject_info", parameters);
            xmlDoc = JsonConvert.DeserializeXmlNode(content, "root");
            string newxmlstring = xmlDoc.InnerXml;
            // A reply holding an <error> element gives an empty list.
            if (!newxmlstring.Contains("<error>"))
            {
                // Each <output> element is renamed in order to subject0, subject1 and so on,
                // giving every record a distinct tag. Only the first 40 are renamed. With three
                // records, passes 3 to 39 find nothing and leave the text unchanged.
                for (int count = 0; count < 40; count++)
                {
                    string tagName = "subject" + count.ToString();
                    newxmlstring = ReplaceFirst(newxmlstring, "<output>", "<" + tagName + ">");
                    newxmlstring = ReplaceFirst(newxmlstring, "</output>", "</" + tagName + ">");
                }
                newxmlstring = "<?xml version=\"1.0\"?>" + newxmlstring;
                // Tags are read in index order, and the loop stops at the first index for which no
                // node list comes back.
                for (int count = 0; count < 40; count++)
                {
                    XmlNodeList xmlNodeList = DBHelper.ConvertStringToNodeList(newxmlstring.Trim(), "subject" + count.ToString());
                    if (xmlNodeList != null)
                    {
                        foreach (XmlNode node in xmlNodeList)
                        {
                            var row = new BECourse();
                            // Non-numeric subjectID text or a missing child element throws, which
                            // ends the whole fetch and leads to the alert in OnAppearing.
                            row.subjectID = Convert.ToInt32(node["subjectID"].InnerText);
                            row.subjectName = node["subjectName"].InnerText;
                            row.empID = node["empID"].InnerText;
                            row.empName = node["empName"].InnerText;
                            row.classID = node["classID"].InnerText;
                            courseslist.Add(row);
                        }
                    }
                    else break;
                }
            }
            return courseslist;
        }
        /// <summary>
        /// Only the first match is replaced. For example, replacing "&lt;output&gt;" in
        /// "&lt;output&gt;a&lt;/output&gt;&lt;output&gt;" with "&lt;subject0&gt;" gives
        /// "&lt;subject0&gt;a&lt;/output&gt;&lt;output&gt;". The text comes back unchanged when
        /// there is no match.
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
