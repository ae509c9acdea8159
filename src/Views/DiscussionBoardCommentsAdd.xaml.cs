using System;
using System.Threading.Tasks;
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
                // The comment is URL-encoded, so text holding & or = stays in its field.
                string data = "regNo=" + GlobalStudent.regNo + "&gdbID=" + g_gdbID + "&d=" + Uri.EscapeDataString(txtComment.Text);
                string reply = await Task.Run(() => DBHelper.ExecuteWebServiceLink("gdb_insert", data));
                // Returns to the previous screen once the comment is stored; on an <error> reply or
                // an exception the alert shows and the page stays.
                if (!reply.Contains("<error>"))
                    await Navigation.PopAsync();
                else
                    DisplayAlert("Alert", "Sorry, the comment could not be saved. please try again", "OK");
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }

    }
}
