// Stand-in for the phone and its Xamarin.Forms platform, since no Xamarin.Forms renderer is
// served here. It starts the app's own App, shows each page as text and takes typed taps, one
// command a line on standard input (see README). Its one argument is the address of the school
// server replacement, which it sets as the phone's HTTP proxy.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: Phone SERVER-ADDRESS   (e.g. http://127.0.0.1:5080)");
                return 2;
            }
            // WebClient takes the proxy from WebRequest, HttpClient from its own default.
            HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = new WebProxy(args[0]);

            var ui = new UiThread();
            SynchronizationContext.SetSynchronizationContext(ui);
            var platform = new PhonePlatform(ui);
            Device.PlatformServices = platform;
            Device.Info = new PhonePlatform.PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
            var screen = new Screen(ui);
            MessagingCenter.Subscribe<Page, AlertArguments>(screen, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("ALERT " + alert.Title + ": " + alert.Message);
                alert.SetResult(alert.Accept != null);
            });
            try
            {
                new TALVANIA.App();
                screen.Show();
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line == "")
                        continue;
                    if (line == "quit")
                        break;
                    screen.Run(line);
                    screen.Show();
                }
                return 0;
            }
            catch (Exception ex)
            {
                // An unhandled exception ends the app, as it would on the phone.
                Console.WriteLine("APP ENDED " + ex.GetType().Name + ": " + ex.Message);
                Console.Error.WriteLine(ex);
                return 1;
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(screen, Page.AlertSignalName);
                SynchronizationContext.SetSynchronizationContext(null);
            }
        }
    }
}
