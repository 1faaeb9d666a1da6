/*
 * Builds a data-entry page in code: InitializeComponent stacks a header, a scrolling white card
 * with bound text fields and a country picker, a continue button, and a loader overlay. The static
 * helpers give every field the same label, entry and grid styling, add long-press text-to-speech,
 * and pick margins per platform.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class WhomToConcernPage1 : BaseView
    {
        AbsoluteLayout Detail;
        GridHeaderView gridHeaderView;
        GoldButton btn_continue;
        Label lblHeader;
        Image btnBack;
        TapGestureRecognizer backButton;

        /// <summary>
        /// The fields declared above are only assigned here, so they stay null until this has run.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new Grid();

            Detail = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            gridHeaderView = new GridHeaderView();
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);
            Detail.Children.Add(gridHeaderView);

            var contentStack = new StackLayout { Padding = new Thickness(20, 20, 20, 0) };
            AbsoluteLayout.SetLayoutBounds(contentStack, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(contentStack, AbsoluteLayoutFlags.All);

            var contentGrid = new Grid();

            var scrollView = new ScrollView { Margin = new Thickness(0, 30, 0, 0) };
            scrollView.Scrolled += ScrollView_Scrolled;

            var scrollStack = new StackLayout { HorizontalOptions = LayoutOptions.Center };

            var frame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                HasShadow = false
            };
            frame.SetValue(Frame.OutlineColorProperty, Color.LightGray);

            var formStack = new StackLayout { Padding = new Thickness(0) };

            var titleLabel = new Label { Margin = new Thickness(0, 0, 0, 20), LineHeight = 1.2 };
            titleLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            titleLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "Title");
            titleLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader7");
            titleLabel.SetBinding(Label.TextProperty, "Title", BindingMode.TwoWay);
            formStack.Children.Add(titleLabel);

            var stepImage = new Image
            {
                Margin = new Thickness(0, 0, 0, 20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = ApplicationResource.servicestep1
            };
            stepImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            formStack.Children.Add(stepImage);

            var infoLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 20),
                Text = ApplicationResource.InformationaboutPreviousdegree
            };
            AddTextToSpeech(infoLabel, ApplicationResource.InformationaboutPreviousdegree);
            infoLabel.SetDynamicResource(Label.FontFamilyProperty, "MainFontLight");
            infoLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            infoLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");
            formStack.Children.Add(infoLabel);

            var entriesStack = new StackLayout();

            // Current educational institution
            var institutionLabel = CreateEntryLabel(ApplicationResource.CurrentEducationalInstitutionName);
            institutionLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            var institutionEntry = CreateImageEntry(ApplicationResource.EducetionalInstetuation);
            institutionEntry.HorizontalTextAlignment = TextAlignment.Start;
            institutionEntry.MaxLength = 250;
            institutionEntry.SetBinding(Entry.TextProperty, "WhomtoConcernUi.CurrentEducationalInstitutionName", BindingMode.TwoWay);
            var institutionStack = new StackLayout { Orientation = StackOrientation.Vertical };
            institutionStack.Children.Add(institutionLabel);
            institutionStack.Children.Add(institutionEntry);
            entriesStack.Children.Add(CreateEntryGrid(institutionStack));

            // Current study level
            var studyLevelLabel = CreateEntryLabel(ApplicationResource.CurrentStudyLevel);
            studyLevelLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            var studyLevelEntry = CreateImageEntry(ApplicationResource.CurrentStudyLevel);
            studyLevelEntry.HorizontalTextAlignment = TextAlignment.Start;
            studyLevelEntry.MaxLength = 250;
            studyLevelEntry.SetBinding(Entry.TextProperty, "WhomtoConcernUi.CurrentStudyLevel", BindingMode.TwoWay);
            var studyLevelStack = new StackLayout { Orientation = StackOrientation.Vertical };
            studyLevelStack.Children.Add(studyLevelLabel);
            studyLevelStack.Children.Add(studyLevelEntry);
            entriesStack.Children.Add(CreateEntryGrid(studyLevelStack));

            // Current major
            var majorLabel = CreateEntryLabel(ApplicationResource.CurrentMajor);
            majorLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            var majorEntry = CreateImageEntry(ApplicationResource.CurrentMajor);
            majorEntry.HorizontalTextAlignment = TextAlignment.Start;
            majorEntry.MaxLength = 250;
            majorEntry.SetBinding(Entry.TextProperty, "WhomtoConcernUi.CurrentMajor", BindingMode.TwoWay);
            var majorStack = new StackLayout { Orientation = StackOrientation.Vertical };
            majorStack.Children.Add(majorLabel);
            majorStack.Children.Add(majorEntry);
            entriesStack.Children.Add(CreateEntryGrid(majorStack));

            // Issue country
            var issueCountryLabel = CreateEntryLabel(ApplicationResource.IssueCountry);
            issueCountryLabel.HorizontalOptions = LayoutOptions.Start;
            issueCountryLabel.VerticalOptions = LayoutOptions.Start;

            var pickerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = PlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -12))
            };

            var issueCountryPicker = new ResizablePicker
            {
                Title = ApplicationResource.IssueCountry,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("Name", BindingMode.TwoWay)
            };
            issueCountryPicker.SetBinding(Picker.ItemsSourceProperty, "IssueCountryList", BindingMode.TwoWay);
            issueCountryPicker.SetBinding(Picker.SelectedItemProperty, "SelectIssueCountry", BindingMode.TwoWay);
            issueCountryPicker.SetDynamicResource(VisualElement.StyleProperty, "ResizablePickerServicesBoldText");
            pickerStack.Children.Add(issueCountryPicker);

            var dropDownImage = new Image
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdownnew",
                VerticalOptions = LayoutOptions.Center
            };
            dropDownImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            pickerStack.Children.Add(dropDownImage);

            var requiredLabel = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                Text = "*",
                VerticalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center
            };
            requiredLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize29");
            requiredLabel.SetDynamicResource(Label.TextColorProperty, "themeWithRedColor");
            pickerStack.Children.Add(requiredLabel);

            var separator = new StackLayout
            {
                BackgroundColor = Color.FromRgb(212, 212, 212),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = PlatformThickness(new Thickness(0), new Thickness(4, 0))
            };

            var issueCountryStack = new StackLayout { Orientation = StackOrientation.Vertical };
            issueCountryStack.Children.Add(issueCountryLabel);
            issueCountryStack.Children.Add(pickerStack);
            issueCountryStack.Children.Add(separator);
            entriesStack.Children.Add(CreateEntryGrid(issueCountryStack));

            // Current number of years
            var yearsLabel = CreateEntryLabel(ApplicationResource.currentNumberOfYears);
            yearsLabel.HorizontalOptions = LayoutOptions.Start;
            yearsLabel.VerticalOptions = LayoutOptions.Start;
            var yearsEntry = CreateImageEntry(ApplicationResource.currentNumberOfYears);
            yearsEntry.Keyboard = Keyboard.Numeric;
            yearsEntry.MaxLength = 1;
            yearsEntry.SetBinding(Entry.TextProperty, "WhomtoConcernUi.CurrentNumberOfYears");
            yearsEntry.VerticalOptions = LayoutOptions.Start;
            yearsEntry.Behaviors.Add(new NumericValidationBehavior());
            var yearsStack = new StackLayout { Orientation = StackOrientation.Vertical };
            yearsStack.Children.Add(yearsLabel);
            yearsStack.Children.Add(yearsEntry);
            entriesStack.Children.Add(CreateEntryGrid(yearsStack));

            formStack.Children.Add(entriesStack);
            frame.Content = formStack;
            scrollStack.Children.Add(frame);

            btn_continue = new GoldButton { Margin = new Thickness(0, 15) };
            btn_continue.SetValue(GoldButton.TitleTextProperty, ApplicationResource.Continue);
            var continueTap = new TapGestureRecognizer { CommandParameter = "1" };
            continueTap.SetBinding(TapGestureRecognizer.CommandProperty, "ContinueCommand");
            btn_continue.GestureRecognizers.Add(continueTap);
            scrollStack.Children.Add(btn_continue);

            scrollView.Content = scrollStack;
            contentGrid.Children.Add(scrollView);
            contentStack.Children.Add(contentGrid);
            Detail.Children.Add(contentStack);

            var headerGrid = new Grid
            {
                Padding = new Thickness(20),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(headerGrid, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(headerGrid, AbsoluteLayoutFlags.All);

            lblHeader = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ApplicationResource.ServicesMenuHeader
            };
            AddTextToSpeech(lblHeader, ApplicationResource.ServicesMenuHeader);
            lblHeader.SetDynamicResource(VisualElement.StyleProperty, "lblHeader2");
            headerGrid.Children.Add(lblHeader);

            btnBack = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            backButton = new TapGestureRecognizer();
            backButton.Tapped += BackButton_Tapped;
            btnBack.GestureRecognizers.Add(backButton);
            headerGrid.Children.Add(btnBack);

            Detail.Children.Add(headerGrid);

            root.Children.Add(Detail);
            root.Children.Add(new LoaderControl());

            Content = root;
        }

        /// <summary>
        /// Puts one field stack in a single auto-height row so that every field shares the
        /// EnrtyGrid style.
        /// </summary>
        private static Grid CreateEntryGrid(View content)
        {
            var grid = new Grid
            {
                FlowDirection = FlowDirection.MatchParent,
                Margin = PlatformThickness(new Thickness(0, 5), new Thickness(0))
            };
            grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(content, 0);
            grid.Children.Add(content);
            return grid;
        }

        private static Label CreateEntryLabel(string text)
        {
            var label = new Label
            {
                Text = text,
                Margin = PlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
            };
            AddTextToSpeech(label, text);
            label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            return label;
        }

        private static ImageEntry CreateImageEntry(string placeholder)
        {
            var entry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = placeholder,
                Margin = PlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
            };
            // Each entry shows the asterix image, tinted with themeWithRedColor like the
            // issue-country star.
            entry.SetValue(ImageEntry.ImageProperty, "asterix");
            entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            entry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
            return entry;
        }

        private static void AddTextToSpeech(Label label, string text)
        {
            label.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            // The parameter is fixed text rather than a binding, so speech reads the text given
            // here.
            label.SetValue(TouchEffect.LongPressCommandParameterProperty, text);
            label.SetValue(TouchEffect.LongPressDurationProperty, 500);
        }

        /// <summary>
        /// On any platform other than iOS or Android this returns default(Thickness), which is zero
        /// on every side.
        /// </summary>
        private static Thickness PlatformThickness(Thickness iOS, Thickness android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    return default(Thickness);
            }
        }
    }
}
