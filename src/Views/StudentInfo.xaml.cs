/*
 * Shows a student's details page, with data fetched from a web service lookup keyed by
 * GlobalStudent.regNo. The page is its own binding context, so bindings read getsudentbyAPIList,
 * which calls getsudentbyAPI again on every read. That method sends the request, parses the XML
 * reply and maps each student record into a BEStudent. A thrown exception raises an alert, and the
 * list built up to that point is still returned.
 */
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

            BindingContext = this;

            isloading.IsRunning = false;
            isloading.IsVisible = false;
        }

        public List<BEStudent> getsudentbyAPIList
        {
            get
            {
                return getsudentbyAPI();
            }
        }

        public List<BEStudent> getsudentbyAPI()
        {
            string parameters = "regNo=" + GlobalStudent.regNo;
            string reply = "";
            List<BEStudent> students = new List<BEStudent>();

            try
            {
                reply = DBHelper.ExecuteWebServiceLink("student_info", parameters);
                // A reply holding an <error> element yields an empty list and no alert.
                if (!reply.Contains("<error>"))
                {
                    // XML element names cannot begin with a digit, so the reply's <0> wrappers are
                    // renamed to student_Info before parsing; each student_Info node then becomes
                    // one BEStudent.
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(reply.Replace("<0>", "<student_Info>").Replace("</0>", "</student_Info>"), "student_Info");

                    foreach (XmlNode node in nodes)
                    {
                        BEStudent student = new BEStudent();
                        // If a child element is absent, the indexer yields null and InnerText
                        // throws, so the catch block runs and students added before that node are
                        // kept.
                        student.kankorStudentID = node["kankorStudentID"].InnerText;
                        student.regNo = node["regNo"].InnerText;
                        student.studentName = node["studentName"].InnerText;
                        student.fatherName = node["fatherName"].InnerText;
                        student.grandFatherName = node["grandFatherName"].InnerText;
                        student.contact = node["contact"].InnerText;
                        student.email = node["email"].InnerText;
                        student.tazkera = node["tazkera"].InnerText;
                        student.dateOfBirth = node["dateOfBirth"].InnerText;
                        // The reply gives the picture as a relative path, so the site's base
                        // address is prefixed here.
                        student.picture = "http://mis.campus.example//" + node["picture"].InnerText;
                        student.gender = node["gender"].InnerText;
                        student.programName = node["programName"].InnerText;
                        student.programID = node["programID"].InnerText;
                        student.batchID = node["batchID"].InnerText;
                        student.shift = node["shift"].InnerText;
                        student.section = node["section"].InnerText;
                        student.semester = node["semester"].InnerText;

                        students.Add(student);
                    }
                }

            }
            catch (Exception ex)
            {
                // The alert task is not awaited, so the method returns without waiting for the
                // user to dismiss it.
                DisplayAlert("Alert", ex.Message, "OK");
            }

            return students;
        }

    }
}
