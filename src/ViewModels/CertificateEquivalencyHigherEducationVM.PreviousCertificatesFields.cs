/*
 * Holds view-model state and code-built form rows for entering previous academic certificates.
 * Numbered properties 6 to 10 keep one set of values per entry: study-level and country picker
 * selections, establishment, certificate title, from and to text, and a boolean flag. Each setter
 * raises a change notification. The study-level setters 6 to 10 also parse the chosen id into
 * CertificateEquivalencyHigherEducationUi.StudyLevelId, and UpdateStep3JsonModel and the Draw
 * methods read from that same model. Each Draw method returns a Grid with a caption label above
 * one input; if building it throws, it shows a server-error dialog and returns an empty Grid.
 */
using JaldeZo.Views;
using JaldeZo.Controls;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using JaldeZo.Helpers;
using Prism.Services;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using RestSharp;
using Exception = System.Exception;
using String = System.String;

namespace JaldeZo.ViewModels
{
    public partial class CertificateEquivalencyHigherEducationVM : newBaseViewModel
    {
        #region Public Properties

        /// <summary>
        /// Copies the transfer-hours values from CertificateEquivalencyHigherEducationUi into a new
        /// TransferHoursJsonModel. The country comes from SelectCountry3 instead of the UI model,
        /// so SelectCountry3 must hold a selection before this is called, because its id is read
        /// without a null check.
        /// </summary>
        private TransferHoursJsonModel UpdateStep3JsonModel()
        {
            // A new object is built on every call, so later edits to the UI model do not change a
            // JSON model that was already returned.
            return new TransferHoursJsonModel
            {
                TransferHourId = CertificateEquivalencyHigherEducationUi.TransferHourId,
                applicationId = CertificateEquivalencyHigherEducationUi.ApplicationId,
                CertificateId = CertificateEquivalencyHigherEducationUi.CertificateId,
                University_College = CertificateEquivalencyHigherEducationUi.University_College,
                CountryId = SelectCountry3.id,
                CountOfYears_HoursTransfered = CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered
            };
        }

