using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FilePicker;
using System.Net.Http;
using System.Net.Http.Headers;
using Plugin.FilePicker.Abstractions;
using TALVANIA.Services;
using TALVANIA.Models;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscussionBoardCommentsAdd : ContentPage
    {
        /// <summary>
        /// Topic id from the constructor; it becomes the gdbID field of the request, so each page
        /// instance posts to one topic only.
        /// </summary>
        string g_gdbID;
        public DiscussionBoardCommentsAdd(string gdbID)
        {
            InitializeComponent();
            g_gdbID = gdbID;
        }
        private async void OnAddClicked(object sender, EventArgs e)
        {
            try
            {
                // Values are joined without encoding, so text holding & or = changes the fields
                // sent.
                string data = "regNo=" + GlobalStudent.regNo + "&gdbID=" + g_gdbID + "&d=" + txtComment.Text;
                DBHelper.ExecuteWebServiceLink("gdb_insert", data);
                // Returns to the previous screen after the insert call; on an exception the alert
                // shows and the page stays.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }

    }
}
