/*
 * Each handler writes a day code into the shared Day field and pushes a ScheduleDetail page built
 * from it, numbering Saturday "1" through Thursday "6". Any exception from navigation is caught
 * and its message shown in an alert.
 */
using System;

namespace TALVANIA.Views
{
  [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
  public partial class Schedule : global::Xamarin.Forms.ContentPage
	{
		public Schedule ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Holds the last tapped day code; "0" is never sent, because each handler assigns Day
		/// before navigating.
		/// </summary>
		string Day = "0";

		private async void btnSaturday(object sender, EventArgs e)
		{
			try
			{
				Day = "1";
				// The code goes over as a string, so tapping Saturday opens ScheduleDetail("1").
				await Navigation.PushAsync(new ScheduleDetail(Day));
			}
			catch (Exception ex)
			{
				DisplayAlert("Alert", ex.Message, "OK");
			}
		}
		private async void btnSunday(object sender, EventArgs e)
		{
			try
			{
				Day = "2";
				await Navigation.PushAsync(new ScheduleDetail(Day));
			}
			catch (Exception ex)
			{
				DisplayAlert("Alert", ex.Message, "OK");
			}
		}

		private async void btnMonday(object sender, EventArgs e)
		{
			try
			{

				Day = "3";
				await Navigation.PushAsync(new ScheduleDetail(Day));
			}
			catch (Exception ex)
			{
				DisplayAlert("Alert", ex.Message, "OK");
			}
		}
		private async void btnTuesday(object sender, EventArgs e)
		{
			try
			{
				Day = "4";
				await Navigation.PushAsync(new ScheduleDetail(Day));
			}
			catch (Exception ex)
			{
				DisplayAlert("Alert", ex.Message, "OK");
			}
		}
		private async void btnWednesday(object sender, EventArgs e)
		{
			try
			{
				Day = "5";
				await Navigation.PushAsync(new ScheduleDetail(Day));
			}
			catch (Exception ex)
			{
				DisplayAlert("Alert", ex.Message, "OK");
			}
		}
		private async void btnThursday(object sender, EventArgs e)
		{
			try
			{
				Day = "6";
				// Thursday gets the highest code, "6", ending the Saturday-first numbering.
				await Navigation.PushAsync(new ScheduleDetail(Day));
			}
			catch (Exception ex)
			{
				DisplayAlert("Alert", ex.Message, "OK");
			}
		}
	}
}
