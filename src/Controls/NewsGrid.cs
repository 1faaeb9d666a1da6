/*
 * A news row built in code: a three-line date, an 80-by-80 cached image and a title cut off after
 * three lines, laid out in three grid columns. Every child binds by path against the item set as
 * BindingContext. A tap on the grid runs Command with that same item, but only if the command
 * allows it.
 */
using System.Windows.Input;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>
    /// A news item (NewsUIModel): its date, image and title; a tap runs Command with the item.
    /// </summary>
    public class NewsGrid : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(NewsGrid), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public CachedImage ImageNews { get; }

        public NewsGrid()
        {
            var day = new Label();
            day.SetBinding(Label.TextProperty, "day");
            day.SetDynamicResource(Label.TextColorProperty, "themeColor");
            var month = new Label();
            month.SetBinding(Label.TextProperty, "month");
            var year = new Label();
            year.SetBinding(Label.TextProperty, "year");
            var date = new StackLayout { Spacing = 0, Children = { day, month, year } };

            ImageNews = new CachedImage { HeightRequest = 80, WidthRequest = 80, Aspect = Aspect.AspectFill };
            ImageNews.SetBinding(Image.SourceProperty, "imageUrl");

            var title = new Label { LineBreakMode = LineBreakMode.TailTruncation, MaxLines = 3, VerticalOptions = LayoutOptions.Center };
            // Binding paths are case-sensitive: Title is capitalised while day, month, year and
            // imageUrl are lower-case, so the item's property names must match them exactly.
            title.SetBinding(Label.TextProperty, "Title");
            title.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            title.SetDynamicResource(Label.TextColorProperty, "themeTextColor");

            var grid = new Grid { Padding = new Thickness(15, 8), ColumnSpacing = 10 };
            // The first two columns size to their content, and the star column gives the title the
            // remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(date, 0, 0);
            grid.Children.Add(ImageNews, 1, 0);
            grid.Children.Add(title, 2, 0);

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                // CanExecute is checked first, so a missing command or one that refuses the item
                // makes the tap do nothing.
                if (Command != null && Command.CanExecute(BindingContext))
                {
                    Command.Execute(BindingContext);
                }
            };
            grid.GestureRecognizers.Add(tap);
            Content = grid;
        }
    }
}
