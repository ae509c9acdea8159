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

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs every time the page appears, including on return from a detail page.
            try
            {
                List<BEFAQ> data = await Task.Run(() => getFAQbyAPI());
                BindingContext = data;
                lvfaq.ItemsSource = data;
                BindingContext = data;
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

            if (Convert.ToInt32(selectedQuestion.FAQID) > 0)
            {
                BEFAQ data = (BEFAQ)selectedQuestion;
                await Navigation.PushAsync(new FAQDetails(data));

            }



        }


        public List<BEFAQ> getFAQbyAPI()
        {
            var inputArgs = "regNo=" + GlobalStudent.regNo;

            var result = DBHelper.ExecuteWebServiceLink("faq", inputArgs);

            
                string resultNode = result;


                List<BEFAQ> faqList = new List<BEFAQ>();



                // A reply holding an <error> element gives an empty list.
                if (!resultNode.Contains("<error>"))
                {
                    // Element names in XML cannot start with a digit, so the numbered tags are
                    // renamed before parsing: "<3>" becomes "<faq3>". Only tags 0 to 59 are
                    // rewritten.
                    for (int i = 0; i < 60; i++)
                    {
                        resultNode = resultNode.Replace("<" + i.ToString() + ">", "<faq" + i.ToString() + ">");

                        resultNode = resultNode.Replace("</" + i.ToString() + ">", "</faq" + i.ToString() + ">");


                    }

                    // Only faq0 to faq39 are read, and reading stops at the first index whose
                    // lookup returns null.
                    for (int j = 0; j < 40; j++)
                    {
                        XmlNodeList nodeList = DBHelper.ConvertStringToNodeList(resultNode, "faq" + j.ToString());
                        if (nodeList == null)
                        {
                            break;
                        }
                        foreach (XmlNode node in nodeList)
                        {
                            BEFAQ fAQ = new BEFAQ();
                            // A non-numeric or missing field throws here, and OnAppearing turns
                            // that into an alert.
                            fAQ.FAQID = Convert.ToInt32(node["faqID"].InnerText);
                            fAQ.Question = node["question"].InnerText;
                            fAQ.Answer = node["answer"].InnerText;


                            faqList.Add(fAQ);
                        }
                    }


                }


                return faqList;
            

        }

    }
}
