/*
 * Builds the fourth registration step page in code: a header with a back tap, a rounded frame
 * holding the title, step image, an employee picker and employer fields, then Save, Continue and
 * Close actions. Every dynamic value binds by path to the BindingContext, so the view model must
 * supply properties such as AreYouAnEmployeeList, ShowEmployeeData and HideSubmit, plus the
 * commands. The helpers below build the repeated pieces, and ByPlatform picks per-platform
 * margins.
 */
using Prism.Navigation;
using System.Linq;

using JaldeZo.Controls;
using JaldeZo.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class RegistrationStudentsHomeTrack4 : BaseView
    {
        /// <summary>
        /// In the AbsoluteLayout, later children draw on top, so headerGrid is added last to sit
        /// over the scrolling body. Save and Continue both send "GoToStepFive" as their parameter.
        /// </summary>
        private void InitializeComponent()
        {
            gridHeaderView = new GridHeaderView();
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);

            var titleLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 20),
                LineHeight = 1.2
            };
            SetTextToSpeech(titleLabel);
            titleLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "Title");
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader7");
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.TwoWay));

            var stepImage = new Image
            {
                Margin = new Thickness(0, 0, 0, 20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = ApplicationResource.sixservicestep4
            };
            stepImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");

            var employmentLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 20),
                Text = ApplicationResource.EmploymentInformation
            };
            SetTextToSpeech(employmentLabel);
            employmentLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.EmploymentInformation);
            employmentLabel.SetDynamicResource(Label.FontFamilyProperty, "MainFontLight");
            employmentLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            employmentLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");

            var employeeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = ApplicationResource.AreYouAnEmployee,
                VerticalOptions = LayoutOptions.Start,
                Margin = ByPlatform(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
            };
            SetTextToSpeech(employeeLabel);
            employeeLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.AreYouAnEmployee);
            employeeLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");

            var employeePicker = new ResizablePicker
            {
                Title = ApplicationResource.AreYouAnEmployee,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("Name", BindingMode.TwoWay)
            };
            employeePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("AreYouAnEmployeeList", BindingMode.TwoWay));
            employeePicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectAreYouAnEmployee", BindingMode.TwoWay));
            employeePicker.SetDynamicResource(VisualElement.StyleProperty, "ResizablePickerServicesBoldText");

            var dropdownImage = new Image
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdownnew",
                VerticalOptions = LayoutOptions.Center
            };
            dropdownImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");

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

            var pickerRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = ByPlatform(new Thickness(0, -5), new Thickness(0, -12)),
                Children = { employeePicker, dropdownImage, requiredLabel }
            };

            var separator = new StackLayout
            {
                BackgroundColor = Color.FromRgb(212, 212, 212),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = ByPlatform(new Thickness(0, 0, 0, 0), new Thickness(4, 0))
            };

            var employeeGrid = CreateEntryGrid(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { employeeLabel, pickerRow, separator }
            });

            var employerDataLayout = new StackLayout
            {
                Children =
                {
                    CreateEntryField(ApplicationResource.Employer, "RegistrationStudentsHomeTrackUi.Employer", 200, null, null),
                    CreateEntryField(ApplicationResource.WorkPhone, "RegistrationStudentsHomeTrackUi.EmployerPhone", 45, Keyboard.Numeric, new NumericValidationBehavior()),
                    CreateEntryField(ApplicationResource.Email, "RegistrationStudentsHomeTrackUi.EmployerEmail", 100, null, null)
                }
            };
            employerDataLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowEmployeeData");

            var formLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Children = { titleLabel, stepImage, employmentLabel, employeeGrid, employerDataLayout }
            };
            formLayout.SetBinding(VisualElement.IsEnabledProperty, "HideSubmit");

            var formFrame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                HasShadow = false,
                BorderColor = Color.LightGray,
                Content = formLayout
            };

            var saveButton = new GoldButton { Margin = new Thickness(0, 15) };
            saveButton.SetBinding(VisualElement.IsVisibleProperty, "ShowSaveButton");
            saveButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.Save);
            saveButton.GestureRecognizers.Add(CreateTap("SaveCommand", "GoToStepFive"));

            var continueButton = new GoldButton { Margin = new Thickness(0, 15) };
            continueButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.Continue);
            continueButton.GestureRecognizers.Add(CreateTap("ContinueCommand", "GoToStepFive"));

            var closeLabel = new Label
            {
                Margin = new Thickness(0, 15),
                Text = ApplicationResource.Close
            };
            SetTextToSpeech(closeLabel);
            closeLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.Close);
            FlexLayout.SetAlignSelf(closeLabel, FlexAlignSelf.Center);
            closeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize20");
            closeLabel.SetDynamicResource(VisualElement.StyleProperty, "button");
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseService");
            closeLabel.GestureRecognizers.Add(closeTap);

            var actionsLayout = new FlexLayout
            {
                Direction = FlexDirection.Column,
                JustifyContent = FlexJustify.SpaceEvenly,
                Children = { saveButton, continueButton, closeLabel }
            };

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, 30, 0, 0),
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { formFrame, actionsLayout }
                }
            };
            scrollView.Scrolled += ScrollView_Scrolled;

            var bodyLayout = new StackLayout
            {
                Padding = new Thickness(20, 20, 20, 0),
                Children = { scrollView }
            };
            AbsoluteLayout.SetLayoutBounds(bodyLayout, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(bodyLayout, AbsoluteLayoutFlags.All);

            var headerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ApplicationResource.ServicesMenuHeader
            };
            SetTextToSpeech(headerLabel);
            headerLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.ServicesMenuHeader);
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader2");

            var backImage = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            backImage.GestureRecognizers.Add(CreateTap("BackButton", "FourthStep"));

            var headerGrid = new Grid
            {
                Padding = new Thickness(20),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { headerLabel, backImage }
            };
            AbsoluteLayout.SetLayoutBounds(headerGrid, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(headerGrid, AbsoluteLayoutFlags.All);

            var pageLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { gridHeaderView, bodyLayout, headerGrid }
            };

            Content = new Grid
            {
                Children = { pageLayout, new LoaderControl() }
            };
        }

        private static Thickness ByPlatform(Thickness iOS, Thickness android)
        {
            if (Device.RuntimePlatform == Device.iOS)
                return iOS;
            if (Device.RuntimePlatform == Device.Android)
                return android;
            // Any platform other than iOS or Android gets a zero thickness.
            return default(Thickness);
        }

        private static void SetTextToSpeech(BindableObject view)
        {
            view.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            // The read-aloud command fires only after a 500 ms press.
            view.SetValue(TouchEffect.LongPressDurationProperty, 500);
        }

        private static TapGestureRecognizer CreateTap(string commandPath, string parameter)
        {
            var tap = new TapGestureRecognizer { CommandParameter = parameter };
            // Binding by path takes the command from the BindingContext, while the parameter stays
            // a fixed string.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static Grid CreateEntryGrid(View content)
        {
            var grid = new Grid
            {
                FlowDirection = FlowDirection.MatchParent,
                Margin = ByPlatform(new Thickness(0, 5), new Thickness(0))
            };
            grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            // A single Auto row lets the grid's height follow its content.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(content, 0);
            grid.Children.Add(content);
            return grid;
        }

        private static Grid CreateEntryField(string caption, string textPath, int maxLength, Keyboard keyboard, Behavior behavior)
        {
            var captionLabel = new Label
            {
                Text = caption,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = ByPlatform(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
            };
            SetTextToSpeech(captionLabel);
            captionLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, caption);
            captionLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");

            var entry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                MaxLength = maxLength,
                Placeholder = caption,
                Margin = ByPlatform(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
            };
            entry.SetValue(ImageEntry.ImageProperty, "asterix");
            entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            // A null keyboard keeps the Entry default. Only the work phone field passes Numeric
            // and a validation behavior.
            if (keyboard != null)
                entry.Keyboard = keyboard;
            entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            // Two-way binding writes typed text back to the nested RegistrationStudentsHomeTrackUi
            // property.
            entry.SetBinding(Entry.TextProperty, new Binding(textPath, BindingMode.TwoWay));
            entry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
            if (behavior != null)
                entry.Behaviors.Add(behavior);

            return CreateEntryGrid(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { captionLabel, entry }
            });
        }
    }
}
