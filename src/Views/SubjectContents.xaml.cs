/*
 * Fetches one subject's details and contents from a web service and exposes them to page bindings.
 * Reading the bound property calls GetCourseContents. That method sends the subject ID held in
 * GlobalStudent, converts the JSON reply to XML under a "root" element and turns each "output"
 * node into a BESubjectContents. Any exception is shown in an alert, and the list built so far is
 * returned.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubjectContents : ContentPage
    {
        public SubjectContents()
        {
            InitializeComponent();
            // The page is its own binding source, so bindings resolve against properties of this
            // class.
            this.BindingContext = this;

            isloading.IsRunning = false;
            isloading.IsVisible = false;
        }
        public List<BESubjectContents> GetCourseContentbySubjectID
        {
            get
            {
                // Every read sends a new request, because no result is cached.
                return GetCourseContents();
            }
        }
        public List<BESubjectContents> GetCourseContents()
        {
            List<BESubjectContents> contents = new List<BESubjectContents>();
            try
            {
                // GlobalStudent.MySubject_subjectID is shared static state and must be set before
                // this property is read.
                String parameters = "subjectID=" + GlobalStudent.MySubject_subjectID;
                XmlNode replyXml = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("subject_contents", parameters), "root");
                String result = replyXml.InnerXml;

                // A reply holding an <error> element drops the whole result and leaves an empty
                // list.
                if (!result.Contains("<error>"))
                {
                    result = "<?xml version=\"1.0\"?>" + result;
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(result.Trim(), "output");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            BESubjectContents content = new BESubjectContents();
                            // If a child element is missing, the indexer gives null and InnerText
                            // throws. The catch then alerts, and the earlier nodes stay in the
                            // list.
                            content.subjectID = node["subjectID"].InnerText;
                            content.subjectName = node["subjectName"].InnerText;
                            content.subjectCode = node["subjectCode"].InnerText;
                            content.creditHours = node["creditHours"].InnerText;
                            String subjectContents = node["subjectContents"].InnerText;

                            // The HTML entities are turned back into characters, "&amp;" last.
                            subjectContents = subjectContents.Replace("&lt;", "<");
                            subjectContents = subjectContents.Replace("&gt;", ">");
                            subjectContents = subjectContents.Replace("&nbsp;", " ");
                            // For example, "&amp;lt;" becomes "&lt;" and is not decoded again into
                            // "<".
                            subjectContents = subjectContents.Replace("&amp;", "&");

                            content.subjectContents = subjectContents;
                            contents.Add(content);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The alert is not awaited, so the method returns while the alert is still
                // showing.
                DisplayAlert("Alert", ex.Message, "OK");
            }
            return contents;
        }
    }
}
