/*
 * Builds the first of four steps of an attestation request form entirely in code, binding every
 * picker and entry by property name to the page's binding context. Fields, the form frame and the
 * draft and continue buttons follow IsEditMode, and a lone continue button appears when editing is
 * off. Scrolling fades the header and, on return to the top, reruns the page's field checks.
 */
using JaldeZo.Controls;
using JaldeZo.Controls.Popup;
using JaldeZo.Controls.StepsService;
using JaldeZo.Resources;
using System.Linq;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.AttestationHE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationHE_StepOnePage : BaseView
    {
        AttestationHE_StepOnePage Root;
        AbsoluteLayout Detail;
        GridHeaderView gridHeaderView;
        PickerPopupControl requestType_picker;
        PickerPopupControl institutes_Picker;
        Grid jobTitle;
        PickerPopupControl StudyLevel_picker;
        PickerPopupControl areaOfStudy;
        PickerPopupControl Major_picker;
        PickerPopupControl concentrates;
        Grid yearOfStartStudy;
        Grid yearOfEndStudy;
        Grid studentId;
        PickerPopupControl prevStudyLevel_picker;
        MainButton btn_SaveAsDraft;
        MainButton btn_continue;
        MainButton next_view_Btn;
        ImageButton btnBack;

        /// <summary>
        /// Local helper functions below give each field the same edit-mode binding, style resources
        /// and layout.
        /// </summary>
        void InitializeComponent()
        {
            Root = this;

            gridHeaderView = new GridHeaderView();
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);

            var stepProgressBar = new StepProgressBarControl { Margin = new Thickness(0, 25) };
            stepProgressBar.SetDynamicResource(StepProgressBarControl.StepColorProperty, "themeColor");
            stepProgressBar.SetValue(StepProgressBarControl.StepSelectedProperty, 1);
            stepProgressBar.SetValue(StepProgressBarControl.StepsProperty, 4);

            requestType_picker = CreatePicker(ApplicationResource.RequestType,
                new Binding("ServiceConfigs", BindingMode.TwoWay),
                new Binding("BindingContext.ChangeSelectedConfigCommand", source: Root),
                "SelectedConfig");
            requestType_picker.HorizontalOptions = LayoutOptions.Fill;
            requestType_picker.SetBinding(VisualElement.IsEnabledProperty, new Binding("EnableRequestType"));

            institutes_Picker = CreatePicker(ApplicationResource.InstituteName,
                new Binding("Institutes"),
                new Binding("SelectedInstitutesChangedCommand"),
                "SelectedInstitue");
            Grid.SetColumn(institutes_Picker, 0);
            institutes_Picker.HorizontalOptions = LayoutOptions.Fill;
            institutes_Picker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditMode"));

            var jobTitleCaption = CreateCaption(ApplicationResource.JOBName);
            jobTitleCaption.HorizontalTextAlignment = TextAlignment.Start;
            var jobTitleEntry = CreateEntry(ApplicationResource.JOBName, "JobTitle");
            jobTitleEntry.ReturnType = ReturnType.Done;
            jobTitle = CreateEntryGrid("ShowJobTitle", jobTitleCaption, jobTitleEntry);

            StudyLevel_picker = CreatePicker(ApplicationResource.StudyLevel,
                new Binding("StudyLevels", BindingMode.TwoWay),
                new Binding("SelectedStudyLevelChangedCommand"),
                "SelectedStudyLevel");
            StudyLevel_picker.HorizontalOptions = LayoutOptions.Fill;
            StudyLevel_picker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditMode"));
            StudyLevel_picker.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowStudyLevel"));

            areaOfStudy = CreatePicker(ApplicationResource.StudyArea,
                new Binding("StudyAreaCodes", BindingMode.TwoWay),
                new Binding("SelectedStudyAreaChangedCommand"),
                "SelectedStudyArea");
            Grid.SetColumn(areaOfStudy, 0);
            areaOfStudy.HorizontalOptions = LayoutOptions.Fill;
            areaOfStudy.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditMode"));
            areaOfStudy.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowStudyLevel"));

            Major_picker = CreatePicker(ApplicationResource.Major,
                new Binding("Majors", BindingMode.TwoWay),
                new Binding("SelectedMajorsChangedCommand"),
                "SelectedMajor");
            Grid.SetColumn(Major_picker, 0);
            Major_picker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditMode"));
            Major_picker.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowMajors"));

            concentrates = CreatePicker(ApplicationResource.Concentrate,
                new Binding("Concentrates", BindingMode.TwoWay),
                new Binding("SelectedConcentratesChangedCommand"),
                "SelectedConcentrate");
            concentrates.HorizontalOptions = LayoutOptions.Fill;
            concentrates.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditMode"));
            concentrates.SetValue(PickerPopupControl.IsRequiredProperty, false);
            concentrates.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowMajors"));

            var startYearCaption = CreateCaption(ApplicationResource.YearOfStartStudy);
            startYearCaption.HorizontalTextAlignment = TextAlignment.Start;
            var startYearEntry = CreateEntry("1990 : 2021", "YearOfStartStudy");
            startYearEntry.Keyboard = Keyboard.Numeric;
            startYearEntry.MaxLength = 4;
            startYearEntry.ReturnType = ReturnType.Next;
            startYearEntry.Behaviors.Add(new NumericValidationBehavior());
            yearOfStartStudy = CreateEntryGrid("ShowStartYear", startYearCaption, startYearEntry);

            var endYearCaption = CreateCaption(ApplicationResource.YearOfEndStudy);
            endYearCaption.HorizontalTextAlignment = TextAlignment.Start;
            var endYearEntry = CreateEntry("1990 : 2021", "YearOfEndStudy");
            endYearEntry.Keyboard = Keyboard.Numeric;
            endYearEntry.MaxLength = 4;
            endYearEntry.ReturnType = ReturnType.Next;
            endYearEntry.Behaviors.Add(new NumericValidationBehavior());
            yearOfEndStudy = CreateEntryGrid("ShowEndYear", endYearCaption, endYearEntry);

            var studentIdCaption = CreateCaption(ApplicationResource.StudentID);
            var studentIdEntry = CreateEntry(ApplicationResource.StudentID, "StudentId");
            studentIdEntry.Keyboard = Keyboard.Default;
            studentIdEntry.MaxLength = 50;
            studentIdEntry.ReturnType = ReturnType.Done;
            studentId = CreateEntryGrid("ShowStudentId", studentIdCaption, studentIdEntry);

            prevStudyLevel_picker = CreatePicker(ApplicationResource.PrevStudyLevel,
                new Binding("PrevStudyLevels", BindingMode.TwoWay),
                new Binding("SelectedPrevStudyLevelChangedCommand"),
                "SelectedPrevStudyLevel");
            Grid.SetColumn(prevStudyLevel_picker, 0);
            prevStudyLevel_picker.HorizontalOptions = LayoutOptions.Fill;
            prevStudyLevel_picker.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowPrevStudyLevel"));

            var formLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Children =
                {
                    stepProgressBar,
                    requestType_picker,
                    institutes_Picker,
                    jobTitle,
                    StudyLevel_picker,
                    areaOfStudy,
                    Major_picker,
                    concentrates,
                    yearOfStartStudy,
                    yearOfEndStudy,
                    studentId,
                    prevStudyLevel_picker
                }
            };

            var formFrame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                HasShadow = false,
                BorderColor = Color.LightGray,
                Content = formLayout
            };
            formFrame.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditMode"));
            formFrame.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsEditMode"),
                Value = false,
                Setters = { new Setter { Property = VisualElement.OpacityProperty, Value = 0.8 } }
            });

            btn_SaveAsDraft = new MainButton { Margin = new Thickness(3, 5) };
            Grid.SetColumn(btn_SaveAsDraft, 0);
            btn_SaveAsDraft.SetValue(MainButton.ButtonColorProperty, Color.FromHex("#424242"));
            btn_SaveAsDraft.SetValue(MainButton.CommandParameterProperty, "draft");
            btn_SaveAsDraft.SetBinding(MainButton.DelegateCommandProperty, new Binding("SaveDraftCommand"));
            btn_SaveAsDraft.SetValue(MainButton.TextProperty, ApplicationResource.SaveAsDraft);

            btn_continue = new MainButton { Margin = new Thickness(3, 5) };
            Grid.SetColumn(btn_continue, 1);
            btn_continue.SetValue(MainButton.CommandParameterProperty, "step1");
            btn_continue.SetBinding(MainButton.DelegateCommandProperty, new Binding("ContinueCommand"));
            btn_continue.SetValue(MainButton.TextProperty, ApplicationResource.Continue);

            var editButtonsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { btn_SaveAsDraft, btn_continue }
            };
            editButtonsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEditMode"));

            next_view_Btn = new MainButton
            {
                Margin = new Thickness(3, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            next_view_Btn.SetValue(MainButton.CommandParameterProperty, "step1");
            next_view_Btn.SetBinding(MainButton.DelegateCommandProperty, new Binding("ViewNextCommand"));
            next_view_Btn.SetValue(MainButton.TextProperty, ApplicationResource.Continue);
            next_view_Btn.Triggers.Add(new DataTrigger(typeof(MainButton))
            {
                Binding = new Binding("IsEditMode"),
                Value = false,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, 30, 0, 0),
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { formFrame, editButtonsGrid, next_view_Btn }
                }
            };
            scrollView.Scrolled += ScrollView_Scrolled;

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(20),
                Children = { scrollView }
            };
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);

            var titleText = new ScrollingTextControl();
            titleText.SetBinding(ScrollingTextControl.TitleProperty, new Binding("Title", BindingMode.TwoWay));

            btnBack = new ImageButton
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                CommandParameter = "1",
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            btnBack.SetBinding(ImageButton.CommandProperty, new Binding("BackCommand"));

            var headerGrid = new Grid
            {
                Padding = new Thickness(20),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { titleText, btnBack }
            };
            AbsoluteLayout.SetLayoutBounds(headerGrid, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(headerGrid, AbsoluteLayoutFlags.All);

            Detail = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { gridHeaderView, contentLayout, headerGrid }
            };

            Content = new Grid { Children = { Detail } };

            PickerPopupControl CreatePicker(string title, BindingBase itemsSource, BindingBase onComplete, string selectedPath)
            {
                var picker = new PickerPopupControl();
                picker.SetValue(PickerPopupControl.TitleProperty, title);
                picker.SetBinding(PickerPopupControl.ItemsSourceProperty, itemsSource);
                picker.SetBinding(PickerPopupControl.OnCompleteCommandProperty, onComplete);
                picker.SetBinding(PickerPopupControl.SelectedItemProperty, new Binding(selectedPath));
                return picker;
            }

            Label CreateCaption(string text)
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Text = text,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = Device.RuntimePlatform == Device.Android ? new Thickness(3, 0, 0, 0) : new Thickness(0)
                };
                label.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
                label.SetValue(TouchEffect.LongPressCommandParameterProperty, text);
                label.SetValue(TouchEffect.LongPressDurationProperty, 500);
                label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
                return label;
            }

            ImageEntry CreateEntry(string placeholder, string textPath)
            {
                var entry = new ImageEntry
                {
                    Margin = new Thickness(0, -10, 0, 0),
                    HeightRequest = 45,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Placeholder = placeholder,
                    VerticalOptions = LayoutOptions.Start
                };
                entry.SetValue(ImageEntry.ImageProperty, "asterix");
                entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
                entry.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditMode"));
                entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
                entry.SetBinding(Entry.TextProperty, new Binding(textPath, BindingMode.TwoWay));
                entry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
                return entry;
            }

            Grid CreateEntryGrid(string visiblePath, Label caption, ImageEntry entry)
            {
                var grid = new Grid
                {
                    FlowDirection = FlowDirection.MatchParent,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 5) : new Thickness(0)
                };
                grid.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath));
                grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = { caption, entry }
                };
                Grid.SetRow(stack, 0);
                grid.Children.Add(stack);
                return grid;
            }
        }

        //Function to change opacity of the top grid based on scrolling
        async void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            var scroll = sender as ScrollView;
            // Example: with a 100-high header, ScrollY 0 gives 100 and ScrollY 301 gives 0.33, and
            // Xamarin.Forms clamps opacity to 0–1.
            if (scroll.ScrollY > gridHeaderView.Height)
            {
                gridHeaderView.Opacity = (gridHeaderView.Height / (scroll.ScrollY - 1));
            }
            else
            {
                gridHeaderView.Opacity = (gridHeaderView.Height / (scroll.ScrollY + 1));
            }

            //We are checking if the scrolled page is zero so it means we are in top
            //and we want to check the entry that has error exist
            //Assumption : there is some error in the page that is forcusing the entry with error
            if (scroll.ScrollY == 0)
            {
                // Results are discarded, and these calls repeat on every Scrolled event that lands
                // at zero.
                _ = validationPell();
                _ = StudentId();
                _ = JobTitle();
                _ = validateStartYear();
                _ = validateEndYear();
                _ = validationPrevStudyLevel();
            }
        }
    }
}
