/*
 * Course detail page whose seven button handlers each push a newly created page onto the
 * navigation stack, leaving this page underneath so back navigation returns here; the handlers
 * share no state and may fire in any order.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseDetails : ContentPage
    {
        public CourseDetails()
        {
            // InitializeComponent must run before anything else, because it builds the controls
            // and event wiring declared in the page's XAML.
            InitializeComponent();
        }
        /// <summary>
        /// Each handler awaits PushAsync, so any exception from a page constructor or the push
        /// surfaces inside this async void handler.
        /// </summary>
        async void btnAssignments(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Assignment());
        }
        async void btnaskquestions(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Questions());
        }
        async void btnDiscussionBoards(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DiscussionBoard());
        }
        async void btnResults(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Result());
        }
        async void btnCourseMeterials(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SubjectMeterials());
        }
        async void btncourcecontents(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SubjectContents());
        }
        async void btnattandance(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SubjectAttendance());
        }
    }
}
