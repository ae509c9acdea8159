using System;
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
                
                string postdata = String.Format("regNo={0}&details={1}", GlobalStudent.regNo, txtComplaint.Text);

                DBHelper.ExecuteWebServiceLink("complaint_insert", postdata);

                // Reached only if the insert call returns without throwing, so on failure the page
                // stays open and the typed text is kept.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // Not awaited, so the handler ends while the alert is still showing.
                _ = DisplayAlert("Alert", ex.Message, "OK");
            }
            
        }

	}
}
