/*
 * Builds in code the first of three steps of a reconsideration request page, showing the
 * applicant's personal details as disabled fields bound to the view model inside a card. The
 * constructor that takes arguments wires a view model built from them. The page then works only
 * through bindings to that view model's properties and commands. InitializeComponent builds the
 * view tree with small helpers for labels, entries, field grids and view-mode triggers, and passes
 * each scroll offset to the header background view.
 */
using JaldeZo.Controls;
using JaldeZo.Controls.StepsService;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using System;
using MaskedBehavior = Xamarin.CommunityToolkit.Behaviors.MaskedBehavior;
using Xamarin.CommunityToolkit.Effects;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep1 : BaseView
    {
        /// <summary>
        /// Kept as a field because the scroll handler uses it after construction; it is created in
        /// InitializeComponent before that handler is subscribed.
        /// </summary>
        private GridHeaderView gridHeaderView;
        private StepProgressBarControl stepProgressBarControl;

        /// <summary>
        /// Builds the layout only; this constructor wires no view model.
        /// </summary>
        public ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep1()
        {
            InitializeComponent();
        }

        public ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep1(string serviceId, string applicationId, bool isEdit, JaldeZo.Enums.ServiceStatusEnum serviceStatus, string backendRequestId, JaldeZo.Model.ReconsiderDecisionCertificateEquivalency.ReconsiderEquivalency reconsiderEquivalency, string title)
        {
            InitializeComponent();
            newBaseViewModel.WireViewModel(this, new JaldeZo.ViewModels.ReconsiderDecisionCertificateEquivalencyCommitteeRequest.ReconsiderDecisionCertificateEquivalencyCommitteeRequestVM(serviceId, applicationId, isEdit, serviceStatus, backendRequestId, reconsiderEquivalency, title));
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // The scroll offset, for example 120 after scrolling down, is cast to float and handed
            // to the header background view.
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }

        /// <summary>
        /// Children added later draw on top, so the header background sits behind the card, the
        /// title bar sits over both, and the loader covers the whole page. The draft and continue
        /// grid hides while IsViewMode is "True", and the lone continue button shows then.
        /// </summary>
        private void InitializeComponent()
        {
            gridHeaderView = new GridHeaderView();
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);

            stepProgressBarControl = new StepProgressBarControl
            {
                Margin = new Thickness(0, 20)
            };
            stepProgressBarControl.SetDynamicResource(StepProgressBarControl.StepColorProperty, "themeColor");
            stepProgressBarControl.SetValue(StepProgressBarControl.StepSelectedProperty, 1);
            stepProgressBarControl.SetValue(StepProgressBarControl.StepsProperty, 3);

            var personalInformationLabel = new Label
            {
                Text = ApplicationResource.PersonalInformation
            };
            AddTextToSpeech(personalInformationLabel, ApplicationResource.PersonalInformation);
            personalInformationLabel.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
            personalInformationLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            personalInformationLabel.SetDynamicResource(Label.TextColorProperty, "themeColor");

            var nameLabel = CreateFieldLabel(ApplicationResource.Name, LayoutOptions.EndAndExpand);
            var nameEntry = CreateImageEntry(ApplicationResource.Name, 50);
            nameEntry.HorizontalTextAlignment = TextAlignment.Start;
            nameEntry.SetBinding(Entry.TextProperty, new Binding("Name", BindingMode.OneWay));

            var emailLabel = CreateFieldLabel(ApplicationResource.Email, LayoutOptions.Start);
            emailLabel.HorizontalOptions = LayoutOptions.Start;
            var emailEntry = CreateImageEntry(ApplicationResource.Email, 250);
            emailEntry.IsReadOnly = true;
            emailEntry.VerticalOptions = LayoutOptions.Start;
            emailEntry.SetBinding(Entry.TextProperty, new Binding("Email", BindingMode.OneWay));

            var emiratesIdLabel = CreateFieldLabel(ApplicationResource.EmiratesIdNumber, LayoutOptions.EndAndExpand);
            var emiratesIdEntry = CreateImageEntry("XXX-XXXX-XXXXXXX-X", 18);
            emiratesIdEntry.HorizontalTextAlignment = TextAlignment.Start;
            emiratesIdEntry.Keyboard = Keyboard.Numeric;
            emiratesIdEntry.SetBinding(Entry.TextProperty, new Binding("EmirateID", BindingMode.OneWay));
            emiratesIdEntry.Behaviors.Add(new MaskedBehavior { Mask = "XXX-XXXX-XXXXXXX-X" });

            var phoneLabel = CreateFieldLabel(ApplicationResource.PhoneNumber, LayoutOptions.Start);
            phoneLabel.HorizontalOptions = LayoutOptions.Start;
            var phoneEntry = CreateImageEntry("05X XXX XXXX", 10);
            phoneEntry.Keyboard = Keyboard.Numeric;
            phoneEntry.VerticalOptions = LayoutOptions.Start;
            phoneEntry.SetBinding(Entry.TextProperty, new Binding("MobileNumber"));
            phoneEntry.Behaviors.Add(new NumericValidationBehavior());

            var emiratesIdGrid = CreateFieldGrid(emiratesIdLabel, emiratesIdEntry);
            emiratesIdGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("EmirateIdVisibility", BindingMode.OneWay));

            var fieldsLayout = new StackLayout
            {
                IsEnabled = false,
                Opacity = 0.7,
                Padding = OnPlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(-2, 0)),
                Children =
                {
                    CreateFieldGrid(nameLabel, nameEntry),
                    CreateFieldGrid(emailLabel, emailEntry),
                    emiratesIdGrid,
                    CreateFieldGrid(phoneLabel, phoneEntry)
                }
            };

            var frame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20f,
                HasShadow = false,
                BorderColor = Color.LightGray,
                Content = new StackLayout
                {
                    Padding = new Thickness(0),
                    Children = { stepProgressBarControl, personalInformationLabel, fieldsLayout }
                }
            };

            var saveAsDraftButton = new MainButton
            {
                Margin = new Thickness(3, 5)
            };
            Grid.SetColumn(saveAsDraftButton, 0);
            saveAsDraftButton.SetValue(MainButton.ButtonColorProperty, Color.FromRgb(66, 66, 66));
            saveAsDraftButton.SetValue(MainButton.CommandParameterProperty, "SaveAsDraft");
            saveAsDraftButton.SetBinding(MainButton.DelegateCommandProperty, new Binding("SaveAsDraftCommand"));
            saveAsDraftButton.SetValue(MainButton.TextProperty, ApplicationResource.SaveAsDraft);

            var continueButton = new MainButton
            {
                Margin = new Thickness(3, 5)
            };
            Grid.SetColumn(continueButton, 1);
            continueButton.SetValue(MainButton.CommandParameterProperty, "GoToStepTwo");
            continueButton.SetBinding(MainButton.DelegateCommandProperty, new Binding("ContinueCommand"));
            continueButton.SetValue(MainButton.TextProperty, ApplicationResource.Continue);

            var buttonsGrid = new Grid
            {
                Margin = new Thickness(10, 0),
                ColumnSpacing = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonsGrid.Triggers.Add(CreateViewModeTrigger(typeof(Grid), "True", false));
            buttonsGrid.Triggers.Add(CreateViewModeTrigger(typeof(Grid), "False", true));
            buttonsGrid.Children.Add(saveAsDraftButton);
            buttonsGrid.Children.Add(continueButton);

            var viewNextButton = new MainButton
            {
                Margin = new Thickness(3, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            viewNextButton.SetValue(MainButton.CommandParameterProperty, "step1");
            viewNextButton.SetBinding(MainButton.DelegateCommandProperty, new Binding("ViewNextCommand"));
            viewNextButton.SetValue(MainButton.TextProperty, ApplicationResource.Continue);
            viewNextButton.Triggers.Add(CreateViewModeTrigger(typeof(MainButton), "False", false));
            viewNextButton.Triggers.Add(CreateViewModeTrigger(typeof(MainButton), "True", true));

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, 30, 0, 0),
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { frame, buttonsGrid, viewNextButton }
                }
            };
            scrollView.Scrolled += ScrollView_Scrolled;

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(20, 20, 20, 0),
                Children = { scrollView }
            };
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);

            var titleControl = new ScrollingTextControl();
            titleControl.SetBinding(ScrollingTextControl.TitleProperty, new Binding("Title", BindingMode.OneWay));

            var backTap = new TapGestureRecognizer
            {
                CommandParameter = "FirstStep"
            };
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BackButton"));

            var backImage = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            backImage.GestureRecognizers.Add(backTap);

            var closeButton = new ImageButton
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                Source = new FontImageSource
                {
                    FontFamily = "FA",
                    Glyph = "\uF00D",
                    Size = Device.GetNamedSize(NamedSize.Default, typeof(FontImageSource)),
                    Color = Color.White
                }
            };
            closeButton.SetBinding(ImageButton.CommandProperty, new Binding("CloseService"));

            var headerGrid = new Grid
            {
                Padding = new Thickness(20),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(headerGrid, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(headerGrid, AbsoluteLayoutFlags.All);
            headerGrid.Children.Add(titleControl);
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

            var root = new Grid();
            root.Children.Add(absoluteLayout);
            root.Children.Add(new LoaderControl());

            Content = root;
        }

        private static Thickness OnPlatformThickness(Thickness iOS, Thickness android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    // Any other platform gets a zero thickness.
                    return default(Thickness);
            }
        }

        private static void AddTextToSpeech(BindableObject view, string text)
        {
            // A 500 ms long press runs TextToSpeechCommand with the given text as its parameter.
            view.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
            view.SetValue(TouchEffect.LongPressCommandParameterProperty, text);
            view.SetValue(TouchEffect.LongPressDurationProperty, 500);
        }

        private static Label CreateFieldLabel(string text, LayoutOptions verticalOptions)
        {
            var label = new Label
            {
                Text = text,
                VerticalOptions = verticalOptions,
                Margin = OnPlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
            };
            AddTextToSpeech(label, text);
            label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            return label;
        }

        private static ImageEntry CreateImageEntry(string placeholder, int maxLength)
        {
            // The negative top margin, 12 on iOS and 18 on Android, pulls the entry up under its
            // label.
            var entry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = maxLength,
                Placeholder = placeholder,
                Margin = OnPlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
            };
            entry.SetValue(ImageEntry.ImageProperty, "asterix");
            entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            entry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
            return entry;
        }

        private static Grid CreateFieldGrid(View label, View entry)
        {
            var fields = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { label, entry }
            };
            Grid.SetRow(fields, 0);

            var grid = new Grid
            {
                FlowDirection = FlowDirection.MatchParent,
                Margin = OnPlatformThickness(new Thickness(0, 5), new Thickness(0))
            };
            grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(fields);
            return grid;
        }

        private static DataTrigger CreateViewModeTrigger(Type targetType, string viewMode, bool isVisible)
        {
            // Sets IsVisible to isVisible while the bound IsViewMode equals viewMode; the value to
            // match is passed as a string.
            return new DataTrigger(targetType)
            {
                Binding = new Binding("IsViewMode"),
                Value = viewMode,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = isVisible } }
            };
        }
    }
}