        /// <summary>
        /// Selection for the single study-level picker built by DrawStudyLevelPickerStep. Unlike
        /// SelectStudyLevel6 to SelectStudyLevel10, this setter does not write StudyLevelId into
        /// the UI model.
        /// </summary>
        public LookupsUiModel SelectStudyLevel
        {
            get => _SelectStudyLevel;
            set
            {
                // A null assignment is ignored and the previous selection is kept, so a picker
                // that clears its selection cannot reset this property to null.
                if(value == null)
                {
                    return;
                }
                _SelectStudyLevel = value;
                // The name passed to NotifyPropertyChanged is a literal string, so it must match
                // the property name exactly, or bindings to this property will not refresh.
                NotifyPropertyChanged("SelectStudyLevel");
            }
        }
        /// <summary>
        /// Item list for the study-level picker. DrawStudyLevelPickerStep reads it once when the
        /// picker is built, so a list assigned after that is not shown in the picker it already
        /// created.
        /// </summary>
        public ObservableCollection<LookupsUiModel> StudyLevelList
        {
            get => _StudyLevelList;
            set
            {
                _StudyLevelList = value;
                NotifyPropertyChanged("StudyLevelList");
            }
        }
        /// <summary>
        /// Study-level selection for entry 6. It follows the same rules as SelectStudyLevel6 to
        /// SelectStudyLevel10: null is ignored, the notification is raised, and then a non-null id
        /// is parsed into the shared StudyLevelId.
        /// </summary>
        public LookupsUiModel SelectStudyLevel6
        {
            get => _SelectStudyLevel6;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectStudyLevel6 = value;
                NotifyPropertyChanged("SelectStudyLevel6");
                // The id is a string and is parsed with int.Parse, which throws FormatException
                // for non-numeric text such as "abc" and OverflowException for values past
                // Int32.MaxValue. Nothing in this setter catches either exception.
                if (_SelectStudyLevel6?.id != null)
                {
                    // Entries 6 to 10 all write the same
                    // CertificateEquivalencyHigherEducationUi.StudyLevelId. Whichever study-level
                    // picker was set last decides the stored value: choosing id "3" in entry 6 and
                    // then "5" in entry 8 leaves StudyLevelId at 5.
                    CertificateEquivalencyHigherEducationUi.StudyLevelId = int.Parse(_SelectStudyLevel6?.id);
                }
            }
        }
        /// <summary>
        /// Study-level selection for entry 7. It follows the same null-ignore and parse rules as
        /// entry 6 and overwrites the shared StudyLevelId.
        /// </summary>
        public LookupsUiModel SelectStudyLevel7
        {
            get => _SelectStudyLevel7;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectStudyLevel7 = value;
                NotifyPropertyChanged("SelectStudyLevel7");
                if (_SelectStudyLevel7?.id != null)
                {
                    CertificateEquivalencyHigherEducationUi.StudyLevelId = int.Parse(_SelectStudyLevel7?.id);
                }
            }
        }
        /// <summary>
        /// Study-level selection for entry 8. It follows the same null-ignore and parse rules as
        /// entry 6 and overwrites the shared StudyLevelId.
        /// </summary>
        public LookupsUiModel SelectStudyLevel8
        {
            get => _SelectStudyLevel8;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectStudyLevel8 = value;
                NotifyPropertyChanged("SelectStudyLevel8");
                if (_SelectStudyLevel8?.id != null)
                {
                    CertificateEquivalencyHigherEducationUi.StudyLevelId = int.Parse(_SelectStudyLevel8?.id);
                }
            }
        }
        /// <summary>
        /// Study-level selection for entry 9. It follows the same null-ignore and parse rules as
        /// entry 6 and overwrites the shared StudyLevelId.
        /// </summary>
        public LookupsUiModel SelectStudyLevel9
        {
            get => _SelectStudyLevel9;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectStudyLevel9 = value;
                NotifyPropertyChanged("SelectStudyLevel9");
                if (_SelectStudyLevel9?.id != null)
                {
                    CertificateEquivalencyHigherEducationUi.StudyLevelId = int.Parse(_SelectStudyLevel9?.id);
                }
            }
        }

        /// <summary>
        /// Study-level selection for entry 10. It follows the same null-ignore and parse rules as
        /// entry 6 and overwrites the shared StudyLevelId.
        /// </summary>
        public LookupsUiModel SelectStudyLevel10
        {
            get => _SelectStudyLevel10;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectStudyLevel10 = value;
                NotifyPropertyChanged("SelectStudyLevel10");
                if (_SelectStudyLevel10?.id != null)
                {
                    CertificateEquivalencyHigherEducationUi.StudyLevelId = int.Parse(_SelectStudyLevel10?.id);
                }
            }
        }
        /// <summary>
        /// The establishment texts for entries 6 to 10 are plain notifying properties with no
        /// validation. Null and empty strings are stored as given.
        /// </summary>
        public string EducationalEstablishment6
        {
            get => _EducationalEstablishment6;
            set
            {
                _EducationalEstablishment6 = value;
                NotifyPropertyChanged("EducationalEstablishment6");
            }
        }

        public string EducationalEstablishment7
        {
            get => _EducationalEstablishment7;
            set
            {
                _EducationalEstablishment7 = value;
                NotifyPropertyChanged("EducationalEstablishment7");
            }
        }

        public string EducationalEstablishment8
        {
            get => _EducationalEstablishment8;
            set
            {
                _EducationalEstablishment8 = value;
                NotifyPropertyChanged("EducationalEstablishment8");
            }
        }

        public string EducationalEstablishment9
        {
            get => _EducationalEstablishment9;
            set
            {
                _EducationalEstablishment9 = value;
                NotifyPropertyChanged("EducationalEstablishment9");
            }
        }

        public string EducationalEstablishment10
        {
            get => _EducationalEstablishment10;
            set
            {
                _EducationalEstablishment10 = value;
                NotifyPropertyChanged("EducationalEstablishment10");
            }
        }
        /// <summary>
        /// The certificate-title texts for entries 6 to 10 store any string, including null, and
        /// then raise the change notification.
        /// </summary>
        public string CertificateTitle6
        {
            get => _CertificateTitle6;
            set
            {
                _CertificateTitle6 = value;
                NotifyPropertyChanged("CertificateTitle6");
            }
        }

        public string CertificateTitle7
        {
            get => _CertificateTitle7;
            set
            {
                _CertificateTitle7 = value;
                NotifyPropertyChanged("CertificateTitle7");
            }
        }

        public string CertificateTitle8
        {
            get => _CertificateTitle8;
            set
            {
                _CertificateTitle8 = value;
                NotifyPropertyChanged("CertificateTitle8");
            }
        }
        public string CertificateTitle9
        {
            get => _CertificateTitle9;
            set
            {
                _CertificateTitle9 = value;
                NotifyPropertyChanged("CertificateTitle9");
            }
        }

        public string CertificateTitle10
        {
            get => _CertificateTitle10;
            set
            {
                _CertificateTitle10 = value;
                NotifyPropertyChanged("CertificateTitle10");
            }
        }

        /// <summary>
        /// The From texts for entries 6 to 10 are kept as strings. No parsing or range check is
        /// done on them here, so a value such as "20x1" is stored as typed.
        /// </summary>
        public string From6
        {
            get => _From6;
            set
            {
                _From6 = value;
                NotifyPropertyChanged("From6");
            }
        }
        public string From7
        {
            get => _From7;
            set
            {
                _From7 = value;
                NotifyPropertyChanged("From7");
            }
        }

        public string From8
        {
            get => _From8;
            set
            {
                _From8 = value;
                NotifyPropertyChanged("From8");
            }
        }
        public string From9
        {
            get => _From9;
            set
            {
                _From9 = value;
                NotifyPropertyChanged("From9");
            }
        }

        public string From10
        {
            get => _From10;
            set
            {
                _From10 = value;
                NotifyPropertyChanged("From10");
            }
        }

        /// <summary>
        /// The To texts for entries 6 to 10 are stored as raw strings, like the From fields.
        /// Nothing here compares a To value with its matching From value.
        /// </summary>
        public string To6
        {
            get => _To6;
            set
            {
                _To6 = value;
                NotifyPropertyChanged("To6");
            }
        }

        public string To7
        {
            get => _To7;
            set
            {
                _To7 = value;
                NotifyPropertyChanged("To7");
            }
        }

        public string To8
        {
            get => _To8;
            set
            {
                _To8 = value;
                NotifyPropertyChanged("To8");
            }
        }

        public string To9
        {
            get => _To9;
            set
            {
                _To9 = value;
                NotifyPropertyChanged("To9");
            }
        }

        public string To10
        {
            get => _To10;
            set
            {
                _To10 = value;
                NotifyPropertyChanged("To10");
            }
        }
        /// <summary>
        /// Country selections for entries 6 to 10. These setters only store and notify; unlike the
        /// study-level setters, they write nothing into the UI model.
        /// </summary>
        public LookupsUiModel SelectCountry6
        {
            get => _SelectCountry6;
            set
            {
                // A null assignment is dropped, so the last chosen country stays in place even
                // when the bound picker reports no selection.
                if (value == null)
                {
                    return;
                }
                _SelectCountry6 = value;
                NotifyPropertyChanged("SelectCountry6");
            }
        }

        public LookupsUiModel SelectCountry7
        {
            get => _SelectCountry7;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectCountry7 = value;
                NotifyPropertyChanged("SelectCountry7");
            }
        }

        public LookupsUiModel SelectCountry8
        {
            get => _SelectCountry8;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectCountry8 = value;
                NotifyPropertyChanged("SelectCountry8");
            }
        }

        public LookupsUiModel SelectCountry9
        {
            get => _SelectCountry9;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectCountry9 = value;
                NotifyPropertyChanged("SelectCountry9");
            }
        }

        public LookupsUiModel SelectCountry10
        {
            get => _SelectCountry10;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectCountry10 = value;
                NotifyPropertyChanged("SelectCountry10");
            }
        }
        /// <summary>
        /// The boolean flags Sixth, Seventh, Eight, Nine and Ten each store a value and raise a
        /// notification under their own literal name; nothing in these setters links one flag to
        /// another.
        /// </summary>
        public bool Sixth
        {
            get => _Sixth;
            set
            {
                _Sixth = value;
                NotifyPropertyChanged("Sixth");
            }
        }
        public bool Seventh
        {
            get => _Seventh;
            set
            {
                _Seventh = value;
                NotifyPropertyChanged("Seventh");
            }
        }
        public bool Eight
        {
            get => _Eight;
            set
            {
                _Eight = value;
                NotifyPropertyChanged("Eight");
            }
        }
        public bool Nine
        {
            get => _Nine;
            set
            {
                _Nine = value;
                NotifyPropertyChanged("Nine");
            }
        }
        public bool Ten
        {
            get => _Ten;
            set
            {
                _Ten = value;
                NotifyPropertyChanged("Ten");
            }
        }

        #endregion

        #region Functions
        /// <summary>
        /// Command handler that turns its parameter into a field name and passes it to
        /// Step4Validation with false as the first argument.
        /// </summary>
        private void AddPreviousAcademicCertificates(object obj)
        {
            try
            {
                // obj.ToString() throws NullReferenceException when the command parameter is null.
                // The catch below turns that into the server-error dialog.
                var modifiedField = obj.ToString();
                Step4Validation(false, modifiedField);
            }
            catch (System.Exception ex)
            {
                // Any exception, whether from the ToString call or from inside Step4Validation,
                // ends here and shows only the generic server-error dialog. The exception details
                // are not passed on.
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Builds the study-level row in three stacked parts: a caption label, a horizontal row
        /// holding the picker, a dropdown image and a required-field asterisk, and a 1-unit grey
        /// line under them.
        /// </summary>
        private Grid DrawStudyLevelPickerStep()
        {
            try
            {
                double labelMarginL = 0;
                Grid mainGrid = new Grid();
                StackLayout entryStackLyout = new StackLayout();
                StackLayout lineStackLyout = new StackLayout();

                // Only Android and iOS have cases here. On any other platform the margins stay at
                // their defaults and the label keeps a left margin of 0.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        labelMarginL = 3;
                        mainGrid.Margin = new Thickness(0);
                        // The negative vertical margin of -12 on Android pulls the picker row up
                        // toward the caption label. iOS instead uses a top-only margin of -17.
                        entryStackLyout.Margin = new Thickness(0, -12);
                        lineStackLyout.Margin = new Thickness(4, 0);
                        break;
                    // On iOS the grid gets 5 units of vertical margin, while on Android the grid
                    // margin is 0.
                    case Device.iOS:
                        mainGrid.Margin = new Thickness(0, 5);
                        entryStackLyout.Margin = new Thickness(0, -17, 0, 0);
                        lineStackLyout.Margin = new Thickness(0);
                        break;
                }
                // MatchParent makes the row take its layout direction from its parent, so a
                // right-to-left parent mirrors the label and picker order.
                mainGrid.FlowDirection = FlowDirection.MatchParent;
                mainGrid.Style = GetResourceValue("EnrtyGrid") as Style;
                // One Auto-height row, so the grid grows to fit the stacked label, picker row and
                // underline.
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                // The caption label is the first child, so it sits above the picker row and the
                // underline added later.
                StackLayout stlabel = new StackLayout
                {
                    Children =
                       {
                            new Label {
                                Text = ApplicationResource.StudyLevel,
                                Style = GetResourceValue("lblEntry") as Style,
                                Margin = new Thickness(labelMarginL, 0, 0, 0)

                            },


                        }
                };

                // FillAndExpand with horizontal orientation lets the picker take the width left
                // over after the dropdown image and the asterisk.
                entryStackLyout.HorizontalOptions = LayoutOptions.FillAndExpand;

                entryStackLyout.Orientation = StackOrientation.Horizontal;
                entryStackLyout.VerticalOptions = LayoutOptions.StartAndExpand;
                // ItemsSource and SelectedItem are plain assignments, not Bindings. They copy the
                // current StudyLevelList and SelectStudyLevel once, and a later choice in this
                // picker does not flow back through them to SelectStudyLevel. ItemDisplayBinding
                // shows each item's Name property.
                entryStackLyout.Children.Add(
                             new ResizablePicker
                             {
                                 Title = ApplicationResource.StudyLevel,
                                 HorizontalOptions = LayoutOptions.FillAndExpand,
                                 Style = GetResourceValue("ResizablePickerServices") as Style,
                                 ItemDisplayBinding = new Binding("Name", BindingMode.Default, null, null, null, null),
                                 ItemsSource = StudyLevelList,
                                 SelectedItem = SelectStudyLevel
                             });

                // The dropdown image is placed at the end of the row, after the picker.
                entryStackLyout.Children.Add(new Image
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    HorizontalOptions = LayoutOptions.End,
                    Source = "dropdownnew",
                    VerticalOptions = LayoutOptions.Center,
                });
                // The large asterisk is added last, so it appears after the dropdown image at the
                // end of the row.
                entryStackLyout.Children.Add(
                            new Label
                            {
                                Margin = new Thickness(0, 10, 0, 0),
                                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                                HorizontalOptions = LayoutOptions.Center,
                                Text = "*",
                                TextColor = Color.FromHex("{x:DynamicResource themeWithRedColor}"),
                                VerticalOptions = LayoutOptions.Fill,
                                VerticalTextAlignment = TextAlignment.Center,

                            });

                // The horizontal row goes into the outer vertical stack under the caption.
                stlabel.Children.Add(entryStackLyout);
                // A 1-unit-high stack with background #D4D4D4 is added after the picker row, so it
                // draws as a thin line beneath it.
                lineStackLyout.BackgroundColor = Color.FromHex("#D4D4D4");
                lineStackLyout.HeightRequest = 1;
                lineStackLyout.HorizontalOptions = LayoutOptions.FillAndExpand;
                lineStackLyout.VerticalOptions = LayoutOptions.Start;
                stlabel.Children.Add(lineStackLyout);
                // All content sits in the single Auto row of the returned grid. The caller owns
                // the grid and places it in the page.
                mainGrid.Children.Add(stlabel);
                return mainGrid;
            }
            catch (System.Exception ex)
            {
                // On any failure during construction the dialog is shown and an empty Grid is
                // returned. A caller that adds the result to a layout still works, but it gets a
                // blank row.
                ShowDialog(ApplicationResource.servererror, true);
                return new Grid();
            }

        }
        /// <summary>
        /// Builds a captioned text entry for the establishment name, prefilled from
        /// CertificateEquivalencyHigherEducationUi.EducationalEstablishment. DrawCertificateTitle,
        /// DrawFrom and DrawTo follow the same layout and differ only in caption, placeholder and
        /// source field.
        /// </summary>
        private Grid DrawEducationalEstablishment()
        {
            try
            {
                double labelMarginL = 0;
                double EntryMargin = 0;
                Grid mainGrid = new Grid();

                // The negative top margin on the entry pulls it up toward the caption: -18 on
                // Android and -12 on iOS. Android also indents the label by 3.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        EntryMargin = -18;
                        labelMarginL = 3;
                        mainGrid.Margin = new Thickness(0);
                        break;
                    case Device.iOS:
                        EntryMargin = -12;
                        mainGrid.Margin = new Thickness(0, 5);
                        break;

                    // Other platforms get no entry offset and no grid margin.
                    default:
                        EntryMargin = 0;
                        break;
                }
                mainGrid.FlowDirection = FlowDirection.MatchParent;
                mainGrid.Style = GetResourceValue("EnrtyGrid") as Style;
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                StackLayout stlabel = new StackLayout
                {
                    Children =
                        {
                            new Label {
                                Text = ApplicationResource.EducationalEstablishment,
                                Style = GetResourceValue("lblEntry") as Style,
                                Margin = new Thickness(labelMarginL, 0, 0, 0)

                            },


                        }
                };

                // Text is assigned once from the UI model, not bound, so what the user types is
                // not written back by this assignment. MaxLength limits input to 200 characters,
                // and the "asterix" image is placed using ApplicationResource.ImageAligmentt.
                stlabel.Children.Add(
                                new ImageEntry
                                {

                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    MaxLength = 200,
                                    Image = "asterix",
                                    ImageAlignment = ApplicationResource.ImageAligmentt,
                                    Placeholder = ApplicationResource.EducationalEstablishment,
                                    Style = GetResourceValue("ImageEntryStyle") as Style,
                                    Margin = new Thickness(0, EntryMargin, 0, 0),
                                    Text = CertificateEquivalencyHigherEducationUi.EducationalEstablishment

                                });

                // The grid holds the caption and the entry in its one Auto-height row.
                mainGrid.Children.Add(stlabel);
                return mainGrid;
            }

            catch (System.Exception ex)
            {
                // Construction failures show the server-error dialog and return an empty Grid, so
                // the form still has a child in this position.
                ShowDialog(ApplicationResource.servererror, true);
                return new Grid();
            }

        }


        /// <summary>
        /// Builds the certificate-title row with the same platform margins and 200-character entry
        /// as DrawEducationalEstablishment, prefilled from
        /// CertificateEquivalencyHigherEducationUi.CertificateTitle.
        /// </summary>
        private Grid DrawCertificateTitle()
        {
            try
            {
                double labelMarginL = 0;
                double EntryMargin = 0;
                Grid mainGrid = new Grid();

                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        EntryMargin = -18;
                        labelMarginL = 3;
                        mainGrid.Margin = new Thickness(0);
                        break;
                    case Device.iOS:
                        EntryMargin = -12;
                        mainGrid.Margin = new Thickness(0, 5);
                        break;

                    default:
                        EntryMargin = 0;
                        break;
                }
                mainGrid.FlowDirection = FlowDirection.MatchParent;
                mainGrid.Style = GetResourceValue("EnrtyGrid") as Style;
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                // The caption uses ApplicationResource.CertificateTitle, the same resource that
                // the entry below uses as its placeholder.
                StackLayout stlabel = new StackLayout
                {
                    Children =
                       {
                            new Label {
                                Text = ApplicationResource.CertificateTitle,
                                Style = GetResourceValue("lblEntry") as Style,
                                Margin = new Thickness(labelMarginL, 0, 0, 0)

                            },


                        }
                };

                // The starting text is copied once from CertificateTitle; later changes to the UI
                // model do not update this entry.
                stlabel.Children.Add(
                                new ImageEntry
                                {

                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    MaxLength = 200,
                                    Image = "asterix",
                                    ImageAlignment = ApplicationResource.ImageAligmentt,
                                    Placeholder = ApplicationResource.CertificateTitle,
                                    Style = GetResourceValue("ImageEntryStyle") as Style,
                                    Margin = new Thickness(0, EntryMargin, 0, 0),
                                    Text = CertificateEquivalencyHigherEducationUi.CertificateTitle

                                });
                mainGrid.Children.Add(stlabel);
                return mainGrid;
            }
            catch (System.Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
                return new Grid();
            }


        }

        /// <summary>
        /// Builds the From row, prefilled from CertificateEquivalencyHigherEducationUi.FromYear. It
        /// uses a plain text entry with a 200-character limit, so no year format or numeric range
        /// is enforced here.
        /// </summary>
        private Grid DrawFrom()
        {
            try
            {
                double labelMarginL = 0;
                double EntryMargin = 0;
                Grid mainGrid = new Grid();

                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        EntryMargin = -18;
                        labelMarginL = 3;
                        mainGrid.Margin = new Thickness(0);
                        break;
                    case Device.iOS:
                        EntryMargin = -12;
                        mainGrid.Margin = new Thickness(0, 5);
                        break;

                    default:
                        EntryMargin = 0;
                        break;
                }
                mainGrid.FlowDirection = FlowDirection.MatchParent;
                mainGrid.Style = GetResourceValue("EnrtyGrid") as Style;
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                StackLayout stlabel = new StackLayout
                {
                    Children =
                        {
                            new Label {
                                Text = ApplicationResource.From,
                                Style = GetResourceValue("lblEntry") as Style,
                                Margin = new Thickness(labelMarginL, 0, 0, 0)

                            },


                        }
                };

                // FromYear is copied into the entry once at build time, so the entry shows
                // whatever the UI model held when DrawFrom ran.
                stlabel.Children.Add(
                                new ImageEntry
                                {

                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    MaxLength = 200,
                                    Image = "asterix",
                                    ImageAlignment = ApplicationResource.ImageAligmentt,
                                    Placeholder = ApplicationResource.From,
                                    Style = GetResourceValue("ImageEntryStyle") as Style,
                                    Margin = new Thickness(0, EntryMargin, 0, 0),
                                    Text = CertificateEquivalencyHigherEducationUi.FromYear
                                });

                mainGrid.Children.Add(stlabel);
                return mainGrid;
            }
            catch (System.Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
                return new Grid();
            }
        }
        /// <summary>
        /// Builds the To row, the counterpart of DrawFrom, prefilled from
        /// CertificateEquivalencyHigherEducationUi.ToYear. It has the same margins, the same
        /// 200-character limit and no comparison with the From value.
        /// </summary>
        private Grid DrawTo()
        {
            try
            {
                double labelMarginL = 0;
                double EntryMargin = 0;
                Grid mainGrid = new Grid();

                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        EntryMargin = -18;
                        labelMarginL = 3;
                        mainGrid.Margin = new Thickness(0);
                        break;
                    case Device.iOS:
                        EntryMargin = -12;
                        mainGrid.Margin = new Thickness(0, 5);
                        break;

                    default:
                        EntryMargin = 0;
                        break;
                }
                mainGrid.FlowDirection = FlowDirection.MatchParent;
                mainGrid.Style = GetResourceValue("EnrtyGrid") as Style;
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                StackLayout stlabel = new StackLayout
                {
                    Children =
                   {
                            new Label {
                                Text = ApplicationResource.To,
                                Style = GetResourceValue("lblEntry") as Style,
                                Margin = new Thickness(labelMarginL, 0, 0, 0)

                            },


                    }
                };

                // ToYear is copied once into the entry's Text; the entry keeps no binding back to
                // the UI model.
                stlabel.Children.Add(
                                new ImageEntry
                                {

                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    MaxLength = 200,
                                    Image = "asterix",
                                    ImageAlignment = ApplicationResource.ImageAligmentt,
                                    Placeholder = ApplicationResource.To,
                                    Style = GetResourceValue("ImageEntryStyle") as Style,
                                    Margin = new Thickness(0, EntryMargin, 0, 0),
                                    Text = CertificateEquivalencyHigherEducationUi.ToYear
                                });

                mainGrid.Children.Add(stlabel);
                return mainGrid;
            }
            catch (System.Exception ex)
            {
                // As in the other Draw methods, any exception becomes the server-error dialog plus
                // an empty Grid, and the method returns normally.
                ShowDialog(ApplicationResource.servererror, true);
                return new Grid();
            }
        }
        #endregion
    }
}
