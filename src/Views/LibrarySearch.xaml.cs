/*
 * Runs a library book search on a background thread when the page appears and fills the list view
 * with the results. The constructor's type code picks the search kind. GetBooks chooses a web
 * service procedure and query string from that code, converts the JSON reply to XML, renames the
 * repeated group elements so each can be selected by name, and maps each group's child elements
 * into BEBook objects. Loading errors are shown in an alert, and the spinner is hidden on both
 * paths. Tapping a link label opens the address held in its first gesture recognizer's command
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TALVANIA.Models;
using TALVANIA.Services;
using Newtonsoft.Json;
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibrarySearch : ContentPage
    {
        /// <summary>
        /// Search kind: 1 is title, 2 is ISBN and 3 is author; any other value sends no request.
        /// </summary>
        int g_type;
        string g_paramenter = "";
        public LibrarySearch(int type, string paramenter)
        {
            InitializeComponent();
            g_type = type;
            g_paramenter = paramenter;


        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // GetBooks blocks on a network call, so it runs off the UI thread and its result
                // is assigned after the await.
                List<BEBook> books = await Task.Run(() => GetBooks());
                // For an unrecognized type GetBooks returns null, so the list gets a null source
                // rather than an empty list.
                lvBooks.ItemsSource = books;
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

        public List<BEBook> GetBooks()
        {
            string parameters = "";
            string procedureName = "";
            if (g_type == 1)
            {
                procedureName = "library_search_title";
                // The search text is percent-encoded so that characters such as & or = can't split
                // the query string.
                parameters = "regNo=" + GlobalStudent.regNo + "&title=" + Uri.EscapeDataString(g_paramenter);
            }
            else if (g_type == 2)
            {
                procedureName = "library_search_isbn";
                parameters = "regNo=" + GlobalStudent.regNo + "&isbn=" + Uri.EscapeDataString(g_paramenter);
            }
            else if (g_type == 3)
            {
                procedureName = "library_search_author";
                parameters = "regNo=" + GlobalStudent.regNo + "&author=" + Uri.EscapeDataString(g_paramenter);
            }
            else
            {
                return null;
            }

            string reply = DBHelper.ExecuteWebServiceLinkWithJson(procedureName, parameters);
            // The JSON is wrapped under a root element, and InnerXml then drops that wrapper,
            // leaving sibling elements with no single root.
            XmlNode node = JsonConvert.DeserializeXmlNode(reply, "root");
            string result = node.InnerXml;
            List<BEBook> books = new List<BEBook>();
            // A reply holding an <error> element produces an empty list, not an exception.
            if (!(result.Contains("<error>")))
            {
                // The reply reuses the element name "output" for every group. Each pass renames
                // the next group's opening and closing tag to subjectN. Only 40 groups are handled, and any beyond that keep the name "output"
                // and are not read.
                for (int i = 0; i < 40; i++)
                {
                    string tagName = "subject" + i;
                    result = ReplaceFirst(result, "<output>", "<" + tagName + ">");
                    result = ReplaceFirst(result, "</output>", "</" + tagName + ">");
                }

                result = "<?xml version=\"1.0\"?>" + result;

                for (int i = 0; i < 40; i++)
                {

                    string tagName = "subject" + i;
                    XmlNodeList nodes = DBHelper.ConvertStringToNodeList(result.Trim(), tagName);
                    // Reading stops at the first index the helper reports as null.
                    if (nodes == null)
                        break;
                    foreach (XmlNode childNode in nodes)
                    {
                        BEBook book = new BEBook();
                        // Every group must hold all six child elements; for a missing one the
                        // indexer returns null, InnerText throws, and OnAppearing shows the
                        // message.
                        book.bookID = childNode["bookID"].InnerText;
                        book.title = childNode["title"].InnerText;
                        book.authorName = childNode["authorName"].InnerText;
                        book.isbn = childNode["isbn"].InnerText;
                        book.fieldName = childNode["fieldName"].InnerText;
                        book.fileName = childNode["fileName"].InnerText;
                        books.Add(book);
                    }
                }
            }

            return books;


        }
        /// <summary>
        /// Replaces only the first match, for example
        /// "&lt;output&gt;a&lt;/output&gt;&lt;output&gt;" becomes
        /// "&lt;subject0&gt;a&lt;/output&gt;&lt;output&gt;"; the text is returned unchanged when
        /// there is no match.
        /// </summary>
        private string ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        [Obsolete]
        void OnlinkTapped(object sender, EventArgs e)
        {

            try
            {
                Label label = (Label)sender;
                // The sender must be a Label whose first recognizer is a TapGestureRecognizer, or
                // the cast throws and the alert shows it.
                TapGestureRecognizer tgr = (TapGestureRecognizer)label.GestureRecognizers[0];
                // The command parameter must be an absolute URI string; otherwise the Uri
                // constructor throws.
                Device.OpenUri(new System.Uri(tgr.CommandParameter.ToString()));
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }

        }
    }
}
