/*
 * Displays one question by binding this page's XAML to the given BEQuestion.
 */
using TALVANIA.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionDetails : ContentPage
    {
        public QuestionDetails(  BEQuestion Question)
        {

            InitializeComponent();

            // Child elements inherit this context, so XAML bindings read the question's
            // properties.
            this.BindingContext = Question;
        }
    }
}
