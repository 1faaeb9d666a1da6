/*
 * Holds the state of a multi-step certificate equivalency form for higher education. This state
 * includes lookup lists and their selected items, certificate, transfer-hour and
 * previous-certificate records, eight required-document strings, attachments, and a set of
 * visibility flags exposed as properties. The constructor picks one of five modes from its request
 * id and flags, then sets the flags for that mode. It also subscribes to StackLayout references
 * that the step 3 and step 4 pages send through MessagingCenter. Selecting a gender, nationality
 * or emirate parses the item's id and writes it into the current
 * CertificateEquivalencyHigherEducationUi model. Most property setters store the value and then
 * report the change by name through NotifyPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.WebRequests;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using JaldeZo.Helpers;
using JaldeZo.Views;
using Microsoft.AppCenter.Crashes;

namespace JaldeZo.ViewModels
{
    public partial class CertificateEquivalencyHigherEducationVM : newBaseViewModel
    {
        #region Constructor
        /// <summary>
        /// The collections and detail records start as empty instances rather than null. Bindings,
        /// and any code that reads or adds to them before data is loaded, therefore see an empty
        /// list or a blank record.
        /// </summary>
        private ObservableCollection<CertificateDetailsJsonModel> certificateList = new ObservableCollection<CertificateDetailsJsonModel>();
        private ObservableCollection<TransferHoursJsonModel> transferHourList = new ObservableCollection<TransferHoursJsonModel>();
        /// <summary>
        /// TransferHourDetails and PreviousCerDetails each hold a single record beside its list.
        /// Assigning either property swaps in a new object rather than editing the current one.
        /// </summary>
        private TransferHoursJsonModel transferHourDetails = new TransferHoursJsonModel();
        private ObservableCollection<PreviouscertificatesJsonModel> _previousCertList = new ObservableCollection<PreviouscertificatesJsonModel>();
        private PreviouscertificatesJsonModel _previousCerDetails = new PreviouscertificatesJsonModel();
        /// <summary>
        /// The optional arguments pick the mode. The checks run in order and the first match wins:
        /// view mode needs a request id with all three flags false, then edit mode needs a request
        /// id and iseditmode, then upload mode, then add-certificate mode, and anything else is
        /// normal mode. For example, a request id with both iseditmode and isUploademode true lands
        /// in edit mode. With a null request id, iseditmode true and the other flags false, it
        /// falls through to normal mode and _iseditmode stays false.
        /// </summary>
        public CertificateEquivalencyHigherEducationVM(string title, ILookupsWebRequests lookupsWebRequests = null, ICertificateequivalencyHigherEducationWebRequest certificateequivalencyHigherEducationWebRequest = null, string Requestid = null, bool iseditmode = false, bool isUploademode = false, bool IsAddCertificate = false)
        {
            // When a web-request dependency is not passed in, the shared Instance of the concrete
            // class is used. Passing an implementation replaces it for this view model only.
            this._lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            this._icertificateequivalencyHigherEducationWebRequest = certificateequivalencyHigherEducationWebRequest ?? CertificateequivalencyHigherEducationWebRequest.Instance;
            this.Title = title;
            // The request id, the upload flag and the add-certificate flag are stored as given
            // whatever branch runs. The iseditmode argument is not stored here and only reaches
            // _iseditmode through the edit branch.
            this._Requestid = Requestid;
            this._isUploademode = isUploademode;
            this._IsAddCertificate = IsAddCertificate;

            // MessagingCenter delivers only messages sent by a
            // CertificateEquivalencyHigherEducation3 instance under the key XNameStep3. Each
            // message replaces CertificateStackXName with its StackLayout argument.
            MessagingCenter.Subscribe<CertificateEquivalencyHigherEducation3, StackLayout>(this, "XNameStep3", (sender, arg) =>
            {
                this.CertificateStackXName = arg;
            });

            // Same pattern for step 4: only a CertificateEquivalencyHigherEducation4 sender with
            // the key XNameStep4 reaches this callback, which overwrites
            // PreviousAcademicCertificatesStack.
            MessagingCenter.Subscribe<CertificateEquivalencyHigherEducation4, StackLayout>(this, "XNameStep4", (sender, arg) =>
            {
                this.PreviousAcademicCertificatesStack = arg;
            });

            // Commands are set up before this constructor assigns any of the mode flags below.
            this.SetupCommands();
            // View mode is an existing request opened with no mode flag. Submit, save, upload and
            // add controls are turned off, the three detail forms are closed, and the certificate,
            // transfer-hour and previous-certificate lists are shown. CheckValidation is false in
            // this branch and true in every other.
            if (Requestid != null && iseditmode == false && IsAddCertificate == false && isUploademode == false)
            {
                this.IsViewMode = true;
                HideSubmit = false;
                HideSubmitStep1 = false;
                ShowSaveButton = false;
                ShowSaveButtonStep1 = false;
                ShowUploade = false;
                HideReviwe = true;
                ShowCertificateDetails = false;
                btnShowCertificateDetails = false;
                btnShowTransferHourDetails = false;
                btnShowPreviousCertDetails = false;
                ShowCertificateList = true;
                ShowTransferHourDetails = false;
                ShowTransferHourList = true;
                ShowPreviousCertDetails = false;
                ShowPreviousCertList = true;
                CheckValidation = false;
                HideAddButton = false;
                IsNormalMode = false;

            }
            else if (Requestid != null && iseditmode == true)
            {
                // Edit mode uses the same list layout as view mode and also sets IsViewMode. It
                // differs by keeping HideSubmit and ShowSaveButton true and turning
                // CheckValidation on, and it is the only branch that sets _iseditmode.
                this.IsViewMode = true;
                HideSubmit = true;
                HideSubmitStep1 = false;
                ShowSaveButton = true;
                ShowSaveButtonStep1 = false;
                ShowUploade = false;
                HideReviwe = true;
                ShowCertificateDetails = false;
                btnShowCertificateDetails = false;
                btnShowTransferHourDetails = false;
                btnShowPreviousCertDetails = false;
                ShowCertificateList = true;
                ShowTransferHourDetails = false;
                ShowPreviousCertDetails = false;
                ShowPreviousCertList = true;
                ShowTransferHourList = true;
                this._iseditmode = true;
                CheckValidation = true;
                HideAddButton = false;
                IsNormalMode = false;

            }
            else if (isUploademode)
            {
                // Upload mode is the only branch where ShowUploade is true and HideReviwe is
                // false. Every list and detail form is hidden and IsViewMode is false.
                this.IsViewMode = false;
                HideSubmit = true;
                HideSubmitStep1 = false;
                ShowSaveButton = false;
                ShowSaveButtonStep1 = false;
                ShowUploade = true;
                HideReviwe = false;
                ShowCertificateDetails = false;
                btnShowCertificateDetails = false;
                btnShowTransferHourDetails = false;
                btnShowPreviousCertDetails = false;
                ShowCertificateList = false;
                ShowTransferHourDetails = false;
                ShowTransferHourList = false;
                ShowPreviousCertDetails = false;
                ShowPreviousCertList = false;
                CheckValidation = true;
                HideAddButton = false;
                IsNormalMode = false;
            }
            else if (IsAddCertificate)
            {
                // Add-certificate mode opens the three detail forms with their lists hidden, as
                // normal mode does. It keeps HideSubmitStep1 and IsNormalMode false.
                this.IsViewMode = false;
                HideSubmit = true;
                HideSubmitStep1 = false;
                ShowSaveButton = true;
                ShowSaveButtonStep1 = true;

                ShowUploade = false;
                HideReviwe = true;
                ShowCertificateDetails = true;
                btnShowCertificateDetails = false;
                btnShowTransferHourDetails = false;
                btnShowPreviousCertDetails = false;
                ShowCertificateList = false;
                ShowTransferHourDetails = true;
                ShowTransferHourList = false;
                CheckValidation = true;
                HideAddButton = true;
                ShowPreviousCertDetails = true;
                ShowPreviousCertList = false;
                IsNormalMode = false;
                // Within the constructor, only this branch assigns ContinueButton.
                ContinueButton = false;
            }
            else
            {
                // Normal mode is the fallback, reached when no earlier branch matched. It is the
                // only branch that sets IsNormalMode and HideSubmitStep1 to true, and it shows the
                // detail forms with both save buttons.
                this.IsNormalMode = true;
                this.IsViewMode = false;
                HideSubmit = true;
                HideSubmitStep1 = true;
                ShowSaveButton = true;
                ShowSaveButtonStep1 = true;

                ShowUploade = false;
                HideReviwe = true;
                ShowCertificateDetails = true;
                btnShowCertificateDetails = false;
                btnShowTransferHourDetails = false;
                btnShowPreviousCertDetails = false;
                ShowCertificateList = false;
                ShowTransferHourDetails = true;
                ShowTransferHourList = false;
                CheckValidation = true;
                HideAddButton = true;
                ShowPreviousCertDetails = true;
                ShowPreviousCertList = false;
            }

        }


        #endregion

        #region Properties
        /// <summary>
        /// Assigning a new collection raises a change for CertificateList itself. Adding or
        /// removing items on the existing collection is reported by ObservableCollection's own
        /// collection-changed events instead.
        /// </summary>
        public ObservableCollection<CertificateDetailsJsonModel> CertificateList
        {
            get { return certificateList; }
            set
            {
                certificateList = value;
                NotifyPropertyChanged("CertificateList");
            }
        }

        public ObservableCollection<TransferHoursJsonModel> TransferHourList
        {
            get { return transferHourList; }
            set
            {
                transferHourList = value;
                NotifyPropertyChanged("TransferHourList");
            }
        }

        /// <summary>
        /// Replacing the record raises a change for TransferHourDetails. Editing members of the
        /// current record does not pass through this setter.
        /// </summary>
        public TransferHoursJsonModel TransferHourDetails
        {
            get { return transferHourDetails; }
            set
            {
                transferHourDetails = value;
                NotifyPropertyChanged("TransferHourDetails");
            }
        }
        public ObservableCollection<PreviouscertificatesJsonModel> PreviousCertList
        {
            get { return _previousCertList; }
            set
            {
                _previousCertList = value;
                NotifyPropertyChanged("PreviousCertList");
            }
        }

        public PreviouscertificatesJsonModel PreviousCerDetails
        {
            get { return _previousCerDetails; }
            set
            {
                _previousCerDetails = value;
                NotifyPropertyChanged("PreviousCerDetails");
            }
        }
        /// <summary>
        /// Like the other flag properties here, the setter makes no equality check, so assigning
        /// the current value still raises a change notification.
        /// </summary>
        public bool HideAddButton
        {
            get { return _HideAddButton; }
            set
            {
                _HideAddButton = value;
                NotifyPropertyChanged("HideAddButton");
            }
        }
        public bool CheckValidation
        {
            get { return _CheckValidation; }
            set
            {
                _CheckValidation = value;
                NotifyPropertyChanged("CheckValidation");
            }
        }


        public bool ShowPreviousCertDetails
        {
            get { return _ShowPreviousCertDetails; }
            set
            {
                _ShowPreviousCertDetails = value;
                NotifyPropertyChanged("ShowPreviousCertDetails");
            }
        }
        public bool ShowPreviousCertList
        {
            get { return _ShowPreviousCertList; }
            set
            {
                _ShowPreviousCertList = value;
                NotifyPropertyChanged("ShowPreviousCertList");
            }
        }


        public bool ShowCertificateDetails
        {
            get { return _ShowCertificateDetails; }
            set
            {
                _ShowCertificateDetails = value;
                NotifyPropertyChanged("ShowCertificateDetails");
            }
        }
        public bool btnShowCertificateDetails
        {
            get { return _btnShowCertificateDetails; }
            set
            {
                _btnShowCertificateDetails = value;
                NotifyPropertyChanged("btnShowCertificateDetails");
            }
        }
        public bool btnShowTransferHourDetails
        {
            get { return _btnShowTransferHourDetails; }
            set
            {
                _btnShowTransferHourDetails = value;
                NotifyPropertyChanged("btnShowTransferHourDetails");
            }
        }
        public bool btnShowPreviousCertDetails
        {
            get { return _btnShowPreviousCertDetails; }
            set
            {
                _btnShowPreviousCertDetails = value;
                NotifyPropertyChanged("btnShowPreviousCertDetails");
            }
        }
        public bool ShowCertificateList
        {
            get { return _ShowCertificateList; }
            set
            {
                _ShowCertificateList = value;
                NotifyPropertyChanged("ShowCertificateList");
            }
        }
        public bool ShowTransferHourDetails
        {
            get { return _ShowTransferHourDetails; }
            set
            {
                _ShowTransferHourDetails = value;
                NotifyPropertyChanged("ShowTransferHourDetails");
            }
        }

        public bool ShowTransferHourList
        {
            get { return _ShowTransferHourList; }
            set
            {
                _ShowTransferHourList = value;
                NotifyPropertyChanged("ShowTransferHourList");
            }
        }

        /// <summary>
        /// RequiredDoc1 through RequiredDoc8 are eight separate string slots with identical
        /// setters, each with its own backing field.
        /// </summary>
        public string RequiredDoc1
        {
            get { return _RequiredDoc1; }
            set
            {
                _RequiredDoc1 = value;
                NotifyPropertyChanged("RequiredDoc1");
            }
        }


        public string RequiredDoc2
        {
            get { return _RequiredDoc2; }
            set
            {
                _RequiredDoc2 = value;
                NotifyPropertyChanged("RequiredDoc2");
            }
        }

        public string RequiredDoc3
        {
            get { return _RequiredDoc3; }
            set
            {
                _RequiredDoc3 = value;
                NotifyPropertyChanged("RequiredDoc3");
            }
        }
        public string RequiredDoc4
        {
            get { return _RequiredDoc4; }
            set
            {
                _RequiredDoc4 = value;
                NotifyPropertyChanged("RequiredDoc4");
            }
        }
        public string RequiredDoc5
        {
            get { return _RequiredDoc5; }
            set
            {
                _RequiredDoc5 = value;
                NotifyPropertyChanged("RequiredDoc5");
            }
        }
        public string RequiredDoc6
        {
            get { return _RequiredDoc6; }
            set
            {
                _RequiredDoc6 = value;
                NotifyPropertyChanged("RequiredDoc6");
            }
        }
        public string RequiredDoc7
        {
            get { return _RequiredDoc7; }
            set
            {
                _RequiredDoc7 = value;
                NotifyPropertyChanged("RequiredDoc7");
            }
        }
        public string RequiredDoc8
        {
            get { return _RequiredDoc8; }
            set
            {
                _RequiredDoc8 = value;
                NotifyPropertyChanged("RequiredDoc8");
            }
        }

        /// <summary>
        /// Starts as an empty UserProfileDetailsUiModel, so reads of its members see defaults until
        /// a profile is assigned.
        /// </summary>
        private UserProfileDetailsUiModel _userProfileData = new UserProfileDetailsUiModel();
        public UserProfileDetailsUiModel UserProfileData
        {
            get { return _userProfileData; }
            set
            {
                _userProfileData = value;
                NotifyPropertyChanged("UserProfileData");
            }
        }
        /// <summary>
        /// IsNormalMode is set true only by the constructor's fallback branch.
        /// </summary>
        public bool IsNormalMode
        {
            get { return _IsNormalMode; }
            set
            {
                _IsNormalMode = value;
                NotifyPropertyChanged("IsNormalMode");
            }
        }
        /// <summary>
        /// IsViewMode is true in both view and edit mode, so _iseditmode is what tells those two
        /// apart.
        /// </summary>
        public bool IsViewMode
        {
            get { return _IsViewMode; }
            set
            {
                _IsViewMode = value;
                NotifyPropertyChanged("IsViewMode");
            }
        }
        public bool HideSubmit
        {
            get { return _HideSubmit; }
            set
            {
                _HideSubmit = value;
                NotifyPropertyChanged("HideSubmit");
            }
        }
        public bool HideSubmitStep1
        {
            get { return _HideSubmitStep1; }
            set
            {
                _HideSubmitStep1 = value;
                NotifyPropertyChanged("HideSubmitStep1");
            }
        }
        public bool HideReviwe
        {
            get { return _HideReviwe; }
            set
            {
                _HideReviwe = value;
                NotifyPropertyChanged("HideReviwe");
            }
        }
        public bool ShowUploade
        {
            get { return _ShowUploade; }
            set
            {
                _ShowUploade = value;
                NotifyPropertyChanged("ShowUploade");
            }
        }

        /// <summary>
        /// The gender, nationality and emirate setters write their parsed ids into this Ui model.
        /// They write into whichever instance is current at that moment, so replacing it afterwards
        /// through this property drops those ids unless the selections are set again.
        /// </summary>
        private CertificateEquivalencyHigherEducationUiModel _CertificateEquivalencyHigherEducationUi = new CertificateEquivalencyHigherEducationUiModel();

        public CertificateEquivalencyHigherEducationUiModel CertificateEquivalencyHigherEducationUi
        {
            get { return _CertificateEquivalencyHigherEducationUi; }
            set
            {
                _CertificateEquivalencyHigherEducationUi = value;
                NotifyPropertyChanged("CertificateEquivalencyHigherEducationUi");
            }
        }

        private GeneralInformationJsonModel _GeneralInformation = new GeneralInformationJsonModel();

        public GeneralInformationJsonModel GeneralInformation
        {
            get { return _GeneralInformation; }
            set
            {
                _GeneralInformation = value;
                NotifyPropertyChanged("GeneralInformation");
            }
        }

        /// <summary>
        /// A single CertificateDetailsJsonModel held beside CertificateList. It starts as an empty
        /// instance, like the other records.
        /// </summary>
        private CertificateDetailsJsonModel _CertificateInformation = new CertificateDetailsJsonModel();

        public CertificateDetailsJsonModel CertificateInformation
        {
            get { return _CertificateInformation; }
            set
            {
                _CertificateInformation = value;
                NotifyPropertyChanged("CertificateInformation");
            }
        }

        /// <summary>
        /// Plain auto-properties with no change notification. The constructor's MessagingCenter
        /// callbacks fill them, and they stay null until the matching page sends its layout.
        /// </summary>
        public StackLayout CertificateStackXName { get; set; }

        public StackLayout PreviousAcademicCertificatesStack { get; set; }
        public bool ShowSaveButton
        {
            get { return _ShowSaveButton; }
            set
            {
                _ShowSaveButton = value;
                NotifyPropertyChanged("ShowSaveButton");
            }
        }

        public bool ShowSaveButtonStep1
        {
            get { return _ShowSaveButtonStep1; }
            set
            {
                _ShowSaveButtonStep1 = value;
                NotifyPropertyChanged("ShowSaveButtonStep1");
            }
        }

        #endregion
        #region lookup Properties
        /// <summary>
        /// SelectedGender starts as an empty LookupsUiModel rather than null.
        /// </summary>
        LookupsUiModel selectedGender = new LookupsUiModel();
        public LookupsUiModel SelectedGender
        {
            get { return selectedGender; }
            set
            {
                selectedGender = value;
                NotifyPropertyChanged("SelectedGender");
                // The selection is stored and announced before the id is parsed. A null item or
                // null id leaves GenderId unchanged, and an id of "3" sets GenderId to 3. A
                // non-numeric id makes int.Parse throw a FormatException out of the setter, after
                // the new selection is already stored.
                if (selectedGender?.id != null)
                {
                    CertificateEquivalencyHigherEducationUi.GenderId = int.Parse(selectedGender?.id);
                }
            }
        }

        ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> GenderList
        {
            get { return genderList; }
            set
            {
                genderList = value;
                NotifyPropertyChanged("GenderList");
            }
        }

        LookupsUiModel selectNationality = new LookupsUiModel();
        public LookupsUiModel SelectNationality
        {
            get { return selectNationality; }
            set
            {
                selectNationality = value;

                NotifyPropertyChanged("SelectNationality");
                // Works like the gender setter but writes NationalityId. An id that int.Parse
                // rejects throws out of the setter once the selection has been stored and
                // announced.
                if (selectNationality?.id != null)
                {
                    CertificateEquivalencyHigherEducationUi.NationalityId = int.Parse(selectNationality?.id);
                }
            }
        }



        ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get { return nationalityList; }
            set
            {
                nationalityList = value;
                NotifyPropertyChanged("NationalityList");
            }
        }
        private ObservableCollection<LookupsUiModel> _EmirateList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> EmirateList
        {
            get { return _EmirateList; }
            set
            {
                _EmirateList = value;
                NotifyPropertyChanged("EmirateList");
            }
        }

        /// <summary>
        /// Unlike the other selected lookups, SelectedEmirate has no initializer and starts null.
        /// </summary>
        private LookupsUiModel _SelectedEmirate;
        public LookupsUiModel SelectedEmirate
        {
            get { return _SelectedEmirate; }
            set
            {
                _SelectedEmirate = value;

                NotifyPropertyChanged("SelectedEmirate");
                // Parsing is wrapped in a try with an empty catch. An id that is non-numeric or
                // outside the int range is dropped without notice, EmirateId keeps its earlier
                // value, and the new selection stays stored.
                try
                {
                    if (SelectedEmirate?.id != null)
                    {
                        CertificateEquivalencyHigherEducationUi.EmirateId = int.Parse(SelectedEmirate.id);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private ObservableCollection<LookupsUiModel> _mobileCodeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> MobileCodeList
        {
            get { return _mobileCodeList; }
            set
            {
                _mobileCodeList = value;
                NotifyPropertyChanged("MobileCodeList");
            }
        }

        /// <summary>
        /// Backing fields for further lookup lists and their selections. Each selection starts as
        /// an empty LookupsUiModel and each list as an empty collection.
        /// </summary>
        private LookupsUiModel _selectmobilecode = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _EmployerList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectCountryOfStudyForCertificate = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _CountryOfStudyForCertificateList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectCertificateLevel = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _CertificateLevelList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectTheExamPlaceCountry = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _TheExamPlaceCountryList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectStudyArea = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _StudyAreaList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectStudyType = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _StudyTypeList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectSponsoredBy = new LookupsUiModel();

        private ObservableCollection<LookupsUiModel> _SponsoredByList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectCountry = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _CountryListt = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// TempDictionary maps string keys to string values. Add with a key already present throws
        /// ArgumentException, while the indexer overwrites.
        /// </summary>
        Dictionary<string, string> TempDictionary = new Dictionary<string, string>();
        /// <summary>
        /// An ExpandoObject accessed as IDictionary&lt;string, object&gt;, so entries added by
        /// string key become dynamic members of the object. Add with a key already present throws
        /// ArgumentException.
        /// </summary>
        IDictionary<string, object> StepThreeFields = new ExpandoObject();

        /// <summary>
        /// Country selections are numbered 1 to 5 here and 6 to 10 further down, the same ranges
        /// used by the transfer-hour slot fields and the previous-certificate slot fields.
        /// </summary>
        private LookupsUiModel _SelectCountry1 = new LookupsUiModel();
        private LookupsUiModel _SelectCountry2 = new LookupsUiModel();
        private LookupsUiModel _SelectCountry3 = new LookupsUiModel();
        private LookupsUiModel _SelectCountry4 = new LookupsUiModel();
        private LookupsUiModel _SelectCountry5 = new LookupsUiModel();
        /// <summary>
        /// A list of TransferHoursUiModel items, separate from TransferHourList, which holds
        /// TransferHoursJsonModel records.
        /// </summary>
        private ObservableCollection<TransferHoursUiModel> _SelectedTransferHourslist = new ObservableCollection<TransferHoursUiModel>();

        #endregion

        #region Commands
        /// <summary>
        /// Commands with public setters can be reassigned from outside the class. DeleteFile,
        /// SubmitCommand and the view-select and hide-details commands have private setters, so
        /// only this class can assign them.
        /// </summary>
        public ICommand ContinueCommand { get; set; }
        public ICommand AddPreviousAcademicCertificatesCommand { get; set; }

        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand ScholarshipTypeRadioButton { get; set; }
        public ICommand ValidateCertificateRadioButton { get; set; }
        public ICommand CertificateIssuedInstituteTypeRadioButton { get; set; }
        public ICommand AddCommand { get; set; }
        public ICommand DeleteFile { get; private set; }
        /// <summary>
        /// Ten numbered delete commands, the same count as the five transfer-hour slots plus the
        /// five previous-certificate slots.
        /// </summary>
        public ICommand DeleteCommand1 { get; set; }
        public ICommand DeleteCommand2 { get; set; }
        public ICommand DeleteCommand3 { get; set; }
        public ICommand DeleteCommand4 { get; set; }
        public ICommand DeleteCommand5 { get; set; }
        public ICommand DeleteCommand6 { get; set; }
        public ICommand DeleteCommand7 { get; set; }
        public ICommand DeleteCommand8 { get; set; }
        public ICommand DeleteCommand9 { get; set; }
        public ICommand DeleteCommand10 { get; set; }

        public ICommand UploadFile { get; set; }
        public ICommand SubmitCommand { get; private set; }
        public ICommand ViewSelectItemCommand { get; private set; }

        public ICommand HideCertificateDetailsCommand { get; private set; }

        public ICommand ViewSelectTransferHourItemCommand { get; private set; }

        public ICommand HideTransferHourDetailsCommand { get; private set; }

        public ICommand ViewSelectPreviousCertItemCommand { get; private set; }

        public ICommand HidePreviousCertDetailsCommand { get; private set; }
        #endregion

        #region OnSelect functions
        /// <summary>
        /// _StudyLevelList holds the study-level options, and _SelectStudyLevel starts as an empty
        /// LookupsUiModel.
        /// </summary>
        LookupsUiModel _SelectStudyLevel = new LookupsUiModel();

        ObservableCollection<LookupsUiModel> _StudyLevelList = new ObservableCollection<LookupsUiModel>();

        /// <summary>
        /// The numbered study-level and country selections 6 to 10 follow the numbering of the
        /// previous-certificate slot fields, and each starts as an empty LookupsUiModel.
        /// </summary>
        LookupsUiModel _SelectStudyLevel6 = new LookupsUiModel();
        LookupsUiModel _SelectStudyLevel7 = new LookupsUiModel();
        LookupsUiModel _SelectStudyLevel8 = new LookupsUiModel();
        LookupsUiModel _SelectStudyLevel9 = new LookupsUiModel();
        LookupsUiModel _SelectStudyLevel10 = new LookupsUiModel();

        LookupsUiModel _SelectCountry6 = new LookupsUiModel();
        LookupsUiModel _SelectCountry7 = new LookupsUiModel();
        LookupsUiModel _SelectCountry8 = new LookupsUiModel();
        LookupsUiModel _SelectCountry9 = new LookupsUiModel();
        LookupsUiModel _SelectCountry10 = new LookupsUiModel();

        /// <summary>
        /// Backing fields of the RequiredDoc properties, which read null until assigned.
        /// </summary>
        private string _RequiredDoc1;
        private string _RequiredDoc2;
        private string _RequiredDoc3;
        private string _RequiredDoc4;
        private string _RequiredDoc5;
        private string _RequiredDoc6;
        private string _RequiredDoc7;
        private string _RequiredDoc8;

        /// <summary>
        /// Attachments start as an empty collection.
        /// </summary>
        private ObservableCollection<AttachmentJsonModel> _attachments = new ObservableCollection<AttachmentJsonModel>();
        #endregion

        #region Ui elements
        /// <summary>
        /// Backing fields of the visibility flags. They default to false until the constructor's
        /// mode branch assigns them through their properties.
        /// </summary>
        private bool _HideAddButton;
        private bool _CheckValidation;
        private bool _ShowPreviousCertDetails;
        private bool _ShowPreviousCertList;
        private bool _ShowCertificateDetails;
        private bool _btnShowCertificateDetails;
        private bool _btnShowTransferHourDetails;
        private bool _btnShowPreviousCertDetails;
        private bool _ShowCertificateList;
        private bool _ShowTransferHourDetails;
        private bool _ShowTransferHourList;
        private bool _IsNormalMode;
        private bool _IsViewMode;
        private bool _HideSubmit;
        private bool _HideSubmitStep1;
        private bool _HideReviwe;
        private bool _ShowUploade;
        private bool _ShowSaveButton;
        private bool _ShowSaveButtonStep1;
        #endregion

        #region Global variables needed for API 

        /// <summary>
        /// a reference to the lookupsWebRequests
        /// </summary>
        private ILookupsWebRequests _lookupsWebRequests;


        /// <summary>
        /// the id of the request
        /// </summary>
        private string _Requestid;

        /// <summary>
        /// a reference to the _iseditmode
        /// </summary>
        private bool _iseditmode;
        /// <summary>
        /// Both values are copied from the constructor arguments as passed, whichever mode branch
        /// ran.
        /// </summary>
        private bool _isUploademode;
        private bool _IsAddCertificate;
        /// <summary>
        /// a reference to the certificateequivalencyHigherEducationWebRequest
        /// </summary>
        private ICertificateequivalencyHigherEducationWebRequest _icertificateequivalencyHigherEducationWebRequest;

        /// <summary>
        /// Backing state for the employer selection, the received validation number and a group of
        /// button and visibility flags. The bools default to false and the strings to null.
        /// </summary>
        LookupsUiModel _SelectedEmployer = new LookupsUiModel();
        string _ValidationNumberReceived;
        bool _SpecialAccountButton;
        bool _ScholarshipButton;
        bool _ShowValidateCertificate;
        bool _ShowSponsoredBy;
        string _txtasterix;
        string _PostGraduateThesisasterix;
        bool _IsNo;
        bool _YesButton;
        bool _NoButton;
        bool _ShowValidationNumberReceived;
        bool _ContinueButton;
        bool _PublicButton;
        bool _PrivateButton;
        bool IsEmpty;

        #endregion
        #region TransferHourProvider
        /// <summary>
        /// Five numbered transfer-hour slots of university and year-or-hour strings, with the flags
        /// _First to _Fifth. The strings default to null and the flags to false.
        /// </summary>
        string _UniversityCollegeSecondary1;
        string _UniversityCollegeSecondary2;
        string _UniversityCollegeSecondary3;
        string _UniversityCollegeSecondary4;
        string _UniversityCollegeSecondary5;
        /// <summary>
        /// _ListHeight is a double and defaults to 0.
        /// </summary>
        double _ListHeight;
        string _CountOfYears_HoursTransfered;
        string _University_College;
        string _CountOfYearsHoursTransfered1;
        string _CountOfYearsHoursTransfered2;
        string _CountOfYearsHoursTransfered3;
        string _CountOfYearsHoursTransfered4;
        string _CountOfYearsHoursTransfered5;
        bool _First = false;
        bool _Second = false;
        bool _Third = false;
        bool _Fourth = false;
        bool _Fifth = false;
        #endregion

        #region PreviousAcademic Certificates
        /// <summary>
        /// Previous-certificate slots numbered 6 to 10, each with establishment, title, From and To
        /// strings, plus the flags _Sixth to _Ten. The strings default to null and the flags are
        /// false.
        /// </summary>
        string _EducationalEstablishment6;
        string _EducationalEstablishment7;
        string _EducationalEstablishment8;
        string _EducationalEstablishment9;
        string _EducationalEstablishment10;
        string _CertificateTitle6;
        string _CertificateTitle7;
        string _CertificateTitle8;
        string _CertificateTitle9;
        string _CertificateTitle10;
        string _From6;
        string _From7;
        string _From8;
        string _From9;
        string _From10;
        string _To6;
        string _To7;
        string _To8;
        string _To9;
        string _To10;
        bool _Sixth = false;
        bool _Seventh = false;
        bool _Eight = false;
        bool _Nine = false;
        bool _Ten = false;
        #endregion
        bool _IsMarked;
    }
}
