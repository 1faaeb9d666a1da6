/*
 * Lets view models react to page lifecycle events without subclassing the page. BaseView exposes
 * three delegates that its overrides invoke after or instead of the base behaviour.
 * PageExtensions.WireViewModel forwards to newBaseViewModel.WireViewModel, which receives the page
 * as IContentPage.
 */
using System;
using JaldeZo.Abstractions;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    /// <summary>
    /// The base of the app's pages: hands the page's appearing, disappearing and back button to its view model.
    /// </summary>
    public class BaseView : ContentPage, IContentPage
    {
        public Action OnViewAppearing { get; set; }

        public Action OnViewDisappearing { get; set; }

        public Func<bool> OnNativeBackPressed { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            OnViewAppearing?.Invoke();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            OnViewDisappearing?.Invoke();
        }

        protected override bool OnBackButtonPressed()
        {
            // A handler returning true marks the back press as handled and skips the default. With
            // no handler, or a handler returning false, the default back handling runs.
            return (OnNativeBackPressed?.Invoke() ?? false) || base.OnBackButtonPressed();
        }
    }

    public static class PageExtensions
    {
        public static void WireViewModel<T>(this IContentPage view, T viewModel) where T : newBaseViewModel
        {
            newBaseViewModel.WireViewModel(view, viewModel);
        }
    }
}
