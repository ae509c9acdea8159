/*
 * Hosts a flyout made of a MasterMaster menu page and a detail area, which starts as Announcements
 * inside a NavigationPage. Picking a menu item replaces Detail with a new NavigationPage of the
 * matching page; "LogOut" instead makes a fresh Login the application's main page. After any pick,
 * the flyout closes and the selection is reset.
 */
using System.Reflection;
using Xamarin.Forms;

namespace TALVANIA.Views
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Master.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public class Master : global::Xamarin.Forms.MasterDetailPage
	{
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::TALVANIA.Views.MasterMaster MasterPage;
		public Master()
		{
			InitializeComponent();
			// This must follow InitializeComponent, because MasterPage is assigned there.
			MasterPage.ListView.ItemSelected += ListView_ItemSelected;
		}
		/// <summary>
		/// This constructor skips InitializeComponent, so MasterPage stays null and no ItemSelected
		/// handler is attached.
		/// </summary>
		public Master(Page detailpage)
		{
			Master = new MasterMaster();
			Detail = new NavigationPage(detailpage);
		}
		private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as MasterMasterMenuItem;
			if (item == null)
				return;
			// Matching is by exact title text. An unlisted title leaves Detail unchanged but still
			// closes the flyout.
			switch (item.Title)
			{
				case "Dashboard":
					Detail = new NavigationPage(new Announcements());
					break;
				case "Personal Info":
					Detail = new NavigationPage(new StudentInfo());
					break;
				case "Fee Info":
					Detail = new NavigationPage(new Fee());
					break;
				case "My Subjects":
					Detail = new NavigationPage(new Courses());
					break;
				case "My Schedule":
					Detail = new NavigationPage(new Schedule());
					break;
				case "Online Library":
					Detail = new NavigationPage(new Library());
					break;
				case "Complaints":
					Detail = new NavigationPage(new Complaint());
					break;
				case "FAQs":
					Detail = new NavigationPage(new FAQ());
					break;
				case "LogOut":
					NavigationPage NavPage = new NavigationPage(new Login());
					Application.Current.MainPage = NavPage;
					break;
			}
			IsPresented = false;
			// If this raises ItemSelected again, the value 0 is not a MasterMasterMenuItem. The
			// as-cast then gives null and the handler returns at once.
			MasterPage.ListView.SelectedItem = 0;
		}
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent()
		{
			if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery { AssemblyName = typeof(Master).GetTypeInfo().Assembly.GetName(), ResourcePath = "Views/Master.xaml", Instance = this }))
			{
				__InitComponentRuntime();
				return;
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null)
			{
				__InitComponentRuntime();
				return;
			}
			global::TALVANIA.Views.MasterMaster MasterPage = new global::TALVANIA.Views.MasterMaster();
			global::Xamarin.Forms.NavigationPage NavigationPage = new global::Xamarin.Forms.NavigationPage(new Announcements());
			Master NameScopeInitializer;
			global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(NameScopeInitializer = this) ?? new global::Xamarin.Forms.Internals.NameScope();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope(NameScopeInitializer, nameScope);
			nameScope.RegisterName("MasterPage", MasterPage);
			if ((MasterPage.StyleId) == (null))
				MasterPage.StyleId = ("MasterPage");
			this.MasterPage = MasterPage;
			this.SetValue(global::Xamarin.Forms.NavigationPage.HasNavigationBarProperty, false);
			Master = MasterPage;
			Detail = NavigationPage;
		}
		private void __InitComponentRuntime()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Master));
			MasterPage = this.FindByName<global::TALVANIA.Views.MasterMaster>("MasterPage");
		}
	}
}
