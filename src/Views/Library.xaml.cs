/*
 * Each time the page appears, it fetches the student's library fields from the web service on a
 * background thread and binds them to the list view, hiding the spinner whether or not the call
 * fails. GetLibrary turns the JSON reply into XML and uses ReplaceFirst to rename each output
 * element to a numbered subject tag, so each entry can be read by name. The three search buttons
 * open a search page with a mode number and the text typed in.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Library : ContentPage
    {
        public Library()
        {
            InitializeComponent();
        }
        /// <summary>
        /// This reloads on every appearance, with the web call off the UI thread.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // GetLibrary runs on a pool thread, and after the await the control updates below
                // resume on the page's UI context.
                List<BELibrary> libraryFields = await Task.Run(() => GetLibrary());
                lvLibrary.ItemsSource = libraryFields;
                this.BindingContext = libraryFields;
                isloading.IsRunning = false;
                isloading.IsVisible= false;
            }
            catch (Exception ex)
            {
                // The alert is not awaited, so the spinner is hidden while the message is still
                // showing.
                DisplayAlert("Alert", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;
            }
        }

        async void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
        public List<BELibrary> GetLibrary()
        {

            string parameters = "regNo=" + GlobalStudent.regNo;
            string xml = JsonConvert.DeserializeXmlNode(DBHelper.ExecuteWebServiceLinkWithJson("library", parameters), "root").InnerXml;
            List<BELibrary> libraryFields = new List<BELibrary>();

            // A reply holding an <error> element leaves the list empty.
            if (!xml.Contains("<error>"))
            {
                // Each pass renames the first output pair left in the text, so the first entry
                // becomes subject0, the second subject1, and so on; entries past the fortieth keep
                // the output name and are never read.
                for (int i = 0; i < 40; i++)
                {
                    String tagName = "subject" + i.ToString();
                    xml = ReplaceFirst(xml, "<output>", $"<{tagName}>");
                    xml = ReplaceFirst(xml, "</output>", $"</{tagName}>");

                }
                xml = "<?xml version=\"1.0\"?>" + xml;
                for (int i = 0; i < 40; i++)
                {
                    // The loop ends at the first index for which the helper returns null.
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(xml.Trim(), "subject" + i.ToString());
                    if (nodes == null)
                        break;
                    foreach (XmlNode node in nodes)
                    {
                        BELibrary libraryField = new BELibrary();
                        // An entry missing any of these three children throws here, and
                        // OnAppearing shows that error as an alert.
                        libraryField.fieldID = node["fieldID"].InnerText;
                        libraryField.fieldName = node["fieldName"].InnerText;
                        libraryField.total_books = node["total_books"].InnerText;
                        libraryFields.Add(libraryField);
                    }
                }
            }



            return libraryFields;


        }
        private string ReplaceFirst(string text, string search, string replace)
        {
            // When the tag is absent the text comes back unchanged, so the passes that run after
            // the last output element has been renamed do no harm.
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        private async void OnbtnSearchByISBN(object sender, EventArgs e)
        {
            // The first argument picks the search kind: 2 for the trimmed ISBN here, 1 for title
            // and 3 for author name below.
            await Navigation.PushAsync(new LibrarySearch(2, txtISBN.Text.Trim()));
        }

        private async void OnbtnSearchByTitle(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LibrarySearch(1,txtTitle.Text));
        }

        private async void OnbtnSearchByAuthorName(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LibrarySearch(3, txtAuthorName.Text));
        }
    }
}
