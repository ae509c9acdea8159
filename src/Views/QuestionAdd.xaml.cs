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

        /// <summary>
        /// This runs on every appearance, so subjects are fetched again and the picker resets to
        /// the first item.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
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

                List<BECourse> allItems = await Task.Run(() => GetCourses());

                pkr.ItemsSource = allItems;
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
                string parm = "regNo=" + GlobalStudent.regNo + "&subjectID=" + GlobalStudent.MySubject_subjectID.ToString() + "&empID=" + GlobalStudent.MySubject_empID + "&q=" + Uri.EscapeDataString(txtQuestion.Text.ToString());
                string reply = await Task.Run(() => DBHelper.ExecuteWebServiceLink("question_insert", parm));
                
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
            string parm = "regNo=" + GlobalStudent.regNo;
            // The JSON reply is wrapped in a "root" element so it converts to one XML document.
            string sss = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("subject_info", parm), "root").InnerXml;
            List<BECourse> allItems = new List<BECourse>();
            // A reply holding an <error> element gives an empty list.
            if (!sss.Contains("<error>"))
            {
                for (int w = 0; w < 40; w++)
                {
                    string www = "subject" + w.ToString();
                    // Each pass renames the next opening and closing "output" tags, so
                    // <output>..</output><output> becomes <subject0>..</subject0><subject1>. Only
                    // the first 40 entries get unique names.
                    sss = ReplaceFirst(sss, "<output>", "<" + www + ">");
                    sss = ReplaceFirst(sss, "</output>", "</" + www + ">");
                }
                sss = @"<?xml version=""1.0""?>" + sss;

                for (int x = 0; x < 40; x++)
                {
                    // Reading stops at the first subjectN index with no list.
                    XmlNodeList nodelist = DBHelper.ConvertStringToNodeList(sss.Trim(), "subject" + x.ToString());
                    if (nodelist == null)
                        break;
                    foreach (XmlNode node in nodelist)
                    {
                        BECourse itmm = new BECourse();
                        itmm.subjectID = Convert.ToInt32(node["subjectID"].InnerText);
                        itmm.subjectName = node["subjectName"].InnerText;
                        itmm.empID = node["empID"].InnerText;
                        itmm.empName = node["empName"].InnerText;
                        itmm.classID = node["classID"].InnerText;
                        allItems.Add(itmm);
                    }
                }
            }
            return allItems;
        }

        private string ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            // Returns the text unchanged when search is absent, so spare loop passes do nothing.
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
    }
}
