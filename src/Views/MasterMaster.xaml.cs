/*
 * Fills the side menu with one plain item per title. The list named ListView is declared by the
 * XAML, so InitializeComponent has to run before ItemsSource is set, or the field would still be
 * null.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALVANIA.Views
{
    /// <summary>
    /// Side menu of Master. Master switches on these titles, so each one must match a case there.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterMaster : ContentPage
    {
        public MasterMaster()
        {
            InitializeComponent();
            // The menu shows these entries top to bottom in this order, from Dashboard down to
            // LogOut.
            ListView.ItemsSource = new List<MasterMasterMenuItem>
            {
                new MasterMasterMenuItem { Title = "Dashboard" },
                new MasterMasterMenuItem { Title = "Personal Info" },
                new MasterMasterMenuItem { Title = "Fee Info" },
                new MasterMasterMenuItem { Title = "My Subjects" },
                new MasterMasterMenuItem { Title = "My Schedule" },
                new MasterMasterMenuItem { Title = "Online Library" },
                new MasterMasterMenuItem { Title = "Complaints" },
                new MasterMasterMenuItem { Title = "FAQs" },
                new MasterMasterMenuItem { Title = "LogOut" },
            };
        }
    }
}
