/*
 * Fetches complaint records for the registration number in GlobalStudent.regNo from a web service,
 * turns the XML reply into BEComplaint objects and shows them in a list. OnAppearing runs
 * GetComplaint off the UI thread, then binds the result and hides the loading indicator. Any
 * exception is shown in an alert. AddComplaint opens the ComplaintAdd page.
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
    public partial class Complaint : ContentPage
    {
        public Complaint()
        {
            InitializeComponent();
        }
         protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // This runs on every appearance.
                var complaints = await Task.Run(() => GetComplaint());
                BindingContext = complaints;
                lvCompaint.ItemsSource = complaints;
                // The indicator is hidden on both the success path and the catch path, so a failed
                // load does not leave it spinning.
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
        public List<BEComplaint> GetComplaint()
        {
            string parameters = "regNo=" + GlobalStudent.regNo;
            string xmlString = DBHelper.ExecuteWebServiceLink("complaint_view", parameters);
            // Removes one fixed fileLocation element from the reply before any parsing.
            xmlString = xmlString.Replace("<fileLocation>http://files.example/study-files/</fileLocation>", "");
            List<BEComplaint> complaints = new List<BEComplaint>();
            // If the reply holds an <error> element, the list comes back empty.
            if (!xmlString.Contains("<error>"))
            {
                // XML element names cannot start with a digit, so numbered tags 0 to 39 are
                // renamed before parsing, e.g. <3>…</3> becomes <subject3>…</subject3>.
                for (int i = 0; i < 40; i++)
                {
                    xmlString = xmlString.Replace("<" + i + ">", "<subject" + i + ">");
                    xmlString = xmlString.Replace("</" + i + ">", "</subject" + i + ">");
                }
                // Groups are read in index order, with at most 40 of them. Reading stops at the
                // first index where ConvertStringToNodeList returns null, so any groups after a
                // gap are not read.
                for (int j = 0; j < 40; j++)
                {
                    XmlNodeList xnodes = DBHelper.ConvertStringToNodeList(xmlString.Trim(), "subject" + j);
                    if (xnodes == null)
                    {
                        break;
                    }
                    foreach (XmlNode node in xnodes)
                    {
                        BEComplaint newModel = new BEComplaint();
                        // Each field is looked up by element name. If an element is absent, the
                        // indexer yields null and InnerText throws, and OnAppearing reports that
                        // in its alert.
                        newModel.regNo = node["regNo"].InnerText;
                        newModel.complaint_date = node["complaint_date"].InnerText;
                        newModel.complaint_details = node["complaint_details"].InnerText;
                        newModel.complaint_status = node["complaint_status"].InnerText;
                        newModel.response_date= node["response_date"].InnerText;
                        newModel.response = node["response"].InnerText;
                        complaints.Add(newModel);
                    }
                }
            }
            return complaints;
        }

        private async void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        private async void AddComplaint(object sender, EventArgs e)
        {
            try
            {
                // When the user returns from ComplaintAdd, OnAppearing runs again and reloads the
                // list.
                await Navigation.PushAsync(new ComplaintAdd());
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }

        }
    }
}
