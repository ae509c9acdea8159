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
        /// <summary>
        /// Code-behind for the subject contents page; the entries come from
        /// GlobalStudent.MySubject_subjectID, so that value must be set before this page is
        /// created.
        /// </summary>
        public SubjectContents()
        {
            InitializeComponent();
            // The page is its own binding context so the XAML ItemsSource can bind to
            // GetCourseContentbySubjectID on this class.
            this.BindingContext = this;

            isloading.IsRunning = false;
            isloading.IsVisible = false;
        }
        /// <summary>
        /// Every read of this property calls the web service again; nothing is cached.
        /// </summary>
        public List<BESubjectContents> GetCourseContentbySubjectID
        {
            get
            {
                return GetCourseContents();
            }
        }
        public List<BESubjectContents> GetCourseContents()
        {
            List<BESubjectContents> getCourseContentBySubjectID = new List<BESubjectContents>();
            try
            {
                String input = "subjectID=" + GlobalStudent.MySubject_subjectID;
                XmlNode node = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("subject_contents", input), "root");
                String result = node.InnerXml;

                // A reply holding an <error> element drops the whole result and leaves an empty
                // list.
                if (!result.Contains("<error>"))
                {
                    // An XML declaration is prepended before the text is converted into a node
                    // list.
                    result = "<?xml version=\"1.0\"?>" + result;
                    XmlNodeList getView = DBHelper.ConvertStringToNodeList(result.Trim(), "output");
                    if (getView != null)
                    {
                        foreach (XmlNode labelNode in getView)
                        {
                            BESubjectContents labelList = new BESubjectContents();
                            // Each output node must have all five child elements; a missing one
                            // throws, the alert shows, and the entries already added are still
                            // returned.
                            labelList.subjectID = labelNode["subjectID"].InnerText;
                            labelList.subjectName = labelNode["subjectName"].InnerText;
                            labelList.subjectCode = labelNode["subjectCode"].InnerText;
                            labelList.creditHours = labelNode["creditHours"].InnerText;
                            String subjectContents = labelNode["subjectContents"].InnerText;

                            // The HTML entities are turned back into characters, "&amp;" last.
                            subjectContents = subjectContents.Replace("&lt;", "<");
                            subjectContents = subjectContents.Replace("&gt;", ">");
                            subjectContents = subjectContents.Replace("&nbsp;", " ");
                            subjectContents = subjectContents.Replace("&amp;", "&");

                            labelList.subjectContents = subjectContents;
                            getCourseContentBySubjectID.Add(labelList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // DisplayAlert is not awaited, so the method returns whatever was collected before
                // the failure.
                DisplayAlert("Alert", ex.Message, "OK");
            }
            return getCourseContentBySubjectID;
        }
    }
}
