/*
 * Builds the second page of a three-step form in code: a header, a progress bar on step 2 of 3,
 * read-only certificate fields, an objection-type picker, an editable reason field and action
 * buttons. Every binding is a path only, resolved against the view model wired in the constructor.
 * An IsViewMode flag switches between the save/continue button pair and a single continue button,
 * and scrolling passes its vertical offset to the header view.
 */
using JaldeZo.Controls;
using JaldeZo.Controls.Popup;
using JaldeZo.Controls.StepsService;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using System;
using Xamarin.CommunityToolkit.Effects;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep2 : BaseView
    {
        private ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep2 step2;
        private GridHeaderView gridHeaderView;
        private StepProgressBarControl stepProgressBarControl;

        public ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent runs first, so the whole control tree exists before the view model
        /// is wired to this page.
        /// </summary>
        public ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep2(JaldeZo.ViewModels.ReconsiderDecisionCertificateEquivalencyCommitteeRequest.ReconsiderDecisionCertificateEquivalencyCommitteeRequestVM vm)
        {
            InitializeComponent();
            newBaseViewModel.WireViewModel(this, vm);
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // The header view and this handler's subscription are both created in
            // InitializeComponent, so the header view is set whenever this runs.
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }

        private void InitializeComponent()
        {
            step2 = this;

            gridHeaderView = new GridHeaderView();
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);

            var titleLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 20),
                LineHeight = 1.2
            };
            titleLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            titleLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "Title");
            titleLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader7");
            titleLabel.SetBinding(Label.TextProperty, "Title", BindingMode.TwoWay);

            stepProgressBarControl = new StepProgressBarControl
            {
                Margin = new Thickness(0, 0, 0, 20)
            };
            stepProgressBarControl.SetDynamicResource(StepProgressBarControl.StepColorProperty, "themeColor");
            stepProgressBarControl.SetValue(StepProgressBarControl.StepSelectedProperty, 2);
            stepProgressBarControl.SetValue(StepProgressBarControl.StepsProperty, 3);

            var detailsLabel = new Label
            {
                Text = ApplicationResource.CertificateDetails
            };
            detailsLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            detailsLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.CertificateDetails);
            detailsLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            detailsLabel.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
            detailsLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            detailsLabel.SetDynamicResource(Label.TextColorProperty, "themeColor");

            var objectionTypePicker = new PickerPopupControl();
            objectionTypePicker.SetValue(PickerPopupControl.TitleProperty, ApplicationResource.ObjectionType);
            objectionTypePicker.SetBinding(PickerPopupControl.ItemsSourceProperty, "ObjectionTypeList", BindingMode.TwoWay);
            objectionTypePicker.SetBinding(PickerPopupControl.SelectedItemProperty, "SelectedObjectionType", BindingMode.TwoWay);

            var fieldsLayout = new StackLayout();
            fieldsLayout.Children.Add(CreateEntryGrid(ApplicationResource.CertificateTitle, "ReconsiderEquivalency.Title", false, true));
            fieldsLayout.Children.Add(CreateEntryGrid(ApplicationResource.CertificateNo, "ReconsiderEquivalency.CertificateNumber", false, true));
            fieldsLayout.Children.Add(objectionTypePicker);
            fieldsLayout.Children.Add(CreateEntryGrid(ApplicationResource.ObectionReason, "ObjectionReasons", true, false));

            var formLayout = new StackLayout();
            formLayout.Children.Add(titleLabel);
            formLayout.Children.Add(stepProgressBarControl);
            formLayout.Children.Add(detailsLabel);
            formLayout.Children.Add(fieldsLayout);

            var viewModeSeparator = new BoxView();
            viewModeSeparator.SetBinding(VisualElement.IsVisibleProperty, "IsViewMode", BindingMode.TwoWay);

            var frameGrid = new Grid();
            frameGrid.Children.Add(formLayout);
            frameGrid.Children.Add(viewModeSeparator);

            var formFrame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                HasShadow = false,
                BorderColor = Color.LightGray,
                Content = frameGrid
            };

            var saveAsDraftButton = new MainButton
            {
                Margin = new Thickness(3, 5)
            };
            Grid.SetColumn(saveAsDraftButton, 0);
            saveAsDraftButton.SetValue(MainButton.ButtonColorProperty, Color.FromHex("#424242"));
            saveAsDraftButton.SetValue(MainButton.TextProperty, ApplicationResource.SaveAsDraft);
            saveAsDraftButton.SetBinding(MainButton.DelegateCommandProperty, "SaveAsDraftCommand");
            saveAsDraftButton.SetValue(MainButton.CommandParameterProperty, "SaveAsDraft");

            var continueButton = new MainButton
            {
                Margin = new Thickness(3, 5)
            };
            Grid.SetColumn(continueButton, 1);
            continueButton.SetValue(MainButton.TextProperty, ApplicationResource.Continue);
            continueButton.SetBinding(MainButton.DelegateCommandProperty, "ContinueCommand");
            continueButton.SetValue(MainButton.CommandParameterProperty, "GoToStepThree");

            var buttonsGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0)
            };
            buttonsGrid.Children.Add(saveAsDraftButton);
            buttonsGrid.Children.Add(continueButton);

            var buttonsLayout = new FlexLayout
            {
                JustifyContent = FlexJustify.SpaceEvenly,
                Direction = FlexDirection.Column
            };
            buttonsLayout.Triggers.Add(CreateViewModeTrigger(typeof(FlexLayout), true, false));
            buttonsLayout.Triggers.Add(CreateViewModeTrigger(typeof(FlexLayout), false, true));
            buttonsLayout.Children.Add(buttonsGrid);

            var viewNextButton = new MainButton
            {
                Margin = new Thickness(3, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                IsVisible = false
            };
            viewNextButton.SetValue(MainButton.CommandParameterProperty, "step2");
            viewNextButton.SetBinding(MainButton.DelegateCommandProperty, "ViewNextCommand");
            viewNextButton.SetValue(MainButton.TextProperty, ApplicationResource.Continue);
            viewNextButton.Triggers.Add(CreateViewModeTrigger(typeof(MainButton), false, false));
            viewNextButton.Triggers.Add(CreateViewModeTrigger(typeof(MainButton), true, true));

            var scrollContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center
            };
            scrollContent.Children.Add(formFrame);
            scrollContent.Children.Add(buttonsLayout);
            scrollContent.Children.Add(viewNextButton);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, 30, 0, 0),
                Content = scrollContent
            };
            scrollView.Scrolled += ScrollView_Scrolled;

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(20, 20, 20, 0)
            };
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);
            contentLayout.Children.Add(scrollView);

            var scrollingTitle = new ScrollingTextControl();
            scrollingTitle.SetBinding(ScrollingTextControl.TitleProperty, "Title", BindingMode.TwoWay);

            var backTapGesture = new TapGestureRecognizer();
            backTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "BackButton");

            var backImage = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            backImage.GestureRecognizers.Add(backTapGesture);

            var closeButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                Source = new FontImageSource
                {
                    Glyph = "\uF00D",
                    FontFamily = "FA",
                    Color = Color.White,
                    Size = Device.GetNamedSize(NamedSize.Default, typeof(FontImageSource))
                }
            };
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseService");

            var headerGrid = new Grid
            {
                Padding = new Thickness(20),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(headerGrid, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(headerGrid, AbsoluteLayoutFlags.All);
            headerGrid.Children.Add(scrollingTitle);
            headerGrid.Children.Add(backImage);
            headerGrid.Children.Add(closeButton);

            var absoluteLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            absoluteLayout.Children.Add(gridHeaderView);
            absoluteLayout.Children.Add(contentLayout);
            absoluteLayout.Children.Add(headerGrid);

            var rootGrid = new Grid();
            rootGrid.Children.Add(absoluteLayout);

            Content = rootGrid;
        }

        /// <summary>
        /// Stacks a caption label over an ImageEntry whose text is bound two-way to textPath. The
        /// certificate title and number pass isEnabled false and isRequired true, so they show an
        /// asterisk but cannot be edited; the reason field is the opposite.
        /// </summary>
        private static Grid CreateEntryGrid(string caption, string textPath, bool isEnabled, bool isRequired)
        {
            var captionLabel = new Label
            {
                Text = caption,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = OnPlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
            };
            captionLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            captionLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, caption);
            captionLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            captionLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");

            // Input is cut at 50 characters. The negative top margin pulls the entry up toward the
            // caption, by 12 on iOS and 18 on Android.
            var entry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                MaxLength = 50,
                Placeholder = caption,
                Margin = OnPlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
            };
            if (isRequired)
            {
                entry.SetValue(ImageEntry.ImageProperty, "asterix");
                entry.IsReadOnly = false;
            }
            entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            entry.SetBinding(Entry.TextProperty, textPath, BindingMode.TwoWay);
            entry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");

            var entryLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(entryLayout, 0);
            entryLayout.Children.Add(captionLabel);
            entryLayout.Children.Add(entry);

            var entryGrid = new Grid
            {
                FlowDirection = FlowDirection.MatchParent,
                Margin = OnPlatformThickness(new Thickness(0, 5), new Thickness(0))
            };
            entryGrid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            // Disabling the grid also disables the entry inside it, so the bound value is shown
            // but cannot be typed over.
            if (!isEnabled)
            {
                entryGrid.IsEnabled = false;
            }
            entryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            entryGrid.Children.Add(entryLayout);

            return entryGrid;
        }

        /// <summary>
        /// Sets IsVisible to isVisible while IsViewMode equals isViewMode. The two calls per
        /// control make the button pair visible only outside view mode and the single continue
        /// button visible only inside it.
        /// </summary>
        private static DataTrigger CreateViewModeTrigger(Type targetType, bool isViewMode, bool isVisible)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding("IsViewMode"),
                Value = isViewMode
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = isVisible });
            return trigger;
        }

        private static Thickness OnPlatformThickness(Thickness iOS, Thickness android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                // Platforms other than iOS and Android get a zero margin on all sides.
                default:
                    return default(Thickness);
            }
        }
    }
}
