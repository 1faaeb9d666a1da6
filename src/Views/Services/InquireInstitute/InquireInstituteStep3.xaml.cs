using Xamarin.Forms;

namespace JaldeZo.Views
{
    // Page of the older institute inquiry, registered for navigation as "InquireStep3" (its view model navigates by that name).
    public partial class InquireInstituteStep3 : BaseView
    {
        public InquireInstituteStep3()
        {
            InitializeComponent();
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
