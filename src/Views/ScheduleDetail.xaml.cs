/*
 * Shows one day's class schedule for the current student. The day code given at construction sets
 * the title and is sent with the student's registration number to a web service. The XML reply is
 * parsed off the UI thread into the list view's items, and the loading indicator is hidden whether
 * parsing succeeds or fails.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using System;
using System.Collections.Generic;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleDetail : ContentPage
    {
        /// <summary>
        /// Day code from the constructor; SetTitle and GetSchedule both read it.
        /// </summary>
        string g_day;
        public ScheduleDetail(string Day)
        {
            InitializeComponent();
            g_day = Day;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                SetTitle();

                // GetSchedule does network and parsing work, so it runs on a pool thread; the
                // assignments after the await then update the page.
                var schedule = await Task.Run(() => GetSchedule());

                this.BindingContext = schedule;
                this.lvSchedule.ItemsSource = schedule;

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

        public void SetTitle()
        {
            try
            {
                // Codes "1" to "6" map to SATURDAY through THURSDAY; any other code leaves the
                // label's existing text.
                switch (g_day)
                {
                    case "1": lblTitle.Text = "SATURDAY"; break;
                    case "2": lblTitle.Text = "SUNDAY"; break;
                    case "3": lblTitle.Text = "MONDAY"; break;
                    case "4": lblTitle.Text = "TUESDAY"; break;
                    case "5": lblTitle.Text = "WEDNESDAY"; break;
                    case "6": lblTitle.Text = "THURSDAY"; break;
                    default: break;
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
           
        }

        public List<BEDaySchedule> GetSchedule()
        {
            string parameters = "regNo=" + GlobalStudent.regNo + "&day=" + g_day;
            string result = DBHelper.ExecuteWebServiceLink("class_schedule", parameters);

            List<BEDaySchedule> schedule = new List<BEDaySchedule>();


            //Error 검사
            if (result.Contains("<error>") == false)
            {

                // XML element names cannot start with a digit, so tags <0> to <9> are renamed
                // before parsing, e.g. "<3>" becomes "<subject3>".
                for (int i = 0; i < 10; i++)
                {
                    String tagName = "subject" + i.ToString();
                    result = result.Replace("<" + i.ToString() + ">", "<" + tagName + ">");
                    result = result.Replace("</" + i.ToString() + ">", "</" + tagName + ">");
                }

                for (int i = 0; i < 10; i++)
                {

                    XmlNodeList nodeList = DBHelper.ConvertStringToNodeList(result.Trim(), "subject" + i.ToString());
                    // Reading stops at the first subject index for which the helper returns null.
                    if (nodeList == null) break;

                    foreach (XmlNode inner in nodeList)
                    {
                        BEDaySchedule daySchedule = new BEDaySchedule();
                        // A missing child element makes the indexer return null, so InnerText
                        // throws and OnAppearing shows the message.
                        daySchedule.day = inner["day"].InnerText;
                        daySchedule.class_number = inner["class_number"].InnerText;
                        daySchedule.subjectName = inner["subjectName"].InnerText;
                        daySchedule.empName = inner["empName"].InnerText;
                        schedule.Add(daySchedule);
                    }

                }
            }

            // A reply containing "<error>" yields an empty list.
            return schedule;
        }

    }
}
