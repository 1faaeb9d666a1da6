/*
 * Shows step progress as one label reading "selected / total". Changing either Steps or
 * StepSelected runs Refresh, which rebuilds the text from the current values of both properties.
 * Because of that, the two can be set in either order. The colour, size and progress properties
 * are only stored bindable values.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls.StepsService
{
    /// <summary>The step indicator of a multi-step service: shows "step n / steps".</summary>
    public class StepProgressBarControl : ContentView
    {
        public static readonly BindableProperty StepsProperty = BindableProperty.Create(nameof(Steps), typeof(int), typeof(StepProgressBarControl), 0, propertyChanged: Refresh);
        public static readonly BindableProperty StepSelectedProperty = BindableProperty.Create(nameof(StepSelected), typeof(int), typeof(StepProgressBarControl), 0, propertyChanged: Refresh);
        public static readonly BindableProperty StepColorProperty = BindableProperty.Create(nameof(StepColor), typeof(Color), typeof(StepProgressBarControl), Color.Default);
        public static readonly BindableProperty StepSizeProperty = BindableProperty.Create(nameof(StepSize), typeof(double), typeof(StepProgressBarControl), 0.0);
        public static readonly BindableProperty ProgressValueProperty = BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(StepProgressBarControl), 0.0);

        /// <summary>
        /// A single label is created once and only its Text is replaced on each refresh.
        /// </summary>
        readonly Label _label = new Label();

        public StepProgressBarControl()
        {
            Content = _label;
        }

        public int Steps { get => (int)GetValue(StepsProperty); set => SetValue(StepsProperty, value); }
        public int StepSelected { get => (int)GetValue(StepSelectedProperty); set => SetValue(StepSelectedProperty, value); }
        public Color StepColor { get => (Color)GetValue(StepColorProperty); set => SetValue(StepColorProperty, value); }
        public double StepSize { get => (double)GetValue(StepSizeProperty); set => SetValue(StepSizeProperty, value); }
        public double ProgressValue { get => (double)GetValue(ProgressValueProperty); set => SetValue(ProgressValueProperty, value); }

        /// <summary>
        /// This callback is shared by both properties and ignores its old and new arguments. It
        /// reads the values off the instance, which already holds the new value when the callback
        /// runs.
        /// </summary>
        static void Refresh(BindableObject b, object o, object n)
        {
            var bar = (StepProgressBarControl)b;
            // With Steps at 0 or below, the label is blank. For example, Steps 5 and StepSelected
            // 2 gives "2 / 5".
            bar._label.Text = bar.Steps > 0 ? bar.StepSelected + " / " + bar.Steps : "";
        }
    }
}
