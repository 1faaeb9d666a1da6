/*
 * Page that receives its view model through the constructor, mirrors its layout for Arabic, stops
 * speech when hidden, and drives the header's corners from scrolling.
 */
using System;
using JaldeZo.ViewModels;
using Prism.Navigation;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Interfaces;
using JaldeZo.Helpers;

namespace JaldeZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationStudentsHomeTrack5 : BaseView
	{	
		public RegistrationStudentsHomeTrack5(RegistrationStudentsHomeTrackVM registrationStudentsHomeTrackVM) 
		{
			InitializeComponent();
			// A saved language of "ar" gives right-to-left; any other value, null included, gives
			// left-to-right.
			FlowDirection = Settings.SavedLanguage == "ar"
		   ? FlowDirection.RightToLeft
		   : FlowDirection.LeftToRight;
			JaldeZo.ViewModels.newBaseViewModel.WireViewModel(this, registrationStudentsHomeTrackVM);


		}
        protected override void OnAppearing()
        {

            
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {

            base.OnDisappearing();
            // Stops any speech still playing once the page is left.
            var textService = DependencyService.Get<ITextToSpeech>();

            textService.Stop();
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
		{
			try
			{
				// The vertical offset is passed as float; if this throws, the header gets 0
				// instead.
				gridHeaderView.OnCornerChangeing((float)e.ScrollY);
			}
			catch (Exception ex)
			{
				gridHeaderView.OnCornerChangeing(0);
				Console.WriteLine(ex.Message);
			}
		}
	}
}
