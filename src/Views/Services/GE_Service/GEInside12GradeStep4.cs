/*
 * Shows a page bound to a view model passed in by the caller, mirrored for Arabic. It stops speech
 * when the page leaves the screen, closes itself as a modal, and passes the scroll offset to the
 * header view.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Xamarin.Forms.Internals;

namespace JaldeZo.Views.Services.GE_Service
{
	[XamlFilePath("Views/Services/GE_Service/GEInside12GradeStep4.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class GEInside12GradeStep4 : ContentPage
	{
		public GEInside12GradeStep4(JaldeZo.ViewModels.Equivalency.GEInside12GradeViewModel gEInside12GradeViewModel)
		{
			InitializeComponent();
			// Right-to-left only when the saved language is exactly "ar"; any other value gives
			// left-to-right.
			FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
			BindingContext = gEInside12GradeViewModel;
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			DependencyService.Get<JaldeZo.Interfaces.ITextToSpeech>().Stop();
		}
		private void BackButton_Tapped(object sender, EventArgs e)
		{
			// The pop is not awaited, so IsFaulted only shows a failure already present when the
			// call returns.
			Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
		}
		private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
		{
			try
			{
				gridHeaderView.OnCornerChangeing((float)e.ScrollY);
			}
			catch (Exception ex)
			{
				// On failure the header is reset to offset zero before the exception is reported.
				gridHeaderView.OnCornerChangeing(0f);
				CommonUtils.ReportException(ex);
			}
		}
	}
}
