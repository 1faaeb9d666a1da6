/*
 * Exposes a Xamarin.Forms page's binding context, navigation and two alert overloads. It also has
 * settable Action and Func<bool> hooks for appearing, disappearing and native back press.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.Abstractions
{
    public interface IContentPage
    {
        object BindingContext { get; set; }
        INavigation Navigation { get; }

        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);

        Action OnViewAppearing { get; set; }
        Action OnViewDisappearing { get; set; }
        Func<bool> OnNativeBackPressed { get; set; }
    }
}
