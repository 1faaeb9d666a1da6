/*
 * Builds, in code, the list-row template for a previous study entry. Each row is a rounded,
 * half-transparent bordered card holding three caption/value pairs: institution, country, and
 * years or hours transferred. CreatePreviousStudyTemplate nests the layouts, CreateField builds
 * each pair with bindings resolved against the row's binding context, and ForPlatform chooses
 * margins per runtime platform. Long-pressing a caption passes its text to TextToSpeechCommand;
 * long-pressing a value passes the bound value, except for the institution field.
 */
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class CertificateEquivalencyHigherEducation3 : BaseView
    {
        public CertificateEquivalencyHigherEducation3()
        {
            InitializeComponent();
        }

        private static DataTemplate CreatePreviousStudyTemplate()
        {
            // The factory overload runs once per realised cell, so every row gets its own view
            // tree rather than sharing element instances.
            return new DataTemplate(() =>
            {
                var fields = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical
                };
                // Passing false leaves the institution value without a long-press command; only
                // country and the transferred count can be spoken.
                fields.Children.Add(CreateField(ApplicationResource.UniversityCollegeSecondary, "University_College", false));
                fields.Children.Add(CreateField(ApplicationResource.Country, "CountryName", true));
                fields.Children.Add(CreateField(ApplicationResource.CountOfYearsHoursTransfered, "CountOfYears_HoursTransfered", true));

                var content = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                content.Children.Add(fields);

                var card = new Frame
                {
                    BackgroundColor = Color.Transparent,
                    CornerRadius = 6f,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.5,
                    BorderColor = Color.FromHex("#BDBCBC"),
                    Margin = ForPlatform(new Thickness(0, 20, 0, 10), new Thickness(0, 10, 0, 10)),
                    Content = content
                };

                var container = new StackLayout
                {
                    Padding = new Thickness(10, 0),
                    Orientation = StackOrientation.Horizontal
                };
                container.Children.Add(card);

                return new ViewCell { View = container };
            });
        }

        private static StackLayout CreateField(string caption, string valuePath, bool speakValue)
        {
            var field = new StackLayout { Orientation = StackOrientation.Vertical };
            // This attached row value is only read by a Grid parent; the StackLayout that holds
            // these fields does not use it.
            Grid.SetRow(field, 0);

            var captionLabel = new Label
            {
                Text = caption,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = ForPlatform(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
            };
            // The command is looked up on the inherited row context, while the parameter is the
            // fixed caption string, and the press must last 500 milliseconds.
            captionLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            captionLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, caption);
            captionLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            // The style is resolved by key from resources and reapplied if that resource changes.
            captionLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            field.Children.Add(captionLabel);

            var valueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            if (speakValue)
            {
                valueLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                // The parameter binds to the same path as the text, so speech receives whatever
                // value is currently shown.
                valueLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, valuePath);
                valueLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            }
            valueLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            field.Children.Add(valueLabel);

            return field;
        }

        /// <summary>
        /// Returns the first argument on iOS, the second on Android, and an all-zero Thickness on
        /// every other platform.
        /// </summary>
        private static Thickness ForPlatform(Thickness iOS, Thickness android)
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
