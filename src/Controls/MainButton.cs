/*
 * A Button whose two extra bindable properties copy each new value into the base Command and
 * BackgroundColor.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>The app's main action button: a Button whose command is bound through DelegateCommand, coloured by ButtonColor.</summary>
    public class MainButton : Button
    {
        /// <summary>
        /// Changes flow one way: setting Command directly does not update DelegateCommand, and the
        /// next DelegateCommand change replaces it.
        /// </summary>
        public static readonly BindableProperty DelegateCommandProperty = BindableProperty.Create(nameof(DelegateCommand), typeof(ICommand), typeof(MainButton), null,
            propertyChanged: (b, o, n) => ((MainButton)b).Command = (ICommand)n);
        /// <summary>
        /// The starting value Color.Default raises no change, so BackgroundColor stays as it is
        /// until a colour is set.
        /// </summary>
        public static readonly BindableProperty ButtonColorProperty = BindableProperty.Create(nameof(ButtonColor), typeof(Color), typeof(MainButton), Color.Default,
            propertyChanged: (b, o, n) => ((MainButton)b).BackgroundColor = (Color)n);

        public ICommand DelegateCommand { get => (ICommand)GetValue(DelegateCommandProperty); set => SetValue(DelegateCommandProperty, value); }
        public Color ButtonColor { get => (Color)GetValue(ButtonColorProperty); set => SetValue(ButtonColorProperty, value); }
    }
}
