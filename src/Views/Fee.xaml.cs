/*
 * Fetches the current student's monthly fee records from a web service and shows them in a list
 * when the page appears. OnAppearing runs getFeebyAPI on a background thread, binds the returned
 * list and hides the spinner whether the call succeeds or fails. getFeebyAPI renames numbered XML
 * tags to valid names and maps each matching node to a BEFee.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Xml;
using TALVANIA.Models;
using TALVANIA.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fee : ContentPage
    {
        public Fee()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing() 
        {
            base.OnAppearing();
            try
            {
                // Task.Run keeps the blocking web call off the UI thread; the await resumes so the
                // list and spinner can be updated.
                List<BEFee> fees = await Task.Run(() => getFeebyAPI());

                lvFees.ItemsSource = fees;
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
            catch (Exception ex)
            {
                // The alert is not awaited, so the spinner is hidden while the alert is still
                // open.
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }

        public List<BEFee> getFeebyAPI()
        {
            string parameters = "regNo=" + GlobalStudent.regNo;
            string result = DBHelper.ExecuteWebServiceLink("student_monthly_fee", parameters);

            List<BEFee> feeList = new List<BEFee>();

            // A reply holding an <error> element returns an empty list rather than throwing.
            if (!result.Contains("<error>"))
            {
                // Renames tags 0 to 39, so <3> becomes <Fee3>, because XML element names cannot
                // start with a digit.
                for (int j = 0; j < 40; j++)
                {
                    result = result.Replace("<" + j.ToString() + ">", "<Fee" + j.ToString() + ">");
                    result = result.Replace("</" + j.ToString() + ">", "</Fee" + j.ToString() + ">");
                }

                for (int j = 0; j < 40; j++)
                {
                    XmlNodeList list = DBHelper.ConvertStringToNodeList(result, "Fee" + j.ToString());

                    if (list == null)
                    {
                        // A null result ends the scan, so no later index is read.
                        break;
                    }

                    foreach (XmlNode item in list)
                    {
                        BEFee fee = new BEFee();

                        // A missing child element makes the indexer return null and InnerText
                        // throw, which OnAppearing shows as an alert.
                        fee.feeMasterID = item["feeMasterID"].InnerText;
                        fee.regNo = item["regNo"].InnerText;
                        fee.feeDate = item["feeDate"].InnerText;
                        fee.description = item["description"].InnerText;
                        fee.month = item["month"].InnerText;
                        fee.year = item["year"].InnerText;
                        fee.sequence = item["sequence"].InnerText;

                        feeList.Add(fee);
                    }
                }
            }

            return feeList;
        }
    }
}
