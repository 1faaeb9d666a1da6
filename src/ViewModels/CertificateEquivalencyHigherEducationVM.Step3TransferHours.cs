/*
 * Runs the third step of a higher-education certificate equivalency form, where the user records
 * transfer hours as a university or college, a country and a count of years or hours. Text
 * properties copy non-empty input into the shared CertificateEquivalencyHigherEducationUi model.
 * Step3Validation reads that model and SelectCountry3 and then does one of three things: shows a
 * missing-field alert, sends the entry through SubmitMethodStep3 or UpdateMethodStep3, or opens
 * the next page. A successful add appends a TransferHoursUiModel to SelectedTransferHours, grows
 * ListHeight and resets the inputs. Five numbered row slots each have a flag, a country, a count
 * and a delete routine that asks for confirmation, and the Draw methods build row controls in code
 * with per-platform spacing.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class CertificateEquivalencyHigherEducationVM : newBaseViewModel
    {
        /// <summary>
        /// SelectCountry1
        /// </summary>
        public LookupsUiModel SelectCountry1
        {
            get => _SelectCountry1;
            // A null assignment is ignored: the backing field keeps its previous country and no
            // change notification is raised, so bound views keep showing the old selection.
            set
            {
                if (value == null) { return; }
                _SelectCountry1 = value;
                NotifyPropertyChanged(nameof(SelectCountry1));
            }
        }

        /// <summary>
        /// SelectCountry2
        /// </summary>
        public LookupsUiModel SelectCountry2
        {
            get => _SelectCountry2;
            // Same rule as SelectCountry1: assigning null returns before the field or the
            // notification is touched.
            set
            {
                if (value == null) { return; }
                _SelectCountry2 = value;
                NotifyPropertyChanged(nameof(SelectCountry2));
            }
        }

        /// <summary>
        /// SelectCountry3
        /// </summary>
        public LookupsUiModel SelectCountry3
        {
            get => _SelectCountry3;
            // This slot is the one Step3Validation, SubmitMethodStep3 and CreateStep3JsonModel
            // read. Because null is ignored here, SubmitMethodStep3 resets it by assigning a new
            // LookupsUiModel rather than null.
            set
            {
                if (value == null){return;}
                _SelectCountry3 = value;
                NotifyPropertyChanged(nameof(SelectCountry3));
            }
        }

        /// <summary>
        /// SelectCountry4
        /// </summary>
        public LookupsUiModel SelectCountry4
        {
            get => _SelectCountry4;
            // Null is ignored, so clearing this slot requires assigning a non-null model.
            set
            {
                if (value == null) { return; }
                _SelectCountry4 = value;
                NotifyPropertyChanged(nameof(SelectCountry4));
            }
        }

        /// <summary>
        /// SelectCountry5
        /// </summary>
        public LookupsUiModel SelectCountry5
        {
            get => _SelectCountry5;
            // Null is ignored, as for the other country slots.
            set
            {
                if (value == null) { return; }
                _SelectCountry5 = value;
                NotifyPropertyChanged(nameof(SelectCountry5));
            }
        }

        /// <summary>
        /// ListHeight
        /// </summary>
        public double ListHeight
        {
            get => _ListHeight;
            // SubmitMethodStep3 adds 205 to this value for every entry it appends, so a list with
            // two submitted rows that started at 0 reports 410.
            set
            {
                _ListHeight = value;
                NotifyPropertyChanged(nameof(ListHeight));
            }
        }

        /// <summary>
        /// CountOfYears_HoursTransfered
        /// </summary>
        public string CountOfYears_HoursTransfered
        {
            get => _CountOfYears_HoursTransfered;
            set
            {
                // The raw value, including an empty string, is kept for binding, while the shared
                // model gets null for empty input. For example, "" stores null and "12" stores
                // "12". A whitespace value such as "  " is copied as-is, and Step3Validation then
                // rejects it through IsNullOrWhiteSpace.
                _CountOfYears_HoursTransfered = value;
                NotifyPropertyChanged(nameof(CountOfYears_HoursTransfered));
                // This test reads the property just assigned, so it sees the same value as the
                // field.
                if (!string.IsNullOrEmpty(CountOfYears_HoursTransfered))
                {
                    CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered = CountOfYears_HoursTransfered;

                }
                else
                {
                    CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered = null;
                }

            }
        }

        /// <summary>
        /// University_College
        /// </summary>
        public string University_College
        {
            get => _University_College;
            set
            {
                // Mirrors the text into the shared model with the same empty-to-null rule as
                // CountOfYears_HoursTransfered. SubmitMethodStep3 sets this property to null after
                // a successful add, which also nulls the model field.
                _University_College = value;
                NotifyPropertyChanged(nameof(University_College));
                if (!string.IsNullOrEmpty(University_College))
                {
                    CertificateEquivalencyHigherEducationUi.University_College = University_College;

                }
                else
                {
                    CertificateEquivalencyHigherEducationUi.University_College = null;
                }

            }
        }

        /// <summary>
        /// CountOfYearsHoursTransfered1
        /// </summary>
        public string CountOfYearsHoursTransfered1
        {
            get => _CountOfYearsHoursTransfered1;
            set
            {
                // Plain bindable value for row slot 1. It has no link to the shared model, and
                // DelEnteries1 resets it to an empty string.
                _CountOfYearsHoursTransfered1 = value;
                NotifyPropertyChanged(nameof(CountOfYearsHoursTransfered1));
            }
        }

        /// <summary>
        /// CountOfYearsHoursTransfered2
        /// </summary>
        public string CountOfYearsHoursTransfered2
        {
            get => _CountOfYearsHoursTransfered2;
            set
            {
                // Row slot 2 count, cleared to an empty string by DelEnteries2.
                _CountOfYearsHoursTransfered2 = value;
                NotifyPropertyChanged(nameof(CountOfYearsHoursTransfered2));
            }
        }

        /// <summary>
        /// CountOfYearsHoursTransfered3
        /// </summary>
        public string CountOfYearsHoursTransfered3
        {
            get => _CountOfYearsHoursTransfered3;
            set
            {
                // Row slot 3 count. This is separate from CountOfYears_HoursTransfered, which is
                // what validation and submission read.
                _CountOfYearsHoursTransfered3 = value;
                NotifyPropertyChanged(nameof(CountOfYearsHoursTransfered3));
            }
        }

        /// <summary>
        /// CountOfYearsHoursTransfered4
        /// </summary>
        public string CountOfYearsHoursTransfered4
        {
            get => _CountOfYearsHoursTransfered4;
            set
            {
                // Row slot 4 count, cleared by DelEnteries4.
                _CountOfYearsHoursTransfered4 = value;
                NotifyPropertyChanged(nameof(CountOfYearsHoursTransfered4));
            }
        }

        /// <summary>
        /// CountOfYearsHoursTransfered5
        /// </summary>
        public string CountOfYearsHoursTransfered5
        {
            get => _CountOfYearsHoursTransfered5;
            set
            {
                // Row slot 5 count, cleared by DelEnteries5.
                _CountOfYearsHoursTransfered5 = value;
                NotifyPropertyChanged(nameof(CountOfYearsHoursTransfered5));
            }
        }

        /// <summary>
        /// First
        /// </summary>
        public bool First
        {
            get => _First;
            set
            {
                // Flag for row slot 1. DelEnteries1 only prompts for deletion while it is true and
                // sets it back to false once the user confirms.
                _First = value;
                NotifyPropertyChanged(nameof(First));
            }
        }

        /// <summary>
        /// Second
        /// </summary>
        public bool Second
        {
            get => _Second;
            set
            {
                // Flag for row slot 2, checked and cleared by DelEnteries2.
                _Second = value;
                NotifyPropertyChanged(nameof(Second));
            }
        }

        /// <summary>
        /// Third
        /// </summary>
        public bool Third
        {
            get => _Third;
            set
            {
                // Flag for row slot 3, checked and cleared by DelEnteries3.
                _Third = value;
                NotifyPropertyChanged(nameof(Third));
            }
        }

        /// <summary>
        /// Fourth
        /// </summary>
        public bool Fourth
        {
            get => _Fourth;
            set
            {
                // Flag for row slot 4, checked and cleared by DelEnteries4.
                _Fourth = value;
                NotifyPropertyChanged(nameof(Fourth));
            }
        }

        /// <summary>
        /// Fifth
        /// </summary>
        public bool Fifth
        {
            get => _Fifth;
            set
            {
                // Flag for row slot 5, checked and cleared by DelEnteries5.
                _Fifth = value;
                NotifyPropertyChanged(nameof(Fifth));
            }
        }

        /// <summary>
        /// AddEnteries
        /// </summary>
        private void AddEnteries(object obj)
        {
            try
            {
                // Starts the non-draft path: IsSave is false, so a valid entry is sent and the
                // next page opens on success. The command parameter is passed along as the add
                // text. A null parameter makes ToString throw, which is caught below and shown as
                // the server error dialog.
                string Result = obj.ToString();
                Step3Validation(false, Result);
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// DelEnteries5
        /// </summary>
        private async void DelEnteries5(object obj)
        {
            try
            {
                // Nothing happens when slot 5 is not active, so repeated taps on an empty slot
                // show no prompt.
                if (Fifth)
                {
                    // Waits for the Yes/No choice. Only a true result clears the slot; No leaves
                    // every field as it was.
                    bool Result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (Result)
                    {
                        // The flag goes first, then the university text and count are emptied. The
                        // country assignment that follows is a null assignment, and the
                        // SelectCountry5 setter ignores it.
                        Fifth = false;
                        UniversityCollegeSecondary5 = "";
                        CountOfYearsHoursTransfered5 = "";
                        SelectCountry5 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the alert or the property setters shows the generic server
                // error dialog instead of propagating out of this async void handler.
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// DelEnteries4
        /// </summary>
        private async void DelEnteries4(object obj)
        {
            try
            {
                // Same confirm-then-clear sequence as DelEnteries5, applied to slot 4.
                if (Fourth)
                {
                    bool Result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (Result)
                    {
                        // Clears the slot 4 flag, university text and count. The null country
                        // assignment is dropped by the setter.
                        Fourth = false;
                        UniversityCollegeSecondary4 = "";
                        CountOfYearsHoursTransfered4 = "";
                        SelectCountry4 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// DelEnteries3
        /// </summary>
        private async void DelEnteries3(object obj)
        {
            try
            {
                // Slot 3 uses the same guard and confirmation. These resets touch the numbered
                // slot fields, not the shared model fields that Step3Validation reads.
                if (Third)
                {
                    bool Result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (Result)
                    {
                        Third = false;
                        UniversityCollegeSecondary3 = "";
                        CountOfYearsHoursTransfered3 = "";
                        SelectCountry3 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// DelEnteries2
        /// </summary>
        private async void DelEnteries2(object obj)
        {
            try
            {
                // Slot 2 deletion: prompts only while Second is true.
                if (Second)
                {
                    bool Result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (Result)
                    {
                        Second = false;
                        UniversityCollegeSecondary2 = "";
                        CountOfYearsHoursTransfered2 = "";
                        SelectCountry2 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }
        /// <summary>
        /// DelEnteries1
        /// </summary>
        private async void DelEnteries1(object obj)
        {
            try
            {
                // Slot 1 deletion: prompts only while First is true, then clears the slot's flag,
                // text and count after a Yes.
                if (First)
                {
                    bool Result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (Result)
                    {
                        First = false;
                        UniversityCollegeSecondary1 = "";
                        CountOfYearsHoursTransfered1 = "";
                        SelectCountry1 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// RemoveEntries
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveEntries(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// DrawUniversityCollegeSecondary
        /// </summary>
        private Grid DrawUniversityCollegeSecondary()
        {
            // Builds one labelled text row in code and returns its Grid. If building fails, an
            // empty Grid is returned after the error dialog, so callers always get a non-null
            // view.
            try
            {
                double LeftSwipe = 0;
                double TopMineNumber = 0;

                Grid GridLayout1 = new Grid();

                // Per-platform offsets. Android moves the entry up 18 units and shifts the label 3
                // units right. iOS moves the entry up 12 units and adds 5 units of vertical grid
                // margin. Any other platform keeps a zero offset and the grid's default margin.
                switch (Device.RuntimePlatform)
                {
                    case "Android":
                        TopMineNumber = -18;
                        LeftSwipe = 3;
                        GridLayout1.Margin = new Thickness(0);
                        break;
                    case "iOS":
                        TopMineNumber = -12;
                        GridLayout1.Margin = new Thickness(0, 5);
                        break;
                    default:
                        TopMineNumber = 0;
                        break;
                }


                // Forces left-to-right layout for this row whatever the page's direction, with one
                // auto-sized row.
                GridLayout1.FlowDirection = FlowDirection.LeftToRight;
                GridLayout1.Style = GetResourceValue("EnrtyGrid") as Style;
                GridLayout1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                StackLayout stackLayout1 = new StackLayout();

                stackLayout1.Children.Add(new Label { Text = ApplicationResource.UniversityCollegeSecondary, Style = GetResourceValue("lblEntry") as Style, Margin = new Thickness(LeftSwipe, 0, 0, 0) });

                ImageEntry ImageEntry1 = new ImageEntry();

                ImageEntry1.HorizontalOptions = LayoutOptions.FillAndExpand;

                ImageEntry1.HorizontalTextAlignment = TextAlignment.Start;

                // Caps input at 200 characters. The asterisk image marks the field as required.
                ImageEntry1.MaxLength = 200;
                ImageEntry1.Image = "asterix";
                ImageEntry1.ImageAlignment = ApplicationResource.ImageAligmentt;
                ImageEntry1.Placeholder = ApplicationResource.UniversityCollegeSecondary;
                ImageEntry1.Style = GetResourceValue("ImageEntryStyle") as Style;
                ImageEntry1.Margin = new Thickness(0, TopMineNumber, 0, 0);

                // The handler runs for every property change on the entry, not only for Text
                // changes.
                ImageEntry1.PropertyChanged += UpdateUniversityText;
                // Binds the entry text by path to UniversityCollegeSecondary1 on whatever
                // BindingContext the control inherits. No explicit source is set here.
                ImageEntry1.SetBinding(Entry.TextProperty, "UniversityCollegeSecondary1");

                stackLayout1.Children.Add(ImageEntry1);

                GridLayout1.Children.Add(stackLayout1);


                return GridLayout1;
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
                return new Grid();
            }

        }

        /// <summary>
        /// UpdateUniversityText
        /// </summary>
        private void UpdateUniversityText(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only reads the entry's current text into a local variable. A sender that is not
                // an ImageEntry ends up in the catch.
                string Result = (sender as ImageEntry).Text;

            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// DrawCountryPicker
        /// </summary>
        private Grid DrawCountryPicker()
        {
            // Builds a country row: a label, then a horizontal strip holding the picker, a
            // dropdown image and a required-field asterisk, then a one-unit-high grey line under
            // them.
            try
            {
                double LeftSwipe = 0;

                Grid GridLayout1 = new Grid();
                StackLayout stackLayout2 = new StackLayout();
                StackLayout stackLayout3 = new StackLayout();

                // Only Android and iOS get margins here. On other platforms the two inner stack
                // layouts keep their defaults and the label has no left shift.
                switch (Device.RuntimePlatform)
                {
                    case "Android":
                        LeftSwipe = 3;
                        GridLayout1.Margin = new Thickness(0);
                        // The negative top margin pulls the picker strip up toward the label: by
                        // 12 units top and bottom on Android, or 17 units at the top on iOS.
                        stackLayout2.Margin = new Thickness(0, -12);
                        stackLayout3.Margin = new Thickness(4, 0);
                        break;
                    case "iOS":
                        GridLayout1.Margin = new Thickness(0, 5);
                        stackLayout2.Margin = new Thickness(0, -17, 0, 0);
                        stackLayout3.Margin = new Thickness(0);
                        break;
                }


                GridLayout1.FlowDirection = FlowDirection.LeftToRight;
                GridLayout1.Style = GetResourceValue("EnrtyGrid") as Style;
                GridLayout1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                StackLayout stackLayout1 = new StackLayout();

                stackLayout1.Children.Add(new Label { Text = ApplicationResource.Country, Style = GetResourceValue("lblEntry") as Style, Margin = new Thickness(LeftSwipe, 0, 0, 0) });


                stackLayout2.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackLayout2.Orientation = StackOrientation.Horizontal;
                stackLayout2.VerticalOptions = LayoutOptions.StartAndExpand;

                ResizablePicker showCountries = new ResizablePicker();
                showCountries.Title = ApplicationResource.Country;
                showCountries.HorizontalOptions = LayoutOptions.FillAndExpand;
                showCountries.Style = GetResourceValue("ResizablePickerServices") as Style;
                // Items are shown by their Name property, and the picker lists CountryList as it
                // is when this method runs. This method does not bind the picker's selection.
                showCountries.ItemDisplayBinding = new Binding("Name");
                showCountries.ItemsSource = CountryList;
                showCountries.PropertyChanged += UpdateCountryPickerText;
                stackLayout2.Children.Add(showCountries);

                stackLayout2.Children.Add(new Image { Margin = new Thickness(0, 10, 0, 0), HorizontalOptions = LayoutOptions.End, Source = "dropdownnew", VerticalOptions = LayoutOptions.Center });


                stackLayout2.Children.Add(new Label { Margin = new Thickness(0, 10, 0, 0), FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), HorizontalOptions = LayoutOptions.Center, Text = "*", TextColor = Color.FromHex("{x:DynamicResource themeWithRedColor}"), VerticalOptions = LayoutOptions.Fill, VerticalTextAlignment = TextAlignment.Center });

                stackLayout1.Children.Add(stackLayout2);

                // A one-unit-high filled stack layout acts as the underline beneath the picker
                // strip.
                stackLayout3.BackgroundColor = Color.FromHex("#D4D4D4");
                stackLayout3.HeightRequest = 1;
                stackLayout3.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackLayout3.VerticalOptions = LayoutOptions.Start;
                stackLayout1.Children.Add(stackLayout3);


                GridLayout1.Children.Add(stackLayout1);

                return GridLayout1;
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
                return new Grid();
            }

        }

        private void UpdateCountryPickerText(object sender, PropertyChangedEventArgs e)
        {
            
        }


        /// <summary>
        /// DrawCountOfYearsHoursTransfered
        /// </summary>
        private Grid DrawCountOfYearsHoursTransfered()
        {
            // Builds the count row with the same platform offsets and styling as
            // DrawUniversityCollegeSecondary, but for numeric input.
            try
            {
                double LeftSwipe = 0;
                double TopMineNumber = 0;

                Grid GridLayout1 = new Grid();

                switch (Device.RuntimePlatform)
                {
                    case "Android":
                        TopMineNumber = -18;
                        LeftSwipe = 3;
                        GridLayout1.Margin = new Thickness(0);
                        break;
                    case "iOS":
                        TopMineNumber = -12;
                        GridLayout1.Margin = new Thickness(0, 5);
                        break;
                    default:
                        TopMineNumber = 0;
                        break;
                }


                GridLayout1.FlowDirection = FlowDirection.LeftToRight;
                GridLayout1.Style = GetResourceValue("EnrtyGrid") as Style;
                GridLayout1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                StackLayout stackLayout1 = new StackLayout();

                stackLayout1.Children.Add(new Label { Text = ApplicationResource.CountOfYearsHoursTransfered, Style = GetResourceValue("lblEntry") as Style, Margin = new Thickness(LeftSwipe, 0, 0, 0) });

                ImageEntry ImageEntry1 = new ImageEntry();

                ImageEntry1.HorizontalOptions = LayoutOptions.FillAndExpand;

                ImageEntry1.HorizontalTextAlignment = TextAlignment.Start;

                // At most three characters with a numeric keyboard, so the largest value that can
                // be typed is 999. NumericValidationBehavior is attached to the entry as well.
                ImageEntry1.MaxLength = 3;
                ImageEntry1.Image = "asterix";
                ImageEntry1.ImageAlignment = ApplicationResource.ImageAligmentt;
                ImageEntry1.Placeholder = ApplicationResource.CountOfYearsHoursTransfered;
                ImageEntry1.Keyboard = Keyboard.Numeric;
                ImageEntry1.PropertyChanged += UpdateCountOfYearsText;
                ImageEntry1.Style = GetResourceValue("ImageEntryStyle") as Style;
                // Unlike the university row, this entry gets no text binding here, so typed values
                // reach the view model only through code outside this method.
                ImageEntry1.Margin = new Thickness(0, TopMineNumber, 0, 0);
                ImageEntry1.Behaviors.Add(new NumericValidationBehavior());

                stackLayout1.Children.Add(ImageEntry1);

                GridLayout1.Children.Add(stackLayout1);


                return GridLayout1;
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
                return new Grid();
            }

        }


        private void UpdateCountOfYearsText(object sender, PropertyChangedEventArgs e)
        {

        }


        /// <summary>
        /// DrawDeleteButton
        /// </summary>
        private GoldButton DrawDeleteButton()
        {
            try
            {
                // Creates a Delete button whose tap is handled through a gesture recognizer routed
                // to RemoveEntries.
                GoldButton Delbutton = new GoldButton();

                Delbutton.TitleText = ApplicationResource.Delete;

                // 15 units of vertical margin above and below separate the button from the rows.
                Delbutton.Margin = new Thickness(0, 15);
                var Tapp = new TapGestureRecognizer();
                Tapp.Tapped += RemoveEntries;
                Delbutton.GestureRecognizers.Add(Tapp);

                return Delbutton;

            }
            catch (Exception ex)
            {
                // On failure a default GoldButton is returned with no title and no tap handler, so
                // callers still receive a control.
                ShowDialog(ApplicationResource.servererror, true);
                return new GoldButton();
            }

        }


        /// <summary>
        /// SelectedTransferHours
        /// </summary>
        public ObservableCollection<TransferHoursUiModel> SelectedTransferHours
        {
            // Rows that were added successfully. SubmitMethodStep3 appends to this collection, so
            // it must be assigned before an add succeeds.
            get => _SelectedTransferHourslist;
            set
            {
                // Replacing the whole collection raises a change notification for this property.
                // Adding items to the collection relies on the collection's own notifications
                // instead.
                _SelectedTransferHourslist = value;
                NotifyPropertyChanged(nameof(SelectedTransferHours));
            }
        }

        /// <summary>
        /// Step3Validation
        /// </summary>
        private async void Step3Validation(bool IsSave, string add = "")
        {
            try
            {
                // When CheckValidation is false, all field checks are skipped and the next page
                // opens directly.
                if (CheckValidation)
                {
                    // Validation runs when any of the three inputs has content, or whenever IsSave
                    // is set. For example, with no text, no country id and IsSave false, the user
                    // moves on to the next page without saving anything.
                    if ((!string.IsNullOrEmpty(CertificateEquivalencyHigherEducationUi.University_College) || SelectCountry3.id != null || !string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered)) || IsSave)
                    {
                        // The fields are checked in a fixed order: university, then country, then
                        // count. Only the first missing one is reported, and the method returns
                        // after its alert.
                        if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.University_College))
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.UniversityCollegeSecondary, ApplicationResource.OK, null);
                            return;
                        }
                        if (SelectCountry3.id == null || SelectCountry3?.id == null)
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Country, ApplicationResource.OK, null);
                            return;
                        }
                        if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered))
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.CountOfYearsHoursTransfered, ApplicationResource.OK, null);
                            return;
                        }
                        // Existing entries go to the update request and new ones to the add
                        // request. Both methods are async void and are not awaited, so work after
                        // their first await runs after this method continues, and this catch does
                        // not see their exceptions.
                        if (_iseditmode)
                        {
                            UpdateMethodStep3(IsSave);
                        }
                        else
                        {
                            SubmitMethodStep3(IsSave);
                        }

                    }
                    else
                    {
                        // Reached only with IsSave false, because IsSave true always enters the
                        // branch above.
                        if (!IsSave)
                        {
                            await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation4(this));
                        }
                    }
                }
                else
                {
                    await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation4(this));
                }
                
                
                // Loads study levels only for a list that exists and is empty. A null list gives
                // null == 0, which is false, so nothing is loaded.
                if (StudyLevelList?.Count == 0)
                {
                    await LoadStudyLevelList();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        private async void UpdateMethodStep3(bool _IsSave)
        {
            // Mirrors Step3Validation's gate: without validation the update is skipped and the
            // next page opens.
            if (CheckValidation)
            {
                var Body = UpdateStep3JsonModel();
                // Stops silently when UpdateStep3JsonModel returns null, with no alert and no
                // navigation.
                if (Body == null)
                {
                    return;
                }
                Task<ApiResult> Response = _icertificateequivalencyHigherEducationWebRequest.UpdateTransferHours(Body);
                // Item1 of the tuple returned by HandleWebRequest is the success flag. The call
                // shows the loading message while the request runs.
                bool IsValid = (await HandleWebRequest<ApiResult>(Response, true, ApplicationResource.Loading)).Item1;
                if (IsValid)
                {
                    // On success, a normal submit shows the success alert and then opens step 4. A
                    // draft save only shows the saved-draft alert and stays on this page. On
                    // failure, nothing more happens here.
                    if (!_IsSave)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage, ApplicationResource.OK, null);
                        // Unlike SubmitMethodStep3, a successful update neither appends to
                        // SelectedTransferHours nor clears the inputs.
                        await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation4(this));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SaveDraft, ApplicationResource.OK, null);
                    }

                }
            }
            else
            {
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation4(this));
            }
        }

        /// <summary>
        /// SubmitMethodStep3
        /// </summary>
        private async void SubmitMethodStep3(bool _IsSave)
        {
            if (CheckValidation)
            {
                // CreateStep3JsonModel always builds a new object, so this null check does not
                // return for that builder.
                var Body = CreateStep3JsonModel();
                if (Body == null)
                {
                    return;
                }
                Task<ApiResult> Response = _icertificateequivalencyHigherEducationWebRequest.AddTransferHours(Body);
                // Sends the add request and waits for it. Everything below runs only when Item1
                // reports success.
                bool IsValid = (await HandleWebRequest<ApiResult>(Response, true, ApplicationResource.Loading)).Item1;
                if (IsValid)
                {
                    // Copies the submitted values into a display row, taking the country name from
                    // SelectCountry3. This happens before the inputs are reset, so the row keeps
                    // the values that were sent.
                    SelectedTransferHours.Add(new TransferHoursUiModel { applicationId = CertificateEquivalencyHigherEducationUi.ApplicationId, CertificateId = CertificateEquivalencyHigherEducationUi.CertificateId, University_College = CertificateEquivalencyHigherEducationUi.University_College, CountryName = SelectCountry3.Name, CountOfYears_HoursTransfered = CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered });
                    double TempHeight = ListHeight;
                    // Grows the list area by 205 units per appended row. For example, 205 becomes
                    // 410 after the second add.
                    ListHeight = TempHeight + 205;
                    // Resets the country with a fresh model instead of null, because the setter
                    // ignores null assignments.
                    SelectCountry3 = new LookupsUiModel();

                    // The text resets are queued to the main thread, so they can run after the
                    // navigation or alert below has started. Both the view-model properties and
                    // the shared model fields are cleared.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        University_College = null;
                        CertificateEquivalencyHigherEducationUi.University_College = null;
                        CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered = null;
                        CountOfYears_HoursTransfered = null;
                    });
                    

                    // A normal submit opens step 4. A draft save stays here and shows the
                    // saved-draft alert.
                    if (!_IsSave)
                    {
                        await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation4(this));
                    }else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SaveDraft, ApplicationResource.OK, null);
                    }
                }
            }
            else
            {
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation4(this));
            }
        }

        /// <summary>
        /// CreateStep3JsonModel
        /// </summary>
        private TransferHoursJsonModel CreateStep3JsonModel()
        {
            // applicationId falls back to _Requestid when the shared model has no ApplicationId.
            // For example, a null ApplicationId sends _Requestid and a set ApplicationId is sent
            // unchanged. The university and count come from the shared model, and the country id
            // comes from SelectCountry3.
            return new TransferHoursJsonModel
            {
                applicationId = CertificateEquivalencyHigherEducationUi?.ApplicationId == null ? _Requestid : CertificateEquivalencyHigherEducationUi?.ApplicationId,
                CertificateId = CertificateEquivalencyHigherEducationUi.CertificateId,
                University_College = CertificateEquivalencyHigherEducationUi.University_College,
                CountryId = SelectCountry3.id,
                CountOfYears_HoursTransfered = CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered
            };
        }

    }

}
