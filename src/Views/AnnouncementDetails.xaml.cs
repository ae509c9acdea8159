using TALVANIA.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementDetails : ContentPage
    {
        public AnnouncementDetails(BEAnnouncement Announcement)
        {
            InitializeComponent();

            // The XAML labels bind Title, Date and Description from this object.
            this.BindingContext = Announcement;
        }
    }
}
