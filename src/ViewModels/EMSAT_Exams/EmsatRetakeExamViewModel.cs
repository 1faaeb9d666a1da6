/*
 * Drives a retake booking form where the user picks a subject, then a zone and date, then a test
 * center and shift, and each pick fetches the next lookup list from EmSATController. When the page
 * initialises, LoadData either restores a saved draft (any status other than New) or checks the
 * user's channel and business rules and then loads the subject and zone lists. The picks are
 * copied into one shared submit model, which is saved as a service draft through
 * ServiceCatalogController before it is submitted. A submission ends either at the happiness meter
 * page or, when payment is required, at the payment page, whose callback confirms the payment
 * status.
 */
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.API.Model.APImodels;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.Views.Services.EMSAT_Exams;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels.EMSAT_Exams
{
    /// <summary>
    /// State lives in the Selected* properties and the two private models below, and every server
    /// call reads Emirates ID and email from _emsatExamSubmit, so LoadData or LoadDraft must run
    /// before any lookup or submit.
    /// </summary>
    public class EmsatRetakeExamViewModel:newBaseViewModel
    {
        private EmsatExamResponse _emsatExamResponse;
        /// <summary>
        /// Set only after both lookup lists load in LoadData, so a later Init on the same instance
        /// skips the reload; cleared before the payment page opens so the next LoadData rebuilds
        /// the form.
        /// </summary>
        private bool isFormLoaded;
        /// <summary>
        /// Picks the LoadData path (New loads lookups, anything else loads the draft) and, when
        /// Submitted, forces read-only mode in the constructor.
        /// </summary>
        private ServiceStatusEnum _applicationStatus;
        /// <summary>
        /// Shared submit model: ServiceId comes from the constructor, EmiratesId and Email from
        /// LoadData or the draft, CRMApplicationId from the first draft save, and transactionId
        /// from the submit response, which PaymentCallBack reads later.
        /// </summary>
        private EmsatExamSubmitModel _emsatExamSubmit = new EmsatExamSubmitModel();
        /// <summary>
        /// Supplies CRM_Id and OrderNumber to later draft updates; it is replaced only when a draft
        /// call returns a non-null response.
        /// </summary>
        private ServiceDraftResponse _serviceDraft = new ServiceDraftResponse();

        /// <summary>
        /// Expression-bodied, so every read of the property builds a new command instance; the same
        /// holds for the commands below.
        /// </summary>
        public ICommand BackCommand => new Command(async () => await GoBack());
        /// <summary>
        /// The last lambda takes the exception and clears PageIsBusy, so a failed submit does not
        /// leave the page stuck in the busy state.
        /// </summary>
        public DelegateCommand<object> SubmitCommand => new BaseCommandHandler<object>(
            async (obj) =>
           {
               await Submit(obj);
           },
            () =>
           {
               return CommonUtils.IsNavigating;
           }, (ex) =>
           {
               PageIsBusy = false;
           });

        public ICommand SaveDraftCommand => new BaseCommandHandler<object>(
         async (obj) =>
         {
             await SaveDraftCommandExecute(obj);
         },
         () =>
         {
             return CommonUtils.IsNavigating;
         }, (ex) =>
         {
             PageIsBusy = false;
         });

        /// <summary>
        /// Passes no error handler, unlike the other commands, because closing only queues a
        /// navigation on the main thread.
        /// </summary>
        public ICommand CloseServiceCommand => new BaseCommandHandler<object>((obj) =>
        {
            CloseServiceMethod(obj);
        });

        /// <summary>
        /// Each picker command forwards the picked item to its handler, and each handler ignores a
        /// null pick, which can arrive while a list is being replaced.
        /// </summary>
        public ICommand SelectedExamChangedCommand => new BaseCommandHandler<LookupsUiModel>((arg) => SelectedExamChanged(arg),
            null, (ex) =>
            {
                PageIsBusy = false;
            });

        public ICommand SelectedSubjectChangedCommand => new BaseCommandHandler<LookupsUiModel>((arg) => SelectedSubjectChanged(arg),
            null, (ex) =>
            {
                PageIsBusy = false;
            });

        public ICommand SelectedZoneChangedCommand => new BaseCommandHandler<LookupsUiModel>((arg) => SelectedZoneChanged(arg),
            null, (ex) =>
            {
                PageIsBusy = false;
            });
        public ICommand SelectedDateChangedCommand => new BaseCommandHandler<LookupsUiModel>((arg) => SelectedDateChanged(arg),
          null, (ex) =>
          {
              PageIsBusy = false;
          });
        public ICommand SelectedCenterChangedCommand => new BaseCommandHandler<LookupsUiModel>((arg) => SelectedCenterChanged(arg),
          null, (ex) =>
          {
              PageIsBusy = false;
          });
        public ICommand SelectedShiftChangedCommand => new BaseCommandHandler<LookupsUiModel>((arg) => SelectedShiftChanged(arg),
         null, (ex) =>
         {
             PageIsBusy = false;
         });
        /// <summary>
        /// Opens the terms document in the external browser, next to the TermsChecked box that
        /// ValidateForm requires.
        /// </summary>
        public ICommand GoToTermsCommand => new BaseCommandHandler(() => GoToTerms(),
          null, (ex) =>
          {
              PageIsBusy = false;
          });


        private ObservableCollection<LookupsUiModel> examsUIList;
        public ObservableCollection<LookupsUiModel> ExamsUIList
        {
            get => examsUIList; set => SetProperty(ref examsUIList, value);
        }

        private LookupsUiModel selectedExam;
        public LookupsUiModel SelectedExam
        {
            get => selectedExam; set => SetProperty(ref selectedExam, value);
        }

        /// <summary>
        /// Filled once in LoadData and kept while the other picks change; every later lookup
        /// depends on the subject id.
        /// </summary>
        private ObservableCollection<LookupsUiModel> subjects;
        public ObservableCollection<LookupsUiModel> Subjects
        {
            get => subjects; set => SetProperty(ref subjects, value);
        }
        private LookupsUiModel selectedSubject;
        public LookupsUiModel SelectedSubject
        {
            get => selectedSubject; set => SetProperty(ref selectedSubject, value);
        }

        /// <summary>
        /// Reloaded whenever the subject changes, because available dates are fetched per subject.
        /// </summary>
        private ObservableCollection<LookupsUiModel> dates;
        public ObservableCollection<LookupsUiModel> Dates
        {
            get => dates; set => SetProperty(ref dates, value);
        }
        private LookupsUiModel selectedDate;
        public LookupsUiModel SelectedDate
        {
            get => selectedDate; set => SetProperty(ref selectedDate, value);
        }

        private ObservableCollection<LookupsUiModel> zones;
        public ObservableCollection<LookupsUiModel> Zones
        {
            get => zones; set => SetProperty(ref zones, value);
        }
        private LookupsUiModel selectedZone;
        public LookupsUiModel SelectedZone
        {
            get => selectedZone; set => SetProperty(ref selectedZone, value);
        }

        /// <summary>
        /// Needs both a zone and a date before it can be filled, and emptied when the subject
        /// changes.
        /// </summary>
        private ObservableCollection<LookupsUiModel> centers;
        public ObservableCollection<LookupsUiModel> Centers
        {
            get => centers; set => SetProperty(ref centers, value);
        }
        private LookupsUiModel selectedCenter;
        public LookupsUiModel SelectedCenter
        {
            get => selectedCenter; set => SetProperty(ref selectedCenter, value);
        }

        /// <summary>
        /// Filled per center pick and emptied when the subject changes.
        /// </summary>
        private ObservableCollection<LookupsUiModel> shifts;
        public ObservableCollection<LookupsUiModel> Shifts
        {
            get => shifts; set => SetProperty(ref shifts, value);
        }
        private LookupsUiModel selectedShift;
        public LookupsUiModel SelectedShift
        {
            get => selectedShift; set => SetProperty(ref selectedShift, value);
        }

        private bool isEditMode;
        /// <summary>
        /// Starts from the constructor argument, but a Submitted application always ends up false.
        /// </summary>
        public bool IsEditMode
        {
            get { return isEditMode; }
            set { SetProperty(ref isEditMode, value); }
        }

        /// <summary>
        /// Starts true so the form shows before the check; LoadData sets it false when the profile
        /// channel fails its check.
        /// </summary>
        private bool isVerifiedUser = true;
        public bool IsVerifiedUser
        {
            get { return isVerifiedUser; }
            set { SetProperty(ref isVerifiedUser, value); }
        }

        private bool termsChecked;
        /// <summary>
        /// Required by ValidateForm, written into every saved draft, and restored by LoadDraft.
        /// </summary>
        public bool TermsChecked
        {
            get { return this.termsChecked; }
            set { SetProperty(ref this.termsChecked, value); }
        }

        private List<EmsatExamDetailsUIModel> _examsList = new List<EmsatExamDetailsUIModel>();
        /// <summary>
        /// A non-empty crmApplicationId is kept on _serviceDraft so that LoadDraft can fetch the
        /// existing draft; without it a New form starts a draft on its first save.
        /// </summary>
        public EmsatRetakeExamViewModel(string serviceId, ServiceStatusEnum serviceStatus,
            string crmApplicationId = null, bool isEdit = true, string title = null)
        {
            Title = title;
            _emsatExamSubmit.ServiceId = serviceId;
            if (!string.IsNullOrEmpty(crmApplicationId))
            {
                _serviceDraft.CRM_Id = crmApplicationId;
            }
            IsEditMode = isEdit;
            _applicationStatus = serviceStatus;
            // Init defers all loading to LoadData; its error handler clears PageIsBusy if a lookup
            // call throws.
            Init = new BaseCommandHandler(() => LoadData(serviceId), null, (ex) =>
            {
                PageIsBusy = false;
            });

            // Checked after IsEditMode is assigned, so it overrides isEdit=true for submitted
            // applications.
            if (_applicationStatus == ServiceStatusEnum.Submitted)
            {
                IsEditMode = false;
            }
        }

        #region actions

        /// <summary>
        /// Reloads the date list for the current SelectedSubject, not for the exam argument, and
        /// leaves later picks untouched.
        /// </summary>
        private async Task SelectedExamChanged(LookupsUiModel arg)
        {
            if (arg == null)
            {
                return;
            }

            PageIsBusy = true;

            if (SelectedExam == null)
            {
                PageIsBusy = false;
                return;
            }

            // Blank Emirates ID or email were stored as "0" in LoadData, so these arguments are
            // never empty strings there.
            List<LookupsUiModel> dates = await EmSATController.GetRetakeDatesLookups(
                _emsatExamSubmit.EmiratesId, _emsatExamSubmit.Email, SelectedSubject.id);
            Dates = new ObservableCollection<LookupsUiModel>(dates);

            PageIsBusy = false;
        }

        /// <summary>
        /// A subject change invalidates everything downstream: dates are refetched and the zone,
        /// date, center and shift picks and the center and shift lists are reset.
        /// </summary>
        private async Task SelectedSubjectChanged(LookupsUiModel arg)
        {
            if (arg == null)
            {
                return;
            }

            PageIsBusy = true;

            // Writes the new id into the object SelectedSubject already references instead of
            // replacing it, so later calls read SelectedSubject.id.
            SelectedSubject.id = arg.id;

            List<LookupsUiModel> dates = await EmSATController.GetRetakeDatesLookups(
               _emsatExamSubmit.EmiratesId, _emsatExamSubmit.Email, arg.id);
            Dates = new ObservableCollection<LookupsUiModel>(dates);
            // The chained assignment runs right to left and sets all four picks to null; Zones
            // itself stays loaded.
            SelectedZone = SelectedDate = SelectedCenter = SelectedShift = null;
            Centers = new ObservableCollection<LookupsUiModel>();
            // Shifts are emptied too, because they depend on a center that no longer exists.
            Shifts = new ObservableCollection<LookupsUiModel>();

            PageIsBusy = false;
        }

        /// <summary>
        /// Centers need both a zone and a date, so whichever of the two is picked second triggers
        /// the fetch; for example, picking zone first returns at the guard, and picking the date
        /// then loads centers.
        /// </summary>
        private async Task SelectedZoneChanged(LookupsUiModel arg)
        {
            if (arg == null) { return; }

            PageIsBusy = true;

            SelectedZone = arg;

            if (SelectedZone == null || SelectedDate == null)
            {
                PageIsBusy = false;
                return;
            }

            // The center lookup uses subject, zone and date ids together; the old center and shift
            // are cleared afterwards because they may be missing from the new list.
            List<LookupsUiModel> centers = await EmSATController.GetCentersLookup(_emsatExamSubmit.EmiratesId,
                _emsatExamSubmit.Email, SelectedSubject.id, SelectedZone.id, SelectedDate.id);
            Centers = new ObservableCollection<LookupsUiModel>(centers);

            //Clear centers
            SelectedCenter = SelectedShift = null;

            PageIsBusy = false;
        }

        /// <summary>
        /// Mirrors SelectedZoneChanged, so both orders of picking zone and date end in the same
        /// center fetch.
        /// </summary>
        private async Task SelectedDateChanged(LookupsUiModel arg)
        {
            if (arg == null) { return; }

            PageIsBusy = true;

            SelectedDate = arg;

            if (SelectedZone == null || SelectedDate == null)
            {
                PageIsBusy = false;
                return;
            }

            List<LookupsUiModel> centers = await EmSATController.GetCentersLookup(_emsatExamSubmit.EmiratesId,
                _emsatExamSubmit.Email, SelectedSubject.id, SelectedZone.id, SelectedDate.id);
            Centers = new ObservableCollection<LookupsUiModel>(centers);

            //Clear centers
            SelectedCenter = SelectedShift = null;

            PageIsBusy = false;
        }

        /// <summary>
        /// Shifts are fetched by subject, date and center; the zone is not passed, because the
        /// center already implies it.
        /// </summary>
        private async Task SelectedCenterChanged(LookupsUiModel arg)
        {
            if (arg == null)
            {
                return;
            }

            PageIsBusy = true;

            SelectedCenter = arg;

            List<LookupsUiModel> shifts = await EmSATController.GetShiftsLookup(_emsatExamSubmit.EmiratesId,
                _emsatExamSubmit.Email, SelectedSubject.id, SelectedDate.id, SelectedCenter.id);
            Shifts = new ObservableCollection<LookupsUiModel>(shifts);

            // The previous shift may not exist for the new center, so it is cleared.
            SelectedShift = null;

            PageIsBusy = false;
        }

        /// <summary>
        /// Shift is the last pick, so nothing is fetched and the busy flag is not touched.
        /// </summary>
        private void SelectedShiftChanged(LookupsUiModel arg)
        {
            if (arg == null)
            {
                return;
            }
            SelectedShift = arg;
        }

        /// <summary>
        /// Order matters: validation stops early with an alert, and the draft save runs next so
        /// that a New form gets a CRMApplicationId before the submit model copies it.
        /// </summary>
        private async Task Submit(object obj)
        {
            if (!await ValidateForm()) { return; }

            //Update draft first
            await SaveDraftCommandExecute(null);

            await ReSubmitEmsatApplication();
        }

        /// <summary>
        /// Checks the fields in the order the form is filled and shows one alert for the first gap;
        /// for example, with subject and zone set but no date, only the Date alert appears and the
        /// result is false.
        /// </summary>
        private async Task<bool> ValidateForm()
        {
            if (SelectedSubject == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.Invalidformat, ApplicationResource.Subject, ApplicationResource.OK);
                return false;
            }

            if (SelectedZone == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.Invalidformat, ApplicationResource.Zone, ApplicationResource.OK);
                return false;
            }

            if (SelectedDate == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.Invalidformat, ApplicationResource.Date, ApplicationResource.OK);
                return false;
            }

            if (SelectedCenter == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.Invalidformat, ApplicationResource.TestCenter, ApplicationResource.OK);
                return false;
            }

            if (SelectedShift == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.Invalidformat, ApplicationResource.TestShift, ApplicationResource.OK);
                return false;
            }

            // Terms are checked last, after every pick is present, and use a different message
            // than the field alerts.
            if (!TermsChecked)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseAcceptCondition, ApplicationResource.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a fresh model from the current picks, and int.Parse turns each lookup id string
        /// into the numeric field; it relies on ValidateForm having ensured no pick is null.
        /// </summary>
        private EmsatExamSubmitModel CreatEmsatSubmitModel()
        {
            var model = new EmsatExamSubmitModel
            {
                CRMApplicationId = _emsatExamSubmit.CRMApplicationId,
                EmiratesId = _emsatExamSubmit.EmiratesId,
                Email = _emsatExamSubmit.Email,
                SubjectId = int.Parse(SelectedSubject.id),
                SubjectName = SelectedSubject.Name,
                Zone = int.Parse(SelectedZone.id),
                ZoneName = SelectedZone.Name,
                DateId = int.Parse(SelectedDate.id),
                DateName = SelectedDate.Name,
                CenterId = int.Parse(SelectedCenter.id),
                CenterName = SelectedCenter.Name,
                ShiftId = int.Parse(SelectedShift.id),
                ShiftName = SelectedShift.Name,
                ServiceId = _emsatExamSubmit.ServiceId,
                AcceptedTermsAndConditions = TermsChecked
            };
            return model;
        }

        /// <summary>
        /// Saves the full model into the draft, submits it, then branches on the result: Item1 is
        /// success, Item2 an error text and Item3 the response body.
        /// </summary>
        private async Task ReSubmitEmsatApplication()
        {
            try
            {
                PageIsBusy = true;
                var model = CreatEmsatSubmitModel();

                //Save as draft
                var draftResponse = await ServiceCatalogController.UpdateDraft(
                    model.CRMApplicationId,
                    model.ServiceId,
                    _serviceDraft.OrderNumber,
                    JsonConvert.SerializeObject(model), (int)ServiceChannelEnum.App);

                //Submit Exam to Emis api
                var emisResponse = await EmSATController.EmsatSubmitRetakeExam(model);
                // On success the response decides between finishing now and going through payment.
                if (emisResponse.Item1)
                {
                    _emsatExamResponse = emisResponse.Item3;
                    // With no payment needed, the happiness meter opens at once with the
                    // ToBeGenerated text in the place that the payment path fills with the
                    // returned exam id.
                    if (!_emsatExamResponse.IsPaymentRequired)
                    {
                        await Application.Current.MainPage.Navigation.PushModalAsync(
                        new HappinessMeterView("7516", ApplicationResource.ToBeGenerated, isPaymentRequired: false, isConcurrentExam: false, applicationId: _emsatExamSubmit.CRMApplicationId, (int)ServiceChannelEnum.EmsatRetake));
                        return;
                    }

                    // The transaction id goes into both the local model, for the draft JSON, and
                    // _emsatExamSubmit, because PaymentCallBack reads it from there after the
                    // payment page returns.
                    var serviceCode = emisResponse.Item3.ServiceCode;
                    model.transactionId = emisResponse.Item3.TransationId;
                    _emsatExamSubmit.transactionId = emisResponse.Item3.TransationId;
                    var jsonModel = JsonConvert.SerializeObject(model);

                    //Save as draft to pass transactionID to Payment gateway
                    await ServiceCatalogController.UpdateDraft(
                        model.CRMApplicationId, model.ServiceId, _serviceDraft.OrderNumber, jsonModel, (int)ServiceChannelEnum.App);

                    //Redirect to payment
                    isFormLoaded = false;
                    // PaymentCallBack is handed to the payment page, which reports success or
                    // failure through it; isFormLoaded was cleared just above so a later LoadData
                    // for a New application starts over.
                    var paymentView = new PaymentPage(model.CRMApplicationId, PaymentCallBack, serviceCode, (int)ServiceChannelEnum.EmsatRetake);
                    await Application.Current.MainPage.Navigation.PushModalAsync(paymentView);
                }
                else
                {
                    // Falls back to the generic server error text when the service returns a blank
                    // message.
                    var error = StringHelper.IsNotNullOrWhiteSpace(emisResponse.Item2) ? emisResponse.Item2 : ApplicationResource.servererror;
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, error, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.servererror,
                    ApplicationResource.OK);
                CommonUtils.ReportException(ex);
            }
            finally
            {
                PageIsBusy = false;
            }
        }

        /// <summary>
        /// The payment page may call back off the UI thread, so all alerts and navigation are
        /// queued onto the main thread.
        /// </summary>
        private void PaymentCallBack(bool isSuccess)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // A failed payment skips the status update, alerts, and pops back with
                    // App.PopToLastModel.
                    if (!isSuccess)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                        ApplicationResource.SomethingWrong, ApplicationResource.OK);
                        App.PopToLastModel();
                        return;
                    }

                    // Confirms the payment with the stored transaction id and application id; both
                    // values were set on _emsatExamSubmit before the payment page opened.
                    var result = await EmSATController.EmsatUpdatePaymentStatus(_emsatExamSubmit.transactionId,
                        _emsatExamSubmit.CRMApplicationId);
                    // Success needs both IsSuccess and a non-blank ExamId; otherwise the server's
                    // own message is shown and the modal stack is popped.
                    if (result.IsSuccess && StringHelper.IsNotNullOrWhiteSpace(result.ExamId))
                    {
                        await Application.Current.MainPage.Navigation.PushModalAsync(
                          new HappinessMeterView("7516", result.ExamId, isPaymentRequired: false, isConcurrentExam: false, applicationId: _emsatExamSubmit.CRMApplicationId, (int)ServiceChannelEnum.EmsatRetake));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                          result.Message, ApplicationResource.OK);
                        App.PopToLastModel();
                    }
                }
                catch (Exception ex)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                     ApplicationResource.servererror, ApplicationResource.OK);
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    PageIsBusy = false;
                }
            });
        }

        /// <summary>
        /// Copies the current picks into the shared model: names become null when a pick is empty,
        /// while ids are written only for picks that exist, so an unpicked field keeps its earlier
        /// id.
        /// </summary>
        private async Task SaveDraftCommandExecute(object obj)
        {
            PageIsBusy = true;

            _emsatExamSubmit.SubjectName = SelectedSubject?.Name;
            if (SelectedSubject != null) { _emsatExamSubmit.SubjectId = int.Parse(SelectedSubject.id); }
            _emsatExamSubmit.ZoneName = SelectedZone?.Name;
            if (SelectedZone != null) { _emsatExamSubmit.Zone = int.Parse(SelectedZone.id); }
            _emsatExamSubmit.DateName = SelectedDate?.Name;
            if (SelectedDate != null) { _emsatExamSubmit.DateId = int.Parse(SelectedDate.id); }
            _emsatExamSubmit.CenterName = SelectedCenter?.Name;
            if (SelectedCenter != null) { _emsatExamSubmit.CenterId = int.Parse(SelectedCenter.id); }
            _emsatExamSubmit.ShiftName = SelectedShift?.Name;
            if (SelectedShift != null) { _emsatExamSubmit.ShiftId = int.Parse(SelectedShift.id); }
            _emsatExamSubmit.AcceptedTermsAndConditions = TermsChecked;

            // A missing id on either model means no draft exists yet, so a new one is created; for
            // example, a fresh New form has a null CRMApplicationId and goes through SaveAsDraft,
            // then takes the returned CRM_Id.
            if (string.IsNullOrEmpty(_emsatExamSubmit.CRMApplicationId) || string.IsNullOrEmpty(_serviceDraft.CRM_Id))
            {
                // If SaveDraft returns null, the old _serviceDraft is kept, so CRMApplicationId
                // stays as it was and the next save again tries to create a draft.
                _serviceDraft = await SaveAsDraft(_emsatExamSubmit) ?? _serviceDraft;
                _emsatExamSubmit.CRMApplicationId = _serviceDraft.CRM_Id;
            }
            else
            {
                // An existing draft is updated in place; a null response keeps the current draft
                // data.
                _serviceDraft = await UpdateDraft(_serviceDraft, _emsatExamSubmit) ?? _serviceDraft;
            }

            PageIsBusy = false;
        }

        /// <summary>
        /// Serializes the whole model, including Emirates ID, email and picks, as the draft JSON
        /// that LoadDraft later reads back.
        /// </summary>
        private async Task<ServiceDraftResponse> SaveAsDraft(EmsatExamSubmitModel model)
        {
            string modelJson = JsonConvert.SerializeObject(model);
            return await ServiceCatalogController.SaveDraft(model.ServiceId, modelJson, (int)ServiceChannelEnum.App);
        }

        /// <summary>
        /// Addresses the draft by its CRM_Id and OrderNumber from the earlier draft response, with
        /// the model's ServiceId.
        /// </summary>
        private async Task<ServiceDraftResponse> UpdateDraft(ServiceDraftResponse draftResponse,
            EmsatExamSubmitModel model)
        {
            string modelJson = JsonConvert.SerializeObject(model);
            return await ServiceCatalogController.UpdateDraft(
                draftResponse.CRM_Id, model.ServiceId, draftResponse.OrderNumber, modelJson, (int)ServiceChannelEnum.App);
        }

        private async Task GoBack()
        {
            // The false argument turns off the pop animation.
            await Application.Current.MainPage.Navigation.PopModalAsync(false);
        }

        private void CloseServiceMethod(object obj)
        {
            // Navigation is queued on the main thread, so the command can be invoked from any
            // thread.
            MainThread.BeginInvokeOnMainThread(async () =>
             {
                 App.PopToLastModel();
             });

        }

        private async Task GoToTerms()
        {
            await Xamarin.Essentials.Browser.OpenAsync("https://exams-registration.example/emsatregistration/docs/Tertiary%20%D8%A7%D9%84%D8%B4%D8%B1%D9%88%D8%B7%20%D9%88%D8%A7%D9%84%D8%A3%D8%AD%D9%83%D8%A7%D9%85%20%D8%A7%D9%84%D9%85%D8%AA%D8%B9%D9%84%D9%82%D8%A9%20%D8%A8%D8%AD%D8%AC%D8%B2%20%20%D8%A7%D9%84%D8%A7%D8%AE%D8%AA%D8%A8%D8%A7%D8%B1%D8%A7%D8%AA%20%D8%A7%D9%84%D9%85%D8%A4%D8%B3%D8%B3%D9%8A%D8%A9.pdf");
        }
        #endregion


        #region Methods
        /// <summary>
        /// Exceptions are not caught here; only finally runs, and the Init command's error handler
        /// receives them and also clears PageIsBusy.
        /// </summary>
        private async Task LoadData(string serviceId)
        {
            try
            {
                // Any status other than New restores the saved draft instead of loading fresh
                // lookups.
                if (_applicationStatus != ServiceStatusEnum.New)
                {
                    IsVerifiedUser = true;
                    await LoadDraft();
                    return;
                }

                // Prevents a repeat Init on the same instance from wiping picks already made.
                if (isFormLoaded)
                {
                    return;
                }

                PageIsBusy = true;

                // A New form clears all picks and the draft link, so its first save creates a new
                // draft.
                SelectedSubject = SelectedZone = SelectedDate = SelectedCenter = SelectedShift = null;
                _emsatExamSubmit.CRMApplicationId = null;
                _serviceDraft = new ServiceDraftResponse();

                // The lowercased profile channel must be non-blank and listed in EmsatChannels; a
                // UAEPASS-type channel also needs a user type from UAEPASS_ValidTypes, otherwise
                // the form is marked unverified and loading stops.
                if (StringHelper.IsNullOrWhiteSpace(Settings.UserProfile.Channel?.ToLower()) ||
                  !EmsatChannelConstants.EmsatChannels.Contains(Settings.UserProfile.Channel?.ToLower())
                   || (EmsatChannelConstants.IsUAEPASSType(Settings.UserProfile.Channel?.ToLower()) && !EmsatChannelConstants.UAEPASS_ValidTypes.Contains(Settings.UserProfile.UAEPassuserType?.ToLower())))
                {
                    IsVerifiedUser = false;
                    return;
                }

                IsVerifiedUser = true;

                // Dashes are stripped, so an ID entered as "12-34" is sent as "1234".
                var emiratesIdNumber = Settings.UserProfile.EmiratesIdNumber.Replace("-", string.Empty);
                var email = Settings.UserProfile.Email;

                // Blank values are replaced by the string "0" before any service call uses them.
                _emsatExamSubmit.EmiratesId = StringHelper.IsNullOrWhiteSpace(emiratesIdNumber) ? "0" : emiratesIdNumber;
                _emsatExamSubmit.Email = StringHelper.IsNullOrWhiteSpace(email) ? "0" : email;

                // Any lookup runs only after this check; a failure always ends the load without
                // setting isFormLoaded.
                EMSATCheckBusinessRuleResponse response = await EmSATController.CheckEMSATBusinessRules(_emsatExamSubmit.EmiratesId, _emsatExamSubmit.Email);
                if (!response.IsSuccess)
                {
                    // ErrorType 10 or 11 brings a yes/no prompt: yes opens the register form with
                    // that error type, no closes this page.
                    if (response.ErrorType == 10 || response.ErrorType == 11)
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YourEmsatProfileIsNotCompletedDoYouWantToCompleteItNow, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            await Application.Current.MainPage.Navigation.PushModalAsync(new EmsatExamRegisterFormPage(serviceId, response.ErrorType));
                        }
                        else
                        {
                            await Application.Current.MainPage.Navigation.PopModalAsync();
                        }
                    }
                    else
                    {
                        // Any other failure shows the service message, or a generic one if it is
                        // empty, and closes the page.
                        var message = string.IsNullOrEmpty(response.Message) ? ApplicationResource.SomethingWrong : response.Message;
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, message, ApplicationResource.OK);
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                    }

                    return;
                }

                // The subject and zone lookups receive the raw profile email, not the
                // "0"-substituted value held in the model.
                List<LookupsUiModel> subjectList = await EmSATController.GetRetakeSubjectLookups(_emsatExamSubmit.EmiratesId, email);

                //Get zones lookup
                List<LookupsUiModel> zonesList = await EmSATController.GetExamZonesLookup(_emsatExamSubmit.EmiratesId, email);
                Subjects = new ObservableCollection<LookupsUiModel>(subjectList);
                Zones = new ObservableCollection<LookupsUiModel>(zonesList);

                // Set only after both lists are assigned, so a failed lookup leaves the form
                // reloadable.
                isFormLoaded = true;
            }
            finally
            {
                PageIsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the draft by the CRM id from the constructor and rebuilds the picks from it;
        /// this path does not fill the lookup lists.
        /// </summary>
        private async Task LoadDraft()
        {
            try
            {
                PageIsBusy = true;

                var draft = await ServiceCatalogController.GetDraft(_serviceDraft.CRM_Id);
                // A missing draft or empty JSON leaves the form as it is, with no alert.
                if (draft == null || string.IsNullOrEmpty(draft.DraftJson))
                {
                    return;
                }

                var model = JsonConvert.DeserializeObject<EmsatExamSubmitModel>(draft.DraftJson);
                if (model == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.SomethingWrong, ApplicationResource.OK);
                    return;
                }
                // Replaces the shared model wholesale, so Emirates ID, email, CRMApplicationId and
                // transactionId now come from the saved draft.
                _emsatExamSubmit = model;

                //Set Terms flag
                TermsChecked = _emsatExamSubmit.AcceptedTermsAndConditions;

                //set Subject
                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.SubjectName))
                {
                    // Each pick is rebuilt only when its name is non-blank, with the id converted
                    // back to a string; for example, SubjectId 5 with a non-blank SubjectName
                    // gives a pick whose id is "5".
                    SelectedSubject = new LookupsUiModel { id = _emsatExamSubmit.SubjectId.ToString(), Name = _emsatExamSubmit.SubjectName };
                }

                //set Date
                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.DateName))
                {
                    SelectedDate = new LookupsUiModel { id = _emsatExamSubmit.DateId.ToString(), Name = _emsatExamSubmit.DateName };
                }

                //set zone
                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.ZoneName))
                {
                    SelectedZone = new LookupsUiModel { id = _emsatExamSubmit.Zone.ToString(), Name = _emsatExamSubmit.ZoneName };
                }

                //set center
                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.CenterName))
                {
                    SelectedCenter = new LookupsUiModel { id = _emsatExamSubmit.CenterId.ToString(), Name = _emsatExamSubmit.CenterName };
                }

                //set shift
                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.ShiftName))
                {
                    SelectedShift = new LookupsUiModel { id = _emsatExamSubmit.ShiftId.ToString(), Name = _emsatExamSubmit.ShiftName };
                }
            }
            catch (Exception ex)
            {
                // Any failure, including JSON that cannot be parsed, is reported and shown as a
                // generic alert, and finally clears the busy flag.
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.SomethingWrong, ApplicationResource.OK);
            }
            finally
            {
                PageIsBusy = false;
            }
        }
        #endregion
    }
}
