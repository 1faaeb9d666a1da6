/*
 * Shows a page for adding favourite services: it wraps the caller's favourites list in a view
 * model, wires that to the page, picks the layout direction from the saved language, and closes as
 * a modal.
 */
using JaldeZo.Model.UiModels;
using JaldeZo.ViewModels;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class AddFavoriteServicePage : BaseView
    {
        AddFavoriteServiceViewModel _vm;

        public AddFavoriteServicePage(ObservableCollection<NewServiceUIModel>
           favouritesList)
        {
            InitializeComponent();
            _vm = new AddFavoriteServiceViewModel(favouritesList,null);

            ViewModels.newBaseViewModel.WireViewModel(this, _vm);

            // Only "ar" gives right-to-left; any other saved value, including null, gives
            // left-to-right.
            if (Helpers.Settings.SavedLanguage == "ar")
                this.FlowDirection = Xamarin.Forms.FlowDirection.RightToLeft;
            else
                this.FlowDirection = Xamarin.Forms.FlowDirection.LeftToRight;

        }

        private void GoBack(object sender, EventArgs e)
        {
            // This pops the modal stack, so the page must have been pushed modally.
            Navigation.PopModalAsync();

        }
    }
}
