/*
 * Loads the FAQ entries for the current student when the page appears and lets the user open one
 * in a detail page. The web call runs off the UI thread through Task.Run, and its list becomes
 * both the binding context and the list view's items before the loading indicator is hidden.
 * getFAQbyAPI turns numeric tags into faqN names, then reads groups faq0 upward into BEFAQ
 * objects.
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
    public partial class FAQ : ContentPage
    {
        public FAQ()
        {
            InitializeComponent();
            }

        /// <summary>
        /// This runs on every appearance, so returning from a detail page fetches the list again.
        /// Any exception from the fetch or parsing is shown in an alert and the spinner is still
        /// hidden.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                List<BEFAQ> faqList = await Task.Run(() => getFAQbyAPI());
                BindingContext = faqList;
                lvfaq.ItemsSource = faqList;
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
            catch(Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }

        private async void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            var selectedQuestion = (BEFAQ)e.SelectedItem;

            // Only entries with a positive ID open the detail page.
            if (selectedQuestion.FAQID > 0)
            {
                await Navigation.PushAsync(new FAQDetails(selectedQuestion));

            }



        }


        public List<BEFAQ> getFAQbyAPI()
        {
            var parameters = "regNo=" + GlobalStudent.regNo;

            var result = DBHelper.ExecuteWebServiceLink("faq", parameters);



                List<BEFAQ> faqList = new List<BEFAQ>();



                // A reply holding an <error> element gives an empty list.
                if (!result.Contains("<error>"))
                {
                    for (int i = 0; i < 60; i++)
                    {
                        // XML element names cannot start with a digit, so "<12>" becomes "<faq12>"
                        // and "</12>" becomes "</faq12>" before parsing.
                        result = result.Replace("<" + i.ToString() + ">", "<faq" + i.ToString() + ">");

                        result = result.Replace("</" + i.ToString() + ">", "</faq" + i.ToString() + ">");


                    }

                    // Groups are read in order from faq0 up to faq39, stopping at the first null.
                    for (int j = 0; j < 40; j++)
                    {
                        XmlNodeList nodeList = DBHelper.ConvertStringToNodeList(result, "faq" + j.ToString());
                        if (nodeList == null)
                        {
                            break;
                        }
                        foreach (XmlNode node in nodeList)
                        {
                            BEFAQ faq = new BEFAQ();
                            // A missing faqID element or non-numeric text throws here, which
                            // surfaces as the alert in OnAppearing.
                            faq.FAQID = Convert.ToInt32(node["faqID"].InnerText);
                            faq.Question = node["question"].InnerText;
                            faq.Answer = node["answer"].InnerText;


                            faqList.Add(faq);
                        }
                    }


                }


                return faqList;
            

        }

    }
}
