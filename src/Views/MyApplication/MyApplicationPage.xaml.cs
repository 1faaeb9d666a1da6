/*
 * Code-behind for a page that lists applications under a row of header tabs. Picking a tab, or
 * pressing the left and right arrows, sends the chosen header to the view model's
 * ChangeSelectedHeaderCommand. The tab position recorded by HeaderList_SelectionChanged in index
 * is what the arrow handlers step from. Changes to the action menu's visibility drive its slide
 * and the shadow's fade. Tapping a search result scrolls the main list to that item, and the order
 * button flips the list's sort by creation date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.UiModels;
using JaldeZo.ViewModels.MyApplication;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.MyApplication
{
    public partial class MyApplicationPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor and also set as BindingContext, so handlers and XAML bindings
        /// share one view model.
        /// </summary>
        MyApplicationViewModel _myApplicationViewModel;

        SelectionUIModel _selection;
        /// <summary>
        /// Position of the current header in HeaderList. It is only written in
        /// HeaderList_SelectionChanged, and both arrow handlers move one step from it.
        /// </summary>
        int index;

        List<MyApplicationUIModel> tempApplicationslist;
        /// <summary>
        /// Starts true, so the first press of the order button sorts ascending, not descending.
        /// </summary>
        private bool isOrderDesc = true;

        public MyApplicationPage(SelectionUIModel selection = null)
        {
            InitializeComponent();
            headerList.StyleId = nameof(headerList); searchBar.StyleId = nameof(searchBar); applicationList.StyleId = nameof(applicationList);
            _myApplicationViewModel = new MyApplicationViewModel(selection);
            BindingContext = _myApplicationViewModel;
            actionMenu.PropertyChanged += ActionMenu_PropertyChanged; ;

            // When the saved language is "ar", the page lays out right to left and both arrows are
            // mirrored by rotating them 180 degrees.
            FlowDirection = JaldeZo.Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            leftArrow.RotationY = JaldeZo.Helpers.Settings.SavedLanguage == "ar" ? 180 : 0;
            rightArrow.RotationY = JaldeZo.Helpers.Settings.SavedLanguage == "ar" ? 180 : 0;
            this._selection = selection;
        }

        /// <summary>
        /// The animations are not awaited, so the menu slide and the shadow fade run together.
        /// Showing slides the menu to its origin over 500 ms. Hiding pushes it 800 units down over
        /// 800 ms.
        /// </summary>
        private void ActionMenu_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                if (actionMenu.IsVisible)
                {
                    boxShadowView.FadeTo(0.5, 250, Easing.SinIn);
                    actionMenu.TranslateTo(0, 0, 500, Easing.SpringIn);
                }
                else
                {
                    actionMenu.TranslateTo(0, 800, 800, Easing.SinOut);
                    boxShadowView.FadeTo(0, 500, Easing.SpringOut);

                }
            }
        }
        private async void HeaderList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                _selection = (e.CurrentSelection.FirstOrDefault() as SelectionUIModel);
                index = _myApplicationViewModel.HeaderList.IndexOf(_selection);
                if (_selection == null)
                    return;
                // Index 0 hides the left arrow and index 4 hides the right one, so 4 is taken as
                // the last tab. Any other index shows both arrows.
                switch (index)
                {
                    case 0:
                        leftArrow.IsVisible = false;
                        break;
                    case 4:
                        rightArrow.IsVisible = false;
                        break;
                    default:
                        leftArrow.IsVisible = true;
                        rightArrow.IsVisible = true;
                        break;
                }
                await Task.Delay(100);
                _myApplicationViewModel.ChangeSelectedHeaderCommand.Execute(_selection);
            }
            catch (Exception ex) { CommonUtils.ReportException(ex); }
        }

        private void LeftArrowHandler(object sender, EventArgs e)
        {
            try
            {
                // Stepping left only happens from index 1 up to the last position, so
                // HeaderList[index - 1] is never below 0.
                if (index > 0 && index <= _myApplicationViewModel.HeaderList.Count - 1)
                {
                    _myApplicationViewModel.SelectedHeader = _myApplicationViewModel.HeaderList[index - 1];
                    _myApplicationViewModel.ChangeSelectedHeaderCommand.Execute(_myApplicationViewModel.SelectedHeader);
                }
            }
            catch (Exception ex) { CommonUtils.ReportException(ex); }
        }

        private void RightArrowHandler(object sender, EventArgs e)
        {
            try
            {
                // Stepping right needs a next header, so index 3 in a five-item list selects
                // HeaderList[4].
                if (index < _myApplicationViewModel.HeaderList.Count - 1 && index >= 0)
                {
                    _myApplicationViewModel.SelectedHeader = _myApplicationViewModel.HeaderList[index + 1];

                    _myApplicationViewModel.ChangeSelectedHeaderCommand.Execute(_myApplicationViewModel.SelectedHeader);
                }
            }
            catch (Exception ex) { CommonUtils.ReportException(ex); }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first.
            _myApplicationViewModel.Init.Execute();
        }

        void BackIcon_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        void CloseActionMenu_Tapped(object sender, EventArgs e)
        {
            _myApplicationViewModel.ShowActionMenu = false;
            _myApplicationViewModel.ShowEditOption = false;
            // Clears the same three flags as a downward swipe, hiding the menu and both of its
            // options.
            _myApplicationViewModel.ShowProccedToPayment = false;
        }

        void SwipeActionMenu_Swiped(object sender, SwipedEventArgs e)
        {
            if (e.Direction == SwipeDirection.Down && actionMenu.IsVisible)
            {
                _myApplicationViewModel.ShowActionMenu = _myApplicationViewModel.ShowEditOption = _myApplicationViewModel.ShowProccedToPayment = false;
            }
        }


        void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            searchBar.Unfocus();
            // Fills the search box with the tapped item's ServiceName, centres that item in the
            // main list, then hides the suggestion list.
            _myApplicationViewModel.SearchKey = (e.Item as MyApplicationUIModel).ServiceName;
            applicationList.ScrollTo(e.Item, ScrollToPosition.Center, false);
            _myApplicationViewModel.ShowSearchList = false;
        }

        void OrderList_Clicked(object sender, System.EventArgs e)
        {
            // An empty list returns early, so isOrderDesc is not flipped.
            if (!_myApplicationViewModel.MyApplicationList.Any())
                return;

            // Builds a new sorted collection rather than reordering in place. Example: with
            // isOrderDesc true the items go oldest first and the flag becomes false, so the next
            // press puts them newest first.
            _myApplicationViewModel.MyApplicationList = isOrderDesc
                ? new System.Collections.ObjectModel.ObservableCollection<MyApplicationUIModel>(_myApplicationViewModel.MyApplicationList.OrderBy(x => x.CreationDate))
                : new System.Collections.ObjectModel.ObservableCollection<MyApplicationUIModel>(_myApplicationViewModel.MyApplicationList.OrderByDescending(x => x.CreationDate));
            isOrderDesc = !isOrderDesc;
        }
    }
}
