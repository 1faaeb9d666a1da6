/*
 * A later complaint step that creates no view model: it binds to the instance it is given, shows
 * whatever state that instance already holds, and forwards scroll offsets to the header.
 */
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class CCCComplainStep2 : BaseView
    {
        public CCCComplainStep2(CCCComplainViewModel vm)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            BindingContext = vm;
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
