/*
 * Builds a list row template whose rows each wrap a new NewsGrid in a ViewCell, wiring the grid's
 * command to this page.
 */
using JaldeZo.Controls;
using JaldeZo.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPageDetail : ContentPage, IPageLifeCycle
    {
        private DataTemplate CreateNewsItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var newsGrid = new NewsGrid();
                // Setting source to the page makes the command resolve on the page rather than on
                // each row's item.
                newsGrid.SetBinding(NewsGrid.CommandProperty, new Binding("NewsSelectedCommand", source: this));

                return new ViewCell
                {
                    View = newsGrid
                };
            });
        }
    }
}
