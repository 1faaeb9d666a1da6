/*
 * Builds the page in code: an AbsoluteLayout kept in Detail stacks a header view, a scrolling card
 * holding the school-detail form and actions, and a title row with a back image, and a Grid lays a
 * LoaderControl over it. Form controls bind two-way to view-model paths, and IsViewMode enables
 * the whole form. Static helpers give each field the same label, required entry, long-press speech
 * and per-platform spacing.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class EquivalenceStep2 : BaseView
    {
        /// <summary>
        /// Children of Detail draw in the order they are added, so headerGrid, added last, sits
        /// over the body. With proportional flags, the body's bounds (0, 1, 1, 0.9) pin it to the
        /// bottom at 90% of the height, and headerGrid takes the top 20%.
        /// </summary>
        private void InitializeComponent()
        {
            var pageGrid = new Grid();

            Detail = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            gridHeaderView = new GridHeaderView();
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);
            Detail.Children.Add(gridHeaderView);

            var bodyLayout = new StackLayout { Padding = new Thickness(20, 20, 20, 0) };
            AbsoluteLayout.SetLayoutBounds(bodyLayout, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(bodyLayout, AbsoluteLayoutFlags.All);

            var scrollView = new ScrollView { Margin = new Thickness(0, 30, 0, 0) };
            scrollView.Scrolled += ScrollView_Scrolled;

            var contentLayout = new StackLayout { HorizontalOptions = LayoutOptions.Center };

            var cardFrame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                HasShadow = false,
                BorderColor = Color.LightGray
            };

            var cardLayout = new StackLayout { Padding = new Thickness(0) };

            // Page title
            titeltext = new Label { Margin = new Thickness(0, 0, 0, 20), LineHeight = 1.2 };
            titeltext.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            titeltext.SetBinding(TouchEffect.LongPressCommandParameterProperty, "Title");
            titeltext.SetValue(TouchEffect.LongPressDurationProperty, 500);
            titeltext.SetDynamicResource(VisualElement.StyleProperty, "lblHeader7");
            titeltext.SetBinding(Label.TextProperty, "Title", BindingMode.TwoWay);
            cardLayout.Children.Add(titeltext);

            var stepImage = new Image
            {
                Margin = new Thickness(0, 0, 0, 20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = (ImageSource)ApplicationResource.servicestep2
            };
            stepImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            cardLayout.Children.Add(stepImage);

            var schoolDetailLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 20),
                Text = ApplicationResource.SchoolDetail
            };
            SetTextToSpeech(schoolDetailLabel, ApplicationResource.SchoolDetail);
            schoolDetailLabel.SetDynamicResource(Label.FontFamilyProperty, "MainFontLight");
            schoolDetailLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            schoolDetailLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");
            cardLayout.Children.Add(schoolDetailLabel);

            // Form fields
            var formLayout = new StackLayout
            {
                Padding = OnPlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(-2, 0))
            };
            formLayout.SetBinding(VisualElement.IsEnabledProperty, "IsViewMode", BindingMode.TwoWay);

            // School name
            var schoolNameGrid = CreateEntryGrid();
            var schoolNameLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(schoolNameLayout, 0);
            schoolNameLayout.Children.Add(CreateFieldLabel(ApplicationResource.SchoolName));
            schoolNameLayout.Children.Add(CreateRequiredEntry(ApplicationResource.SchoolName, 200, "CertificateEquivalenceUiModel.SchoolName"));
            schoolNameGrid.Children.Add(schoolNameLayout);
            formLayout.Children.Add(schoolNameGrid);

            // Country of study
            var countryLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(countryLayout, 0);
            countryLayout.Children.Add(CreateFieldLabel(ApplicationResource.CountryofStudy));
            countryLayout.Children.Add(CreateRequiredEntry(ApplicationResource.CountryofStudy, 60, "CertificateEquivalenceUiModel.CountryofStudy"));
            formLayout.Children.Add(countryLayout);

            // Zone
            var zoneGrid = CreateEntryGrid();
            var zoneLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(zoneLayout, 0);

            var zoneLabel = CreateFieldLabel(ApplicationResource.Zone);
            zoneLabel.HorizontalOptions = LayoutOptions.Start;
            zoneLabel.VerticalOptions = LayoutOptions.Start;
            zoneLayout.Children.Add(zoneLabel);

            var zonePickerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = OnPlatformThickness(new Thickness(0, -5), new Thickness(0, -12))
            };

            var zonePicker = new ResizablePicker
            {
                Title = ApplicationResource.Zone,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("Name", BindingMode.TwoWay)
            };
            zonePicker.SetBinding(Picker.ItemsSourceProperty, "ZoneList", BindingMode.TwoWay);
            zonePicker.SetBinding(Picker.SelectedItemProperty, "SelectedZone", BindingMode.TwoWay);
            zonePicker.SetDynamicResource(VisualElement.StyleProperty, "ResizablePickerServicesBoldText");
            zonePickerLayout.Children.Add(zonePicker);

            var dropdownImage = new Image
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdownnew",
                VerticalOptions = LayoutOptions.Center
            };
            dropdownImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            zonePickerLayout.Children.Add(dropdownImage);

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
            zonePickerLayout.Children.Add(requiredLabel);
            zoneLayout.Children.Add(zonePickerLayout);

            var zoneUnderline = new StackLayout
            {
                BackgroundColor = Color.FromRgb(212, 212, 212),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = OnPlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(4, 0))
            };
            zoneLayout.Children.Add(zoneUnderline);
            zoneGrid.Children.Add(zoneLayout);
            formLayout.Children.Add(zoneGrid);

            // School type
            var schoolTypeLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };

            var schoolTypeLabel = new Label { Text = ApplicationResource.SchoolType };
            SetTextToSpeech(schoolTypeLabel, ApplicationResource.SchoolType);
            schoolTypeLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            schoolTypeLayout.Children.Add(schoolTypeLabel);

            radioGroup = new Plugin.InputKit.Shared.Controls.RadioButtonGroupView();
            var fontBold = (string)FindStaticResource("FontBold");

            var publicSchoolButton = new Plugin.InputKit.Shared.Controls.RadioButton { FontFamily = fontBold, Text = ApplicationResource.publicschool };
            publicSchoolButton.SetBinding(Plugin.InputKit.Shared.Controls.RadioButton.ClickCommandProperty, "CertificateSchoolTypeCommand", BindingMode.TwoWay);
            publicSchoolButton.SetValue(Plugin.InputKit.Shared.Controls.RadioButton.CommandParameterProperty, "0");
            publicSchoolButton.SetBinding(Plugin.InputKit.Shared.Controls.RadioButton.IsCheckedProperty, "publicshoolchecked");
            radioGroup.Children.Add(publicSchoolButton);

            var privateSchoolButton = new Plugin.InputKit.Shared.Controls.RadioButton { FontFamily = fontBold, Text = ApplicationResource.Privateschool };
            privateSchoolButton.SetBinding(Plugin.InputKit.Shared.Controls.RadioButton.ClickCommandProperty, "CertificateSchoolTypeCommand", BindingMode.TwoWay);
            privateSchoolButton.SetValue(Plugin.InputKit.Shared.Controls.RadioButton.CommandParameterProperty, "1");
            privateSchoolButton.SetBinding(Plugin.InputKit.Shared.Controls.RadioButton.IsCheckedProperty, "privateschoolchecked");
            radioGroup.Children.Add(privateSchoolButton);

            schoolTypeLayout.Children.Add(radioGroup);
            formLayout.Children.Add(schoolTypeLayout);

            cardLayout.Children.Add(formLayout);
            cardFrame.Content = cardLayout;
            contentLayout.Children.Add(cardFrame);

            // Actions
            var actionsLayout = new FlexLayout
            {
                Direction = FlexDirection.Column,
                JustifyContent = FlexJustify.SpaceEvenly
            };

            btn_continue = new GoldButton { Margin = new Thickness(0, 5) };
            btn_continue.SetValue(GoldButton.TitleTextProperty, ApplicationResource.Continue);
            var continueTap = new TapGestureRecognizer { CommandParameter = "2" };
            continueTap.SetBinding(TapGestureRecognizer.CommandProperty, "ContinueCommand");
            btn_continue.GestureRecognizers.Add(continueTap);
            actionsLayout.Children.Add(btn_continue);

            var closeLabel = new Label { Margin = new Thickness(0, 15), Text = ApplicationResource.Close };
            SetTextToSpeech(closeLabel, ApplicationResource.Close);
            FlexLayout.SetAlignSelf(closeLabel, FlexAlignSelf.Center);
            closeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize20");
            closeLabel.SetDynamicResource(VisualElement.StyleProperty, "button");
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseService");
            closeLabel.GestureRecognizers.Add(closeTap);
            actionsLayout.Children.Add(closeLabel);

            contentLayout.Children.Add(actionsLayout);
            scrollView.Content = contentLayout;
            bodyLayout.Children.Add(scrollView);
            Detail.Children.Add(bodyLayout);

            // Header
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
            SetTextToSpeech(lblHeader, ApplicationResource.ServicesMenuHeader);
            lblHeader.SetDynamicResource(VisualElement.StyleProperty, "lblHeader2");
            headerGrid.Children.Add(lblHeader);

            btnBack = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = (ImageSource)ApplicationResource.backImgSource
            };
            backButton = new TapGestureRecognizer();
            backButton.Tapped += BackButton_Tapped;
            btnBack.GestureRecognizers.Add(backButton);
            headerGrid.Children.Add(btnBack);

            Detail.Children.Add(headerGrid);

            pageGrid.Children.Add(Detail);
            pageGrid.Children.Add(new LoaderControl());

            Content = pageGrid;
        }

        /// <summary>
        /// A 500 ms long press runs the binding context's TextToSpeechCommand, with this fixed text
        /// as the parameter.
        /// </summary>
        private static void SetTextToSpeech(BindableObject view, string text)
        {
            view.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            view.SetValue(TouchEffect.LongPressCommandParameterProperty, text);
            view.SetValue(TouchEffect.LongPressDurationProperty, 500);
        }

        private static Grid CreateEntryGrid()
        {
            var grid = new Grid
            {
                FlowDirection = FlowDirection.MatchParent,
                Margin = OnPlatformThickness(new Thickness(0, 5), new Thickness(0))
            };
            grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            return grid;
        }

        private static Label CreateFieldLabel(string text)
        {
            var label = new Label
            {
                Text = text,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = OnPlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
            };
            SetTextToSpeech(label, text);
            label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            return label;
        }

        private static ImageEntry CreateRequiredEntry(string placeholder, int maxLength, string textPath)
        {
            var entry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                MaxLength = maxLength,
                Placeholder = placeholder,
                Margin = OnPlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
            };
            entry.SetValue(ImageEntry.ImageProperty, "asterix");
            entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            entry.SetBinding(Entry.TextProperty, textPath, BindingMode.TwoWay);
            entry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
            return entry;
        }

        /// <summary>
        /// Platforms other than iOS and Android get a zero Thickness.
        /// </summary>
        private static Thickness OnPlatformThickness(Thickness iOS, Thickness android)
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

        /// <summary>
        /// Page resources are checked before application resources; if neither holds the key the
        /// result is null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
