/*
 * Starts the app on the login page inside a navigation stack, so later pages can be pushed over
 * it.
 */
using Xamarin.Forms;

namespace TALVANIA
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new Views.Login());
        }
    }
}
