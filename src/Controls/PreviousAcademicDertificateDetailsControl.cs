/*
 * Defines two row views for editable lists: an academic certificate row and a travel period row.
 * Each is built from bound pickers or entries plus a delete button. Both use the static RowPicker
 * and RowEntry builders, whose binding paths resolve against the row's BindingContext, so the
 * bound item must expose those property names. The delete button removes nothing itself; it raises
 * an event that carries the bound item, leaving removal to the handler.
 */
using System;
using JaldeZo.Resources;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>One previous academic certificate row (bound to a PreviousCertificatesUIModel) with its delete button.</summary>
    public class PreviousAcademicDertificateDetailsControl : ContentView
    {
        public event EventHandler DeletePreviousStudyDetailTapped;

        public PreviousAcademicDertificateDetailsControl()
        {
            var delete = new Button { Text = ApplicationResource.Delete };
            // TappedEventArgs carries the row's BindingContext as its Parameter, so a handler can
            // tell which item to delete.
            delete.Clicked += (s, e) => DeletePreviousStudyDetailTapped?.Invoke(this, new TappedEventArgs(BindingContext));
            Content = new StackLayout
            {
                Children =
                {
                    RowPicker(ApplicationResource.Country, "CountriesList", "SelectedCountry"),
                    RowEntry(ApplicationResource.InstituteName, "InstituteName"),
                    RowEntry(ApplicationResource.CertificateTitle, "Title"),
                    RowPicker(ApplicationResource.StudyLevel, "StudyLevelsList", "StudyLevelId"),
                    RowPicker(ApplicationResource.YearOfStartStudy, "Years", "SelectedStudyStartYear"),
                    RowPicker(ApplicationResource.GraduateYear, "Years", "SelectedGraduationYear"),
                    delete
                }
            };
        }

        /// <summary>
        /// Binds ItemsSource to the given list path and SelectedItem two-way to the given selection
        /// path. Items are displayed by their Name property.
        /// </summary>
        internal static Picker RowPicker(string title, string items, string selected)
        {
            var picker = new Picker { Title = title, ItemDisplayBinding = new Binding("Name") };
            picker.SetBinding(Picker.ItemsSourceProperty, items);
            picker.SetBinding(Picker.SelectedItemProperty, selected, BindingMode.TwoWay);
            return picker;
        }

        /// <summary>
        /// Binds Text two-way, so typing writes straight back to the bound item's property.
        /// </summary>
        internal static Entry RowEntry(string placeholder, string text)
        {
            var entry = new Entry { Placeholder = placeholder };
            entry.SetBinding(Entry.TextProperty, text, BindingMode.TwoWay);
            return entry;
        }
    }

    /// <summary>One travel period row (exit and entry dates, dd-MM-yyyy, bound to a TravelDetailUIModel) with its delete button.</summary>
    public class TravelDetailsControl : ContentView
    {
        public event EventHandler DeleteTravelDetailTapped;

        public TravelDetailsControl()
        {
            var delete = new Button { Text = ApplicationResource.Delete };
            delete.Clicked += (s, e) => DeleteTravelDetailTapped?.Invoke(this, new TappedEventArgs(BindingContext));
            Content = new StackLayout
            {
                Children =
                {
                    PreviousAcademicDertificateDetailsControl.RowEntry(ApplicationResource.EnterValidExitDataInFormat, "ExitDate"),
                    PreviousAcademicDertificateDetailsControl.RowEntry(ApplicationResource.EnterValidEntryDateInFormat, "EntryDate"),
                    delete
                }
            };
        }
    }
}
