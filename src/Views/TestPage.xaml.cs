/*
 * Page that shows HTML in a WebView named web. The constructor loads a fixed placeholder document.
 * GetCourseContents fetches subject contents for the globally selected subject from a web service,
 * turns each result into a BESubjectContents object, and points the WebView at that object's HTML.
 * The service's JSON is converted to XML and walked node by node. GetCourseContentbySubjectID only
 * calls that method, so each read repeats the web request and resets the WebView.
 */
using System;
using System.Collections.Generic;
using TALVANIA.Models;
using TALVANIA.Services;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPage : ContentPage
    {
        public TestPage()
        {
            InitializeComponent();
            // Placeholder HTML stays visible until GetCourseContents replaces the source.
            web.Source = new HtmlWebViewSource
            {
                Html = "<html><body><h1>Xamarin.Forms</h1>" +
                       "<p>Welcome to WebView.</p></body></html>"
            };
        }
        public List<BESubjectContents> GetCourseContents()
        {
            // The subject comes from the shared GlobalStudent state, so it must be set before this
            // runs.
            string parameters = "subjectID=" + GlobalStudent.subjectID_selectedsubject.ToString();
            // The JSON is wrapped under an element named root, and InnerXml then drops that
            // wrapper, leaving only its children.
            string json_subject_contents = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("subject_contents", parameters), "root").InnerXml;

            List<BESubjectContents> list = new List<BESubjectContents>();
            // The XML declaration is prepended so the string can be parsed as a complete document.
            json_subject_contents = "<?xml version=\"1.0\"?>" + json_subject_contents;
            System.Xml.XmlNodeList nodeList = DBHelper.ConvertStringToNodeList(json_subject_contents.Trim(), "output");
            if (nodeList != null)
            {
                foreach (System.Xml.XmlNode node in nodeList)
                {
                    BESubjectContents objSubject = new BESubjectContents();
                    objSubject.subjectID = node["subjectID"].InnerText;
                    objSubject.subjectName = node["subjectName"].InnerText;
                    objSubject.subjectCode = node["subjectCode"].InnerText;
                    objSubject.creditHours = node["creditHours"].InnerText;
                    String contents = node["subjectContents"].InnerText;
                    // Only &lt; and &gt; are unescaped so the contents render as HTML.
                    contents = contents.Replace("&lt;", "<");
                    contents = contents.Replace("&gt;", ">");
                    objSubject.subjectContents = contents;
                    list.Add(objSubject);
                    // The source is set inside the loop, so with several nodes the WebView ends up
                    // showing the last one's contents.
                    web.Source = new HtmlWebViewSource { Html = contents };
                }
            }

            return list;

        }
        public List<BESubjectContents> GetCourseContentbySubjectID
        {
            get
            {
                return GetCourseContents();
            }
        }
    }
}
