/*
 * Shows one submitted assignment on a page bound to it, and opens its fileName as a URI when the
 * download handler runs.
 */
using TALVANIA.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentView : ContentPage
    {
        BEAssignmentSubmitted g_BeAssigmentSubmitted;
        public AssignmentView(BEAssignmentSubmitted BeAssigmentSubmitted)
        {
            InitializeComponent();
            g_BeAssigmentSubmitted = BeAssigmentSubmitted;
            BindingContext = g_BeAssigmentSubmitted;
        }

        [Obsolete]
        void onDownload(object sender, EventArgs e)
        {
            try
            {
                // A null or non-absolute fileName makes the Uri constructor throw, and the catch
                // below turns that into an alert.
                Device.OpenUri(new Uri(g_BeAssigmentSubmitted.fileName));

            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }
    }
}
