/*
 * Lets a student submit a question. When the page appears it fetches the student's subjects from a
 * web service, turns the JSON reply into XML and fills a picker with them. The add button sends
 * the question text to another service call and closes the page unless the reply holds an <error>
 * element.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionAdd : ContentPage
    {
        public QuestionAdd()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Any exception from loading, including one raised inside GetCourses, is rethrown
                // up to here and shown as an alert; the spinner is hidden on both paths.
                await LoadAllSubjectsToDropDown();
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
        private async Task LoadAllSubjectsToDropDown()
        {
            try
            {

                // GetCourses makes blocking service calls, so it runs on a pool thread; the picker
                // is set only after the await returns.
                List<BECourse> courses = await Task.Run(() => GetCourses());

                pkr.ItemsSource = courses;
                pkr.SelectedIndex = 0;
            }
            catch (Exception)
            {
                throw;
            }


        }

        private async void OnAddClicked(object sender, EventArgs e)
        {

            try
            {
                // Only the question text is escaped; the subject and employee values come from
                // GlobalStudent's MySubject fields, not from the picker.
                string parameters = "regNo=" + GlobalStudent.regNo + "&subjectID=" + GlobalStudent.MySubject_subjectID.ToString() + "&empID=" + GlobalStudent.MySubject_empID + "&q=" + Uri.EscapeDataString(txtQuestion.Text);
                string reply = await Task.Run(() => DBHelper.ExecuteWebServiceLink("question_insert", parameters));
                
                // Any reply without the "<error>" substring counts as success.
                if (!reply.Contains("<error>"))
                    await Navigation.PopAsync();
                else
                    DisplayAlert("Alert", "Sorry, the question could not be saved. please try again", "OK");

            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }


        }

        public List<BECourse> GetCourses()
        {
            string parameters = "regNo=" + GlobalStudent.regNo;
            // The JSON is wrapped in a "root" element, and InnerXml drops that wrapper, leaving
            // sibling <output> elements.
            string xml = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("subject_info", parameters), "root").InnerXml;
            List<BECourse> courses = new List<BECourse>();
            // A reply holding an <error> element gives an empty list.
            if (!xml.Contains("<error>"))
            {
                // Each pass renames the next remaining <output> pair, so three outputs become
                // subject0, subject1 and subject2, and later passes change nothing; at most 40 are
                // renamed.
                for (int i = 0; i < 40; i++)
                {
                    string tagName = "subject" + i.ToString();
                    xml = ReplaceFirst(xml, "<output>", "<" + tagName + ">");
                    xml = ReplaceFirst(xml, "</output>", "</" + tagName + ">");
                }
                xml = @"<?xml version=""1.0""?>" + xml;

                for (int i = 0; i < 40; i++)
                {
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(xml.Trim(), "subject" + i.ToString());
                    // Reading stops at the first index for which the helper returns null.
                    if (nodes == null)
                        break;
                    foreach (XmlNode node in nodes)
                    {
                        BECourse course = new BECourse();
                        // A non-numeric subjectID or a missing child element throws, and the
                        // exception reaches OnAppearing's alert.
                        course.subjectID = Convert.ToInt32(node["subjectID"].InnerText);
                        course.subjectName = node["subjectName"].InnerText;
                        course.empID = node["empID"].InnerText;
                        course.empName = node["empName"].InnerText;
                        course.classID = node["classID"].InnerText;
                        courses.Add(course);
                    }
                }
            }
            return courses;
        }

        /// <summary>
        /// Replaces only the first match:
        /// ReplaceFirst("&lt;output&gt;a&lt;/output&gt;&lt;output&gt;", "&lt;output&gt;",
        /// "&lt;s0&gt;") gives "&lt;s0&gt;a&lt;/output&gt;&lt;output&gt;".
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
