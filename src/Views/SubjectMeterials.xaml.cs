/*
 * Code-behind for a menu page whose click handlers each push a different course-material page onto
 * the navigation stack. Each handler builds a new page instance on every tap, so nothing is cached
 * or reused between taps.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubjectMeterials : ContentPage
    {
        public SubjectMeterials()
        {
            // InitializeComponent must run before anything else so the controls and event hookups
            // declared in XAML exist.
            InitializeComponent();
        }


        /// <summary>
        /// The handler is async void to match the event-handler signature, and no caller can catch
        /// an exception it throws. Awaiting PushAsync keeps the UI thread free while the new page
        /// is shown.
        /// </summary>
        private async void btnStudyMeterials(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.StudyMeterials());
        }
        private async void btnCoursePolicy(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.CoursePolicy());
        }
        private async void btnSlides(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.CourseSlides());
        }
        private async void btnVideos(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.CourseVideos());
        }
        private async void btnDropBox(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.CourseDropbox());
        }
        private async void btnGoogleDrive(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.CourseGoogleDrive());
        }
        private async void btnOneDrive(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.CourseOneDrive());
        }
        private async void btnSlideShare(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.CourseSlideShare());
        }
        private async void btnPodcasts(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.CoursePodcast());
        }
        private async void btnYoutubeVideos(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.CourseYoutube());
        }

    }
}
