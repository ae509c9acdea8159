using TALVANIA.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAQDetails : ContentPage
    {
        public FAQDetails(BEFAQ FAQ)
        {
            InitializeComponent();

            // The XAML labels bind Question and Answer from this object.
            this.BindingContext = FAQ;
        }
    }
}
