/*
 * Runs the multi-page scholarship application wizard. It prefills the form from the stored user
 * profile, moves forward by validating a step and saving it as a draft before pushing the next
 * modal page, and handles backing out or closing. Every page is built around this same view model
 * instance, so all steps read and write one shared state. Closing serializes the current step into
 * a snapshot and compares it with LastSavedDraft to decide whether to ask before leaving.
 * ViewGoToNextStep is a second forward path that pushes pages by step key with no validation or
 * saving.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using Xamarin.Forms;
using JaldeZo.Views;
using JaldeZo.Helpers;
using JaldeZo.Enums;
using JaldeZo.Resources;
using JaldeZo.Model.UiModels;
using System.Threading.Tasks;
using JaldeZo.API.Controllers;
using JaldeZo.WebRequests;
using System.Web;
using System.Net.Http;
using Flurl.Http;
using System.Net.Http.Headers;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.Scholarship;

namespace JaldeZo.ViewModels
{
    public partial class ApplicationForScholarshipsVM : newBaseViewModel
    {
        #region Data Loading

        /// <summary>
        /// The full name goes into NameEnglish or NameArabic depending on which alphabet validator
        /// accepts it, with English checked first; if neither accepts it, both fields keep their
        /// current values.
        /// </summary>
        private void LoadProfileDataIntoForm()
        {
            bool isEnglishName = ValidationUtils.IsValidEnglishAlphabeticWithSpaces(Settings.UserProfile.FullName);
            bool isArabicName = ValidationUtils.IsValidArabicAlphabeticWithSpaces(Settings.UserProfile.FullName);

            if (isEnglishName)
            {
                NameEnglish = Settings.UserProfile.FullName;
            }
            else if (isArabicName)
            {
                NameArabic = Settings.UserProfile.FullName;
            }

            EmirateId = Settings.UserProfile.EmiratesIdNumber;
            PassportNo = Settings.UserProfile.PassportNumber;
            StudentEmail = Settings.UserProfile.Email;

            // The stored number is split into a three-character code and the rest, e.g.
            // "123456789" gives code "123" and number "456789". The length check keeps the number
            // part non-empty. Both fields are set only when the code matches a Name in
            // MobileCodeList; otherwise MobileCode and MobileNo stay unchanged.
            if (!string.IsNullOrEmpty(Settings.UserProfile.MobileNumber) && Settings.UserProfile.MobileNumber.Length > 3)
            {
                string code = Settings.UserProfile.MobileNumber.Substring(0, 3);
                string number = Settings.UserProfile.MobileNumber.Substring(3, Settings.UserProfile.MobileNumber.Length - 3);
                var isMobileCodeMatchingList = MobileCodeList.FirstOrDefault(x => x.Name == code);
                if (isMobileCodeMatchingList != null)
                {
                    MobileCode = isMobileCodeMatchingList;
                    MobileNo = number;
                }
            }

            PassportUnifiedNo = Settings.UserProfile.UnifiedNumber;
        }

        /// <summary>
        /// Leaving the first step of a New or Draft application asks for confirmation first. Any
        /// other status, or any other step key, pops the page directly. A null step makes
        /// step.Equals throw, which the catch turns into the server error dialog.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {
                    switch (ApplicationStatus)
                    {
                        case ServiceStatusEnum.New:
                        case ServiceStatusEnum.Draft:
                            {
                                var result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                                if (result)
                                    await Navigation.PopModalAsync();
                                // Returning here keeps a declined confirmation from reaching any
                                // further navigation.
                                return;
                            }
                        default:
                            await Navigation.PopModalAsync();
                            break;
                    }
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                Console.WriteLine(ex);
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// For New or Draft applications, the current step is re-serialized and compared with
        /// LastSavedDraft. If nothing changed since the last save, the page closes without asking;
        /// otherwise the user confirms. Other statuses pop in the first switch and leave
        /// isClosePage false, so the second switch is only reached for New or Draft. Errors are
        /// reported but not shown to the user.
        /// </summary>
        private async void CloseServiceMethod(string step)
        {
            try
            {
                bool isClosePage = false;
                switch (ApplicationStatus)
                {
                    case ServiceStatusEnum.New:
                    case ServiceStatusEnum.Draft:
                        {
                            // This call also writes the step's form values into _applicationModel,
                            // so the shared model is updated even if the user then declines to
                            // close.
                            var offlineDraft = CreateTempDraft(step);
                            if (LastSavedDraft == offlineDraft)
                            {
                                isClosePage = true;
                            }
                            else
                            {
                                isClosePage = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                            }
                            break;
                        }
                    default:
                        App.PopToLastModel(); break;
                }

                if (!isClosePage)
                    return;

                // A New application returns to the root modal. A Draft, opened from an existing
                // entry, goes back only one modal level.
                switch (ApplicationStatus)
                {
                    case ServiceStatusEnum.New:
                        App.PopToRootModal();
                        return;
                    default:
                        App.PopToLastModel();
                        return;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
        
        #endregion

        #region Steps
        /// <summary>
        /// Copies the form fields of the given step ("1" to "6") into _applicationModel, then
        /// serializes the whole model to JSON. Any other key serializes the model unchanged. The
        /// result is compared as a plain string with LastSavedDraft, so any field difference counts
        /// as unsaved.
        /// </summary>
        private string CreateTempDraft(string step)
        {
            switch (step)
            {
                case "1":
                    {
                        FillPropertiesIntoApplicationStep1();
                        break;
                    }
                case "2":
                    {
                        FillPropertiesIntoApplicationStep2();
                        break;
                    }
                case "3":
                    {
                        FillPropertiesIntoApplicationStep3();
                        break;
                    }
                case "4":
                    {
                        FillPropertiesIntoApplicationStep4();
                        break;
                    }
                case "5":
                    {
                        FillPropertiesIntoApplicationStep5();
                        break;
                    }
                case "6":
                    {
                        FillPropertiesIntoApplicationStep6();
                        break;
                    }
                default:
                    break;
            }

            return JsonConvert.SerializeObject(_applicationModel);
        }

        /// <summary>
        /// Each key validates the current step, saves it as a draft under its step number, then
        /// pushes the next page with this view model. Failed validation stops quietly. A failed
        /// save throws, and its message is shown in the error alert, so nothing moves forward until
        /// the draft is stored.
        /// </summary>
        private async void NavigateToSteps(object step)
        {
            try
            {
                if (step.Equals("GoToStepTwo"))
                {
                    if (!await ValidateStep1()) return;
                    if (!await SaveDraft("1")) throw new Exception("Save Draft Failed");
                    await Navigation.PushModalAsync(new ApplicationForScholarships2(this));
                }
                else if (step.Equals("GoToStepThree"))
                {
                    if (!await ValidateStep2()) return;
                    if (!await SaveDraft("2")) throw new Exception("Save Draft Failed");
                    await Navigation.PushModalAsync(new ApplicationForScholarships3(this));
                }
                else if (step.Equals("GoToStepFour"))
                {
                    if (!await ValidateStep3()) return;
                    if (!await SaveDraft("3")) throw new Exception("Save Draft Failed");
                    await Navigation.PushModalAsync(new ApplicationForScholarships4(this));
                }
                else if (step.Equals("GoToStepFive"))
                {
                    if (!await ValidateStep4()) return;
                    if (!await SaveDraft("4")) throw new Exception("Save Draft Failed");
                    await Navigation.PushModalAsync(new ApplicationForScholarships5(this));
                }
                else if (step.Equals("GoToStepSix"))
                {
                    if (!await ValidateStep5()) return;
                    if (!await SaveDraft("5")) throw new Exception("Save Draft Failed");
                    await Navigation.PushModalAsync(new ApplicationForScholarships6(this));
                }
                else if (step.Equals("GoToStepSeven"))
                {
                    if (!await ValidateStep6()) return;
                    if (!await SaveDraft("6")) throw new Exception("Save Draft Failed");

                    // The required documents list is loaded under the busy indicator before page
                    // seven is pushed, so that page opens with its list already in place.
                    CallApi.Show(null);
                    await LoadRequiredDocumentsList();
                    CallApi.Hide();

                    await Navigation.PushModalAsync(new ApplicationForScholarships7(this));
                }
            }
            catch (Exception ex)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ex.Message ?? ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }

        /// <summary>
        /// Pushes the page after the given step key without validating or saving. Null or
        /// unrecognized keys do nothing. "step6" loads the documents list first, as NavigateToSteps
        /// does.
        /// </summary>
        private async Task ViewGoToNextStep(string currentStep)
        {
            if (currentStep == null) 
                return;

            switch (currentStep)
            {
                case "step1":
                    await Navigation.PushModalAsync(new ApplicationForScholarships2(this));
                    break;
                case "step2":
                    await Navigation.PushModalAsync(new ApplicationForScholarships3(this));
                    break;
                case "step3":
                    await Navigation.PushModalAsync(new ApplicationForScholarships4(this));
                    break;
                case "step4":
                    await Navigation.PushModalAsync(new ApplicationForScholarships5(this));
                    break;
                case "step5":
                    await Navigation.PushModalAsync(new ApplicationForScholarships6(this));
                    break;
                case "step6":
                    CallApi.Show(null);
                    await LoadRequiredDocumentsList();
                    CallApi.Hide();
                    await Navigation.PushModalAsync(new ApplicationForScholarships7(this));
                    break;
                case "step7":
                    try
                    {
                        // Pops seven modal pages on the main thread without animation. Each pop is
                        // awaited, so the next one starts only after the previous one finishes.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Navigation.PopModalAsync(false);
                            await Navigation.PopModalAsync(false);
                            await Navigation.PopModalAsync(false);
                            await Navigation.PopModalAsync(false);
                            await Navigation.PopModalAsync(false);
                            await Navigation.PopModalAsync(false);
                            await Navigation.PopModalAsync(false);
                        });
                    }
                    catch (Exception ex)
                    {
                        CommonUtils.ReportException(ex);
                        Console.WriteLine(ex);
                    }
                    break;
            }
        }
        #endregion
    }
}
