/*
 * Builds in code a list cell template for the exam edit page, where each cell stacks two labels
 * bound to the item's Subject and Result properties; long-pressing either label for half a second
 * passes a fixed resource string to a TextToSpeechCommand.
 */
using JaldeZo.Resources;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEMSATScheduleExam : BaseView
    {
        public EditEMSATScheduleExam()
        {
            InitializeComponent();
        }

        private static DataTemplate CreateSubjectResultTemplate()
        {
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5d
                };

                // The first argument is a binding path on the item; the second is the text spoken,
                // not the bound value.
                stack.Children.Add(CreateSpokenLabel("Subject", ApplicationResource.Subject));
                stack.Children.Add(CreateSpokenLabel("Result", ApplicationResource.Result));

                return new ViewCell { View = stack };
            });
        }

        private static Label CreateSpokenLabel(string textPath, string spokenText)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = Device.RuntimePlatform == Device.Android
                    ? new Thickness(3, 0, 0, 0)
                    : new Thickness(0)
            };

            // Bound by path, so the command is looked up on the same binding context that supplies
            // the label's text.
            label.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            label.SetValue(TouchEffect.LongPressCommandParameterProperty, spokenText);
            label.SetValue(TouchEffect.LongPressDurationProperty, 500);
            // A dynamic resource lets the style follow later resource changes.
            label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            label.SetBinding(Label.TextProperty, textPath);

            return label;
        }
    }
}
