/*
 * Shows a page whose web view loads the given address, passed through unchanged as a URL source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayVideos : ContentPage
    {
        public PlayVideos(string address)
        {
            InitializeComponent();
            web.Source = new UrlWebViewSource { Url = address };
        }
    }
}
