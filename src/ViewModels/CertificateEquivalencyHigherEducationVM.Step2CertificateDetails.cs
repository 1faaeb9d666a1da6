/*
 * Drives step 2 of the higher-education certificate equivalency form. It loads the lookup lists,
 * shows or hides fields and buttons as the user answers radio choices, checks the entered
 * certificate details, and sends them to the server. The selections and radio flags live on this
 * partial view model and on CertificateEquivalencyHigherEducationUi, and both Step2Validation and
 * the JSON builders read them. Step2Validation runs its checks in a fixed order and stops at the
 * first failure. It then calls UpdateMethodStep2 in edit mode or SubmitMethodStep2 otherwise; each
 * builds a CertificateDetailsJsonModel and posts it, and a submit that succeeds pushes
 * CertificateEquivalencyHigherEducation3 with this same view model. The lookup loaders chain into
 * one another, and each fetches the next list only while that list is empty.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class CertificateEquivalencyHigherEducationVM : newBaseViewModel
    {
        /// <summary>
        /// Shows or hides the validation-number entry. Step2Validation requires
        /// ValidationNumberReceived only while this is true, so hiding the field also drops that
        /// check.
        /// </summary>
        public bool ShowValidationNumberReceived
        {
            get => _ShowValidationNumberReceived;
            set
            {
                _ShowValidationNumberReceived = value;
                NotifyPropertyChanged(nameof(ShowValidationNumberReceived));
            }
        }


        /// <summary>
        /// Enables the continue action. The Yes/No handlers and ShowHideValidateCertificate set it;
        /// ShowHideValidateCertificate only turns it on outside view and edit mode.
        /// </summary>
        public bool ContinueButton
        {
            get => _ContinueButton;
            set
            {
                _ContinueButton = value;
                NotifyPropertyChanged(nameof(ContinueButton));
            }
        }

        /// <summary>
        /// Setting this to true writes "public" as the institute type id on the UI model. Setting
        /// it to false never clears the id, so the id holds whichever button was last set to true.
        /// </summary>
        public bool PublicButton
        {
            get => _PublicButton;
            set
            {
                _PublicButton = value;
                NotifyPropertyChanged(nameof(PublicButton));

                if (PublicButton)
                {
                    CertificateEquivalencyHigherEducationUi.CertificateIssuedInstituteTypeId = "public";
                }
            }
        }

        /// <summary>
        /// The stored value has a trailing space, and both JSON builders compare against exactly
        /// "private " to map it to "1". The two strings must change together, or every institute
        /// type would be sent as "2".
        /// </summary>
        public bool PrivateButton
        {
            get => _PrivateButton;
            set
            {
                _PrivateButton = value;
                NotifyPropertyChanged(nameof(PrivateButton));

                if (PrivateButton)
                {
                    CertificateEquivalencyHigherEducationUi.CertificateIssuedInstituteTypeId = "private ";
                }
            }
        }

        /// <summary>
        /// Fetches study levels and replaces CertificateLevelList with the converted lookups. It
        /// then loads exam-place countries only if that list is empty, which is the last link of
        /// the chain begun by LoadCountryOfStudyForCertificate. A failed request (Item1 false)
        /// keeps the old list, and an exception shows the server error dialog.
        /// </summary>
        private async Task LoadCertificateLevel()
        {
            try
            {
                var response = _lookupsWebRequests.Getcertequivstudylevels();
                // HandleWebRequest returns a tuple: Item1 is the success flag, and Item2 is the
                // response body, whose list holds the lookup rows.
                var apiresult = await HandleWebRequest(response, true, ApplicationResource.Loading);
                if (apiresult.Item1)
                {
                    CertificateLevelList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(apiresult.Item2.list));
                    if (TheExamPlaceCountryList.Count == 0)
                    {
                        await LoadTheExamPlaceCountry();

                    }
                }

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }


        private void ValidateNumberReceived()
        {
        }

        /// <summary>
        /// Reacts to the chosen country of study. It returns false when no country is selected
        /// (nothing changes) or when an exception is caught, and true otherwise. For the three
        /// listed country ids, the validate-certificate question is shown and the stored Yes/No
        /// answer decides the rest. For any other id, the question and the validation-number field
        /// are hidden.
        /// </summary>
        private bool ShowHideValidateCertificate()
        {
            try
            {
                if (SelectCountryOfStudyForCertificate != null)
                {
                    // The ids are compared by exact string equality on the lookup id.
                    if (((SelectCountryOfStudyForCertificate.id.Equals("360") || SelectCountryOfStudyForCertificate.id.Equals("164") || SelectCountryOfStudyForCertificate.id.Equals("29"))))
                    {
                        ShowValidateCertificate = true;

                        // A No answer closes this path. Continue is disabled, the number field is
                        // hidden, and the user is offered the external portal link.
                        if (IsNo)
                        {

                            ContinueButton = false;
                            ShowValidationNumberReceived = false;
                            ShowHideLinkReceived();
                        }

                        else if (YesButton)
                        {
                            // With a Yes answer the number field appears, and Continue is enabled
                            // only when the form is neither in view mode nor in edit mode.
                            ShowValidationNumberReceived = true;


                            if (!IsViewMode && !_iseditmode)
                            {
                                ContinueButton = true;
                            }
                        }
                        else
                        {
                            // With no answer yet, Continue is enabled only outside view and edit
                            // mode and when _IsAddCertificate is false. Step2Validation still
                            // blocks the save until Yes or No is picked.
                            if (!IsViewMode && !_iseditmode)
                            {
                                if (!_IsAddCertificate)
                                {
                                    ContinueButton = true;
                                }
                            }
                        }
                    }
                    else if ((!(SelectCountryOfStudyForCertificate.id.Equals("360") || SelectCountryOfStudyForCertificate.id.Equals("164") || SelectCountryOfStudyForCertificate.id.Equals("29"))))
                    {
                        // Every other country lands here, because the condition above is the exact
                        // negation of the first branch. With the question hidden, Step2Validation
                        // does not ask for a Yes/No answer.
                        ShowValidateCertificate = false;
                        if (!IsViewMode && !_iseditmode)
                        {
                            if (!_IsAddCertificate)
                            {
                                ContinueButton = true;
                            }
                        }
                        // Hiding the field also removes the validation-number requirement from
                        // Step2Validation.
                        ShowValidationNumberReceived = false;
                    }

                    return true;
                }
                return false;

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
                return false;
            }

        }


        /// <summary>
        /// Shows an alert with open and cancel buttons; choosing open hands the portal address to
        /// the device browser through Device.OpenUri. Because it is async void, callers do not wait
        /// for the answer and never see its outcome.
        /// </summary>
        private async void ShowHideLinkReceived()
        {

            if (await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.MessageApplytocultural, ApplicationResource.open, ApplicationResource.Cancel))
            {
                Device.OpenUri(new Uri("https://equivalency-portal.example/cvs/Home/Default.aspx"));
            }


        }

        /// <summary>
        /// Handles the validate-certificate radio pair: "0" selects Yes and any other value selects
        /// No. Yes shows the number field and enables Continue. No hides the field, disables
        /// Continue, sets IsNo so that later ShowHideValidateCertificate calls keep the No state,
        /// and prompts for the portal link. A null parameter throws on Equals and ends in the
        /// server error dialog.
        /// </summary>
        private void ShowHideValidationNumberReceived(object obj)
        {
            try
            {
                if (obj.Equals("0"))
                {
                    YesButton = true;
                    NoButton = false;
                    ShowValidationNumberReceived = true;
                    ContinueButton = true;
                    IsNo = false;
                }
                else
                {
                    YesButton = false;
                    NoButton = true;
                    ShowValidationNumberReceived = false;
                    ContinueButton = false;
                    IsNo = true;
                    ShowHideLinkReceived();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// Handles the institute type radio pair: "0" picks public, anything else picks private.
        /// The order of the assignments matters, because only the setter that receives true writes
        /// the type id. For example, with "1", PublicButton = false leaves the id alone, and
        /// PrivateButton = true then stores "private ".
        /// </summary>
        private void CertificateIssuedInstituteTypeRadioButtonCommand(object obj)
        {
            try
            {
                if (obj.Equals("0"))
                {
                    PublicButton = true;
                    PrivateButton = false;

                }
                else
                {
                    PublicButton = false;
                    PrivateButton = true;

                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }


        }



        /// <summary>
        /// Handles the scholarship radio pair. "0" selects the scholarship option, hides the
        /// sponsored-by picker and shows the "*" marker. Any other value selects the special
        /// account option, shows the sponsored-by picker and clears the marker. The updates are
        /// posted to the main thread, so they apply after this method returns. ShowSponsoredBy
        /// later decides whether Step2Validation requires a sponsor.
        /// </summary>
        private void ScholarshipTypeRadioButtonCommand(object obj)
        {
            try
            {
                if (obj.Equals("0"))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        SpecialAccountButton = false;
                        ScholarshipButton = true;
                        ShowSponsoredBy = false;
                        Txtasterix = "*";
                    });

                }

                else
                {

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        SpecialAccountButton = true;
                        ScholarshipButton = false;
                        ShowSponsoredBy = true;
                        Txtasterix = "";

                    });

                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }




        /// <summary>
        /// Starts the lookup chain by fetching the countries of study. It then loads certificate
        /// levels if that list is empty, and that load may in turn fetch exam-place countries. When
        /// the later lists are already filled, only this one request is made. An error shows the
        /// server error dialog and stops the chain.
        /// </summary>
        private async Task LoadCountryOfStudyForCertificate()
        {
            try
            {
                var response = _lookupsWebRequests.Getcertequivcountries();
                var apiresult = await HandleWebRequest(response, true, ApplicationResource.Loading);
                if (apiresult.Item1)
                {
                    CountryOfStudyForCertificateList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(apiresult.Item2.list));
                    if (CertificateLevelList.Count == 0)
                    {
                        await LoadCertificateLevel();

                    }
                }

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }


        /// <summary>
        /// Checks step 2 and then saves or submits it. IsSave is passed through: true saves a
        /// draft, and false submits and moves on to step 3. When CheckValidation is false, every
        /// check is skipped and the data goes straight to the save or submit call. Each check shows
        /// one alert and returns at the first failure, so the user sees one missing field at a
        /// time, in the order written here. Because it is async void, callers cannot await it, so
        /// exceptions are caught here and shown as the server error dialog.
        /// </summary>
        private async void Step2Validation(bool IsSave)
        {
            try
            {
                if (CheckValidation)
                {
                    if (SelectCountryOfStudyForCertificate == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.CountryOfStudyForCertificate, ApplicationResource.OK);
                        return;
                    }
                    // The Yes/No answer is required only while the validate question is visible,
                    // which is only for the three listed countries.
                    if (ShowValidateCertificate)
                    {
                        if (!YesButton && !NoButton)
                        {
                            await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.ValidateCertificate, ApplicationResource.OK);
                            return;
                        }
                    }
                    // A No answer stops the application unless the country id is "1" or "5". The
                    // user is told to validate the certificate first and is sent to the dashboard
                    // with an absolute URI, which in Prism replaces the navigation stack.
                    if (NoButton && SelectCountryOfStudyForCertificate != null)
                    {

                        if (!(SelectCountryOfStudyForCertificate.id.Equals("1") || SelectCountryOfStudyForCertificate.id.Equals("5")))
                        {
                            await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.ValidateTheCertificateAnswer, ApplicationResource.OK);
                            await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));

                            return;
                        }
                    }
                    if (ShowValidationNumberReceived && string.IsNullOrWhiteSpace(ValidationNumberReceived))
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.ValidationNumberReceived, ApplicationResource.OK);
                        return;
                    }

                    // The else-if checks the institute type only after a non-blank institute name,
                    // so both must pass before the next field is checked.
                    if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.CertIssueInstitue))
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.CertIssueInstitue, ApplicationResource.OK);
                        return;
                    }
                    else if (!PublicButton && !PrivateButton)
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.CertificateIssuedInstituteType, ApplicationResource.OK);
                        return;
                    }


                    if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.CertificateName))
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.CertificateName, ApplicationResource.OK);
                        return;
                    }
                    // Rejects both a missing selection and a selected lookup whose id is null. The
                    // exam-place, study area, study type and sponsor checks follow the same
                    // pattern.
                    if (SelectCertificateLevel == null || SelectCertificateLevel?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.CertificateLevel, ApplicationResource.OK);
                        return;
                    }
                    if (SelectTheExamPlaceCountry == null || SelectTheExamPlaceCountry?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.TheExamPlaceCountry, ApplicationResource.OK);
                        return;
                    }
                    if (SelectStudyArea == null || SelectStudyArea?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.StudyArea, ApplicationResource.OK);
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.Major))
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Major, ApplicationResource.OK);
                        return;
                    }



                    // Certificate level id "2" also requires the post-graduate thesis text; for
                    // other levels it stays optional.
                    if (SelectCertificateLevel?.id == "2")
                    {
                        if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.PostGraduateThesis))
                        {
                            await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.PostGraduateThesis, ApplicationResource.OK);
                            return;
                        }
                    }
                    // Because of the else-if, the scholarship type is checked only after a study
                    // type is chosen.
                    if (SelectStudyType == null || SelectStudyType?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.StudyType, ApplicationResource.OK);
                        return;
                    }
                    else if (!SpecialAccountButton && !ScholarshipButton)
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.ScholarshipType, ApplicationResource.OK);
                        return;
                    }

                    // ShowSponsoredBy is true only after the special account choice, so the
                    // sponsor picker is mandatory only then.
                    if (ShowSponsoredBy)
                    {
                        if (SelectSponsoredBy?.id == null || SelectSponsoredBy == null)
                        {
                            await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.SponsoredBy, ApplicationResource.OK);
                            return;
                        }

                    }

                    // The sponsoring authority text is required in two cases: scholarship type id
                    // 2 on the UI model, or a sponsored-by lookup with id "9999" in the next
                    // check.
                    if (CertificateEquivalencyHigherEducationUi.ScholarshipTypeId == 2)
                    {
                        if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.SponsoringAuthority))
                        {
                            await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.SponsoringAuthority, ApplicationResource.OK);
                            return;
                        }
                    }
                    if (SelectSponsoredBy != null)
                    {
                        if (SelectSponsoredBy?.id == "9999")
                        {
                            if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.SponsoringAuthority))
                            {
                                await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.SponsoringAuthority, ApplicationResource.OK);
                                return;
                            }

                        }
                    }

                    // Each count and year is rejected when blank, or when its text contains the
                    // given zero pattern: "00" for semesters, "0" for years, and "0000" for the
                    // start and graduation years. For example, a semester count of "00" fails
                    // here.
                    if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.NoOfSemesters) || CertificateEquivalencyHigherEducationUi.NoOfSemesters.Contains("00"))
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Numberofsemester, ApplicationResource.OK);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.NoOfYears) || CertificateEquivalencyHigherEducationUi.NoOfYears.Contains("0"))
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.NumberofYears, ApplicationResource.OK);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.YearOfStartStudy) || CertificateEquivalencyHigherEducationUi.YearOfStartStudy.Contains("0000"))
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.YearOfStartStudy, ApplicationResource.OK);
                        return;
                    }

                    // The start year must pass Constants.IsBetween with 1990 as the lower bound
                    // and the year after the current one as the upper bound. The parse sits in its
                    // own try with an empty catch, so a non-numeric start year skips the range
                    // check and validation carries on.
                    if (!string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.YearOfStartStudy))
                    {
                        try
                        {
                            int Number = int.Parse(CertificateEquivalencyHigherEducationUi.YearOfStartStudy);
                            int min = 1990;
                            int max = DateTime.Now.AddYears(1).Year;

                            var isBetween = Constants.IsBetween(Number, min, max);
                            if (isBetween == false)
                            {
                                await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_YearOfStartStudy, ApplicationResource.OK);
                                return;
                            }


                        }
                        catch (Exception)
                        {


                        }


                    }

                    // The graduation year uses the same 1990 to next-year bounds. Its parse has no
                    // inner try, so a non-numeric value throws into the outer catch and shows the
                    // server error dialog instead of a field message.
                    if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.GraduationYear) || CertificateEquivalencyHigherEducationUi.GraduationYear.Contains("0000"))
                    {
                        await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Graduationyear, ApplicationResource.OK);
                        return;
                    }
                    if (!string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.GraduationYear))
                    {
                        int Number = int.Parse(CertificateEquivalencyHigherEducationUi.GraduationYear);
                        int min = 1990;
                        int max = DateTime.Now.AddYears(1).Year;

                        var isBetween = Constants.IsBetween(Number, min, max);
                        if (isBetween == false)
                        {
                            await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_gradeyear, ApplicationResource.OK);
                            return;
                        }
                    }
                }

                // Edit mode updates the existing certificate; otherwise a new one is created. This
                // runs whether or not the checks above ran.
                if (_iseditmode)
                {
                    await UpdateMethodStep2(IsSave);
                }
                else
                {
                    await SubmitMethodStep2(IsSave);
                }
                // Loads the country list only when it exists and is empty. If CountryList is null,
                // the ?. comparison is false and the load is skipped.
                if (CountryList?.Count == 0)
                {
                    await LoadCountryList();

                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// Builds the update payload from the UI model and the selected lookups, including the
        /// existing CertificateId. A blank credit-hours value is first written back to the UI model
        /// as "0". The country, level, exam-place, study area and study type selections are
        /// dereferenced without null checks, so each must be set or the build throws.
        /// </summary>
        private CertificateDetailsJsonModel UpdateStep2JsonModel()
        {
            if (String.IsNullOrEmpty(CertificateEquivalencyHigherEducationUi?.CountOfCreditHours))
            {
                CertificateEquivalencyHigherEducationUi.CountOfCreditHours = "0";
            }

            // Value mappings: ValidateCertificate "yes" in any letter case becomes "Y", and
            // anything else, including null, becomes "N". A null validation number becomes "0". An
            // institute type of "private " becomes "1", and every other value becomes "2".
            // Scholarship type 2 stays "2", and any other value becomes "1". A missing sponsor id
            // becomes "-1".
            CertificateDetailsJsonModel doc = new CertificateDetailsJsonModel
            {

                CertificateId = CertificateEquivalencyHigherEducationUi.CertificateId,
                applicationId = CertificateEquivalencyHigherEducationUi.ApplicationId,
                CountryId = SelectCountryOfStudyForCertificate.id,
                ValidateCertificate = (CertificateEquivalencyHigherEducationUi?.ValidateCertificate?.ToLower() == "yes" ? "Y" : "N"),
                ValidationNumberReceived = (CertificateEquivalencyHigherEducationUi.ValidationNumberReceived == null ? "0" : CertificateEquivalencyHigherEducationUi.ValidationNumberReceived),
                CertIssueInstitue = CertificateEquivalencyHigherEducationUi.CertIssueInstitue,
                CertificateIssuedInstituteTypeId = (CertificateEquivalencyHigherEducationUi.CertificateIssuedInstituteTypeId.ToLower() == "private " ? "1" : "2"),
                CertificateName = CertificateEquivalencyHigherEducationUi.CertificateName,
                CertificateLevelId = SelectCertificateLevel.id,
                ExamPlaceCountryId = SelectTheExamPlaceCountry.id,
                StudyAreaId = SelectStudyArea.id,
                Major = CertificateEquivalencyHigherEducationUi.Major,
                Specialization = CertificateEquivalencyHigherEducationUi.Specialization,
                PostGraduateThesis = CertificateEquivalencyHigherEducationUi.PostGraduateThesis,
                StudyTypeId = SelectStudyType.id,
                other = CertificateEquivalencyHigherEducationUi.Other,
                ScholarshipTypeId = (CertificateEquivalencyHigherEducationUi.ScholarshipTypeId == 2 ? "2" : "1"),
                SponsoredBy = (SelectSponsoredBy?.id == null ? "-1" : SelectSponsoredBy.id),
                SponsoringAuthority = CertificateEquivalencyHigherEducationUi.SponsoringAuthority,
                NoOfSemesters = CertificateEquivalencyHigherEducationUi.NoOfSemesters,
                NoOfYears = CertificateEquivalencyHigherEducationUi.NoOfYears,
                CountOfCreditHours = CertificateEquivalencyHigherEducationUi.CountOfCreditHours,
                YearOfStartStudy = CertificateEquivalencyHigherEducationUi.YearOfStartStudy,
                GraduationYear = CertificateEquivalencyHigherEducationUi.GraduationYear,
                Notes = CertificateEquivalencyHigherEducationUi.Notes
            };
            return doc;
        }


        /// <summary>
        /// Builds the create payload with the same credit-hours default and value mappings as
        /// UpdateStep2JsonModel, but without CertificateId, because SubmitMethodStep2 takes the id
        /// from the response. The application id falls back to _Requestid when the UI model has
        /// none. The lookup ids use ?., so a missing selection sends a null id.
        /// </summary>
        private CertificateDetailsJsonModel CreateStep2JsonModel()
        {
            if (String.IsNullOrEmpty(CertificateEquivalencyHigherEducationUi.CountOfCreditHours))
            {
                CertificateEquivalencyHigherEducationUi.CountOfCreditHours = "0";
            }
            CertificateDetailsJsonModel doc = new CertificateDetailsJsonModel
            {
                applicationId = ((CertificateEquivalencyHigherEducationUi?.ApplicationId == null) ? _Requestid : CertificateEquivalencyHigherEducationUi?.ApplicationId),
                CountryId = SelectCountryOfStudyForCertificate.id,
                ValidateCertificate = (CertificateEquivalencyHigherEducationUi?.ValidateCertificate.ToLower() == "yes" ? "Y" : "N"),
                ValidationNumberReceived = (CertificateEquivalencyHigherEducationUi?.ValidationNumberReceived == null ? "0" : CertificateEquivalencyHigherEducationUi?.ValidationNumberReceived),
                CertIssueInstitue = CertificateEquivalencyHigherEducationUi?.CertIssueInstitue,
                CertificateIssuedInstituteTypeId = (CertificateEquivalencyHigherEducationUi?.CertificateIssuedInstituteTypeId.ToLower() == "private " ? "1" : "2"),
                CertificateName = CertificateEquivalencyHigherEducationUi?.CertificateName,
                CertificateLevelId = SelectCertificateLevel?.id,
                ExamPlaceCountryId = SelectTheExamPlaceCountry?.id,
                StudyAreaId = SelectStudyArea?.id,
                Major = CertificateEquivalencyHigherEducationUi?.Major,
                Specialization = CertificateEquivalencyHigherEducationUi?.Specialization,
                PostGraduateThesis = CertificateEquivalencyHigherEducationUi?.PostGraduateThesis,
                StudyTypeId = SelectStudyType?.id,
                other = CertificateEquivalencyHigherEducationUi?.Other,
                ScholarshipTypeId = (CertificateEquivalencyHigherEducationUi?.ScholarshipTypeId == 2 ? "2" : "1"),
                SponsoredBy = (SelectSponsoredBy?.id == null ? "-1" : SelectSponsoredBy?.id),
                SponsoringAuthority = CertificateEquivalencyHigherEducationUi?.SponsoringAuthority,
                NoOfSemesters = CertificateEquivalencyHigherEducationUi?.NoOfSemesters,
                NoOfYears = CertificateEquivalencyHigherEducationUi?.NoOfYears,
                CountOfCreditHours = CertificateEquivalencyHigherEducationUi?.CountOfCreditHours,
                YearOfStartStudy = CertificateEquivalencyHigherEducationUi?.YearOfStartStudy,
                GraduationYear = CertificateEquivalencyHigherEducationUi?.GraduationYear,
                Notes = CertificateEquivalencyHigherEducationUi?.Notes
            };
            return doc;
        }

        /// <summary>
        /// Posts a new certificate while CheckValidation is on; with it off, no request is made and
        /// step 3 opens directly. On success, a submit (_IsSave false) shows the returned
        /// certificate id, stores it on the UI model, and then pushes step 3. A save only shows the
        /// draft message and stays on this page. A failed request (Item1 false) does nothing more
        /// here.
        /// </summary>
        private async Task SubmitMethodStep2(bool _IsSave)
        {
            if (CheckValidation)
            {
                var doc = CreateStep2JsonModel();
                if (doc == null)
                {
                    return;
                }
                var response = _icertificateequivalencyHigherEducationWebRequest.AddCertificateDetails(doc);
                var apiresult = await HandleWebRequest(response, true, ApplicationResource.Loading);
                if (apiresult.Item1)
                {
                    if (!_IsSave)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage + ApplicationResource.certificateIdis + apiresult.Item2.certificateId, ApplicationResource.OK);
                        // The id is stored before the push because the step 3 page receives this
                        // same view model and reads the id from it.
                        CertificateEquivalencyHigherEducationUi.CertificateId = apiresult.Item2.certificateId;
                        await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation3(this));
                    }

                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SaveDraft, ApplicationResource.OK);
                    }

                }
            }
            else
            {
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation3(this));
            }

        }

        /// <summary>
        /// The update counterpart of SubmitMethodStep2. It always sends UpdateCertificateDetails,
        /// whatever CheckValidation is. On success it reports the existing certificate id and then
        /// pushes step 3 or shows the draft message.
        /// </summary>
        private async Task UpdateMethodStep2(bool _IsSave)
        {
            var doc = UpdateStep2JsonModel();
            if (doc == null)
            {
                return;
            }
            var response = _icertificateequivalencyHigherEducationWebRequest.UpdateCertificateDetails(doc);
            var apiresult = await HandleWebRequest(response, true, ApplicationResource.Loading);
            if (apiresult.Item1)
            {
                if (!_IsSave)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage + ApplicationResource.certificateIdis + CertificateEquivalencyHigherEducationUi.CertificateId, ApplicationResource.OK);
                    CertificateEquivalencyHigherEducationUi.CertificateId = CertificateEquivalencyHigherEducationUi?.CertificateId;
                    await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation3(this));
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SaveDraft, ApplicationResource.OK);
                }


            }
        }


        /// <summary>
        /// A null assignment is ignored, so the current selection stays when a bound picker clears
        /// its value, and no change notification is raised.
        /// </summary>
        public LookupsUiModel SelectCountry
        {
            get => _SelectCountry;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectCountry = value;

                NotifyPropertyChanged(nameof(SelectCountry));
            }
        }

        /// <summary>
        /// Stored in _CountryListt. Step2Validation refills it after a save or submit only when it
        /// is empty.
        /// </summary>
        public ObservableCollection<LookupsUiModel> CountryList
        {
            get => _CountryListt;
            set
            {
                _CountryListt = value;
                NotifyPropertyChanged(nameof(CountryList));
            }
        }


        /// <summary>
        /// These five text properties only store their value and raise a change notification; the
        /// checks and payload builders here do not read them.
        /// </summary>
        public string UniversityCollegeSecondary1
        {
            get => _UniversityCollegeSecondary1;
            set
            {
                _UniversityCollegeSecondary1 = value;
                NotifyPropertyChanged(nameof(UniversityCollegeSecondary1));

            }
        }
        public string UniversityCollegeSecondary2
        {
            get => _UniversityCollegeSecondary2;
            set
            {
                _UniversityCollegeSecondary2 = value;
                NotifyPropertyChanged(nameof(UniversityCollegeSecondary2));

            }
        }
        public string UniversityCollegeSecondary3
        {
            get => _UniversityCollegeSecondary3;
            set
            {
                _UniversityCollegeSecondary3 = value;
                NotifyPropertyChanged(nameof(UniversityCollegeSecondary3));
            }
        }
        public string UniversityCollegeSecondary4
        {
            get => _UniversityCollegeSecondary4;
            set
            {
                _UniversityCollegeSecondary4 = value;
                NotifyPropertyChanged(nameof(UniversityCollegeSecondary4));

            }
        }
        public string UniversityCollegeSecondary5
        {
            get => _UniversityCollegeSecondary5;
            set
            {
                _UniversityCollegeSecondary5 = value;
                NotifyPropertyChanged(nameof(UniversityCollegeSecondary5));

            }
        }
    }
}
