/*
 * Loads the lookup lists behind a certificate equivalency form, validates and submits its first
 * step, and maps picker choices for later steps onto the shared
 * CertificateEquivalencyHigherEducationUi model. Each loader fetches one list through
 * _lookupsWebRequests and HandleWebRequest, then starts the next loader when that one's list is
 * still empty. This forms two chains: mobile code, gender, nationality, emirate, employer; and
 * exam country, study area, study type, sponsor. In view mode several loaders finish by fetching
 * saved application details. Step1Validation checks fields in a fixed order and stops at the first
 * failure, then opens the second page or hands off to SubmitMethodStep1.
 */
using Microsoft.AppCenter.Crashes;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Plugin.Connectivity;
using Prism.Commands;

using Prism.Navigation;
using RestSharp;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class CertificateEquivalencyHigherEducationVM : newBaseViewModel
    {
        #region method country code
        #region 0
        /// <summary>
        /// Binds the mobile code picker. Only a selection with a non-null id is copied into
        /// CertificateEquivalencyHigherEducationUi.MobileCode, so clearing the picker leaves the
        /// last copied code in the UI model.
        /// </summary>
        public LookupsUiModel SelectMobileCode
        {
            get { return _selectmobilecode; }
            set
            {
                _selectmobilecode = value;
                NotifyPropertyChanged("SelectMobileCode");
                if (_selectmobilecode?.id != null)
                {
                    CertificateEquivalencyHigherEducationUi.MobileCode = _selectmobilecode.id;

                }

            }
        }
        /// <summary>
        /// Loademployer replaces this whole collection. The setter raises the change notification
        /// so a bound picker sees the new list, and LoadEmirate reads its Count to decide whether
        /// employers still need loading.
        /// </summary>
        public ObservableCollection<LookupsUiModel> EmployerList
        {
            get { return _EmployerList; }
            set
            {
                _EmployerList = value;
                NotifyPropertyChanged("EmployerList");

            }
        }
        /// <summary>
        /// Stores the employer id on the UI model as an integer parsed with Int32.Parse, so an id
        /// of "12" becomes 12. An id that is not a whole number makes this setter throw
        /// FormatException, and a null id leaves the previous EmployerId untouched.
        /// </summary>
        public LookupsUiModel SelectedEmployer
        {
            get { return _SelectedEmployer; }
            set
            {
                _SelectedEmployer = value;
                NotifyPropertyChanged("SelectedEmployer");
                if (_SelectedEmployer?.id != null)
                {
                    CertificateEquivalencyHigherEducationUi.EmployerId = Int32.Parse(_SelectedEmployer?.id);
                }
            }
        }
        #endregion
        /// <summary>
        /// Second link of the personal-details chain. It fills GenderList and starts
        /// LoadNationality when NationalityList is empty. Any exception raised inside the try block
        /// is turned into the server error dialog here.
        /// </summary>
        private async void LoadGender()
        {
            try
            {
                var response = _lookupsWebRequests.Getcertequivgender();
                var result = await HandleWebRequest(response);
                // Only a successful response fills the list and continues the chain. On failure,
                // the lookups later in this chain are not requested by this path.
                if (result.didSucceed)
                {
                    GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                    if (NationalityList.Count == 0)
                    {
                        LoadNationality();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Fills NationalityList, then awaits LoadEmirate if EmirateList is empty, which in turn
        /// continues into the employer list.
        /// </summary>
        private async void LoadNationality()
        {
            try
            {
                var response = _lookupsWebRequests.Getcertequivnationalities();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    NationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                    if (EmirateList.Count == 0)
                    {
                        await LoadEmirate();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Head of the personal-details chain: it fills MobileCodeList, then starts LoadGender when
        /// GenderList is empty. For a null GenderList, GenderList?.Count yields null, and null == 0
        /// is false, so a null list does not start the rest of the chain.
        /// </summary>
        private async Task LoadMobilecode()
        {
            try
            {
                var response = _lookupsWebRequests.GetWhomTocConcerMobileCode();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    MobileCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                    if (GenderList?.Count == 0)
                    {
                        // LoadGender is async void, so this call returns at its first await and
                        // LoadMobilecode completes before the gender, nationality, emirate and
                        // employer lists arrive.
                        LoadGender();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        #region Employer Details
        #region 12
        /// <summary>
        /// Fills EmirateList, then awaits Loademployer when EmployerList is empty.
        /// </summary>
        private async Task LoadEmirate()
        {
            try
            {
                var response = _lookupsWebRequests.Getcertequivemirates();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    EmirateList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                    if (EmployerList.Count == 0)
                    {
                        await Loademployer();
                    }

                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// End of the personal-details chain. After a successful employer fetch, it loads the
        /// user's profile only in normal mode and only while UserProfileData.profile is still null,
        /// so a profile already present is not fetched again.
        /// </summary>
        private async Task Loademployer()
        {
            try
            {
                var response = _lookupsWebRequests.GetcertequivEmployers();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    EmployerList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                    if (IsNormalMode && UserProfileData.profile==null)
                    {
                        await GetUserProfileData();

                    }

                }
                // This sits outside the success check, so in view mode the saved general
                // information is requested even when the employer list request failed.
                if (IsViewMode)
                {

                    await GetGeneralInformationMethod();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        #endregion
        #endregion

        #region study plan details
        /// <summary>
        /// Head of the study-plan chain. It fills TheExamPlaceCountryList from the certificate
        /// countries endpoint, the same one LoadCountryList uses for its own collection, then
        /// continues into study areas when that list is empty.
        /// </summary>
        private async Task LoadTheExamPlaceCountry()
        {
            try
            {
                var response = _lookupsWebRequests.Getcertequivcountries();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    TheExamPlaceCountryList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                    if (StudyAreaList.Count == 0)
                    {
                        await LoadStudyArea();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Fills StudyAreaList and moves on to study types when StudyTypeList is empty.
        /// </summary>
        private async Task LoadStudyArea()
        {
            try
            {
                var response = _lookupsWebRequests.GetcertequivStudyArea();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    StudyAreaList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                    if (StudyTypeList.Count == 0)
                    {
                        await LoadStudyType();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Fills StudyTypeList and awaits LoadSponsoredBy when SponsoredByList is empty, so sponsor
        /// choices arrive last in this chain.
        /// </summary>
        private async Task LoadStudyType()
        {
            try
            {
                var response = _lookupsWebRequests.Getcertequivstudytypes();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    StudyTypeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                    if (SponsoredByList.Count == 0)
                    {
                        await LoadSponsoredBy();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Standalone loader outside both chains. It fills StudyLevelList and, in view mode,
        /// fetches previous certificate details whether or not the level request succeeded.
        /// </summary>
        private async Task LoadStudyLevelList()
        {
            try
            {
                var response = _lookupsWebRequests.Getcertequivstudylevels();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    StudyLevelList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));

                }
                if (IsViewMode)
                {
                    await GetPreviousCertificatesDetailsMethod();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Standalone loader that fills CountryList from the same countries endpoint as the exam
        /// place list. In view mode it then fetches transfer hours details regardless of the list
        /// request's outcome.
        /// </summary>
        private async Task LoadCountryList()
        {
            try
            {
                var response = _lookupsWebRequests.Getcertequivcountries();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    CountryList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));

                }
                if (IsViewMode)
                {
                    await GetTransferHoursDetailsMethod();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Last link of the study-plan chain. Sponsor options come from the employers endpoint that
        /// Loademployer also calls, but are held in the separate SponsoredByList. In view mode it
        /// then fetches certificate details even if the request failed.
        /// </summary>
        private async Task LoadSponsoredBy()
        {
            try
            {
                var response = _lookupsWebRequests.GetcertequivEmployers();
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    SponsoredByList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));

                }
                if (IsViewMode)
                {
                    await GetCertificateDetailsMethod();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        #region Common Method

        #region Step 1 Method
        /// <summary>
        /// Checks step one only when CheckValidation is true and HideSubmitStep1 is true; otherwise
        /// every check is skipped and control goes straight to navigation or submission. Checks run
        /// in a fixed order, and the first failure shows one alert and returns, so later fields are
        /// not examined and nothing is submitted. IsSave is passed through to SubmitMethodStep1 to
        /// choose between a full submit and a draft save.
        /// </summary>
        private async void Step1Validation(bool IsSave)
        {
            try
            {
                if (CheckValidation == true && HideSubmitStep1)
                {
                    if ((string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.StudentName)))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.StudentName, ApplicationResource.OK);
                        return;
                    }
                    if (SelectedGender?.id == null)
                    {

                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Gender, ApplicationResource.OK);
                        return;
                    }
                    if ((string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.DateOfBirth)))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.DateofBirth, ApplicationResource.OK);
                        return;
                    }
                    else
                    {
                        // Today's date with the time cut off, so the comparison below is by
                        // calendar day only.
                        DateTime date = DateTime.Now;
                        date = date.Date;

                        DateTime birthDate;
                        // Accepts the value with or without a time part, using the invariant
                        // culture so the device locale does not change the month and day order. A
                        // value matching neither format leaves isParsed false and passes this
                        // check without an alert.
                        bool isParsed = DateTime.TryParseExact(CertificateEquivalencyHigherEducationUi.DateOfBirth, new[] { "MM/dd/yyyy HH:mm:ss", "MM/dd/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out birthDate);
                        // The >= rejects a birth date equal to today as well as any later date.
                        if (isParsed && birthDate.Date >= date)
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Valid_DateOfbirth, ApplicationResource.OK);
                            return;
                        }

                    }
                    // Both conditions reduce to a null id, so a null selection and a selection
                    // without an id are rejected alike.
                    if (SelectNationality == null || SelectNationality?.id == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Nationality, ApplicationResource.OK);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.IdentCardNo))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.IdentCardNo, ApplicationResource.OK);
                        return;
                    }
                    if ((string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.IDnumber)))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.IDNumber, ApplicationResource.OK);
                        return;
                    }
                    else
                    {
                        // This sets only a minimum length: 17 characters fail, while 18 or 19
                        // pass.
                        if (CertificateEquivalencyHigherEducationUi.IDnumber.Length < 18)
                        {

                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_identityNumber, ApplicationResource.OK);
                            return;

                        }
                    }
                    // An emirate whose id is "0" counts as unselected, alongside a null selection
                    // or a null id.
                    if (SelectedEmirate == null || SelectedEmirate?.id == "0" || SelectedEmirate?.id == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Emirate, ApplicationResource.OK);
                        return;
                    }
                    if ((string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.Email)))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Email, ApplicationResource.OK);
                        return;
                    }
                    // The format check runs only after the empty check above, so a blank email
                    // shows the required-field alert rather than the format alert.
                    if (!ValidationUtils.isServiceValidEmail(CertificateEquivalencyHigherEducationUi.Email))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_email, ApplicationResource.OK);
                        return;
                    }
                    if (SelectedEmployer == null || SelectedEmployer?.id == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Employer, ApplicationResource.OK);
                        return;
                    }
                    if ((string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.CompanyName)))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.CompanyName, ApplicationResource.OK);
                        return;
                    }
                    if (SelectMobileCode == null || SelectMobileCode?.id == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumberCode, ApplicationResource.OK);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.MobileNumber))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumber, ApplicationResource.OK);
                        return;
                    }
                    // The number without its code must be exactly seven characters; both six and
                    // eight fail here, before the combined check below.
                    if (CertificateEquivalencyHigherEducationUi.MobileNumber.Length != 7)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.validation_Mobile, ApplicationResource.OK);
                        return;
                    }
                    // Validates the code and number as one string: a code id "X" with number
                    // "1234567" is checked as "X1234567".
                    if (!ValidationUtils.isValidMobile(SelectMobileCode?.id + CertificateEquivalencyHigherEducationUi.MobileNumber))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_ValidmobileNumber, ApplicationResource.OK);
                        return;
                    }


                }
                // View mode opens the second page without sending anything. In other modes the
                // data is submitted, and SubmitMethodStep1 decides whether to navigate.
                if (IsViewMode)
                {
                    await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation2(this));
                }
                else
                {
                    // SubmitMethodStep1 is async void, so this call returns at its first await,
                    // and the country list load below can start while the submission is still in
                    // flight.
                    SubmitMethodStep1(IsSave);
                }

                // Loads the second page's country choices only when the list exists and is empty.
                // A null list gives null, which does not equal 0, so no load starts.
                if (CountryOfStudyForCertificateList?.Count == 0)
                {
                    await LoadCountryOfStudyForCertificate();
                }


            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Sends step one only when CheckValidation is true; otherwise it opens the second page
        /// directly. On success, the returned applicationId is stored on the UI model for later
        /// steps. With _IsSave false it shows the success message with the request number and then
        /// opens page two; with _IsSave true it shows the draft message and stays on this page.
        /// </summary>
        private async void SubmitMethodStep1(bool _IsSave)
        {
            if (CheckValidation == true)
            {

                Task<ApiResult> response;
                var submit = CreateStep1JsonModel();
                if (submit == null)
                {
                    return;
                }
                response = _icertificateequivalencyHigherEducationWebRequest.AddGeneralInformation(submit);


                // A failed request leaves ApplicationId unchanged, and neither alert nor
                // navigation follows here.
                var result = await HandleWebRequest(response);
                if (result.didSucceed)
                {
                    CertificateEquivalencyHigherEducationUi.ApplicationId = (result.responses.applicationId);


                    if (!_IsSave)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage + ApplicationResource.requestnumberis + result.responses.applicationId, ApplicationResource.OK);
                        await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation2(this));
                    }

                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SaveDraft, ApplicationResource.OK);
                    }
                }


            }
            else
            {
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation2(this));
            }

        }
        /// <summary>
        /// Maps the step one fields into the request body. It dereferences SelectedGender,
        /// SelectNationality, SelectedEmirate, SelectedEmployer and SelectMobileCode directly, so
        /// each must be non-null; the checks in Step1Validation ensure this when they run.
        /// PhoneCode and PhoneNumber are sent as entered, with no check in step one.
        /// </summary>
        private GeneralInformationJsonModel CreateStep1JsonModel()
        {
            return new GeneralInformationJsonModel
            {
                StudentName = CertificateEquivalencyHigherEducationUi.StudentName,
                GenderId = SelectedGender.id,
                DateOfBirth = CertificateEquivalencyHigherEducationUi.DateOfBirth,
                NationalityId = SelectNationality.id,
                IdentCardNo = CertificateEquivalencyHigherEducationUi.IdentCardNo,
                IDnumber = CertificateEquivalencyHigherEducationUi.IDnumber,
                EmirateId = SelectedEmirate.id,
                EmployerId = SelectedEmployer.id,
                CompanyName = CertificateEquivalencyHigherEducationUi.CompanyName,

                MobileCode = SelectMobileCode.id,
                MobileNumber = CertificateEquivalencyHigherEducationUi.MobileNumber,
                PhoneCode = CertificateEquivalencyHigherEducationUi.PhoneCode,
                phoneNumber = CertificateEquivalencyHigherEducationUi.PhoneNumber


            };
        }
        #endregion
        #region Step 2 Method
        /// <summary>
        /// While _IsAddCertificate is false, a null assignment is ignored and the current selection
        /// survives; only in add-certificate mode can it be cleared. The other step two selection
        /// setters below use the same guard. A non-null id is written to ValidateCertificate, the
        /// UI field that YesButton and NoButton also write, so whichever changes last wins.
        /// ShowHideValidateCertificate is then called.
        /// </summary>
        public LookupsUiModel SelectCountryOfStudyForCertificate
        {
            get { return _SelectCountryOfStudyForCertificate; }
            set
            {
                if (!_IsAddCertificate && value == null)
                { return; }
                _SelectCountryOfStudyForCertificate = value;
                NotifyPropertyChanged("SelectCountryOfStudyForCertificate");
                if (_SelectCountryOfStudyForCertificate?.id != null)
                {
                    CertificateEquivalencyHigherEducationUi.ValidateCertificate = _SelectCountryOfStudyForCertificate.id;
                    ShowHideValidateCertificate();
                }
            }
        }
        /// <summary>
        /// Filled by LoadCountryOfStudyForCertificate, which Step1Validation starts when this list
        /// is empty.
        /// </summary>
        public ObservableCollection<LookupsUiModel> CountryOfStudyForCertificateList
        {
            get { return _CountryOfStudyForCertificateList; }
            set
            {
                _CountryOfStudyForCertificateList = value;
                NotifyPropertyChanged("CountryOfStudyForCertificateList");

            }
        }

        /// <summary>
        /// A certificate level with id "2" sets the postgraduate thesis asterisk, and any other
        /// level clears it. A null id leaves the marker as it was.
        /// </summary>
        public LookupsUiModel SelectCertificateLevel
        {
            get { return _SelectCertificateLevel; }
            set
            {
                if (!_IsAddCertificate && value == null)
                { return; }
                _SelectCertificateLevel = value;
                NotifyPropertyChanged("SelectCertificateLevel");
                if (SelectCertificateLevel?.id != null)
                {
                    if (SelectCertificateLevel?.id == "2")
                    {
                        PostGraduateThesisasterix = "*";
                    }
                    else
                    {
                        PostGraduateThesisasterix = "";
                    }
                }
            }
        }
        public ObservableCollection<LookupsUiModel> CertificateLevelList
        {
            get { return _CertificateLevelList; }
            set
            {
                _CertificateLevelList = value;
                NotifyPropertyChanged("CertificateLevelList");

            }
        }
        /// <summary>
        /// Every assignment calls ValidateNumberReceived, but only a non-blank value is copied into
        /// the UI model, so clearing the entry keeps the previous value there.
        /// </summary>
        public string ValidationNumberReceived
        {
            get { return _ValidationNumberReceived; }
            set
            {
                _ValidationNumberReceived = value;
                NotifyPropertyChanged("ValidationNumberReceived");
                if (!string.IsNullOrWhiteSpace(ValidationNumberReceived))
                {
                    CertificateEquivalencyHigherEducationUi.ValidationNumberReceived = ValidationNumberReceived;
                }
                ValidateNumberReceived();
            }
        }
        /// <summary>
        /// Keeps the exam place choice in this view model only; unlike the mobile code and employer
        /// setters, it copies nothing into the UI model.
        /// </summary>
        public LookupsUiModel SelectTheExamPlaceCountry
        {
            get { return _SelectTheExamPlaceCountry; }
            set
            {
                if (!_IsAddCertificate && value == null)
                { return; }
                _SelectTheExamPlaceCountry = value;
                NotifyPropertyChanged("SelectTheExamPlaceCountry");

            }
        }
        public ObservableCollection<LookupsUiModel> TheExamPlaceCountryList
        {
            get { return _TheExamPlaceCountryList; }
            set
            {
                _TheExamPlaceCountryList = value;
                NotifyPropertyChanged("TheExamPlaceCountryList");

            }
        }

        /// <summary>
        /// Uses the same null guard as the other step two selections, and the choice is kept here
        /// rather than copied to the UI model.
        /// </summary>
        public LookupsUiModel SelectStudyArea
        {
            get { return _SelectStudyArea; }
            set
            {
                if (!_IsAddCertificate && value == null)
                { return; }
                _SelectStudyArea = value;
                NotifyPropertyChanged("SelectStudyArea");


            }
        }
        public ObservableCollection<LookupsUiModel> StudyAreaList
        {
            get { return _StudyAreaList; }
            set
            {
                _StudyAreaList = value;
                NotifyPropertyChanged("StudyAreaList");

            }
        }
        public LookupsUiModel SelectStudyType
        {
            get { return _SelectStudyType; }
            set
            {
                if (!_IsAddCertificate && value == null)
                { return; }
                _SelectStudyType = value;
                NotifyPropertyChanged("SelectStudyType");

            }
        }
        public ObservableCollection<LookupsUiModel> StudyTypeList
        {
            get { return _StudyTypeList; }
            set
            {
                _StudyTypeList = value;
                NotifyPropertyChanged("StudyTypeList");

            }
        }
        /// <summary>
        /// Setting true makes ScholarshipTypeId 1. Setting false changes nothing, so the type stays
        /// at whatever the last button set to true chose.
        /// </summary>
        public bool SpecialAccountButton
        {
            get { return _SpecialAccountButton; }
            set
            {
                _SpecialAccountButton = value;
                NotifyPropertyChanged("SpecialAccountButton");
                if (SpecialAccountButton)
                {
                    CertificateEquivalencyHigherEducationUi.ScholarshipTypeId = 1;
                }
            }
        }
        /// <summary>
        /// Setting true selects scholarship type 2 and shows the sponsor field. Setting false
        /// neither hides the sponsor field nor resets the type.
        /// </summary>
        public bool ScholarshipButton
        {
            get { return _ScholarshipButton; }
            set
            {
                _ScholarshipButton = value;
                NotifyPropertyChanged("ScholarshipButton");
                if (ScholarshipButton)
                {
                    ShowSponsoredBy = true;
                    CertificateEquivalencyHigherEducationUi.ScholarshipTypeId = 2;

                }
            }
        }
        public bool ShowValidateCertificate
        {
            get { return _ShowValidateCertificate; }
            set
            {
                _ShowValidateCertificate = value;
                NotifyPropertyChanged("ShowValidateCertificate");

            }
        }
        public bool ShowSponsoredBy
        {
            get { return _ShowSponsoredBy; }
            set
            {
                _ShowSponsoredBy = value;
                NotifyPropertyChanged("ShowSponsoredBy");

            }
        }
        /// <summary>
        /// Holds "*" or an empty string, as chosen by the SelectSponsoredBy setter.
        /// </summary>
        public string Txtasterix
        {
            get { return _txtasterix; }
            set
            {
                _txtasterix = value;
                NotifyPropertyChanged("Txtasterix");

            }
        }
        /// <summary>
        /// Holds "*" or an empty string, as chosen by the SelectCertificateLevel setter.
        /// </summary>
        public string PostGraduateThesisasterix
        {
            get { return _PostGraduateThesisasterix; }
            set
            {
                _PostGraduateThesisasterix = value;
                NotifyPropertyChanged("PostGraduateThesisasterix");

            }
        }
        /// <summary>
        /// A sponsor with id "9999" sets the asterisk held in Txtasterix, and any other sponsor
        /// clears it. A null id keeps the current marker.
        /// </summary>
        public LookupsUiModel SelectSponsoredBy
        {
            get { return _SelectSponsoredBy; }
            set
            {
                if (!_IsAddCertificate && value == null)
                { return; }
                _SelectSponsoredBy = value;
                NotifyPropertyChanged("SelectSponsoredBy");
                if (SelectSponsoredBy?.id != null)
                {
                    if (SelectSponsoredBy?.id == "9999")
                    {
                        Txtasterix = "*";
                    }
                    else
                    {
                        Txtasterix = "";
                    }
                }
            }
        }
        /// <summary>
        /// Filled by LoadSponsoredBy from the employers endpoint, separately from EmployerList.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SponsoredByList
        {
            get { return _SponsoredByList; }
            set
            {
                _SponsoredByList = value;
                NotifyPropertyChanged("SponsoredByList");

            }
        }

        public bool IsNo
        {
            get { return _IsNo; }
            set { _IsNo = value; NotifyPropertyChanged("IsNo"); }
        }
        /// <summary>
        /// YesButton and NoButton both write ValidateCertificate, which
        /// SelectCountryOfStudyForCertificate also sets. True stores "yes" (or "no" for NoButton),
        /// while false writes nothing, so the last true toggle or country choice decides the stored
        /// value.
        /// </summary>
        public bool YesButton
        {
            get { return _YesButton; }
            set
            {
                _YesButton = value;
                NotifyPropertyChanged("YesButton");
                if (YesButton)
                {
                    CertificateEquivalencyHigherEducationUi.ValidateCertificate = "yes";
                }
            }
        }
        public bool NoButton
        {
            get { return _NoButton; }
            set
            {
                _NoButton = value;
                NotifyPropertyChanged("NoButton");
                if (NoButton)
                {
                    CertificateEquivalencyHigherEducationUi.ValidateCertificate = "no";
                }
            }
        }

        #endregion
        #endregion
        #endregion
        #endregion
    }
}
