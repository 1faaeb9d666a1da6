/*
 * Drives the first enrollment step for students in public higher education institutions and the
 * chain of step pages after it, all sharing one view model instance. Each step page gets `this`,
 * so `EnrollStudentsIPHEIModel` and the visibility flags carry across steps without copying. On
 * appearing, the view model shows a busy indicator, binds drop-downs and loads lookup and emirate
 * data only when they are still missing. `Step1Validation` and `Step2Validation` check the model's
 * fields in a fixed order and stop at the first failure with one alert. When both pass they can
 * save a draft and then push the next modal page.
 */
using JaldeZo.Enums;
using JaldeZo.Model.JsonModels;
using JaldeZo.Resources;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using JaldeZo.Helpers;
using JaldeZo.API.Controllers;
using System.Net.Http;
using JaldeZo.Views;
using Xamarin.Essentials;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        /// <summary>
        /// Runs each time the bound page appears, including when the user returns from a later step
        /// page. The null and empty checks below keep lookups and emirates from being fetched again
        /// on those returns. It is `async void`, so callers cannot await it, and the busy indicator
        /// is the only signal that loading is still in progress.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            // Turns the busy indicator on before any loading starts. It is turned off only after
            // both conditional loads have been awaited, so the page stays blocked until lookups
            // and emirates are in place.
            ChangeBusyStatus(true, ApplicationResource.Loading);
            GetBindDropDown();
            // Lookup data is fetched only while `EnrollPublicHEILookups` is null. Once it is set,
            // later appearances skip this network call.
            if (EnrollPublicHEILookups == null)
            {
                await LoadLookUpData();
            }
            // `Count` is read directly, so `EmirateList` must already be non-null when the page
            // appears. If `LoadEmirate` fails or returns null, the list stays empty and the load
            // is tried again on the next appearance.
            if (EmirateList.Count == 0)
            {
                await LoadEmirate();
            }
            ChangeBusyStatus(false, null);
        }
        /// <summary>
        /// Wires each command to its handler, forwarding the command parameter unchanged as `step`.
        /// The page's bindings decide which step value each button sends, so the handlers rely on
        /// that parameter rather than on any state stored here.
        /// </summary>
        private void SetupCommands()
        {
            ContinueCommand = new Command((step) => NavigateToSteps(step));
            SaveCommand = new Command((step) => SaveDraftAsync(step));
            BackButton = new Command((step) => GoToPreviousPage(step));
            CloseService = new Command((step) => CloseServiceMethod(step));
        }
        /// <summary>
        /// The four command properties below have plain setters that raise no change notification.
        /// `SetupCommands` must therefore run before the page binds to them, or the bindings will
        /// keep the old values.
        /// </summary>
        public System.Windows.Input.ICommand ContinueCommand { get; set; }
        public System.Windows.Input.ICommand SaveCommand { get; set; }
        public System.Windows.Input.ICommand BackButton { get; set; }
        public System.Windows.Input.ICommand CloseService { get; set; }
        /// <summary>
        /// Raises the change notification with the property name written as a literal string.
        /// Renaming the property without updating this string would silently break its bindings.
        /// </summary>
        public bool IsSchoolNameVisible
        {
            get
            {
                return _IsSchoolNameVisible;
            }
            set
            {
                _IsSchoolNameVisible = value;
                NotifyPropertyChanged("IsSchoolNameVisible");
            }
        }

        /// <summary>
        /// Follows the same backing-field pattern as the other flags, with the notification name
        /// passed as a literal string.
        /// </summary>
        public bool IsAnyDisability
        {
            get
            {
                return _IsAnyDisability;
            }
            set
            {
                _IsAnyDisability = value;
                NotifyPropertyChanged("IsAnyDisability");
            }
        }

        /// <summary>
        /// Same backing-field pattern with a literal notification name. Nothing in this file sets
        /// this flag.
        /// </summary>
        public bool IsNationalServiceIdVisible
        {
            get
            {
                return _IsNationalServiceIdVisible;
            }
            set
            {
                _IsNationalServiceIdVisible = value;
                NotifyPropertyChanged("IsNationalServiceIdVisible");
            }
        }
        /// <summary>
        /// Set only by the `SelectNationalityCategory` setter in this file, always the opposite of
        /// `IsMotherNationalVisible`. `Step1Validation` reads it to decide whether the mother's
        /// Emirates ID, family book, passport number and passport expiry are required.
        /// </summary>
        public bool IsEmiratiVisible
        {
            get
            {
                return _IsEmiratiVisible;
            }
            set
            {
                _IsEmiratiVisible = value;
                NotifyPropertyChanged("IsEmiratiVisible");
            }
        }
        /// <summary>
        /// Set together with `IsEmiratiVisible` in `SelectNationalityCategory`. For example,
        /// category id 1 sets this true and the other false. `Step1Validation` reads it to decide
        /// whether the student's family book, family, town and ALEthbara numbers are checked.
        /// </summary>
        public bool IsMotherNationalVisible
        {
            get
            {
                return _IsMotherNationalVisible;
            }
            set
            {
                _IsMotherNationalVisible = value;
                NotifyPropertyChanged("IsMotherNationalVisible");
            }
        }

        /// <summary>
        /// Holds the form data that every step page and both validation methods read and write. It
        /// goes through `SetProperty` rather than `NotifyPropertyChanged`. Replacing it swaps the
        /// whole form state, and it must be non-null before a nationality category is applied.
        /// </summary>
        public EnrollStudentsInPublicHEIJsonModel EnrollStudentsIPHEIModel
        {
            get { return enrollStudentsIPHEIModel; }
            set { SetProperty(ref enrollStudentsIPHEIModel, value); }
        }

        /// <summary>
        /// Stores the chosen nationality category and, once past the `firstNati` gate, copies its
        /// id into the model and toggles which parent-related field groups are visible.
        /// </summary>
        public NationalityCategoryJsonModel SelectNationalityCategory
        {
            get { return selectNationalityCategory; }
            set
            {
                // A null selection is ignored entirely. The previous selection, the model's
                // category id and both visibility flags stay as they were.
                if (value == null) { return; }
                selectNationalityCategory = value;
                NotifyPropertyChanged("SelectNationalityCategory");


                // While `firstNati` is 1 or less, the setter only stores the selection and
                // increments the counter, leaving the model and flags untouched. For example,
                // starting at 0, the first two non-null assignments raise `firstNati` to 1 and
                // then 2. Only the third and later ones reach the model. Any change to when this
                // field is set or reset elsewhere shifts which assignment first takes effect.
                if (firstNati > 1)
                {

                    if (selectNationalityCategory?.nationalityCatId != null)
                    {
                        // The category id arrives as a string and is parsed into the model's
                        // integer `NationalityCategoryId`. A non-numeric id makes `int.Parse`
                        // throw inside the setter, and nothing here catches it.
                        EnrollStudentsIPHEIModel.NationalityCategoryId = int.Parse(selectNationalityCategory?.nationalityCatId);
                        // Category id 1 shows the mother-national group and hides the Emirati
                        // group. Any other id does the reverse, so exactly one group is visible
                        // after this runs.
                        if (EnrollStudentsIPHEIModel.NationalityCategoryId == 1)
                        {
                            IsEmiratiVisible = false;
                            IsMotherNationalVisible = true;
                        }
                        else
                        {
                            IsMotherNationalVisible = false;
                            IsEmiratiVisible = true;
                        }
                    }
                }
                else
                {
                    firstNati++;
                }
            }
        }

        /// <summary>
        /// Raises a change notification only when the whole collection is replaced. Adding or
        /// removing items relies on `ObservableCollection`'s own notifications.
        /// </summary>
        public ObservableCollection<NationalityCategoryJsonModel> NationalityCategoryList
        {
            get
            {
                return nationalituCategoryList;
            }
            set
            {
                nationalituCategoryList = value;
                NotifyPropertyChanged("NationalityCategoryList");
            }
        }

        /// <summary>
        /// Shows one error alert whose text is `ApplicationResource.GmMessage`, a space, and then
        /// the given field label or message. Every `Step1Validation` failure goes through here, so
        /// they all share this prefix and single OK button.
        /// </summary>
        private async Task ShowValidationError(string message)
        {
            await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                               ApplicationResource.AlertInfo,
                               ApplicationResource.GmMessage + " " + message,
                               ApplicationResource.OK, null);
        }
        /// <summary>
        /// Checks the step-one fields in a fixed top-to-bottom order and returns after the first
        /// failure, so the user sees one alert at a time. The `IsMotherNationalVisible` and
        /// `IsEmiratiVisible` blocks make some checks depend on the chosen nationality category.
        /// When every check passes it optionally saves a draft and then opens step two. Being
        /// `async void`, its failures cannot reach the caller and are handled by the catch below.
        /// </summary>
        private async void Step1Validation(bool isSave)
        {
            try
            {
                // NationalityType Validation
                if (EnrollStudentsIPHEIModel?.NationalityCategoryId == 0 || EnrollStudentsIPHEIModel?.NationalityCategoryId == null)
                {
                    // A category id of 0 or null both count as "not chosen". The alert names the
                    // nationality category field.
                    await ShowValidationError(ApplicationResource.NationalityCategory);
                    return;
                }

                //Student Name Arabic Validation
                if (!ValidationUtils.IsValidArabicName(EnrollStudentsIPHEIModel.NameArabic))
                {
                    // The word order of the message depends on the saved language. With "en" the
                    // `Valid` resource comes before the field label. With any other language the
                    // label comes first and `Valid` follows.
                    var messageStudentNameArabic = Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.NameInArabic) : ApplicationResource.NameInArabic + " " + ApplicationResource.Valid;
                    // Appends a colon and the shared rule text for Arabic names to the
                    // language-ordered prefix built above. The English-name checks below do the
                    // same with their own rule text.
                    messageStudentNameArabic = messageStudentNameArabic + ": " + ApplicationResource.ArabicNameValidationMessage;
                    await ShowValidationError(messageStudentNameArabic);
                    return;
                }

                //Student Name English Validation
                if (!ValidationUtils.IsValidEnglishName(EnrollStudentsIPHEIModel.NameEnglish))
                {
                    var messageStudentNameEnglish = Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.NameInEnglish) : ApplicationResource.NameInEnglish + " " + ApplicationResource.Valid;
                    messageStudentNameEnglish = messageStudentNameEnglish + ": " + ApplicationResource.EnglishNameValidationMessage;
                    await ShowValidationError(messageStudentNameEnglish);
                    return;
                }

                // DOB Validation
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.DateofBirth))
                {
                    // Date of birth is required only to be non-blank here. Its format and range
                    // are not checked in this method.
                    await ShowValidationError(ApplicationResource.DateofBirth);
                    return;
                }

                // GenderId Validation
                if (EnrollStudentsIPHEIModel?.GenderId == 0 || EnrollStudentsIPHEIModel?.GenderId == null)
                {
                    await ShowValidationError(ApplicationResource.Gender);
                    return;
                }

                // MaritalStatus Validation
                if (EnrollStudentsIPHEIModel?.MaritalStatusId == 0 || EnrollStudentsIPHEIModel?.MaritalStatusId == null)
                {
                    await ShowValidationError(ApplicationResource.MaritalStatus);
                    return;
                }

                //StudentNationalityId Validation
                if (string.IsNullOrEmpty(EnrollStudentsIPHEIModel.StudentNationalityId) || EnrollStudentsIPHEIModel.StudentNationalityId == "0")
                {
                    // The nationality id is a string, so both an empty value and the literal "0"
                    // count as not selected.
                    await ShowValidationError(ApplicationResource.StudentNationality);
                    return;
                }

                //Student Emirates ID Text Field Validation
                if (!ValidationUtils.IsValidEmiratesId(EnrollStudentsIPHEIModel.StudentEmirateID))
                {
                    // The student Emirates ID is checked by `ValidationUtils.IsValidEmiratesId`.
                    // The alert reuses the language-dependent ordering of `Valid` and the field
                    // label.
                    await ShowValidationError(Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.StudentEmirateID) : ApplicationResource.StudentEmirateID + " " + ApplicationResource.Valid);
                    return;
                }

                // Emirate ID Expiry Date Validation
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.EmirateIDExpiryDate))
                {
                    await ShowValidationError(ApplicationResource.EmirateIDExpiryDate);
                    return;
                }

                //Student Family Book No Validation
                if (IsMotherNationalVisible)
                {
                    // Runs only when the mother-national group is visible, that is after category
                    // id 1 was applied. The same `IsValidNumber(..., 9)` check is used for the
                    // family book, family, town and ALEthbara fields, in that order.
                    if (!ValidationUtils.IsValidNumber(EnrollStudentsIPHEIModel.StudentFamilyBookID, 9))
                    {
                        await ShowValidationError(Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.StudentFamilyBookNo) : ApplicationResource.StudentFamilyBookNo + " " + ApplicationResource.Valid);
                        return;
                    }

                    //Student Family ID Validation
                    if (!ValidationUtils.IsValidNumber(EnrollStudentsIPHEIModel.FamilyID, 9))
                    {
                        await ShowValidationError(Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.FamilyID) : ApplicationResource.FamilyID + " " + ApplicationResource.Valid);
                        return;
                    }

                    //Student Town ID Validation
                    if (!ValidationUtils.IsValidNumber(EnrollStudentsIPHEIModel.TownID, 9))
                    {
                        await ShowValidationError(Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.TownID) : ApplicationResource.TownID + " " + ApplicationResource.Valid);
                        return;
                    }

                    //Student AL_Ethbara ID Validation
                    if (!ValidationUtils.IsValidNumber(EnrollStudentsIPHEIModel.ALEthbara, 9))
                    {
                        await ShowValidationError(Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.ALEthbara) : ApplicationResource.ALEthbara + " " + ApplicationResource.Valid);
                        return;
                    }
                }

                // Student Passport No. Validation
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.StudentPassportNo))
                {
                    // The passport checks run for every nationality category. Number, type,
                    // unified number, place of issue, issue date and expiry date are checked in
                    // that order, and only the unified number goes through `IsValidNumber`.
                    await ShowValidationError(ApplicationResource.StudentPassportNo);
                    return;
                }
                // Passport Type. Validation
                if (EnrollStudentsIPHEIModel?.PassportTypeId == 0 || EnrollStudentsIPHEIModel?.PassportTypeId == null)
                {
                    // A passport type id of 0 or null both count as not chosen, matching the other
                    // integer-id checks in this method.
                    await ShowValidationError(ApplicationResource.PassportType);
                    return;
                }

                // Student Passport Unified No. Validation
                if (!ValidationUtils.IsValidNumber(EnrollStudentsIPHEIModel.StudentPassportUnifiedNo, 9))
                {
                    await ShowValidationError(Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.StudentPassportUnifiedNo) : ApplicationResource.StudentPassportUnifiedNo + " " + ApplicationResource.Valid);
                    return;
                }
                // Passport Place Of Issue Validation
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.PassportPlaceOfIssueId))
                {
                    // The place of issue is stored as an id string, but here it only has to be
                    // non-blank. A "0" value would pass this check.
                    await ShowValidationError(ApplicationResource.PassportPlaceOfIssue);
                    return;
                }

                // Passport Date Of Issue Validation
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.PassportDateofIssue))
                {
                    await ShowValidationError(ApplicationResource.PassportDateOfIssue);
                    return;
                }

                // Student Passport Date Of Expiry Validation
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.StudentPassportDateofExpiry))
                {
                    await ShowValidationError(ApplicationResource.StudentPassportDateOfExpiry);
                    return;
                }

                // Place Of Birth Validation
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.PlaceOfBirth))
                {
                    await ShowValidationError(ApplicationResource.PlaceofBirth);
                    return;
                }

                //Mother Name as per Passport Validation
                if (!ValidationUtils.IsValidEnglishName(EnrollStudentsIPHEIModel.MotherNameAsPassport))
                {
                    // The mother's name as per passport goes through the English-name rule and
                    // reuses the English-name rule text after the colon.
                    var messageMotherPassportEn = Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.MotherNameInEnglish) : ApplicationResource.MotherNameInEnglish + " " + ApplicationResource.Valid;
                    messageMotherPassportEn = messageMotherPassportEn + ": " + ApplicationResource.EnglishNameValidationMessage;
                    await ShowValidationError(messageMotherPassportEn);
                    return;
                }

                //Mother Name Arabic Validation
                if (!ValidationUtils.IsValidArabicName(EnrollStudentsIPHEIModel.MotherNameArabic))
                {
                    var messageMotherNameArabic = Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.MotherNameInArabic) : ApplicationResource.MotherNameInArabic + " " + ApplicationResource.Valid;
                    messageMotherNameArabic = messageMotherNameArabic + ": " + ApplicationResource.ArabicNameValidationMessage;
                    await ShowValidationError(messageMotherNameArabic);
                    return;
                }

                //MotherNationalityBut Validation
                if (string.IsNullOrEmpty(EnrollStudentsIPHEIModel.MotherNationalityId) || EnrollStudentsIPHEIModel.MotherNationalityId == "0")
                {
                    // As with the student nationality, an empty string or "0" means no mother
                    // nationality was picked.
                    await ShowValidationError(ApplicationResource.MotherNationality);
                    return;
                }

                // Runs only when the Emirati group is visible, which `SelectNationalityCategory`
                // sets for any category id other than 1. It requires the mother's Emirates ID,
                // family book number, passport number and passport expiry, in that order.
                if (IsEmiratiVisible)
                {
                    //Emirati Mother ID Text Field Validation
                    if (!ValidationUtils.IsValidEmiratesId(EnrollStudentsIPHEIModel.MotherEmirateID))
                    {
                        await ShowValidationError(Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.MotherEmirateID) : ApplicationResource.MotherEmirateID + " " + ApplicationResource.Valid);
                        return;
                    }

                    //Emirati Mother Family Book No. Validation
                    if (!ValidationUtils.IsValidNumber(EnrollStudentsIPHEIModel.MotherFamilyBookID, 9))
                    {
                        await ShowValidationError(Settings.SavedLanguage == "en" ? (ApplicationResource.Valid + " " + ApplicationResource.MotherFamilyBookID) : ApplicationResource.MotherFamilyBookID + " " + ApplicationResource.Valid);
                        return;
                    }

                    // Mother PassportNo. Validation
                    if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.MotherPassportNo))
                    {
                        await ShowValidationError(ApplicationResource.MotherPassportNo);
                        return;
                    }

                    // Mother Passport Date Of Expiry Validation
                    if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.MotherPassportDateExpiry))
                    {
                        await ShowValidationError(ApplicationResource.MotherPassportDateOfExpiry);
                        return;
                    }
                }
                // On a save request the draft is stored while `CallApi` shows its indicator.
                // Navigation to step two still follows whether or not saving was requested.
                if (isSave)
                {
                    CallApi.Show();
                    await SaveDraft(true);
                    CallApi.Hide();
                }
                // Passes this same view model to the step-two page, so step two reads and edits
                // the same model and flags. Its `Step2Validation` then continues from the data
                // entered here.
                await Navigation.PushModalAsync(new EnrollStudentsInPublicHEIStep2(this));
            }
            catch (Exception)
            {
                // Any exception from the checks, the draft save or navigation ends up here. The
                // user gets the generic server error dialog, and no step-two page is pushed.
                ShowDialog(ApplicationResource.servererror, true);
            }

        }
        /// <summary>
        /// Checks the step-two contact, residence and guardian fields in a fixed order and stops at
        /// the first failure. Unlike step one, it builds each alert inline with
        /// `CustomAlert.DisplayAlert`, and a few messages are literal English strings instead of
        /// resources. On success it optionally saves a draft and then opens step three.
        /// </summary>
        private async void Step2Validation(bool isSave)
        {
            try
            {
                // Student Mobile No Code Validation
                if (EnrollStudentsIPHEIModel.MobileCode == null || EnrollStudentsIPHEIModel.MobileCode == "0")
                {
                    // A mobile code of null or "0" means no code was picked. The alert prefixes
                    // `GmMessage` to the field label, like `ShowValidationError` does.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumberCode,
                                       ApplicationResource.OK, null);
                    return;
                }

                //Student Mobile No Validation
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.MobileNumber))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumber,
                                       ApplicationResource.OK, null);
                    return;
                }
                else if (EnrollStudentsIPHEIModel.MobileNumber.Length != 7)
                {
                    // The number part must be exactly 7 characters, with the code kept in its own
                    // field. For example, "123456" has length 6 and triggers this alert before the
                    // combined format check runs.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.validation_Mobile,
                                       ApplicationResource.OK, null);
                    return;
                }
                else if (!ValidationUtils.isValidMobile(EnrollStudentsIPHEIModel.MobileCode + EnrollStudentsIPHEIModel.MobileNumber))
                {
                    // The format check runs on the code and number joined with no separator, so
                    // both parts must already be filled in and the number must be 7 characters
                    // long.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                        ApplicationResource.AlertInfo,
                                        ApplicationResource.Validation_ValidmobileNumber,
                                        ApplicationResource.OK, null);

                    return;
                }


                //Student Mobile2 No Code Validation
                if (EnrollStudentsIPHEIModel?.MobileCode2 == null || EnrollStudentsIPHEIModel?.MobileCode2 == "0")
                {
                    // The second mobile number goes through the same three-stage check as the
                    // first: code selected, number exactly 7 characters, then the joined value
                    // through `isValidMobile`.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.MobilePhoneCode2,
                                       ApplicationResource.OK, null);
                    return;
                }

                //Student Mobile2 No Validation
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.MobileNumber2))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.MobilePhone2,
                                       ApplicationResource.OK, null);
                    return;
                }
                else if (EnrollStudentsIPHEIModel.MobileNumber2.Length != 7)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.validation_Mobile,
                                       ApplicationResource.OK, null);
                    return;
                }
                else if (!ValidationUtils.isValidMobile(EnrollStudentsIPHEIModel.MobileCode2 + EnrollStudentsIPHEIModel.MobileNumber2))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                        ApplicationResource.AlertInfo,
                                        ApplicationResource.Validation_ValidmobileNumber,
                                        ApplicationResource.OK, null);

                    return;
                }
                else if (EnrollStudentsIPHEIModel.MobileNumber == EnrollStudentsIPHEIModel.MobileNumber2)
                {
                    // Compares only the 7-character number parts, not the codes. Two entries with
                    // different codes but the same digits are therefore rejected as the same
                    // number.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       "Mobile number 1 and mobile number2 should not be same.",
                                       ApplicationResource.OK, null);
                    return;
                }

                // EmailId
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.Email))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.Email,
                                       ApplicationResource.OK, null);
                    return;
                }
                else if (!ValidationUtils.isServiceValidAllEmail(EnrollStudentsIPHEIModel.Email))
                {
                    // A non-blank email must also pass `ValidationUtils.isServiceValidAllEmail`.
                    // The guardian email later in this method uses the same check.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                        ApplicationResource.AlertInfo,
                                        ApplicationResource.Validation_correctEmail,
                                        ApplicationResource.OK, null);
                    return;
                }

                // EmirateID
                if (EnrollStudentsIPHEIModel?.EmirateID == null || EnrollStudentsIPHEIModel?.EmirateID == "0")
                {
                    // The emirate, area of residence, relationship, education, occupation and
                    // phone-code fields are drop-down strings, where null or "0" means nothing was
                    // picked.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.EmirateID,
                                       ApplicationResource.OK, null);
                    return;
                }

                // AreaOfResidence
                if (EnrollStudentsIPHEIModel?.AreaOfResidence == null || EnrollStudentsIPHEIModel?.AreaOfResidence == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.AreaOfResidence,
                                       ApplicationResource.OK, null);
                    return;
                }

                // Residence Phone code combobox
                if (EnrollStudentsIPHEIModel?.ResidencePhoneCode == null || EnrollStudentsIPHEIModel?.ResidencePhoneCode == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.ResidencePhoneCode,
                                       ApplicationResource.OK, null);
                    return;
                }

                //ResidencePhone
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.ResidencePhone))
                {
                    // The residence phone must be non-blank and exactly 7 characters. Unlike the
                    // mobile numbers, it is not passed through `isValidMobile` with its code.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.ResidencePhone,
                                       ApplicationResource.OK, null);
                    return;
                }
                else if (EnrollStudentsIPHEIModel.ResidencePhone.Length != 7)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.Validation_ResidencePhone,
                                       ApplicationResource.OK, null);
                    return;
                }

                // LegalGuardianName
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.LegalGuardianName))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.LegalGuardianName,
                                       ApplicationResource.OK, null);
                    return;
                }
                else if (!ValidationUtils.IsValidEnglishName(EnrollStudentsIPHEIModel.LegalGuardianName))
                {
                    // A non-blank guardian name must also pass the English-name rule. The failure
                    // text here is a fixed English literal, not a resource.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       "Please enter valid guardian name.",
                                       ApplicationResource.OK, null);
                    return;
                }

                // GuardianRelationShips
                if (EnrollStudentsIPHEIModel?.GuardianRelationShips == null || EnrollStudentsIPHEIModel?.GuardianRelationShips == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.Relationship,
                                       ApplicationResource.OK, null);
                    return;
                }



                // GuardianEducations
                if (EnrollStudentsIPHEIModel?.GuardianEducations == null || EnrollStudentsIPHEIModel?.GuardianEducations == "0")
                {
                    // The field labels for guardian education and occupation are literal English
                    // strings appended to the localized `GmMessage` prefix, so they read the same
                    // in every language.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + "Guardian Education",
                                       ApplicationResource.OK, null);
                    return;
                }

                // GuardianOccupation
                if (EnrollStudentsIPHEIModel?.GuardianOccupation == null || EnrollStudentsIPHEIModel?.GuardianOccupation == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + "Guardian Occupation",
                                       ApplicationResource.OK, null);
                    return;
                }

                // Guardian Phone Code Validation
                if (EnrollStudentsIPHEIModel?.GuardianPhoneNoCode == null || EnrollStudentsIPHEIModel?.GuardianPhoneNoCode == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.GuardianPhoneNoCode,
                                       ApplicationResource.OK, null);
                    return;
                }

                //GuardianPhone
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.GuardianPhoneNo))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.GuardianPhoneNo,
                                       ApplicationResource.OK, null);
                    return;
                }
                else if (EnrollStudentsIPHEIModel.GuardianPhoneNo.Length != 7)
                {
                    // The guardian phone has the same exactly-7-characters rule as the residence
                    // phone and is not combined with its code for any further check.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.Validation_GuardianPhoneNo,
                                       ApplicationResource.OK, null);
                    return;
                }

                // Guardian Email
                if (string.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.GuardianEmail))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       ApplicationResource.GmMessage + " " + ApplicationResource.GuardianEmail,
                                       ApplicationResource.OK, null);
                    return;
                }
                else if (!ValidationUtils.isServiceValidAllEmail(EnrollStudentsIPHEIModel.GuardianEmail))
                {
                    // A failing guardian email format shows a fixed English message instead of
                    // `Validation_correctEmail`.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                       ApplicationResource.AlertInfo,
                                       "Please enter valid guardian email.",
                                       ApplicationResource.OK, null);
                    return;
                }


                // Step two's draft save uses `ChangeBusyStatus` instead of `CallApi`. Step three
                // opens after the save whether or not saving was requested.
                if (isSave)
                {
                    ChangeBusyStatus(true, ApplicationResource.Loading);
                    await SaveDraft(true);
                    ChangeBusyStatus(false, null);
                }
                // Pushes step three with this view model once every check above has passed.
                await SubmitMethodStep2();
            }
            catch (Exception)
            {
                // Any exception from the checks, the save or navigation shows the generic server
                // error dialog, and step three is not opened.
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// Fetches the emirate list and replaces `EmirateList` with a new collection only when the
        /// result is non-null. A null result leaves the existing list, often still empty, in place.
        /// An exception shows the server error dialog instead of reaching `OnViewAppearing`.
        /// </summary>
        private async Task LoadEmirate()
        {
            try
            {
                var emiratesList = await EnrollStudentsInPublicHEIController.GetMappedEmirates();
                if (emiratesList != null)
                {
                    // Assigning a new `ObservableCollection` replaces the whole list rather than
                    // adding to it, so a repeated call cannot leave duplicate emirates behind.
                    EmirateList = new ObservableCollection<GetEmiratModel>(emiratesList);
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Opens step three, handing over this same view model so it keeps the data entered in
        /// steps one and two.
        /// </summary>
        private async Task SubmitMethodStep2()
        {
            await Navigation.PushModalAsync(new EnrollStudentsInPublicHEIStep3(this));
        }

        /// <summary>
        /// Opens step four with the shared view model. No busy indicator is shown around this
        /// navigation.
        /// </summary>
        private async Task SubmitMethodStep3()
        {
            await Navigation.PushModalAsync(new EnrollStudentsInPublicHEIStep4(this));

        }
        /// <summary>
        /// Opens step five with the shared view model, showing the `CallApi` indicator only while
        /// the modal push is being awaited.
        /// </summary>
        private async Task SubmitMethodStep4()
        {
            CallApi.Show();
            await Navigation.PushModalAsync(new EnrollStudentsInPublicHEIStep5(this));
            CallApi.Hide();
        }

    }
}
