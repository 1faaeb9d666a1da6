/*
 * Page code-behind that sets its layout direction from the saved language, binds a view model
 * built from the title, passes scroll offsets to the header view, and stops text-to-speech when
 * the page leaves the screen.
 */
using FFImageLoading.Forms;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Models;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Plugin.InputKit.Shared.Controls;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PermitEMSATAccess : BaseView
	{

		public PermitEMSATAccess(string Title)
		{
			InitializeComponent();
			// Only "ar" gives right-to-left; any other saved language gives left-to-right.
			this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

			this.WireViewModel<PermitEMSATAccessVM>(new PermitEMSATAccessVM(Title, null, null));

			// View Specific Setting that will be set globally if it is set here inside constructor eg view specific CheckBoxShape.
			SelectionView.GlobalSetting.FontSize = 18;
		}

		private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
		{
			try
			{
				gridHeaderView.OnCornerChangeing(Convert.ToSingle(e.ScrollY));
			}
			catch (Exception ex)
			{
				// If the conversion or header call fails, the header resets to offset zero.
				gridHeaderView.OnCornerChangeing(0);
				Console.WriteLine(ex.Message);
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			var tts = DependencyService.Get<ITextToSpeech>();
			// Stops speech so audio started here does not continue after leaving.
			tts.Stop();
		}
	}
}
