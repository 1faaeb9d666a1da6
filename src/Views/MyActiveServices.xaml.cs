/*
 * Fills the request list on each appearance: it fetches the user's applications, keeps the
 * finished ones or the rest by page type, and turns each into a card with a localized status, a
 * service id and bilingual actions. Tapping a card runs ActionCommand with its number, then shows
 * only the buttons whose action came back.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    // The legacy dashboard lists ("MyActiveServices" / "MyCompletedServices"): the user's applications as request cards
    // whose actions (view, edit, pay) open the services through NewMyActiveServicesViewModel.
    public partial class MyActiveServices : BaseView
    {
        readonly NewMyActiveServicesViewModel _vm;
        readonly DashbordType _type;

        public MyActiveServices() : this(DashbordType.active)
        {
        }

        protected MyActiveServices(DashbordType type)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            _type = type;
            _vm = new NewMyActiveServicesViewModel(type);
            newBaseViewModel.WireViewModel(this, _vm);
            lblHeader.Text = type == DashbordType.Complete ? ApplicationResource.Completed : ApplicationResource.InProgress;
        }

        // The request's actions (a plain model) are filled after RequestActions is set: the sheet reads them once the tap has run.
        void ShowActions()
        {
            // Clearing and resetting the context forces the sheet's bindings to re-read the view
            // model, since assigning the same object again raises no change.
            actionSheet.BindingContext = null;
            actionSheet.BindingContext = _vm;
            // A button shows only when its action string is non-empty; with no RequestActions
            // every button is hidden.
            btnView.IsVisible = !string.IsNullOrEmpty(_vm.RequestActions?.ViewServiceAction);
            btnEdit.IsVisible = !string.IsNullOrEmpty(_vm.RequestActions?.EditServiceAction);
            btnPay.IsVisible = !string.IsNullOrEmpty(_vm.RequestActions?.PaymentAction);
            btnPrint.IsVisible = !string.IsNullOrEmpty(_vm.RequestActions?.PrintServiceAction);
            btnCancelExam.IsVisible = !string.IsNullOrEmpty(_vm.RequestActions?.CancelServiceAction);
            btnRetake.IsVisible = !string.IsNullOrEmpty(_vm.RequestActions?.RetakeAction);
            btnUpload.IsVisible = !string.IsNullOrEmpty(_vm.RequestActions?.UploadServiceAction);
            btnAddCertificate.IsVisible = !string.IsNullOrEmpty(_vm.RequestActions?.AddCertificateAction);
        }

        /// <summary>
        /// Runs on every appearance, so the list is refetched and replaced each time the page comes
        /// back; as async void it must catch its own failures.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                var applications = await ApplicationController.GetMyApplications();
                // Local service cards, used to map an application's product number to its card id.
                var cards = DataManager<NewServiceUIModel>.Instance.GetAll();
                var completed = new[] { ServiceStatusEnum.Approved, ServiceStatusEnum.Rejected, ServiceStatusEnum.Canceled };
                // An unknown saved language makes CultureInfo throw, which lands in the catch
                // below.
                var culture = new CultureInfo(Settings.SavedLanguage);
                // Each action gets the given id and two texts: the resource key's English text,
                // then its Arabic text.
                RequestActionModel Action(int id, string key) => new RequestActionModel
                {
                    actionId = id,
                    action = { new RequestActionText { Text = ApplicationResource.ResourceManager.GetString(key, new CultureInfo("en")) }, new RequestActionText { Text = ApplicationResource.ResourceManager.GetString(key, new CultureInfo("ar")) } }
                };
                // A null answer becomes an empty list. The filter compares two booleans: the
                // Complete type keeps Approved, Rejected and Canceled, any other type keeps every
                // other status.
                _vm.UserRequests = new ObservableCollection<MyActiveServicesModel>((applications ?? new System.Collections.Generic.List<MyApplicationUIModel>())
                    .Where(a => completed.Contains(a.StatusCode) == (_type == DashbordType.Complete))
                    .Select(a =>
                    {
                        // ServiceId falls back in order: the EMSAT exam id for a booked retake,
                        // the matching local card's id, then the application's own ServiceId,
                        // which is also used when cards is null.
                        var request = new MyActiveServicesModel
                        {
                            Request_Number = a.ApplicationId,
                            Request_Name = a.ServiceName,
                            Request_Date = a.CreationDate.ToString("dd-MM-yyyy"),
                            Request_Status = ApplicationResource.ResourceManager.GetString(a.StatusCode.ToString(), culture),
                            BackendRequestId = a.BackendRequestId,
                            // A booked retake (109.10.020.001) is a scheduled exam as the new one is.
                            ServiceId = a.ProductNumber == "109.10.020.001" ? ((int)MobileSettingEnum.ServiceSetting.scheduleExamEMSAT).ToString()
                                : cards?.FirstOrDefault(x => x.ProductNumber == a.ProductNumber)?.ServiceCardId.ToString() ?? a.ServiceId
                        };
                        // Every card gets View; the rest depend on status and service, e.g. a
                        // Draft for the ECA exam gets View 0, Edit 1, Upload 3, AddCertificate 7,
                        // and a PendingPayment for another service gets View 0 and ProceedToPay 2.
                        request.Request_Action.Add(Action(0, "View"));
                        if (a.StatusCode == ServiceStatusEnum.Draft || a.StatusCode == ServiceStatusEnum.Returned)
                        {
                            request.Request_Action.Add(Action(1, "Edit"));
                            if (request.ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamECA).ToString())
                            {
                                request.Request_Action.Add(Action(3, "Upload"));
                                request.Request_Action.Add(Action(7, "AddCertificate"));
                            }
                        }
                        if (a.StatusCode == ServiceStatusEnum.PendingPayment)
                        {
                            request.Request_Action.Add(Action(2, "ProceedToPay"));
                        }
                        // A PendingPayment EMSAT exam request therefore ends with View,
                        // ProceedToPay, Edit, Print, Cancel and Retake.
                        if (request.ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamEMSAT).ToString() && a.StatusCode != ServiceStatusEnum.Draft && a.StatusCode != ServiceStatusEnum.Canceled)
                        {
                            request.Request_Action.Add(Action(1, "Edit"));
                            request.Request_Action.Add(Action(4, "Print"));
                            request.Request_Action.Add(Action(5, "Cancel"));
                            request.Request_Action.Add(Action(9, "Retake"));
                        }
                        return request;
                    }));
            }
            catch (Exception ex)
            {
                // The collection is built before it is assigned, so on failure UserRequests keeps
                // its previous cards.
                CommonUtils.ReportException(ex);
            }
        }

        void RequestList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is MyActiveServicesModel request)
            {
                // The command runs before ShowActions, which reads RequestActions for the buttons.
                _vm.ActionCommand.Execute(request.Request_Number);
                ShowActions();
            }
        }
    }

    public class MyCompletedServices : MyActiveServices
    {
        /// <summary>
        /// Same logic with the Complete type: finished applications under the Completed header.
        /// </summary>
        public MyCompletedServices() : base(DashbordType.Complete)
        {
        }
    }
}
