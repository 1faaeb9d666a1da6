/*
 * Drives a modal form that registers the signed-in user for an exam. The Init command runs
 * LoadFormData once: it loads the categories, saves a service draft and fetches the attachment
 * configuration. Picking a category loads the emirates on first use and resets the dependent
 * choices, and category "12" also loads curriculums and tracks. Picking an emirate loads
 * institutes filtered by emirate, category and the user's gender. Two checkbox properties move
 * configured documents in and out of Attachments. Save validates the form, builds the request from
 * Settings.UserProfile plus the current selections, submits it, and pops the modal on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.API.Model.APImodels;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Prism.Commands;
using Xamarin.Forms;

namespace JaldeZo.ViewModels.EMSAT_Exams
{
    public class EmsatExamRegisterFormViewModel : newBaseViewModel
    {
        /// <summary>
        /// Set once in the constructor; the value 10 turns on the checkbox section here and in
        /// SelectedCategoryChanged.
        /// </summary>
        private int _formType;
        /// <summary>
        /// Makes LoadFormData a no-op once it has fully succeeded; it stays false after any failed
        /// step, so running Init again retries the whole load.
        /// </summary>
        private bool _isFormLoaded;
        /// <summary>
        /// Holds every attachment configured for the service, not just the visible ones, so the
        /// checkbox setters can find documents that are not currently in Attachments.
        /// </summary>
        private List<DocumentUIModel> _documentList = new List<DocumentUIModel>();

        private ObservableCollection<LookupsUiModel> emirates =
    new ObservableCollection<LookupsUiModel>();

        private ObservableCollection<LookupsUiModel> categories =
            new ObservableCollection<LookupsUiModel>();

        private ObservableCollection<LookupsUiModel> institutes =
            new ObservableCollection<LookupsUiModel>();

        private ObservableCollection<LookupsUiModel> curriculums =
            new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel selectedEmirate;
        private LookupsUiModel selectedCategory;
        private LookupsUiModel selectedInstitue;
        private LookupsUiModel selectedCurriculum;
        private LookupsUiModel selectedTrack;
        private ObservableCollection<LookupsUiModel> tracks = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<DocumentUIModel> attachments = new ObservableCollection<DocumentUIModel>();
        private bool isBirthCertificate;
        private bool isMedicalReport;
        private bool showCheckBoxs;
        private bool showAchieve12;
        private bool showDateofBirth;
        private string dateofBirth;

        /// <summary>
        /// Builds a new Command on every read; whether it can execute is delegated to
        /// CommonUtils.IsNavigating.
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                return new Command(async () => await GoBack(), () => CommonUtils.IsNavigating);
            }
        }

        /// <summary>
        /// Save already hides the busy overlay in its finally block; the error callback hides it
        /// again for exceptions that escape to the handler.
        /// </summary>
        public DelegateCommand<object> SaveCommand
        {
            get
            {
                return new BaseCommandHandler<object>(obj => Save(obj), () => CommonUtils.IsNavigating,
                    ex =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        /// <summary>
        /// SelectedCategoryChanged calls CallApi.Show without a finally block, so this error
        /// callback is what clears the overlay if one of its awaited calls throws.
        /// </summary>
        public ICommand SelectedCategoryChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(obj => SelectedCategoryChanged(obj), null, ex =>
                {
                    CallApi.Hide();
                });
            }
        }

        /// <summary>
        /// SelectedEmirateChanged also shows the overlay without a finally block, so the error
        /// callback hides it on an exception.
        /// </summary>
        public ICommand SelectedEmirateChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(obj => SelectedEmirateChanged(obj), null, ex =>
                {
                    CallApi.Hide();
                });
            }
        }

        public ICommand SelectedInstitutesChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(obj => { SelectedInstitutesChanged(obj); }, null, ex =>
                {
                    CallApi.Hide();
                });
            }
        }

        public ICommand SelectedCurriculumChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(obj => SelectedCurriculumChanged(obj), null, ex =>
                {
                    CallApi.Hide();
                });
            }
        }

        public ICommand SelectedTrackChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(obj => SelectedTrackChanged(obj), null, ex =>
                {
                    CallApi.Hide();
                });
            }
        }


        public ObservableCollection<LookupsUiModel> Emirates
        {
            get { return emirates; }
            set { SetProperty(ref emirates, value); }
        }

        public LookupsUiModel SelectedEmirate
        {
            get { return selectedEmirate; }
            set { SetProperty(ref selectedEmirate, value); }
        }

        public ObservableCollection<LookupsUiModel> Categories
        {
            get { return categories; }
            set { SetProperty(ref categories, value); }
        }

        public LookupsUiModel SelectedCategory
        {
            get { return selectedCategory; }
            set { SetProperty(ref selectedCategory, value); }
        }

        public ObservableCollection<LookupsUiModel> Institutes
        {
            get { return institutes; }
            set { SetProperty(ref institutes, value); }
        }

        public LookupsUiModel SelectedInstitue
        {
            get { return selectedInstitue; }
            set { SetProperty(ref selectedInstitue, value); }
        }

        public ObservableCollection<LookupsUiModel> Curriculums
        {
            get { return curriculums; }
            set { SetProperty(ref curriculums, value); }
        }

        public LookupsUiModel SelectedCurriculum
        {
            get { return selectedCurriculum; }
            set { SetProperty(ref selectedCurriculum, value); }
        }

        public ObservableCollection<LookupsUiModel> Tracks
        {
            get { return tracks; }
            set { SetProperty(ref tracks, value); }
        }

        public ObservableCollection<DocumentUIModel> Attachments
        {
            get { return attachments; }
            set { SetProperty(ref attachments, value); }
        }

        public LookupsUiModel SelectedTrack
        {
            get { return selectedTrack; }
            set { SetProperty(ref selectedTrack, value); }
        }

        /// <summary>
        /// The change callback reads IsBirthCertificate rather than the argument, so it relies on
        /// the field being set first. Checking adds the configured document of type 116020028 to
        /// Attachments, and unchecking removes it again. If that type was not configured, or
        /// LoadFormData has not filled _documentList yet, only the flag changes.
        /// </summary>
        public bool IsBirthCertificate
        {
            get { return isBirthCertificate; }
            set
            {
                SetProperty(ref isBirthCertificate, value, null, () =>
                {
                    DocumentUIModel documentUIModel = _documentList.FirstOrDefault(x => x.DocumentType == 116020028);
                    if (documentUIModel is null) return;
                    if (IsBirthCertificate)
                        Attachments.Add(documentUIModel);
                    else
                        Attachments.Remove(documentUIModel);
                });
            }
        }

        /// <summary>
        /// Works like IsBirthCertificate but for document type 116020013; CreateEmsatApplication
        /// copies this flag into IsSpecialNeed.
        /// </summary>
        public bool IsMedicalReport
        {
            get { return isMedicalReport; }
            set
            {
                SetProperty(ref isMedicalReport, value, null, () =>
                {
                    DocumentUIModel documentUIModel = _documentList.FirstOrDefault(x => x.DocumentType == 116020013);
                    if (documentUIModel is null) return;
                    if (IsMedicalReport)
                        Attachments.Add(documentUIModel);
                    else
                        Attachments.Remove(documentUIModel);
                });
            }
        }

        public bool ShowCheckBoxs
        {
            get { return showCheckBoxs; }
            set { SetProperty(ref showCheckBoxs, value); }
        }

        /// <summary>
        /// True only while the category with id "12" is selected; it makes curriculum and track
        /// mandatory in ValidateForm.
        /// </summary>
        public bool ShowAchieve12
        {
            get { return showAchieve12; }
            set { SetProperty(ref showAchieve12, value); }
        }

        /// <summary>
        /// Set by LoadFormData when the profile has no birthday; it makes DateofBirth mandatory in
        /// ValidateForm.
        /// </summary>
        public bool ShowDateofBirth
        {
            get { return showDateofBirth; }
            set { SetProperty(ref showDateofBirth, value); }
        }

        public string DateofBirth
        {
            get { return dateofBirth; }
            set { SetProperty(ref dateofBirth, value); }
        }

        /// <summary>
        /// The service id is captured by the Init command and only used when Init runs
        /// LoadFormData; the constructor itself makes no calls to the server.
        /// </summary>
        public EmsatExamRegisterFormViewModel(string servicId, int formType)
        {
            _formType = formType;
            Init = new BaseCommandHandler(() => LoadFormData(servicId), null, ex =>
            {
                CallApi.Hide();
            });

            ShowCheckBoxs = _formType == 10;
        }

        /// <summary>
        /// The overlay is shown before validation, and the finally block hides it on every exit,
        /// including a failed validation or an exception.
        /// </summary>
        private async Task Save(object obj)
        {
            try
            {
                CallApi.Show();

                if (!await ValidateForm()) return;

                (bool success, string message) = await EmSATController.CreateEmsatApplication(CreateEmsatApplication());
                if (success)
                {
                    await GoBack();
                }
                else
                {
                    // A failure with a null or empty message falls back to the generic
                    // SomethingWrong text.
                    var error = string.IsNullOrEmpty(message) ? ApplicationResource.SomethingWrong : message;
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, error, ApplicationResource.OK);
                }
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Maps the stored profile and the form state into the request. It runs after ValidateForm,
        /// which guarantees category, emirate and institute are selected.
        /// </summary>
        private CreateEmsatApplicationModel CreateEmsatApplication()
        {
            CreateEmsatApplicationModel createEmsatApplicationModel = new CreateEmsatApplicationModel();
            UserProfile userProfile = Settings.UserProfile;

            createEmsatApplicationModel.UserId = userProfile.WebPortalId;
            createEmsatApplicationModel.NameEnglish = userProfile.FullName;
            // Both name fields receive the same FullName value.
            createEmsatApplicationModel.NameArabic = userProfile.FullName;
            createEmsatApplicationModel.GenderId = userProfile.Gender;
            createEmsatApplicationModel.BirthDate = DateofBirth;
            createEmsatApplicationModel.MaritalStatusId = null;
            createEmsatApplicationModel.Nationality = userProfile.NationalityId;
            createEmsatApplicationModel.Mobile = userProfile.MobileNumber;
            createEmsatApplicationModel.Email = userProfile.Email;
            // Dashes are stripped from the ID number, so "12-34" becomes "1234"; a null
            // EmiratesIdNumber would throw here.
            createEmsatApplicationModel.EmiratesId = userProfile.EmiratesIdNumber.Replace("-", string.Empty);
            createEmsatApplicationModel.EmiratesIdIssueDate = null;
            createEmsatApplicationModel.EmiratesIdExpiryDate = userProfile.EmiratesIdExpirationDate;
            createEmsatApplicationModel.PassportNo = userProfile.PassportNumber;
            createEmsatApplicationModel.PassportNoIssueDate = null;
            createEmsatApplicationModel.PassportNoExpiryDate = userProfile.PassportExpiryDate;
            // int.Parse throws if a lookup id is not numeric.
            createEmsatApplicationModel.AgencyInstituteId = SelectedInstitue == null ? 0 : int.Parse(SelectedInstitue.id);
            // SelectedCategory is dereferenced without a null check because ValidateForm returns
            // false first when it is null.
            createEmsatApplicationModel.Grade = SelectedCategory.id == null ? 0 : int.Parse(SelectedCategory.id);
            // When the category is not "12", ValidateForm does not require a curriculum or track
            // and both are cleared on category change. In that case the fixed values 31 and 1 are
            // sent instead.
            createEmsatApplicationModel.CurriculumId = SelectedCurriculum?.id == null ? 31 : int.Parse(SelectedCurriculum.id);
            createEmsatApplicationModel.TrackId = SelectedTrack?.id == null ? 1 : int.Parse(SelectedTrack.id);


            // The document of type 116020002 is the only one LoadFormData places in Attachments
            // from the start. Its content is sent as a data URI; for example "me.png" gives
            // ".png", then "png", then "data:image/png;base64," followed by the content.
            DocumentUIModel profilePhoto = Attachments.FirstOrDefault(x => x.DocumentType == 116020002);
            if (profilePhoto != null)
            {
                string extension = Path.GetExtension(profilePhoto.FileName);

                extension = extension.Replace(".", string.Empty);
                createEmsatApplicationModel.Photo = profilePhoto.Content.Insert(0, $"data:image/{extension};base64,");
            }
            // IsSpecialNeed follows the checkbox even if the matching document cannot be found.
            // The extension stored below keeps its leading dot, unlike the photo's extension.
            createEmsatApplicationModel.IsSpecialNeed = IsMedicalReport;
            if (IsMedicalReport)
            {
                DocumentUIModel medicalFile = Attachments.FirstOrDefault(x => x.DocumentType == 116020013);
                if (medicalFile != null)
                {
                    createEmsatApplicationModel.SpecialNeedMedicalReportFileContent = medicalFile.Content; ;
                    createEmsatApplicationModel.SpecialNeedMedicalReportFileExtension = Path.GetExtension(medicalFile.FileName);
                    createEmsatApplicationModel.SpecialNeedMedicalReportFileMimeType = MimeTypes.GetMimeType(medicalFile.FileName);
                    createEmsatApplicationModel.SpecialNeedMedicalReportFileName = medicalFile.FileName;
                }
            }
            // The exemption flag follows the checkbox, but the reason id 1 and the evidence file
            // fields are set only when the document is found in Attachments.
            createEmsatApplicationModel.IsExemptedfromPayment = IsBirthCertificate;
            if (IsBirthCertificate)
            {
                DocumentUIModel birthCertificate = Attachments.FirstOrDefault(x => x.DocumentType == 116020028);
                if (birthCertificate != null)
                {
                    createEmsatApplicationModel.ExemptedfromPaymentReasonsId = 1;
                    createEmsatApplicationModel.ExemptedfromPaymentEvidenceFileContent = birthCertificate.Content;
                    createEmsatApplicationModel.ExemptedfromPaymentEvidenceFileExtension = Path.GetExtension(birthCertificate.FileName);
                    createEmsatApplicationModel.ExemptedfromPaymentEvidenceFileMimeType = MimeTypes.GetMimeType(birthCertificate.FileName);
                    createEmsatApplicationModel.ExemptedfromPaymentEvidenceFileName = birthCertificate.FileName;
                }
            }
            createEmsatApplicationModel.IsUsingIcaVerfiedMobile = null;
            createEmsatApplicationModel.Language = Settings.SavedLanguage;
            return createEmsatApplicationModel;
        }

        /// <summary>
        /// The checks run in a fixed order, and the first failure shows a single alert and stops.
        /// The order is category, emirate, institute, then curriculum and track only when
        /// ShowAchieve12 is set, then date of birth only when ShowDateofBirth is set, and finally
        /// the attachments.
        /// </summary>
        private async Task<bool> ValidateForm()
        {
            if (SelectedCategory == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    $@"{ApplicationResource.PleaseSelect} {ApplicationResource.Category}", ApplicationResource.OK);
                return false;
            }

            if (SelectedEmirate == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    $@"{ApplicationResource.PleaseSelect} {ApplicationResource.Emirate}", ApplicationResource.OK);
                return false;
            }

            if (SelectedInstitue == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    $@"{ApplicationResource.PleaseSelect} {ApplicationResource.InstituteName}", ApplicationResource.OK);
                return false;
            }

            if (ShowAchieve12)
            {
                if (SelectedCurriculum == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                        $@"{ApplicationResource.PleaseSelect} {ApplicationResource.Curriculum}", ApplicationResource.OK);
                    return false;
                }

                if (SelectedTrack == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                        $@"{ApplicationResource.PleaseSelect} {ApplicationResource.Track}", ApplicationResource.OK);
                    return false;
                }
            }


            if (ShowDateofBirth && StringHelper.IsNullOrWhiteSpace(DateofBirth))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    $@"{ApplicationResource.PleaseSelect} {ApplicationResource.DateofBirth}", ApplicationResource.OK);
                return false;
            }

            if (!await ValidateAttachment())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the documents currently in Attachments are checked, so unchecking a checkbox also
        /// drops its document from the required set. A required entry with a null or empty FileName
        /// counts as not uploaded, and its Name appears in the alert.
        /// </summary>
        private async Task<bool> ValidateAttachment()
        {
            var notValid = Attachments.Where(x => x.Requirement == AttachmentRequirementEnum.Required)
                .FirstOrDefault(x => string.IsNullOrEmpty(x.FileName));
            if (notValid != null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, string.Empty,
                    ApplicationResource.PleaseUpload + " " + notValid.Name, ApplicationResource.OK
                );

                return false;
            }

            return true;
        }


        /// <summary>
        /// A null selection or id "0" is ignored. ShowAchieve12 is updated before any server call,
        /// so it already reflects the new category even if the emirate load below fails and
        /// returns.
        /// </summary>
        private async Task SelectedCategoryChanged(LookupsUiModel selected)
        {
            if (selected == null || selected.id == "0") return;

            ShowAchieve12 = selected.id == "12";


            CallApi.Show();

            // Emirates are fetched only while the collection is empty, so later category changes
            // reuse the first successful result. Names are picked by the saved language ("ar" uses
            // NameAr) and then sorted by the displayed name.
            if (Emirates.Any() is false)
            {
                List<AssessmentSpecification> emirateList = await ConfigurationController.GetEmirates();
                // A null or empty list hides the overlay here explicitly, because this method has
                // no finally block.
                if (emirateList == null || !emirateList.Any())
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                        ApplicationResource.servererror, ApplicationResource.OK);
                    CallApi.Hide();
                    return;
                }

                var emirates = new ObservableCollection<LookupsUiModel>();
                emirateList.ForEach(x =>
                {
                    emirates.Add(new LookupsUiModel()
                    {
                        id = x.Id.ToString(),
                        Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn,
                    });
                });
                Emirates = new ObservableCollection<LookupsUiModel>(emirates.OrderBy(x => x.Name));
            }

            // Institutes depend on the category, so the emirate, the institute and the institute
            // list are reset. Curriculum and track are reset too, but the Curriculums and Tracks
            // lists keep their old items until they are reloaded below.
            SelectedEmirate = SelectedInstitue = null;
            Institutes = new ObservableCollection<LookupsUiModel>();
            SelectedCurriculum = SelectedTrack = null;
            // For any category other than "12" on form type 10, the checkboxes are hidden and both
            // are unchecked. Through their setters, that also removes their documents from
            // Attachments, so they are neither validated nor sent.
            if (ShowAchieve12 is false)
            {
                if (_formType == 10)
                {
                    ShowCheckBoxs = IsMedicalReport = IsBirthCertificate = false;
                }
                CallApi.Hide();
                return;
            }

            if (_formType == 10)
            {
                ShowCheckBoxs = true;
            }


            // Curriculums and tracks are fetched again on each switch to "12"; a null result
            // leaves the previous list in place.
            List<LookupsUiModel> curriculums = await EmSATController.GetCurriculumsLookup();
            var tracks = await EmSATController.GetTracksLookup();
            if (curriculums != null)
                Curriculums = new ObservableCollection<LookupsUiModel>(curriculums);
            if (tracks != null)
                Tracks = new ObservableCollection<LookupsUiModel>(tracks);

            CallApi.Hide();
        }

        /// <summary>
        /// A category must already be chosen, because the institute lookup is filtered by it.
        /// Without one, the user gets an alert and the overlay is never shown.
        /// </summary>
        private async Task SelectedEmirateChanged(LookupsUiModel obj)
        {
            if (obj == null) return;
            if (SelectedCategory == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    $@"{ApplicationResource.PleaseSelect} {ApplicationResource.Category}", ApplicationResource.OK);
                return;
            }
            CallApi.Show();

            // The chosen item is stored and flagged IsSelected before the lookup is made, which
            // uses the emirate id, the category id and the profile's gender.
            SelectedEmirate = obj;
            SelectedEmirate.IsSelected = true;

            List<LookupsUiModel> institutesList = await EmSATController.GetAgencyInstitutesLookup(SelectedEmirate.id
                , SelectedCategory.id, Settings.UserProfile.Gender);

            // On a null or empty result, the institute list is emptied. In both branches
            // SelectedInstitue is reset, so an institute picked for a previous emirate never
            // carries over.
            if (institutesList == null || !institutesList.Any())
            {
                Institutes = new ObservableCollection<LookupsUiModel>();
                SelectedInstitue = null;
                CallApi.Hide();
                return;
            }

            Institutes = new ObservableCollection<LookupsUiModel>(institutesList);
            SelectedInstitue = null;

            CallApi.Hide();
        }

        private async Task SelectedInstitutesChanged(LookupsUiModel institute)
        {
            if (institute == null || institute.id == "0") return;
            CallApi.Show();



            CallApi.Hide();
        }

        private void SelectedCurriculumChanged(LookupsUiModel selected)
        {
        }

        private void SelectedTrackChanged(LookupsUiModel selected)
        {
        }

        /// <summary>
        /// Pops the modal page without animation, since false is the animated argument.
        /// </summary>
        private async Task GoBack()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// The category lookup and the draft save must both succeed, and the draft must return a
        /// non-blank CRM_Id, because that id is needed to request the attachment configuration.
        /// </summary>
        private async Task LoadFormData(string serviceId)
        {
            if (_isFormLoaded) return;
            try
            {
                CallApi.Show();
                var categoryList = await EmSATController.GetCategoryLookup();

                ServiceDraftResponse serviceDraftResponse =
                    await ServiceCatalogController.SaveDraft(serviceId, "", 1);

                if (categoryList == null || !categoryList.Any() || serviceDraftResponse == null 
                    || StringHelper.IsNullOrWhiteSpace(serviceDraftResponse.CRM_Id))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                        ApplicationResource.servererror, ApplicationResource.OK);
                    // Returning here skips setting _isFormLoaded, while the finally block still
                    // hides the overlay.
                    return;
                }

                Categories = new ObservableCollection<LookupsUiModel>(categoryList);

                List<DocumentUIModel> nationalityList = await ServiceCatalogController.GetAttachmentsConfig(serviceId, serviceDraftResponse.CRM_Id, null, true);
                if (nationalityList == null || nationalityList.Any() is false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                        ApplicationResource.servererror, ApplicationResource.OK);
                    return;
                }

                _documentList = new List<DocumentUIModel>(nationalityList);

                // Each configured document gets the same fixed ServiceId string, whatever
                // serviceId was passed in.
                _documentList.ForEach(x =>
                {
                    x.ServiceId = "109.10.020.000";
                });
               
                // Attachments starts with only the documents of type 116020002; the other types
                // join it only through the IsBirthCertificate and IsMedicalReport setters.
                Attachments = new ObservableCollection<DocumentUIModel>(_documentList.Where(x => x.DocumentType == 116020002));
               
                // A stored birthday is formatted as month, day, year; for example, 5 March 2001
                // gives "03/05/2001". The '/' in the format string is the current culture's date
                // separator. The date field stays hidden and is not validated.
                if (Settings.UserProfile.Birthday != null)
                {
                    DateofBirth = Settings.UserProfile.Birthday.Value.ToString("MM/dd/yyyy");  
                }
                else
                {
                    // With no birthday on the profile, the date field is shown, and ValidateForm
                    // then requires a non-blank DateofBirth.
                    ShowDateofBirth = true;
                }

                // Set only after every load step has succeeded, so a partial failure leaves the
                // form able to reload.
                _isFormLoaded = true;
            }
            finally
            {
                CallApi.Hide();
            }
        }
    }
}
