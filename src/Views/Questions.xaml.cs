/*
 * Shows the current student's questions for one subject, with navigation to add a question or open
 * one. When the page appears, GetQuestion runs on a background task and builds a query from the
 * static GlobalStudent fields. It calls the question_view web service, rewrites the reply's
 * numbered XML tags into parseable names and maps each record to a BEQuestion. The resulting list
 * becomes the ListView source, and the spinner is hidden on both success and failure.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Questions : ContentPage
    {
        public Questions()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {


                // The web call blocks, so it runs off the UI thread, and the code after the await
                // then updates the controls.
                List<BEQuestion> questions = await Task.Run(() => GetQuestion());                

                lvQuestions.ItemsSource = questions;
                isloading.IsRunning = false;
                isloading.IsVisible = false;

            }
            catch (Exception ex)
            {
                // The spinner is also stopped here so a failed load does not leave the page stuck
                // in its loading state.
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }

        public List<BEQuestion> GetQuestion()
        {
            string parameters = "regNo=" + GlobalStudent.regNo + "&subjectID=" + GlobalStudent.MySubject_subjectID.ToString() + "&empID=" + GlobalStudent.MySubject_empID;

            string response = DBHelper.ExecuteWebServiceLink("question_view", parameters);
            // Strips the fileLocation element holding this fixed value before any tag rewriting.
            response = response.Replace("<fileLocation>" + @"http://portal.example/study-files/" + "</fileLocation>", "");
            List<BEQuestion> questions = new List<BEQuestion>();
            // A reply holding an <error> element yields an empty list.
            if (!response.Contains("<error>"))
            {
                // XML element names cannot start with a digit, so numbered tags are renamed, for
                // example <3>…</3> becomes <subject3>…</subject3>. Only indexes 0 through 39 are
                // handled.
                for (int i = 0; i < 40; i++)
                {
                    response = response.Replace("<" + i + ">", "<subject" + i + ">");
                    response = response.Replace("</" + i + ">", "</subject" + i + ">");
                }

                for (int i = 0; i < 40; i++)
                {
                    // Reads the groups in index order and stops at the first index for which the
                    // helper returns null.
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(response.Trim(), "subject" + i);

                    if (nodes == null)
                        break;

                    foreach (XmlNode item in nodes)
                    {
                        BEQuestion question = new BEQuestion();
                        // Every child element read here must exist, because the XmlNode indexer
                        // returns null for a missing child and InnerText would then throw.
                        question.regNo = item["regNo"].InnerText;
                        question.question_date = item["question_date"].InnerText;
                        question.question_details = item["question_details"].InnerText;
                        question.question_status = item["question_status"].InnerText;
                        question.response_date = item["response_date"].InnerText;
                        question.response = item["response"].InnerText;
                        question.empID = item["empID"].InnerText;
                        question.subjectID = item["subjectID"].InnerText;
                        questions.Add(question);
                    }
                }
            }

            return questions;
        }
        private async void AddQuestion(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new QuestionAdd());
            }
            catch (Exception)
            {
                throw;
            }
        }
                

        private async void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // SelectedItem can be null, for example when the selection is cleared, so the page
                // is pushed only for a real item.
                BEQuestion question = (BEQuestion)e.SelectedItem;

                if (question != null)
                {

                    await Navigation.PushAsync(new QuestionDetails(question));

                }
            }
            catch (Exception)
            {

                throw;
            }

        }


    }
}
