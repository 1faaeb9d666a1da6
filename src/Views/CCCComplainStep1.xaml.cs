/*
 * Opens the complaint flow: builds a CCCComplainViewModel from the title, service, optional
 * application and action, wires it to the page, and passes scroll offsets to the header; the
 * stored action decides how back behaves.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class CCCComplainStep1 : BaseView
    {
        readonly ServiceActionEnum _action;
        readonly CCCComplainViewModel _vm;

        public CCCComplainStep1(string title, string serviceId, string applicationId = null, ServiceActionEnum action = ServiceActionEnum.NEW)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            _action = action;
            _vm = new CCCComplainViewModel(title, serviceId, applicationId, action);
            newBaseViewModel.WireViewModel(this, _vm);
        }

        /// <summary>
        /// In VIEW mode back pops this modal page directly; any other action sends "FirstStep" to
        /// the view model's BackButton command instead.
        /// </summary>
        void BackButton_Tapped(object sender, EventArgs e)
        {
            if (_action == ServiceActionEnum.VIEW)
            {
                Navigation.PopModalAsync();
            }
            else
            {
                _vm.BackButton.Execute("FirstStep");
            }
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
