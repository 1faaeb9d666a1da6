/*
 * Code-behind for a form step that works on a CCCSuggestionViewModel handed in by the caller, so
 * choices made here land on that same object. The constructor sets the layout direction from the
 * saved language and binds the page to the view model. Checkbox handlers show or hide a free-text
 * entry on the row whose id is "-99", and a separate handler shows or hides the service section. A
 * tap opens a searchable popup picker whose callback writes the chosen service back to the view
 * model, and leaving the page stops text-to-speech.
 */
using System;
using System.Linq;
using JaldeZo.Controls.Dialogue;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class CCCSuggestionStep2 : BaseView
    {
        /// <summary>
        /// Stays null if the constructor throws before assigning it, which is why every handler
        /// tests it first.
        /// </summary>
        private CCCSuggestionViewModel _vm;

        public CCCSuggestionStep2(CCCSuggestionViewModel vm)
        {
            try
            {
                InitializeComponent();
                // Only the saved language "ar" gives right-to-left layout; every other value,
                // including null, gives left-to-right.
                FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
                _vm = vm;
                // Clears the busy flag on the shared view model before it becomes the binding
                // context.
                _vm.PageIsBusy = false;
                BindingContext = _vm;
            }
            catch (Exception ex)
            {
                // Failures are only printed, so the page still opens, possibly without a binding
                // context.
                Console.WriteLine(ex.Message);
            }
        }

        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so IsFaulted shows the task's state at that moment, not how
            // the navigation ends.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }
        

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (_vm != null)
            {
                try
                {
                    // The vertical scroll offset drives the header's corner shape; if that throws,
                    // the corners are reset with an offset of 0.
                    gridHeaderView.OnCornerChangeing((float)e.ScrollY);
                }
                catch (Exception ex)
                {
                    gridHeaderView.OnCornerChangeing(0);
                    Console.WriteLine(ex.Message);
                }
            }
        }

        private void OnCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            if (_vm != null)
            {
                // Each checkbox sits in a list row, so its binding context is that row's lookup
                // item.
                var BindObject = (sender as CheckBox).BindingContext as LookupsUiModel;
                if (BindObject != null)
                {
                    if (BindObject.IsBenificaryChecked && BindObject.id.Equals("-99"))
                    {
                        // A null text becomes an empty string and any existing text is kept, so
                        // the entry shows a string and not null.
                        BindObject.BenificaryOtherEntry = string.IsNullOrEmpty(BindObject.BenificaryOtherEntry) ? string.Empty : BindObject.BenificaryOtherEntry;
                        BindObject.IsVisibleBussinessCategoryEntry = true;
                    }
                    else
                    {
                        // Unchecking the row, or checking any row other than "-99", hides that
                        // row's entry.
                        BindObject.IsVisibleBussinessCategoryEntry = false;
                    }
                }
            }

        }

        private void OnCheckChangedIsApplicaiton(object sender, CheckedChangedEventArgs e)
        {
            if (_vm != null)
            {
                var BindObject = (sender as CheckBox).BindingContext as LookupsUiModel;
                if (BindObject != null)
                {
                    // Same rule as the beneficiary handler, applied to the application-scope entry
                    // and its own checked flag.
                    if (BindObject.IsApplicationChecked && BindObject.id.Equals("-99"))
                    {
                        BindObject.ApplicationOtherEntry = string.IsNullOrEmpty(BindObject.ApplicationOtherEntry) ? string.Empty : BindObject.ApplicationOtherEntry;
                        BindObject.IsVisibleApplicationScopeEntry = true;
                    }
                    else
                    {
                        BindObject.IsVisibleApplicationScopeEntry = false;
                    }
                }
            }

        }

        private void OnCheckChangedRelative(object sender, CheckedChangedEventArgs e)
        {
            if (_vm != null)
            {
                // Reads the view model's flag rather than e.Value, so the service section follows
                // IsCheckedRelative.
                if (_vm.IsCheckedRelative)
                {
                    _vm.IsVisibleService = true;
                }
                else
                {
                    _vm.IsVisibleService = false;
                }
            }

        }

        private async void Handle_Tapped_UserType(object sender, EventArgs e)
        {
            try
            {
                if (_vm != null)
                {
                    // The picker works on names only; the callback maps the chosen name back to an
                    // item.
                    var servicelist = _vm.ServiceList.Select(x => x.Name).ToList();
                    var pickerDialogue = new PickerDialogueSettings
                    {
                        ListData = servicelist,
                        SelectedObject = _vm.SelectedService?.Name,
                        TitleText = ApplicationResource.services
                    };
                    pickerDialogue.Search += (obj) =>
                    {
                        try
                        {
                            // The first item with that exact name wins; if no item matches,
                            // SelectedService becomes null.
                            _vm.SelectedService = _vm.ServiceList.FirstOrDefault(x => x.Name.Equals(obj));
                        }
                        catch (Exception ex)
                        {
                            ex.LogException();
                        }
                    };
                    var pageDialogue = new PickerSearchDialogueCustom(pickerDialogue);
                    await Navigation.PushPopupAsync(pageDialogue);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

    }
}
