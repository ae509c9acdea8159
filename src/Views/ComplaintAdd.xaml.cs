using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TALVANIA.Services;
using TALVANIA.Models;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComplaintAdd : ContentPage
    {
        public ComplaintAdd ()
		{
		    InitializeComponent ();
		}

        async void OnAddClicked(object sender, EventArgs e)
        {
            // Submit the complaint and return to the previous page

            try
            {
                
                string postdata = String.Format("regNo={0}&details={1}", GlobalStudent.regNo, Uri.EscapeDataString(txtComplaint.Text));

                string reply = await Task.Run(() => DBHelper.ExecuteWebServiceLink("complaint_insert", postdata));

                // Pops only when the insert call returns without an <error> element, so on failure
                // the page stays open and the typed text is kept.
                if (!reply.Contains("<error>"))
                    await Navigation.PopAsync();
                else
                    _ = DisplayAlert("Alert", "Sorry, the complaint could not be saved. please try again", "OK");
            }
            catch (Exception ex)
            {
                // Not awaited, so the handler ends while the alert is still showing.
                _ = DisplayAlert("Alert", ex.Message, "OK");
            }
            
        }

	}
}
