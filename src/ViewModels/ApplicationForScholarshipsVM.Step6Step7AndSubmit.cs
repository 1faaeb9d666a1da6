/*
 * Holds the employer step, the attachment step, draft saving, final submission and document
 * resubmission of the scholarship application view model. Employer answers are copied from backing
 * fields into the shared _applicationModel by FillPropertiesIntoApplicationStep6. ValidateStep6
 * checks the matching public properties in form order and stops at the first gap. The attachment
 * list is derived from answers already stored in _applicationModel by earlier steps, so those
 * request objects must be filled before LoadRequiredDocumentsList runs. SaveDraft serializes the
 * whole model, creating a draft on the first save and updating it later with the CRM id and order
 * number captured then; submit and resubmit both require every required attachment to have a file.
 */
using Flurl.Http;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Newtonsoft.Json;
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class ApplicationForScholarshipsVM : newBaseViewModel
    {
        #region Commands

        /// <summary>
        /// Wires each command property to its handler. The save and view-next commands receive the
        /// step as a string parameter; SaveDraft matches that parameter against "1" to "6".
        /// </summary>
        private void SetupCommands()
        {
            ContinueCommand = new Command(NavigateToSteps);
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command<string>(CloseServiceMethod);
            // The lambda lets the command start the async save without the caller awaiting it.
            SaveCommand = new Command<string>(async (step) => await SaveDraftFromButton(step));
            SubmitCommand = new Command(SubmitMethod);
            AddLanguageTestCommand = new Command(AddLanguageTest);
            DeleteLanguageTestCommand = new Command(DeleteLanguageTest);
            ViewNextCommand = new Command<string>(async (currentStep) => await ViewGoToNextStep(currentStep));
            ResubmitDocsCommand = new Command(async () => await ResubmitDocuments());
        }
        #endregion

        #region Step 6 - employer info

        #region Methods

        /// <summary>
        /// A new StudentEmployeeRequest replaces any earlier one on the model. When
        /// ShowEmploymentFields is false, every field except IsEmployeeId stays null, so details
        /// from an earlier "employed" answer are not carried into the next save.
        /// </summary>
        private void FillPropertiesIntoApplicationStep6()
        {
            var employeeReq = new StudentEmployeeRequest();

            // Q1: קומבו ראשי — תמיד נמלא
            employeeReq.IsEmployeeId = AreYouEmployed?.id.ToNullableInt();

            // כל השדות הבאים רק אם עובד (IsEmployeeId == 1)
            if (ShowEmploymentFields)
            {
                // employer name
                employeeReq.Employer = _employerName;

                // 2. employer type
                employeeReq.EmployerTypeId = _employerType?.id.ToNullableInt();

                // 3. years of experience
                employeeReq.EmployeeYearOfExperiance = _yearsOfExperience?.ToNullableInt();

                // 4. manager name
                employeeReq.EmployeeManager = _managerName;

                // 5. designation
                employeeReq.EmployeeDesignation = _designation;

                // 6. office phone
                employeeReq.EmployerPhone = _officePhone;

                // 7. office email
                employeeReq.EmployerEmail = _officeEmail;

                // 8. study leave status
                employeeReq.EmployeeOnStudyLeave = _studyLeaveStatus?.id.ToNullableInt();

                // 9. study leave plan
                if (ShowStudyLeavePlan)
                {
                    // The leave plan is copied only while ShowStudyLeavePlan holds; otherwise it
                    // stays null even if text was typed, which matches the condition ValidateStep6
                    // uses.
                    employeeReq.EmployerLeavePlan = _studyLeavePlan;
                }

                // 10. employer NOC
                employeeReq.NocFromEmployer = _employerNOC?.id.ToNullableInt();

                // 11. study mode
                employeeReq.EmployeeStudyMode = _studyMode?.id.ToNullableInt();

                // 12. study leave start date
                employeeReq.StudyLeaveFromDate = _studyLeaveStartDate;

                // 13. study leave end date
                employeeReq.StudyLeaveToDate = _studyLeaveEndDate;

                // 14. study leave type
                employeeReq.EmployeeLeaveSalary = _studyLeaveType?.id.ToNullableInt();
            }

            // Attaching the current CRM id keeps later updates tied to the same record. Before the
            // first save it is still null or empty, and SaveDraft checks for that case.
            _applicationModel.CrmApplicationId = CRMApplicationId;
            _applicationModel.StudentEmployeeRequest = employeeReq;
        }

        /// <summary>
        /// Shows one alert for the first failing field and returns false, so the user fixes fields
        /// one at a time in form order. For an applicant who is not employed, only the first
        /// question is checked.
        /// </summary>
        private async Task<bool> ValidateStep6()
        {
            // Q1 תמיד חובה
            if (AreYouEmployed?.id == null)
            {
                await ShowValidationError(ApplicationResource.AreYouEmployed);
                return false;
            }

            if (ShowEmploymentFields)
            {
                if (string.IsNullOrWhiteSpace(EmployerName)) { await ShowValidationError(ApplicationResource.EmployerName); return false; }
                if (EmployerType?.id == null) { await ShowValidationError(ApplicationResource.EmployerType); return false; }
                // For the "en" language the word Valid goes before the field name and otherwise
                // after it, so the same two resource strings give "Valid" + " " + field in English
                // and field + " " + "Valid" in any other language. The office email check below
                // builds its message the same way.
                if (!ValidationUtils.IsValidNumber(YearsOfExperience, 2))
                { await ShowValidationError(Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.YearsOfExperience : ApplicationResource.YearsOfExperience + " " + ApplicationResource.Valid); return false; }
                if (string.IsNullOrWhiteSpace(ManagerName)) { await ShowValidationError(ApplicationResource.ManagerName); return false; }
                if (string.IsNullOrWhiteSpace(Designation)) { await ShowValidationError(ApplicationResource.Designation); return false; }
                if (string.IsNullOrWhiteSpace(OfficePhone)) { await ShowValidationError(ApplicationResource.OfficePhoneNo); return false; }
                if (!ValidationUtils.isEmail(OfficeEmail))
                { await ShowValidationError(Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.OfficeEmail : ApplicationResource.OfficeEmail + " " + ApplicationResource.Valid); return false; }
                if (StudyLeaveStatus?.id == null) { await ShowValidationError(ApplicationResource.StudyLeaveStatus); return false; }
                // The plan is required only under the same ShowStudyLeavePlan condition that
                // decides whether FillPropertiesIntoApplicationStep6 copies it.
                if (ShowStudyLeavePlan && string.IsNullOrWhiteSpace(StudyLeavePlan))
                { await ShowValidationError(ApplicationResource.StudyLeavePlan); return false; }
                if (EmployerNOC?.id == null) { await ShowValidationError(ApplicationResource.EmployerNOC); return false; }
                if (StudyMode?.id == null) { await ShowValidationError(ApplicationResource.StudyMode); return false; }
                if (StudyLeaveStartDate == null) { await ShowValidationError(ApplicationResource.StudyLeaveStartDate); return false; }
                if (StudyLeaveEndDate == null) { await ShowValidationError(ApplicationResource.StudyLeaveEndDate); return false; }
                if (StudyLeaveType?.id == null) { await ShowValidationError(ApplicationResource.StudyLeaveType); return false; }
            }

            return true;
        }
        #endregion

        #endregion

        #region Step 7 - Attachments

        #region Properties

        /// <summary>
        /// Assigning a new list, as LoadRequiredDocumentsList does, goes through SetProperty so the
        /// bound view is notified; changing items inside the existing list does not go through this
        /// setter.
        /// </summary>
        public List<DocumentUIModel> Attachments
        {
            get => attachments;
            set => SetProperty(ref attachments, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads five earlier answers from the request objects on _applicationModel and turns them
        /// into a config name. It fetches the attachment definitions for that name, then merges
        /// them with documents already stored for the application id. If any of those request
        /// objects is null, the property access throws and the catch block shows the error.
        /// </summary>
        public async Task LoadRequiredDocumentsList()
        {
            try
            {
                int? schoolId = _applicationModel.StudentLastCertificateRequest.HighSchoolSchoolTypeId;
                int? genderId = _applicationModel.StudentGeneralRequest.GenderId;
                int? scholarshipStatusId = _applicationModel.StudentPreferenceRequest.ScholarshipTransferStatusId;
                int? degreeId = _applicationModel.StudentPreferenceRequest.DegreeLevelId;
                int? employmentStatusId = _applicationModel.StudentEmployeeRequest.IsEmployeeId;

                string configName = GetAttachmentConfigName(
                    schoolTypeId: schoolId,           // 1 = public
                    genderId: genderId,             // 1 = male
                    scholarshipStatusId: scholarshipStatusId,   // 1 = new, 2 = transfer, 3 = requestAgain
                    degreeId: degreeId,             // 3 = undergrad, 4 = masters, 5 = PhD
                    employmentStatusId: employmentStatusId     // 1 = employed
                );

                var docs = await ServiceCatalogController.GetAttachmentsConfig(ServiceId, _applicationModel.CrmApplicationId, configName, true);

                // When no config is returned, Attachments keeps whatever list it held before.
                if (docs == null || !docs.Any())
                    return;

                var populatedList = await DocumentController.GetDocuments(_applicationModel.CrmApplicationId, docs, true);
                Attachments = new List<DocumentUIModel>(populatedList);
            }
            catch (Exception ex)
            {
                // Hides the loading overlay, which may still be showing if this method was reached
                // from another operation, before the alert appears.
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ex.Message ?? ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }

        /// <summary>
        /// Builds a dash-joined key from five coded answers. For example, school 1, gender 2,
        /// status 2, degree 4 and employment null give "public-female-t-master-notemp". A null
        /// gender counts as female, a null or unknown status becomes "n", and an unknown degree
        /// leaves an empty segment, as in "public-male-n--emp".
        /// </summary>
        public static string GetAttachmentConfigName(int? schoolTypeId,
                                    int? genderId,
                                    int? scholarshipStatusId,
                                    int? degreeId,
                                    int? employmentStatusId)
        {
            string school = schoolTypeId == 1 ? "public" : "notpublic";
            string gender = genderId == 1 ? "male" : "female";
            string status = scholarshipStatusId switch { 1 => "n", 2 => "t", 3 => "ep", _ => "n" };
            string degree = degreeId switch { 3 => "ugrad", 4 => "master", 5 => "phd", _ => "" };
            string employment = employmentStatusId == 1 ? "emp" : "notemp";

            // A request-again application ignores degree and employment, so school 2, gender 1,
            // status 3 gives "notpublic-male-ep-all".
            if (scholarshipStatusId == 3) // requestAgain
                return string.Join("-", school, gender, status, "all");

            return string.Join("-", school, gender, status, degree, employment);
        }

        /// <summary>
        /// Finds the first required attachment with no file name and names it in the alert.
        /// Optional attachments never block the step.
        /// </summary>
        private async Task<bool> ValidateStep7()
        {
            var missing = Attachments.Where(x => x.Requirement == AttachmentRequirementEnum.Required && string.IsNullOrEmpty(x.FileName))
                                   .FirstOrDefault();

            if (missing == null)
                return true;

            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.PleaseSelect, missing.Name,
                                ApplicationResource.OK);
            return false;

        }
        #endregion

        #endregion

        #region Other events
        /// <summary>
        /// Every validation alert puts the GmMessage text before the field-specific text.
        /// </summary>
        private async Task ShowValidationError(string message)
        {
            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + message, ApplicationResource.OK);
        }

        /// <summary>
        /// On a connection error, SaveDraft has already shown its own no-internet alert before this
        /// generic error appears.
        /// </summary>
        private async Task SaveDraftFromButton(string step)
        {
            if (await SaveDraft(step))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.SuccessMessage,
                    ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
            }
            else
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                   ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }

        /// <summary>
        /// The step string picks which Fill method copies the form into the model. Any other value,
        /// such as "7", copies nothing but still saves the model as it stands. Serialization
        /// happens outside the try, so an error there reaches the caller.
        /// </summary>
        private async Task<bool> SaveDraft(string step)
        {
            switch (step)
            {
                case "1": FillPropertiesIntoApplicationStep1(); break;
                case "2": FillPropertiesIntoApplicationStep2(); break;
                case "3": FillPropertiesIntoApplicationStep3(); break;
                case "4": FillPropertiesIntoApplicationStep4(); break;
                case "5": FillPropertiesIntoApplicationStep5(); break;
                case "6": FillPropertiesIntoApplicationStep6(); break;
            }

            var draftJson = JsonConvert.SerializeObject(_applicationModel);
            try
            {
                CallApi.Show(null);
                ServiceDraftResponse response;
                // The first save creates the draft and stores the returned CRM_Id and OrderNumber.
                // Every later save sends both back through UpdateDraft instead of creating a
                // second draft.
                if (string.IsNullOrEmpty(CRMApplicationId))
                {
                    response = await ServiceCatalogController.SaveDraft(ServiceId, draftJson, 1);
                    CRMApplicationId = response.CRM_Id;
                    OrderNumber = response.OrderNumber;
                }
                else
                {
                    response = await ServiceCatalogController.UpdateDraft(CRMApplicationId, ServiceId, OrderNumber, draftJson, 1);
                }
                CallApi.Hide();
                // Records the exact JSON that was just stored; this is set only after the server
                // call succeeds.
                LastSavedDraft = draftJson;
                return true;
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                  ApplicationResource.NoInternetConnection, ApplicationResource.OK);
                return false;
            }
            catch (Exception e)
            {
                CallApi.Hide();
                Console.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// This is async void because a Command invokes it, so all errors are handled here. Only
        /// the attachments are validated before posting. A status of 200 opens HappinessMeterView
        /// modally with the returned application id and the CRM id. Any other status shows
        /// ErrorMessage, then reason, then the generic server error, whichever is first non-null.
        /// </summary>
        private async void SubmitMethod()
        {
            try
            {
                if (!await ValidateStep7()) return;
                CallApi.Show(null);

                var response = await ScholarshipController.SubmitScholarship(ApplicationModel);

                CallApi.Hide();
                if (response.status == 200)
                {
                    await Navigation.PushModalAsync(new HappinessMeterView(8515.ToString(), response.applicationId, false,
                        isComeFromSuccess: false, CRMApplicationId, 7));
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                       response.ErrorMessage ?? response.reason ?? ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
            }
            catch (Exception e)
            {
                CallApi.Hide();
                Console.WriteLine(e);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                   ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }

        /// <summary>
        /// Sends the CRM id and BackendRequestId after the attachment check. A null response counts
        /// as failure through the null-conditional checks. On success, the method shows a
        /// confirmation and returns to the root modal page.
        /// </summary>
        private async Task ResubmitDocuments()
        {
            try
            {
                if (!await ValidateStep7()) return;
                CallApi.Show(null);
                var response = await ScholarshipController.ReSubmitDocuments(CRMApplicationId, BackendRequestId);
                CallApi.Hide();
                if (response?.Status == 200)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.SuccessMessage, ApplicationResource.Submitted, ApplicationResource.OK);
                    App.PopToRootModal();
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, response?.Reason ?? ApplicationResource.servererror, ApplicationResource.OK);
                }
            }
            catch (Exception e)
            {
                CallApi.Hide();
                // Reports the exception through the shared helper rather than only logging it to
                // the console, then shows the generic error.
                CommonUtils.ReportException(e);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }
        #endregion
        #region View Methods
        /// <summary>
        /// Lookups are loaded only on the first appearance, when they are still null, and profile
        /// data is prefilled only for new applications. For any other status, the saved draft is
        /// loaded once.
        /// </summary>
        public override async void OnViewAppearing()
        {
            try
            {
                base.OnViewAppearing();

                if (Lookups == null)
                {
                    await LoadLookups();
                    if (ApplicationStatus == ServiceStatusEnum.New) { LoadProfileDataIntoForm(); }
                }

                if (ApplicationStatus != ServiceStatusEnum.New && !_draftLoaded)
                {
                    // The flag is set before the await, so an appearance that happens while the
                    // draft is loading does not start a second load.
                    _draftLoaded = true;
                    await LoadDraftData(CRMApplicationId);
                    // Uses the freshly loaded model as the baseline saved state, as if it had just
                    // been saved.
                    LastSavedDraft = JsonConvert.SerializeObject(_applicationModel);
                }
            }
            catch (Exception e)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                  e.Message ?? ApplicationResource.servererror, ApplicationResource.TryAgain);
            }

        }
        #endregion
    }

}
