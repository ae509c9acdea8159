/*
 * Builds the login screen and turns a successful student login into app state plus a switch to the
 * main menu. OnSubmitClicked reads the picker and both entries and sends the trimmed, URL-encoded
 * credentials to the "student_login" web service on a background thread. It copies each field of
 * the returned record into the static GlobalStudent members, then makes a Master page the
 * application's main page. InitializeComponent either loads the XAML at runtime or builds the same
 * tree in code, and either way assigns the four control fields the constructor and handler rely
 * on.
 */
using System.Reflection;
using Xamarin.Forms;

namespace TALVANIA.Views
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Login.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public class Login : global::Xamarin.Forms.ContentPage
	{
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.Picker pkrType;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.Entry txtUserName;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.Entry txtPassword;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.ActivityIndicator isloading;
		public Login()
		{
			InitializeComponent();
			// The code-built tree starts the indicator with IsRunning true, so it is switched off
			// and hidden here until a submit begins.
			isloading.IsRunning = false;
			isloading.IsVisible = false;
		}
		private async void OnSubmitClicked(object sender, System.EventArgs e)
		{
			try
			{
				isloading.IsRunning = true;
				isloading.IsVisible = true;
				// In the code-built list, index 0 is "Student" and 1 is "Teacher". Any other
				// index, such as -1 with nothing selected, skips both branches and only clears the
				// indicator.
				if (pkrType.SelectedIndex == 0)
				{
					// Only empty strings are rejected here. Trimming is applied afterwards, when
					// the request body is built.
					if (txtUserName.Text != "" && txtPassword.Text != "")
					{
						{
							// Values are URL-encoded, so a '&' or '=' in either field stays in its field.
							string postData = "userName=" + System.Uri.EscapeDataString(txtUserName.Text.Trim()) + "&password=" + System.Uri.EscapeDataString(txtPassword.Text.Trim());
							// Task.Run keeps the blocking service call off the UI thread so the
							// indicator can animate. The await resumes on the UI context before
							// controls and pages are touched.
							string Result = await System.Threading.Tasks.Task.Run(() => Services.DBHelper.ExecuteWebServiceLink("student_login", postData));
							// A reply holding an <error> element counts as a failed login.
							if (!Result.Contains("<error>"))
							{
								// Renaming the <0> elements to <student_login> lets the node list
								// be selected by that name. Every matching node overwrites the
								// same static fields, so with several nodes the last one wins. A
								// missing child element makes the indexer return null, and the
								// InnerText access then throws into the catch.
								foreach (System.Xml.XmlNode Node in Services.DBHelper.ConvertStringToNodeList(Result.Replace("<0>", "<student_login>").Replace("</0>", "</student_login>"), "student_login"))
								{
									Models.GlobalStudent.kankorStudentID = Node["kankorStudentID"].InnerText;
									Models.GlobalStudent.regNo = Node["regNo"].InnerText;
									Models.GlobalStudent.studentName = Node["studentName"].InnerText;
									Models.GlobalStudent.fatherName = Node["fatherName"].InnerText;
									Models.GlobalStudent.grandFatherName = Node["grandFatherName"].InnerText;
									Models.GlobalStudent.contact = Node["contact"].InnerText;
									Models.GlobalStudent.email = Node["email"].InnerText;
									Models.GlobalStudent.tazkera = Node["tazkera"].InnerText;
									Models.GlobalStudent.dateOfBirth = Node["dateOfBirth"].InnerText;
									Models.GlobalStudent.picture = Node["picture"].InnerText;
									Models.GlobalStudent.gender = Node["gender"].InnerText;
									Models.GlobalStudent.programID = Node["programID"].InnerText;
									Models.GlobalStudent.programName = Node["programName"].InnerText;
									Models.GlobalStudent.batchID = Node["batchID"].InnerText;
									Models.GlobalStudent.shift = Node["shift"].InnerText;
									Models.GlobalStudent.section = Node["section"].InnerText;
									Models.GlobalStudent.semester = Node["semester"].InnerText;
								}
								// Replacing MainPage drops the login page from navigation
								// entirely, so back navigation cannot return to it.
								NavigationPage NavPage = new NavigationPage(new Master());
								Application.Current.MainPage = NavPage;
							}
							else
							{
								// DisplayAlert is not awaited, so the indicator is cleared right
								// after the alert is raised rather than after it is dismissed.
								DisplayAlert("Alert", "Invalid UserName Or Password", "OK");
							}
						}
					}
					else
					{
						DisplayAlert("Alert", "Please Enter UserName and Password", "OK");
					}
				}
				else if (pkrType.SelectedIndex == 1)
				{
					DisplayAlert("Alert", "Teacher Portal Is not Live", "OK");
				}
				isloading.IsRunning = false;
				isloading.IsVisible = false;
			}
			catch (System.Exception ex)
			{
				// Any failure ends here, such as a service error or a missing element. The
				// indicator reset is repeated because the try block's reset lines are skipped.
				DisplayAlert("Alert", ex.Message, "OK");
				isloading.IsRunning = false;
				isloading.IsVisible = false;
			}
		}
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent()
		{
			if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery { AssemblyName = typeof(Login).GetTypeInfo().Assembly.GetName(), ResourcePath = "Views/Login.xaml", Instance = this }))
			{
				__InitComponentRuntime();
				return;
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null)
			{
				__InitComponentRuntime();
				return;
			}
			global::Xamarin.Forms.ColumnDefinition column0 = new global::Xamarin.Forms.ColumnDefinition();
			global::Xamarin.Forms.RowDefinition row0 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition row1 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition row2 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition row3 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition row4 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition row5 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition row6 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition row7 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.Image image = new global::Xamarin.Forms.Image();
			global::Xamarin.Forms.Label lblport = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.Picker pkrType = new global::Xamarin.Forms.Picker();
			global::Xamarin.Forms.Label lblUserName = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.Entry txtUserName = new global::Xamarin.Forms.Entry();
			global::Xamarin.Forms.Label lblPassword = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.Entry txtPassword = new global::Xamarin.Forms.Entry();
			global::Xamarin.Forms.Button btnlogin = new global::Xamarin.Forms.Button();
			global::Xamarin.Forms.ActivityIndicator isloading = new global::Xamarin.Forms.ActivityIndicator();
			global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
			global::Xamarin.Forms.StackLayout stackLayout = new global::Xamarin.Forms.StackLayout();
			global::Xamarin.Forms.ScrollView scrollView = new global::Xamarin.Forms.ScrollView();
			Login NameScopeInitializer;
			global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(NameScopeInitializer = this) ?? new global::Xamarin.Forms.Internals.NameScope();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope(NameScopeInitializer, nameScope);
			nameScope.RegisterName("pkrType", pkrType);
			if ((pkrType.StyleId) == (null))
				pkrType.StyleId = ("pkrType");
			nameScope.RegisterName("txtUserName", txtUserName);
			if ((txtUserName.StyleId) == (null))
				txtUserName.StyleId = ("txtUserName");
			nameScope.RegisterName("txtPassword", txtPassword);
			if ((txtPassword.StyleId) == (null))
				txtPassword.StyleId = ("txtPassword");
			nameScope.RegisterName("isloading", isloading);
			if ((isloading.StyleId) == (null))
				isloading.StyleId = ("isloading");
			this.pkrType = pkrType;
			this.txtUserName = txtUserName;
			this.txtPassword = txtPassword;
			this.isloading = isloading;
			scrollView.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
			scrollView.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
			stackLayout.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(5, 5, 5, 5));
			grid.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(2, 2, 2, 2));
			column0.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
			grid.ColumnDefinitions.Add(column0);
			row0.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("80"));
			grid.RowDefinitions.Add(row0);
			row1.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("40"));
			grid.RowDefinitions.Add(row1);
			row2.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30"));
			grid.RowDefinitions.Add(row2);
			row3.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30"));
			grid.RowDefinitions.Add(row3);
			row4.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("40"));
			grid.RowDefinitions.Add(row4);
			row5.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("40"));
			grid.RowDefinitions.Add(row5);
			row6.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("40"));
			grid.RowDefinitions.Add(row6);
			row7.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("40"));
			grid.RowDefinitions.Add(row7);
			image.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
			image.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
			image.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 80.0);
			image.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("UniversityName.png"));
			grid.Children.Add(image);
			lblport.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
			lblport.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 0, 0, 0));
			lblport.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold"));
			lblport.SetValue(global::Xamarin.Forms.Label.TextProperty, "Student/Teacher:");
			grid.Children.Add(lblport);
			pkrType.SetValue(global::Xamarin.Forms.Picker.TitleProperty, "");
			pkrType.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
			pkrType.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, -30, 0, 0));
			pkrType.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
			pkrType.SetValue(global::Xamarin.Forms.VisualElement.IsEnabledProperty, false);
			pkrType.SetValue(global::Xamarin.Forms.Picker.TitleColorProperty, global::Xamarin.Forms.Color.Red);
			pkrType.Items.Add("Student");
			pkrType.Items.Add("Teacher");
			pkrType.SetValue(global::Xamarin.Forms.Picker.SelectedIndexProperty, 0);
			grid.Children.Add(pkrType);
			lblUserName.SetValue(global::Xamarin.Forms.Grid.RowProperty, 3);
			lblUserName.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(2, 0, 2, 0));
			lblUserName.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold"));
			lblUserName.SetValue(global::Xamarin.Forms.Label.TextProperty, "UserName :");
			grid.Children.Add(lblUserName);
			txtUserName.SetValue(global::Xamarin.Forms.Grid.RowProperty, 4);
			txtUserName.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(2, -20, 2, 0));
			txtUserName.SetValue(global::Xamarin.Forms.Entry.PlaceholderProperty, "Enter UserName");
			txtUserName.SetValue(global::Xamarin.Forms.Entry.TextProperty, "");
			grid.Children.Add(txtUserName);
			lblPassword.SetValue(global::Xamarin.Forms.Grid.RowProperty, 5);
			lblPassword.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(5, 10, 0, 5));
			lblPassword.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold"));
			lblPassword.SetValue(global::Xamarin.Forms.Label.TextProperty, "Password:");
			grid.Children.Add(lblPassword);
			txtPassword.SetValue(global::Xamarin.Forms.Grid.RowProperty, 6);
			txtPassword.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(2, -20, 2, 0));
			txtPassword.SetValue(global::Xamarin.Forms.Entry.IsPasswordProperty, true);
			txtPassword.SetValue(global::Xamarin.Forms.Entry.PlaceholderProperty, "Enter Password");
			txtPassword.SetValue(global::Xamarin.Forms.Entry.TextProperty, "");
			grid.Children.Add(txtPassword);
			btnlogin.SetValue(global::Xamarin.Forms.Grid.RowProperty, 7);
			btnlogin.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(5, 0, 5, 0));
			btnlogin.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Green);
			btnlogin.Clicked += OnSubmitClicked;
			btnlogin.SetValue(global::Xamarin.Forms.Button.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold"));
			btnlogin.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
			btnlogin.SetValue(global::Xamarin.Forms.Button.TextProperty, "Login");
			btnlogin.SetValue(global::Xamarin.Forms.Button.TextColorProperty, global::Xamarin.Forms.Color.White);
			btnlogin.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 200.0);
			grid.Children.Add(btnlogin);
			isloading.SetValue(global::Xamarin.Forms.ActivityIndicator.IsRunningProperty, true);
			grid.Children.Add(isloading);
			stackLayout.Children.Add(grid);
			scrollView.Content = stackLayout;
			Content = scrollView;
		}
		/// <summary>
		/// After LoadFromXaml, the fields are bound to the controls by their registered names, so a
		/// renamed element in the XAML would leave its field null.
		/// </summary>
		private void __InitComponentRuntime()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Login));
			pkrType = this.FindByName<global::Xamarin.Forms.Picker>("pkrType");
			txtUserName = this.FindByName<global::Xamarin.Forms.Entry>("txtUserName");
			txtPassword = this.FindByName<global::Xamarin.Forms.Entry>("txtPassword");
			isloading = this.FindByName<global::Xamarin.Forms.ActivityIndicator>("isloading");
		}
	}
}
