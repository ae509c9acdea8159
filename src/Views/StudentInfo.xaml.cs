using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TALVANIA.Services;
using System.Xml;
using System.Collections.Generic;
using Newtonsoft.Json;
using TALVANIA.Models;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentInfo : ContentPage
    {
        public StudentInfo()
        {
            InitializeComponent();

            // The page is its own binding context so the XAML can reach getsudentbyAPIList.
            BindingContext = this;

            isloading.IsRunning = false;
            isloading.IsVisible = false;
        }

        /// <summary>
        /// The XAML binds its item list to this property, so every read calls the web service
        /// again.
        /// </summary>
        public List<BEStudent> getsudentbyAPIList
        {
            get
            {
                return getsudentbyAPI();
            }
        }

        public List<BEStudent> getsudentbyAPI()
        {
            string queryString = "regNo=" + GlobalStudent.regNo;
            string sResult = "";
            List<BEStudent> studentStudent = new List<BEStudent>();

            try
            {
                sResult = DBHelper.ExecuteWebServiceLink("student_info", queryString);
                // A reply holding an <error> element yields an empty list and no alert.
                if (!sResult.Contains("<error>"))
                {
                    // The service returns each record under an element named "0", which is not a
                    // valid XML name, so it is renamed to student_Info before parsing and the node
                    // list is selected by that name.
                    XmlNodeList oNodeList = DBHelper.ConvertStringToNodeList(sResult.Replace("<0>", "<student_Info>").Replace("</0>", "</student_Info>"), "student_Info");

                    foreach (XmlNode node in oNodeList)
                    {
                        BEStudent kobj = new BEStudent();
                        // Each indexer returns null when the element is absent, so a missing field
                        // throws and lands in the catch.
                        kobj.kankorStudentID = node["kankorStudentID"].InnerText;
                        kobj.regNo = node["regNo"].InnerText;
                        kobj.studentName = node["studentName"].InnerText;
                        kobj.fatherName = node["fatherName"].InnerText;
                        kobj.grandFatherName = node["grandFatherName"].InnerText;
                        kobj.contact = node["contact"].InnerText;
                        kobj.email = node["email"].InnerText;
                        kobj.tazkera = node["tazkera"].InnerText;
                        kobj.dateOfBirth = node["dateOfBirth"].InnerText;
                        // The stored picture path is appended to a fixed host to form the image
                        // URL.
                        kobj.picture = "http://mis.campus.example//" + node["picture"].InnerText;
                        kobj.gender = node["gender"].InnerText;
                        kobj.programName = node["programName"].InnerText;
                        kobj.programID = node["programID"].InnerText;
                        kobj.batchID = node["batchID"].InnerText;
                        kobj.shift = node["shift"].InnerText;
                        kobj.section = node["section"].InnerText;
                        kobj.semester = node["semester"].InnerText;

                        studentStudent.Add(kobj);
                    }
                }

            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }

            return studentStudent;
        }

    }
}
