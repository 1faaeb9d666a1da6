/*
 * Builds the whole page in code: a full-size header view, a scrolling white card holding a
 * disability questionnaire and its action buttons, a top bar with a title and back image, and a
 * loader overlay. InitializeComponent puts the tree together from the Build methods, and those
 * methods use small static factories for pickers, labels, marks, separators and taps. Nothing
 * reads or writes data directly. Every value, visibility flag and command comes from a binding
 * path resolved against the page's BindingContext, which this file never sets. Long-press speech,
 * tap commands and per-platform margins are attached by shared helpers, so each field behaves the
 * same way.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JaldeZo.Views
{
    public partial class RegistrationStudentsHomeTrack3 : BaseView
    {
        /// <summary>
        /// One grey shared by every separator line, the description editor's line colour and the
        /// iOS underline, so changing it restyles all of them together.
        /// </summary>
        private static readonly Color SeparatorColor = Color.FromRgb(212, 212, 212);

        /// <summary>
        /// Assigned in InitializeComponent and registered under the name "gridHeaderView", so a
        /// name lookup on this page returns this same instance.
        /// </summary>
        private GridHeaderView gridHeaderView;

        public RegistrationStudentsHomeTrack3()
        {
            // Calls the class's own InitializeComponent below, which builds the page in code and
            // loads no XAML.
            InitializeComponent();
        }

        /// <summary>
        /// Reuses the page's name scope if one exists, otherwise creates one. The AbsoluteLayout
        /// bounds are proportional, because the flags are All: the header fills the page, content
        /// takes the full width and the bottom 90% (0,1,1,0.9), and the top bar takes the top 20%.
        /// Children added later draw on top. The top bar therefore sits above the content, and the
        /// LoaderControl, sharing the root Grid's single cell, covers everything. Scrolled events
        /// go to ScrollView_Scrolled.
        /// </summary>
        private void InitializeComponent()
        {
            gridHeaderView = new GridHeaderView { StyleId = "gridHeaderView" };
            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("gridHeaderView", gridHeaderView);
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);

            var body = new StackLayout { HorizontalOptions = LayoutOptions.Center };
            body.Children.Add(BuildFormFrame());
            body.Children.Add(BuildActions());

            var scrollView = new ScrollView { Margin = new Thickness(0, 30, 0, 0) };
            scrollView.Scrolled += ScrollView_Scrolled;
            scrollView.Content = body;

            var content = new StackLayout { Padding = new Thickness(20, 20, 20, 0) };
            AbsoluteLayout.SetLayoutBounds(content, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(content, AbsoluteLayoutFlags.All);
            content.Children.Add(scrollView);

            var pageLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            pageLayout.Children.Add(gridHeaderView);
            pageLayout.Children.Add(content);
            pageLayout.Children.Add(BuildTopBar());

            var root = new Grid();
            root.Children.Add(pageLayout);
            root.Children.Add(new LoaderControl());

            Content = root;
        }

        private View BuildFormFrame()
        {
            var form = new StackLayout { Padding = new Thickness(0) };
            // IsEnabled follows HideSubmit, so a false value disables the title, the pickers and
            // the editor in one place, since they are all children of this stack.
            form.SetBinding(VisualElement.IsEnabledProperty, "HideSubmit");

            var title = new Label { Margin = new Thickness(0, 0, 0, 20), LineHeight = 1.2 };
            // Unlike the EnableSpeech helper, which sets a fixed string, the speech parameter here
            // is bound to Title, so a long press reads the current title.
            title.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            title.SetBinding(TouchEffect.LongPressCommandParameterProperty, "Title");
            title.SetValue(TouchEffect.LongPressDurationProperty, 500);
            title.SetDynamicResource(VisualElement.StyleProperty, "lblHeader7");
            title.SetBinding(Label.TextProperty, "Title", BindingMode.TwoWay);
            form.Children.Add(title);

            // The step image's tint follows the dynamic "themeColor" resource, so it updates when
            // the theme resource changes.
            var stepImage = new Image
            {
                Margin = new Thickness(0, 0, 0, 20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = ApplicationResource.sixservicestep3
            };
            stepImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            form.Children.Add(stepImage);

            var healthInformation = new Label
            {
                Margin = new Thickness(0, 0, 0, 20),
                Text = ApplicationResource.HealthInformation
            };
            // A 500 ms long press runs TextToSpeechCommand with the same localized text the label
            // shows.
            EnableSpeech(healthInformation, ApplicationResource.HealthInformation);
            healthInformation.SetDynamicResource(Label.FontFamilyProperty, "MainFontLight");
            healthInformation.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            healthInformation.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");
            form.Children.Add(healthInformation);

            // The yes/no disability picker is always shown. The details section below shows only
            // while HaveDisability is true.
            form.Children.Add(BuildHaveDisabilityGrid());
            form.Children.Add(BuildDisabilityDetails());

            // The form sits inside a white card with corners of radius 20 and no shadow. The card
            // is returned as the first child of the scrolling body.
            var frame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                HasShadow = false,
                BorderColor = Color.LightGray,
                Content = form
            };
            return frame;
        }

        private View BuildHaveDisabilityGrid()
        {
            // The negative vertical margin is (0,-5) on iOS and (0,-12) on Android, which pulls
            // the picker closer to its label and separator. On other platforms OnPlatformValue
            // yields a zero Thickness.
            var pickerGrid = new Grid
            {
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = OnPlatformValue(new Thickness(0, -5), new Thickness(0, -12))
            };
            // The star widths split the row 95:5. On a 300-unit-wide row, the picker gets 285 and
            // the icon column gets 15.
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(95, GridUnitType.Star) });
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            pickerGrid.Children.Add(CreatePicker(ApplicationResource.HaveAnyDisability, "HaveAnyDisabilityList", "SelectHaveAnyDisability"));

            var indicators = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal
            };
            // The dropdown icon and the red asterisk share column 1 in a horizontal stack. The
            // picker stays in column 0 by default.
            Grid.SetColumn(indicators, 1);
            indicators.Children.Add(CreateDropdownIcon());
            indicators.Children.Add(CreateRequiredMark());
            pickerGrid.Children.Add(indicators);

            var field = new StackLayout { Orientation = StackOrientation.Vertical };
            // Row 0 is the single Auto-height row that CreateEntryGrid defines.
            Grid.SetRow(field, 0);
            field.Children.Add(CreateFieldLabel(ApplicationResource.HaveAnyDisability));
            field.Children.Add(pickerGrid);
            field.Children.Add(CreateSeparator());

            var grid = CreateEntryGrid();
            grid.Children.Add(field);
            return grid;
        }

        private View BuildDisabilityDetails()
        {
            var details = new StackLayout();
            // Hides the whole sub-category picker and description block unless HaveDisability is
            // true.
            details.SetBinding(VisualElement.IsVisibleProperty, "HaveDisability");

            // Here the picker, icon and mark sit in a horizontal stack instead of a 95/5 grid. The
            // FillAndExpand picker takes whatever width the icon and mark leave.
            var pickerRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = OnPlatformValue(new Thickness(0, -5), new Thickness(0, -12))
            };
            // ItemsSource and SelectedItem bind to DisabilitySubCategoryList and
            // SelectDisabilitySubCategory.
            pickerRow.Children.Add(CreatePicker(ApplicationResource.DisabilitySubCategory, "DisabilitySubCategoryList", "SelectDisabilitySubCategory"));
            pickerRow.Children.Add(CreateDropdownIcon());
            pickerRow.Children.Add(CreateRequiredMark());

            var subCategoryField = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(subCategoryField, 0);
            subCategoryField.Children.Add(CreateFieldLabel(ApplicationResource.DisabilitySubCategory));
            subCategoryField.Children.Add(pickerRow);
            subCategoryField.Children.Add(CreateSeparator());

            var subCategoryGrid = CreateEntryGrid();
            subCategoryGrid.Children.Add(subCategoryField);
            details.Children.Add(subCategoryGrid);

            details.Children.Add(BuildDescriptionGrid());
            return details;
        }

        private View BuildDescriptionGrid()
        {
            // This grid builds its own 95/5 columns and Auto row and uses the "EnrtyGridContact"
            // style instead of calling CreateEntryGrid.
            var grid = new Grid { FlowDirection = FlowDirection.MatchParent };
            grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGridContact");
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(95, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var field = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(field, 0);
            Grid.SetColumn(field, 0);

            var caption = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = ApplicationResource.DescribeSpecificDisability,
                VerticalOptions = LayoutOptions.Start,
                Margin = OnPlatformValue(new Thickness(0, 0, 0, 5), new Thickness(3, 0, 3, 3))
            };
            EnableSpeech(caption, ApplicationResource.DescribeSpecificDisability);
            caption.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            caption.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            field.Children.Add(caption);

            // The editor grows with its text because AutoSize is TextChanges, and input stops at
            // 200 characters. The -15 top margin pulls it up under the caption.
            var description = new PlaceholderEditor
            {
                Margin = new Thickness(0, -15, 0, 0),
                AutoSize = EditorAutoSizeOption.TextChanges,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = 200,
                VerticalOptions = LayoutOptions.Start
            };
            description.SetValue(PlaceholderEditor.LineColorProperty, SeparatorColor);
            description.SetValue(PlaceholderEditor.PlaceholderProperty, ApplicationResource.DescribeSpecificDisability);
            description.SetDynamicResource(VisualElement.StyleProperty, "ImageEditorStyle");
            // A two-way nested path: edits write to DisabilityDescription on the object in the
            // context's RegistrationStudentsHomeTrackUi property.
            description.SetBinding(Editor.TextProperty, "RegistrationStudentsHomeTrackUi.DisabilityDescription", BindingMode.TwoWay);
            field.Children.Add(description);

            // The one-pixel underline is visible only on iOS. On Android, and on any other
            // platform via default(bool), it is false.
            var underline = new StackLayout
            {
                BackgroundColor = SeparatorColor,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = OnPlatformValue(true, false)
            };
            field.Children.Add(underline);
            grid.Children.Add(field);

            var requiredMark = CreateRequiredMark();
            Grid.SetColumn(requiredMark, 1);
            // Unlike the other asterisks, this one is shown or hidden by the "astericimage"
            // binding.
            requiredMark.SetBinding(VisualElement.IsVisibleProperty, "astericimage");
            grid.Children.Add(requiredMark);

            return grid;
        }

        private View BuildActions()
        {
            // A column FlexLayout with SpaceEvenly spacing stacks Save, Continue and Close
            // vertically.
            var actions = new FlexLayout
            {
                Direction = FlexDirection.Column,
                JustifyContent = FlexJustify.SpaceEvenly
            };

            var save = new GoldButton { Margin = new Thickness(0, 15) };
            // Save shows only while ShowSaveButton is true. Continue has no visibility binding.
            save.SetBinding(VisualElement.IsVisibleProperty, "ShowSaveButton");
            save.SetValue(GoldButton.TitleTextProperty, ApplicationResource.Save);
            // Save and Continue both pass the string "GoToStepFour" as their command parameter but
            // bind to different commands.
            save.GestureRecognizers.Add(CreateTap("SaveCommand", "GoToStepFour"));
            actions.Children.Add(save);

            var next = new GoldButton { Margin = new Thickness(0, 15) };
            next.SetValue(GoldButton.TitleTextProperty, ApplicationResource.Continue);
            next.GestureRecognizers.Add(CreateTap("ContinueCommand", "GoToStepFour"));
            actions.Children.Add(next);

            var close = new Label
            {
                Margin = new Thickness(0, 15),
                Text = ApplicationResource.Close
            };
            EnableSpeech(close, ApplicationResource.Close);
            FlexLayout.SetAlignSelf(close, FlexAlignSelf.Center);
            close.SetDynamicResource(Label.FontSizeProperty, "FontSize20");
            close.SetDynamicResource(VisualElement.StyleProperty, "button");
            // A null parameter makes CreateTap leave CommandParameter unset, so CloseService runs
            // without one.
            close.GestureRecognizers.Add(CreateTap("CloseService", null));
            actions.Children.Add(close);

            return actions;
        }

        private View BuildTopBar()
        {
            var topBar = new Grid
            {
                Padding = new Thickness(20),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Proportional bounds place the bar at the top with full width and 20% of the page
            // height, above the content added earlier.
            AbsoluteLayout.SetLayoutBounds(topBar, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(topBar, AbsoluteLayoutFlags.All);

            var header = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ApplicationResource.ServicesMenuHeader
            };
            EnableSpeech(header, ApplicationResource.ServicesMenuHeader);
            header.SetDynamicResource(VisualElement.StyleProperty, "lblHeader2");
            topBar.Children.Add(header);

            var back = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            // Tapping the back image runs BackButton with the string "ThirdStep".
            back.GestureRecognizers.Add(CreateTap("BackButton", "ThirdStep"));
            topBar.Children.Add(back);

            return topBar;
        }

        /// <summary>
        /// This shared wrapper gives each picker field the "EnrtyGrid" style and one Auto row. The
        /// vertical margin is 5 on iOS, while Android and other platforms get zero.
        /// </summary>
        private static Grid CreateEntryGrid()
        {
            var grid = new Grid
            {
                FlowDirection = FlowDirection.MatchParent,
                Margin = OnPlatformValue(new Thickness(0, 5), new Thickness(0))
            };
            grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            return grid;
        }

        /// <summary>
        /// The caption gets the same long-press speech as the other labels, reading the text it
        /// displays. The left inset is 3 on Android and 0 elsewhere.
        /// </summary>
        private static Label CreateFieldLabel(string text)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = text,
                VerticalOptions = LayoutOptions.Start,
                Margin = OnPlatformValue(new Thickness(0), new Thickness(3, 0, 0, 0))
            };
            EnableSpeech(label, text);
            label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            return label;
        }

        private static ResizablePicker CreatePicker(string title, string itemsPath, string selectedPath)
        {
            // Each item is shown through its Name property. itemsPath and selectedPath are binding
            // paths on the context, not values.
            var picker = new ResizablePicker
            {
                Title = title,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("Name", BindingMode.TwoWay)
            };
            // Both bindings are two-way, so a user's selection writes back to selectedPath on the
            // context.
            picker.SetBinding(Picker.ItemsSourceProperty, itemsPath, BindingMode.TwoWay);
            picker.SetBinding(Picker.SelectedItemProperty, selectedPath, BindingMode.TwoWay);
            picker.SetDynamicResource(VisualElement.StyleProperty, "ResizablePickerServicesBoldText");
            return picker;
        }

        private static Image CreateDropdownIcon()
        {
            // The image source is the bare name "dropdownnew", which the platform resolves as a
            // file or bundled resource. Its tint follows "themeColor".
            var icon = new Image
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdownnew",
                VerticalOptions = LayoutOptions.Center
            };
            icon.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            return icon;
        }

        private static Label CreateRequiredMark()
        {
            // This builds a new asterisk on every call, because a view can have only one parent.
            // Its size and red colour come from dynamic resources.
            var mark = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                Text = "*",
                VerticalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center
            };
            mark.SetDynamicResource(Label.FontSizeProperty, "FontSize29");
            mark.SetDynamicResource(Label.TextColorProperty, "themeWithRedColor");
            return mark;
        }

        private static StackLayout CreateSeparator()
        {
            // This returns a new one-pixel line for each field, inset 4 on each side on Android
            // and not inset elsewhere.
            return new StackLayout
            {
                BackgroundColor = SeparatorColor,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = OnPlatformValue(new Thickness(0), new Thickness(4, 0))
            };
        }

        /// <summary>
        /// The command is bound by path, so it resolves against the BindingContext the recognizer
        /// gets from its view.
        /// </summary>
        private static TapGestureRecognizer CreateTap(string commandPath, object parameter)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            // A null parameter is skipped rather than assigned, which keeps any default
            // CommandParameter.
            if (parameter != null)
                tap.CommandParameter = parameter;
            return tap;
        }

        private static void EnableSpeech(BindableObject view, string text)
        {
            view.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            // The spoken text is a fixed value captured now, so changing the label's Text later
            // does not change what is read.
            view.SetValue(TouchEffect.LongPressCommandParameterProperty, text);
            view.SetValue(TouchEffect.LongPressDurationProperty, 500);
        }

        /// <summary>
        /// Picks a value by Device.RuntimePlatform. Any platform other than iOS or Android gets
        /// default(T): a zero Thickness, or false for a bool.
        /// </summary>
        private static T OnPlatformValue<T>(T iOS, T android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    return default(T);
            }
        }
    }
}
