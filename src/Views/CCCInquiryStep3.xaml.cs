/*
 * An inquiry step bound to the CCCInquiryViewModel it receives, so it reads and edits that same
 * instance's state; scrolling drives the header's corners.
 */
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class CCCInquiryStep3 : BaseView
    {
        public CCCInquiryStep3(CCCInquiryViewModel vm)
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
