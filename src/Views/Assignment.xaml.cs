/*
 * Loads the current student's assignments for the selected subject and handles taps that lead to
 * submitting work, viewing a submission or opening a link. When the page appears, GetAssignment
 * runs on a background task. It calls the assignment_view web service with values read from
 * GlobalStudent and turns the JSON reply into XML. It then builds one BEAssignment per record and,
 * for each one, makes a further assignment_answer request through GetAssignmentSubmitted. Both
 * methods use ReplaceFirst to give each output element its own name before looking it up, and the
 * tap handlers read the model attached to each label's first gesture recognizer.
 */
using Plugin.FilePicker;
using System;
using System.Collections.Generic;
using TALVANIA.Models;
using TALVANIA.Services;
using Newtonsoft.Json;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Assignment : ContentPage
    {
        /// <summary>
        /// Set by OnListItemSelected; none of the code here reads it back.
        /// </summary>
        BEAssignment selectedAssignment;

        public Assignment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because this is async void, nothing can observe a failure from the caller, so every
        /// exception is caught here. The loading indicator is hidden whether loading succeeds or
        /// fails.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Task.Run keeps the blocking web requests off the UI thread. The code after the
                // await sets controls, which relies on it resuming on the UI thread.
                List<BEAssignment> assignments = await Task.Run(() => GetAssignment());

                lvAssignments.ItemsSource = assignments;
                BindingContext = assignments;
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

        public List<BEAssignment> GetAssignment()
        {

            // Builds a query such as regNo=R1&classID=3&subjectID=7&empID=12 by plain
            // concatenation, so values are sent exactly as stored.
            string info = "regNo=" + GlobalStudent.regNo + "&classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID.ToString() + "&empID=" + GlobalStudent.MySubject_empID;
            // DeserializeXmlNode wraps the JSON in a root element, so InnerXml holds only its
            // children. A JSON array under a property named output becomes a run of sibling output
            // elements.
            var replyXml = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("assignment_view", info), "root");
            string xmlStr = replyXml.InnerXml;

            List<BEAssignment> assignments = new List<BEAssignment>();
            // A reply holding an <error> element produces an empty list rather than an exception.
            if (!xmlStr.Contains("<error>"))
            {
                // Each pair of calls renames the next <output> opening tag and its closing tag
                // to subjectN, so every returned record can be looked up by its own
                // name. Only the first 20 are renamed, so later records are never read.
                for (int i = 0; i < 20; i++)
                {
                    string replace = "subject" + i;
                    xmlStr = ReplaceFirst(xmlStr, "<output>", "<" + replace + ">");
                    xmlStr = ReplaceFirst(xmlStr, "</output>", "</" + replace + ">");

                }
                xmlStr = @"<?xml version=""1.0""?>" + xmlStr;

                // The loop stops early only when the helper returns null for a subjectN name. An
                // empty list just adds nothing and the loop moves on.
                for (int i = 0; i < 20; i++)
                {
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(xmlStr.Trim(), "subject" + i);

                    if (nodes == null)
                        break;

                    foreach (XmlNode node in nodes)
                    {
                        BEAssignment assignment = new BEAssignment();
                        // If a child element is missing, the indexer yields null and reading
                        // InnerText throws. OnAppearing then shows the message in an alert and
                        // leaves the list unset.
                        assignment.assignmentID = node["assignmentID"].InnerText;
                        assignment.assignmentNo = node["assignmentNo"].InnerText;
                        assignment.fileName = node["fileName"].InnerText;
                        assignment.description = node["description"].InnerText;
                        assignment.deadline = node["deadline"].InnerText;
                        assignment.date = node["date"].InnerText;

                        // Makes one extra service request per assignment, one after another, so
                        // load time grows with the number of records.
                        assignment.BEAssignment_Submitted = GetAssignmentSubmitted(assignment.assignmentID);

                        // The deadline text is parsed with Convert.ToDateTime, and a value that
                        // cannot be parsed throws. Only dates are compared, so a deadline of today
                        // still counts as open and becomes passed from the next day.
                        if (Convert.ToDateTime(assignment.deadline).Date >= DateTime.Now.Date)
                            assignment.datepassed = false;
                        else
                            assignment.datepassed = true;

                        assignments.Add(assignment);
                    }
                }

            }

            return assignments;
        }

        public BEAssignmentSubmitted GetAssignmentSubmitted(string assignmentID)
        {
            string info = "regNo=" + GlobalStudent.regNo + "&assignmentID=" + assignmentID;
            var replyXml = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("assignment_answer", info), "root");
            string xmlStr = replyXml.InnerXml;

            BEAssignmentSubmitted model = new BEAssignmentSubmitted();
            bool isError = xmlStr.Contains("<error>");
            // A submitStatus of "No" is treated as not submitted. The model then carries only
            // the assignment ID, which the Submit tap passes on.
            bool isNotSubmitted = xmlStr.Contains("<submitStatus>No</submitStatus>");


            if (!isError && !isNotSubmitted)
            {
                // Renames the first two output elements, but the lookup below reads only subject0.
                // If several nodes match, each one overwrites the fields, so the last node's
                // values remain.
                for (int i = 0; i < 2; i++)
                {
                    string replace = "subject" + i;
                    xmlStr = ReplaceFirst(xmlStr, "<output>", "<" + replace + ">");
                    xmlStr = ReplaceFirst(xmlStr, "</output>", "</" + replace + ">");

                }

                xmlStr = @"<?xml version=""1.0""?>" + xmlStr;
                for (int i = 0; i < 1; i++)
                {
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(xmlStr.Trim(), "subject" + i);
                    if (nodes == null)
                        break;

                    foreach (XmlNode node in nodes)
                    {

                        model.answerID = node["answerID"].InnerText;
                        model.assignmentID = node["assignmentID"].InnerText;
                        model.description = node["description"].InnerText;
                        model.subjectName = node["subjectName"].InnerText;
                        model.answer_date = node["answer_date"].InnerText;
                        model.answer = node["answer"].InnerText;
                        model.fileName = node["fileName"].InnerText;
                        model.answer_status = node["answer_status"].InnerText;
                        model.feedback = node["feedback"].InnerText;
                        model.marks = node["marks"].InnerText;
                        model.submitStatus = node["submitStatus"].InnerText;
                    }
                }
            }
            else
            {
                // Reached both when the reply reports an error and when it says the work was not
                // submitted.
                model.assignmentID = assignmentID;
            }

            return model;
        }

        /// <summary>
        /// Replaces only the first occurrence. For example, with text
        /// "&lt;a&gt;&lt;output&gt;x&lt;/output&gt;" and search "&lt;output&gt;", pos is 3 and the
        /// result is "&lt;a&gt;&lt;subject0&gt;x&lt;/output&gt;". When the search text is absent,
        /// the text comes back unchanged, so extra loop iterations do nothing.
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

        async void SubmitAssignment(object sender, EventArgs e)
        {
        }

        void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            selectedAssignment = (BEAssignment)e.SelectedItem;
        }

        /// <summary>
        /// Chooses the action by the label's visible text, and any other text does nothing. If the
        /// label has no recognizer or its parameter is not a BEAssignmentSubmitted, the call throws
        /// and the error is shown as an alert.
        /// </summary>
        async void OnSubmitlinkTapped(object sender, System.EventArgs e)
        {
            try
            {

                var label = ((Label)sender);
                if (label.Text == "Submit")
                {
                    var data = (BEAssignmentSubmitted)((TapGestureRecognizer)label.GestureRecognizers[0]).CommandParameter;
                    // Passes only the assignment ID, which is the one field set when nothing has
                    // been submitted.
                    await Navigation.PushAsync(new AssignmentSubmit(data.assignmentID));

                }
                else if (label.Text == "View Assignment")
                {
                    var data = (BEAssignmentSubmitted)((TapGestureRecognizer)label.GestureRecognizers[0]).CommandParameter;
                    await Navigation.PushAsync(new AssignmentView(data));

                }
                else if (label.Text == "Assignment Locked")
                {
                    DisplayAlert("Alert", "The Deadline has already crossed, you cannot upload the assignment.", "OK");
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Treats the first recognizer's CommandParameter as a URI and opens it with the device. A
        /// value that is not a valid URI throws, and the message is shown in an alert.
        /// </summary>
        [System.Obsolete]
        private void OnlinkTapped(object sender, System.EventArgs e)
        {
            try
            {
                var label = ((Label)sender);
                var path = ((TapGestureRecognizer)label.GestureRecognizers[0]).CommandParameter;
                Device.OpenUri(new Uri(path.ToString()));

            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }

    }
}
