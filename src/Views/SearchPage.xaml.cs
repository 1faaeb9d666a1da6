/*
 * Code-behind for a search screen. The constructor wires a SearchViewModel and sets the search
 * entry's height from the saved language and the platform. Typing in the entry passes the keyword
 * to the view model, runs its search command and switches between the results layout and the
 * most-used services layout. Tap handlers push other pages or modals. DoBack decides whether back
 * navigation goes ahead, and leaving the page stops text-to-speech.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using System.Xml.Serialization;
using JaldeZo.Enums;
using JaldeZo.Model.UiModels;
using Plugin.Connectivity;
using JaldeZo.ViewModels;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using JaldeZo;
using FFImageLoading.Forms;
namespace JaldeZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchPage : BaseView, IPageLifeCycle
	{
		private SearchViewModel viewModel;
		/// <summary>
		/// Resolved from the app container when the page is constructed; only DoBack uses it.
		/// </summary>
		private readonly PageNavigationService _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();

		public SearchPage()
		{
			InitializeComponent ();
			viewModel = new SearchViewModel(null);
			newBaseViewModel.WireViewModel(this, viewModel);
			string savedLanguage = Settings.SavedLanguage;
			// Arabic gives 55 on Android and 50 on iOS; other languages give 45 on Android and 50
			// on iOS. Any other platform returns early and keeps the XAML height.
			if(savedLanguage=="ar")
			{
				string runtimePlatform = Device.RuntimePlatform;
				if (runtimePlatform != "Android")
				{
				  if (runtimePlatform != "iOS")
				  {
				    return;
				  }
				}
				else
				{
				  enSearch.HeightRequest = 55.0;
				  return;
				}
				enSearch.HeightRequest = 50.0;
			}
			else
			{
				string runtimePlatform = Device.RuntimePlatform;
				if (runtimePlatform != "Android")
				{
					if (runtimePlatform != "iOS")
					{
						return;
					}
				}
				else
				{
					enSearch.HeightRequest = 45.0;
					return;
				}
				enSearch.HeightRequest = 50.0;
			}
		}
		protected override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();



		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Stops any speech still playing so it does not go on after the page is gone.
			DependencyService.Get<ITextToSpeech>().Stop();

		}
		/// <summary>
		/// Returns false only when the main page is a MasterDetailPage whose detail stack holds at
		/// most one page and whose menu is hidden. In that case it also starts, without awaiting,
		/// navigation to the logged-in or logged-out menu. For example, a count of 1, IsPresented
		/// false and a logged-in user go to MenuPageDetailLogged and return false.
		/// </summary>
		public bool DoBack
		{
			get
			{
				MasterDetailPage masterDetailPage = PrismApplicationBase.Current.MainPage as MasterDetailPage;
				if (masterDetailPage != null)
				{
					if(!(masterDetailPage.Detail.Navigation.NavigationStack.Count > 1 || masterDetailPage.IsPresented))
					{
						if (!Settings.ISLogedIn)
						{
							_Pagenavigationservice.NavigateAsync("NavigationPage/MenuPageDetail");

						}
						else
						{
							_Pagenavigationservice.NavigateAsync("NavigationPage/MenuPageDetailLogged");
						}
						return false;
					}
					else
					{
						return true;
					}
				}
				return true;
			}
		}
		private async void serviceList_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Don't do anything if we just de-selected the row.
			if (e.Item == null) return;
			var myListView = sender as ListView;
			// Clearing the selection lets the same row be tapped again later.
			if (myListView != null) myListView.SelectedItem = null;
			var model = e.Item as NewServiceUIModel;
			
			// Opens the service card modally, passing the tapped item's card id and the item
			// itself.
			await Navigation.PushModalAsync(new ServiceCard(model.ServiceCardId,null,model));
			
		}

		private async void GotMedia_Tapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new News());
		}

		private async void Search_Tapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new SearchPage());
		}

		private async void Login_Tapped(object sender, EventArgs e)
		{
			await Navigation.PushModalAsync(new Login());
		}

		private async void Notification_Tapped(object sender, EventArgs e)
		{
			// Offline, an error alert is shown instead of opening notifications.
			if (!CrossConnectivity.Current.IsConnected)
			{
				await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK, null);
			}
			else
			{
				await Navigation.PushAsync(new NotificationPage());
			}
		}

		private async void Home_Tapped(object sender, EventArgs e)
		{
			if (Settings.ISLogedIn)
			{
				await Navigation.PushAsync(new MenuPageDetailLogged());

			}
			else
			{
				await Navigation.PushAsync(new MenuPageDetail());
			}
		}
		private void enSearch_TextChanged(object sender, TextChangedEventArgs e)
		{
			// The keyword must be set before the command runs, because the command gets only an
			// empty-string parameter.
			viewModel.TxtSearchKeyWord = e.NewTextValue;
			if (viewModel.SearchCommand.CanExecute(""))
			{
				viewModel.SearchCommand.Execute("");

			}
			// Null or empty text brings back the most-used services list.
			if (!string.IsNullOrEmpty(e.NewTextValue))
			{
				lytSearchResults.IsVisible = true;
				lytMostService.IsVisible = false;
			}
			else
			{
				lytSearchResults.IsVisible = false;
				lytMostService.IsVisible = true;
			}
		}
		private void GotoSettings_Tapped(object sender, EventArgs e)
		{
			Navigation.PushAsync(new Setting());
		}

		public async Task OnPageAppering()
		{
			// Calls the base OnAppearing directly and awaits nothing, so the returned task is
			// already complete.
			base.OnAppearing();
		}
		private void BackArrowTapped(object sender, EventArgs e)
		{
			Navigation.PopModalAsync();
		}
	}
}
