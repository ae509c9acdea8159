/*
 * Xamarin.Forms page whose layout is declared in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetail : ContentPage
    {
		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		public MasterDetail()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();            
        }
    }
}
