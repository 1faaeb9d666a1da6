/*
 * Opens the suggestion flow: builds a CCCSuggestionViewModel from title, service, status and
 * optional application, wires it to the page, runs its Init command on the first appearance only,
 * and forwards scroll offsets to the header.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class CCCSuggestionStep1 : BaseView
    {
        readonly CCCSuggestionViewModel _vm;
        bool _initialized;

        public CCCSuggestionStep1(string title, ServiceStatusEnum status, string serviceId, string applicationId = null)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            _vm = new CCCSuggestionViewModel(title, serviceId, status, applicationId);
            newBaseViewModel.WireViewModel(this, _vm);
        }

        /// <summary>
        /// _initialized keeps Init from running again when the page reappears, for example after a
        /// page pushed over it is popped.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_initialized)
            {
                _initialized = true;
                _vm.Init.Execute();
            }
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
