/*
 * Loads a subject's video materials when the page appears, binds them to a list view and hides the
 * loading indicator whether loading succeeds or fails. GetMeterials sends class, subject and
 * employee IDs from GlobalStudent to a web service, reshapes the XML reply and builds one
 * BEStudyMeterial per entry. Tapping a link opens either a full URL or a YouTube video.
 */
using TALVANIA.Models;
using TALVANIA.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TALVANIA.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CourseVideos : ContentPage
	{
		public CourseVideos()
		{
			InitializeComponent();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			try
			{
				// Task.Run keeps the blocking web call off the UI thread; the binding after the
				// await runs back on the page.
				List<BEStudyMeterial> list = await Task.Run(() => GetMeterials());
				lvStudyMeterials.ItemsSource = list;
				isloading.IsRunning = false;
				isloading.IsVisible = false;
			}
			catch (Exception error)
			{
				DisplayAlert("Alert", error.Message, "OK");
				isloading.IsRunning = false;
				isloading.IsVisible = false;
			}
		}

		public List<BEStudyMeterial> GetMeterials()
		{
			string parameters = "classID=" + GlobalStudent.MySubject_classID + "&subjectID=" + GlobalStudent.MySubject_subjectID.ToString() + "&empID=" + GlobalStudent.MySubject_empID;
			string Data = DBHelper.ExecuteWebServiceLink("materials_videos", parameters);
			Data = Data.Replace("<fileLocation>http://lms.example/study-files/</fileLocation>", "");
			List<BEStudyMeterial> materials = new List<BEStudyMeterial>();
			// A reply holding an <error> element gives an empty list.
			if (Data.Contains("<error>") == false)
			{
				// XML element names cannot start with a digit, so a tag such as <3> becomes
				// <subject3>; only indices 0 to 39 are rewritten.
				for (int a = 0; a < 40; a++)
				{
					Data = Data.Replace("<" + a.ToString() + ">", "<subject" + a.ToString() + ">");
					Data = Data.Replace("</" + a.ToString() + ">", "</subject" + a.ToString() + ">");
				}
				for (int a = 0; a < 40; a++)
				{
					XmlNodeList nodes = DBHelper.ConvertStringToNodeList(Data.Trim(), "subject" + a.ToString());
					// Parsing stops at the first index with no nodes, so any entries after a gap
					// are not read.
					if (nodes == null)
						break;
					foreach (XmlNode node in nodes)
					{
						BEStudyMeterial material = new BEStudyMeterial();
						// A missing date, title or fileName child throws here, and OnAppearing
						// catches it and shows the alert.
						material.date = node["date"].InnerText;
						material.title = node["title"].InnerText;
						material.fileName = node["fileName"].InnerText;
						materials.Add(material);
					}//end foreach

				}//end...for
			}
			return materials;
		}

		[System.Obsolete]
		async void OnlinkTapped(System.Object sender, System.EventArgs e)
		{
			try
			{
				// The label's first gesture recognizer must be a TapGestureRecognizer whose
				// CommandParameter holds the file name.
				string filename = ((TapGestureRecognizer)((Label)(sender)).GestureRecognizers[0]).CommandParameter.ToString();
				string url = "";
				
				if(filename.Contains("http")==true)
				{
					url = filename;
				}
				else
				{
					url = "https://www.youtube.com/watch?v="+ filename;
				}
				Device.OpenUri(new Uri(url));
			}
			catch (System.Exception error)
			{
				DisplayAlert("Alert", error.Message, "OK");
			}
		}
	}
}
