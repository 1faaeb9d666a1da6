/*
 * Loads the picker lists for a multi-step form, copies each picker choice into the shared
 * EnrollStudentsIPHEIModel, and checks steps 3 and 4 before saving and submitting them.
 * LoadLookUpData turns one lookups bundle, a country list and a passport-issue-place list into
 * bindable collections, including separate P2 and P3 copies of the per-institution lists. The
 * selection setters ignore null, store the item, raise change notification and copy its id into
 * the model. Several setters also queue a server request on the UI thread that replaces a
 * dependent list and clears the choices below it. The school chain runs school type, zone, school,
 * study certificate and study type, and its last link fills the preference, faculty and
 * abroad-major lists that the choice setters then narrow by marking is_selected on shared items.
 * Step3Validation and Step4Validation read the model fields these setters wrote, and count "0" or
 * null, and in step 3 also empty, as not chosen.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.Views;
using Microsoft.AppCenter.Crashes;
using System.Net.Http;
using Prism.Unity;
using Prism.Ioc;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using JaldeZo.Enums;
using System.Runtime.CompilerServices;
using JaldeZo.API;
using JaldeZo.Model;
using Xamarin.Essentials;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        #region Method
        /// <summary>
        /// Fills the picker lists from one lookups request plus two configuration requests. If the
        /// lookups call returns null, nothing is assigned and every list keeps its previous value.
        /// Any exception is passed to App Center's Crashes.TrackError and swallowed, so lists
        /// assigned before the failing statement stay set and later ones are not. For example, if
        /// GetPassportIssuePlaces throws, PassportTypeList is already set but MobileCodeList and
        /// everything after it are left untouched. An awaiting caller carries on normally, because
        /// nothing is rethrown.
        /// </summary>
        private async Task LoadLookUpData()
        {
            try
            {
                // One request returns the bundle behind every list below, except the country lists
                // and the passport-issue-place list, which come from ConfigurationController.
                EnrollSInPublicHEILookupsJsonModel Lookups = await EnrollStudentsInPublicHEIController.GetEnrollSInPHEILookups();

                if (Lookups != null)
                {
                    // The bundle is kept on the view model for other members. Each .ToList() below
                    // is an extension call on a bundle collection, so a null collection inside a
                    // non-null bundle throws ArgumentNullException and ends up in the catch, which
                    // skips all the remaining assignments.
                    EnrollPublicHEILookups = Lookups;
                    // NationalityList is built from the bundle's Citizenships. It is separate from
                    // StudentNationalityList and MotherNationalityList, which are built from the
                    // country request further down.
                    NationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Citizenships.ToList()));
                    GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Genders.ToList()));
                    MaritalStatusList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MaritalStatuses.ToList()));

                    // The countries come from ConfigurationController and may be null or empty.
                    // Countries starts as an empty list, so the Any() check below can run without
                    // a null test.
                    var countriesList = await ConfigurationController.GetCountriesForNapo();
                    var Countries = new List<LookupsJsonModel>();
                    if (countriesList != null && countriesList.Any())
                    {
                        // Each country is mapped to LookupsJsonModel so it can go through the same
                        // conversion as the bundle lists. Its Id becomes a string, so an Id of 5
                        // is stored as "5", and the English and Arabic names are copied as they
                        // are.
                        Countries = countriesList.Select(c => new LookupsJsonModel
                        {
                            id = c.Id.ToString(),
                            NameEN = c.NameEn,
                            NameAR = c.NameAr
                        }).ToList();
                    }

                    // With no countries, StudentNationalityList and MotherNationalityList are not
                    // reassigned and keep whatever they held before, which may be null on the
                    // first load.
                    if (Countries.Any())
                    {
                            // The conversion is called twice on the same source, so the student
                            // and mother pickers each get their own collection and replacing one
                            // does not affect the other.
                            StudentNationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(Countries));
                            MotherNationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(Countries));

                    }

                    PassportTypeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.PassportTypes.ToList()));
                    // The issue places are fetched and mapped like the countries. When NameEn or
                    // NameAr is null, the plain Name is used for that language instead, so a place
                    // that has only a Name shows the same text in both languages.
                    PassportPlaceOfIssueList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue((await ConfigurationController.GetPassportIssuePlaces())
                        .Select(p => new LookupsJsonModel { id = p.Id.ToString(), NameEN = p.NameEn ?? p.Name, NameAR = p.NameAr ?? p.Name }).ToList()));
                    // MobileCodeList and MobileCode2List are built by separate calls from the same
                    // MobilePhoneCodes. ResidencePhoneCodeList and GuardianPhoneCodeList are
                    // likewise two collections built from PhoneCodes, so each phone picker binds
                    // to its own list.
                    MobileCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MobilePhoneCodes.ToList()));
                    MobileCode2List = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MobilePhoneCodes.ToList()));
                    ResidencePhoneCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.PhoneCodes.ToList()));
                    GuardianPhoneCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.PhoneCodes.ToList()));
                    // The relationship, education and occupation lists feed the guardian setters
                    // in the Entry 4 region. Those setters only copy the chosen id into the model
                    // and start no request.
                    GuardianRelationshipsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Relationships.ToList()));
                    GuardianEducationsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.EducationLevels.ToList()));
                    GuardianOccupationList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.JobCategories.ToList()));
                    // SchoolTypesList is the root of the school chain. A pick from it makes
                    // SelectSchoolTypes request zones, and every later school list is filled from
                    // there.
                    SchoolTypesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.SchoolTypes.ToList()));
                    // The yes/no source for the disability question is the generic YesNos lookup.
                    // SelectHaveAnyDisability treats only an id of "1" as yes.
                    HaveAnyDisabilityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.YesNos.ToList()));
                    DisabilityCategoryList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.DisabilityCategories.ToList()));


                    // This block holds the unsuffixed per-institution lists, each built from one
                    // bundle collection. The blocks suffixed P2 and P3 below read the same sources
                    // again.
                    AbroadCountriesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AbroadCountries.ToList()));
                    AdpolyCampusesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AdpolyCampuses.ToList()));
                    AdvetiCampusesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AdvetiCampuses.ToList()));
                    FchsCampusesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.FchsCampuses.ToList()));
                    KuCampusesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.KuCampuses.ToList()));
                    KuProgramsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.KuPrograms.ToList()));
                    MbzCampusesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MbzCampuses.ToList()));
                    MbzProgramsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MbzPrograms.ToList()));
                    SuCampusesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.SuCampuses.ToList()));
                    SuProgramsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.SuPrograms.ToList()));
                    RitCampusesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.RitCampuses.ToList()));
                    RitProgramsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.RitPrograms.ToList()));
                    AurakCampusesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AurakCampuses.ToList()));
                    AurakMajorsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AurakMajors.ToList()));
                    HousingsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Housings.ToList()));
                    TransportationsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Transportations.ToList()));

                    // Each P2 list comes from its own conversion call rather than reusing the
                    // unsuffixed collection, so assigning or editing one collection leaves the
                    // other untouched.
                    AbroadCountriesListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AbroadCountries.ToList()));
                    AdpolyCampusesListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AdpolyCampuses.ToList()));
                    AdvetiCampusesListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AdvetiCampuses.ToList()));
                    FchsCampusesListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.FchsCampuses.ToList()));
                    KuCampusesListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.KuCampuses.ToList()));
                    KuProgramsListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.KuPrograms.ToList()));
                    MbzCampusesListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MbzCampuses.ToList()));
                    MbzProgramsListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MbzPrograms.ToList()));
                    SuCampusesListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.SuCampuses.ToList()));
                    SuProgramsListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.SuPrograms.ToList()));
                    RitCampusesListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.RitCampuses.ToList()));
                    RitProgramsListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.RitPrograms.ToList()));
                    AurakCampusesListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AurakCampuses.ToList()));
                    AurakMajorsListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AurakMajors.ToList()));
                    HousingsListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Housings.ToList()));
                    TransportationsListP2 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Transportations.ToList()));

                    // These are the P3 copies. With the two blocks above, each institution source
                    // yields three independent collections.
                    AbroadCountriesListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AbroadCountries.ToList()));
                    AdpolyCampusesListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AdpolyCampuses.ToList()));
                    AdvetiCampusesListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AdvetiCampuses.ToList()));
                    FchsCampusesListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.FchsCampuses.ToList()));
                    KuCampusesListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.KuCampuses.ToList()));
                    KuProgramsListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.KuPrograms.ToList()));
                    MbzCampusesListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MbzCampuses.ToList()));
                    MbzProgramsListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MbzPrograms.ToList()));
                    SuCampusesListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.SuCampuses.ToList()));
                    SuProgramsListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.SuPrograms.ToList()));
                    RitCampusesListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.RitCampuses.ToList()));
                    RitProgramsListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.RitPrograms.ToList()));
                    AurakCampusesListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AurakCampuses.ToList()));
                    AurakMajorsListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.AurakMajors.ToList()));
                    HousingsListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Housings.ToList()));
                    TransportationsListP3 = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Transportations.ToList()));

                }
            }
            catch (Exception ex)
            {
                // The failure is only recorded. Lists already assigned above stay, and lists not
                // yet reached keep their old values.
                Crashes.TrackError(ex);
            }
        }
        #endregion


        /// <summary>
        /// This is the second mobile-code list, filled by LoadLookUpData from the same
        /// MobilePhoneCodes as MobileCodeList.
        /// </summary>
        public ObservableCollection<LookupsUiModel> MobileCode2List { get => _mobileCode2List; set { _mobileCode2List = value; NotifyPropertyChanged("MobileCode2List"); } }
       

        /// <summary>
        /// The literal passed to NotifyPropertyChanged is the property name that gets announced,
        /// here and in every property below, so it has to be changed along with any rename of the
        /// property.
        /// </summary>
        public ObservableCollection<LookupsUiModel> EmirateList6 { get => _EmirateList6; set { _EmirateList6 = value; NotifyPropertyChanged("EmirateList6"); } }

        /// <summary>
        /// A null assignment is ignored, so the stored selection and
        /// EnrollStudentsIPHEIModel.MobileCode2 both keep their last value. A non-null item is
        /// always stored and announced, but its id reaches the model only when that id is non-null.
        /// </summary>
        public LookupsUiModel SelectMobileCode2 {
            get => _selectmobilecode2;
            set
            {
                if (value == null) return;
                _selectmobilecode2 = value;
                NotifyPropertyChanged("SelectMobileCode2");
                if(_selectmobilecode2?.id != null)
                {
                    EnrollStudentsIPHEIModel.MobileCode2 = _selectmobilecode2.id;
                }

            }
        }

        #region Entry 1
        /// <summary>
        /// The items are GetEmiratModel rather than LookupsUiModel, and LoadLookUpData does not
        /// fill this list. SelectedEmirate compares the id string of these items.
        /// </summary>
        public ObservableCollection<GetEmiratModel> EmirateList { get => _EmirateList; set { _EmirateList = value; NotifyPropertyChanged("EmirateList"); } }

        /// <summary>
        /// Drives the area-of-residence cascade. A real emirate id that differs from EmiratId
        /// reloads AreaOfResidenceList and clears the chosen area. Picking the same emirate again
        /// only stores the item.
        /// </summary>
        public GetEmiratModel SelectedEmirate
        {
            get => _SelectedEmirate;
            set
            {
                if (value == null) return;
                _SelectedEmirate = value;
                NotifyPropertyChanged("SelectedEmirate");
                if (_SelectedEmirate?.id != null)
                {
                    // An id of "0" is handled like a null id. The model is not updated, and
                    // control drops through to the counter at the end of the setter.
                    if (_SelectedEmirate?.id != "0")
                    {
                        EnrollStudentsIPHEIModel.EmirateID = _SelectedEmirate.id;
                        // EmiratId remembers the emirate whose areas were last requested. Picking
                        // "3" twice sends one request, while picking "3" and then "4" sends two.
                        if (EnrollStudentsIPHEIModel.EmirateID != null && EnrollStudentsIPHEIModel.EmirateID != EmiratId)
                        {
                            // EmiratId is set before the request is queued, so picking the same
                            // emirate again while the first request is still pending does not send
                            // a second one.
                            EmiratId = _SelectedEmirate.id;
                            // The load is queued on the UI thread and the setter returns at once.
                            // The new AreaOfResidenceList and the cleared area arrive only after
                            // the awaited request completes.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                
                                var responseEmiratList = await EnrollStudentsInPublicHEIController.GetAreaOfResidence(EnrollStudentsIPHEIModel.EmirateID);
                                // An empty result keeps the previous AreaOfResidenceList, but the
                                // area choice below is still cleared.
                                if (responseEmiratList.list.Count > 0)
                                {
                                    AreaOfResidenceList = new ObservableCollection<LookUpData>(responseEmiratList.list);
                                }

                                // The model's area is set to "0" here because the fresh LookUpData
                                // assigned next writes to the model only if its id is non-null, as
                                // SelectedAreaOfResidence shows.
                                EnrollStudentsIPHEIModel.AreaOfResidence = "0";
                                SelectedAreaOfResidence = new LookUpData();
                                
                                

                                NotifyPropertyChanged("SelectedAreaOfResidence");
                                

                            });
                        }
                        // Returning here means the counter below is reached only by items whose id
                        // is null or "0".
                        return;
                    }
                }
                // Counts emirate selections whose id is null or "0". A real emirate, whether new
                // or repeated, never reaches this line.
                firstEmiratNav++;
            }
        }
        #endregion


        /// <summary>
        /// A plain bindable flag. Its setter raises notification every time, even when the value
        /// does not change.
        /// </summary>
        public bool IsViewMode
        {
            get => _IsViewMode;
            set
            {
                _IsViewMode = value;
                NotifyPropertyChanged("IsViewMode");
            }
        }

        #region Entry 2 Address

        /// <summary>
        /// A bindable flag with no side effect beyond the notification.
        /// </summary>
        public bool HideSubmit
        {
            get => _HideSubmit;
            set
            {
                _HideSubmit = value;
                NotifyPropertyChanged("HideSubmit");
            }
        }

        /// <summary>
        /// A bindable flag. Like the other flags here, it is only stored and announced.
        /// </summary>
        public bool CheckValidation
        {
            get => _CheckValidation;
            set
            {
                _CheckValidation = value;
                NotifyPropertyChanged("CheckValidation");
            }
        }

        /// <summary>
        /// SelectedEmirate replaces this collection as a whole after each emirate change. It is
        /// never edited in place, so bindings receive a new ItemsSource each time.
        /// </summary>
        public ObservableCollection<LookUpData> AreaOfResidenceList { get => _AreaOfResidenceList; set { _AreaOfResidenceList = value; NotifyPropertyChanged("AreaOfResidenceList"); } }

        /// <summary>
        /// The leaf of the emirate cascade. It copies the id into AreaOfResidence and starts no
        /// request.
        /// </summary>
        public LookUpData SelectedAreaOfResidence
        {
            get => _SelectedAreaOfResidence;
            set
            {
                if (value == null) return;
                _SelectedAreaOfResidence = value;
                NotifyPropertyChanged("SelectedAreaOfResidence");
                if (_SelectedAreaOfResidence?.id != null)
                {
                    EnrollStudentsIPHEIModel.AreaOfResidence = _SelectedAreaOfResidence.id;
                    return;
                }

                // Reached when the item's id is null, such as the fresh LookUpData that
                // SelectedEmirate assigns when it clears the area, if that item's id is null. The
                // model's AreaOfResidence then keeps the "0" written by that reset.
                firstNavArea++;
            }
        }


        public ObservableCollection<LookupsUiModel> ResidencePhoneCodeList { get => _ResidencePhoneCodeList; set { _ResidencePhoneCodeList = value; NotifyPropertyChanged("ResidencePhoneCodeList"); } }

        /// <summary>
        /// Copies the chosen code into ResidencePhoneCode. An item with a null id is still stored
        /// and announced, but the model keeps its previous code.
        /// </summary>
        public LookupsUiModel SelectResidencePhoneCode
        {
            get => _SelectResidencePhoneCode;
            set
            {
                if (value == null) return;
                _SelectResidencePhoneCode = value;
                NotifyPropertyChanged("SelectResidencePhoneCode");
                if (_SelectResidencePhoneCode?.id != null)
                {
                    EnrollStudentsIPHEIModel.ResidencePhoneCode = _SelectResidencePhoneCode.id;
                }

            }
        }



        #endregion

        #region Entry 4

        /// <summary>
        /// Filled by LoadLookUpData from PhoneCodes, separately from ResidencePhoneCodeList.
        /// </summary>
        public ObservableCollection<LookupsUiModel> GuardianPhoneCodeList { get => _GuardianPhoneCodeList; set { _GuardianPhoneCodeList = value; NotifyPropertyChanged("GuardianPhoneCodeList"); } }

        /// <summary>
        /// A bindable SchoshipDataList holder. The members here read and write it only through this
        /// property.
        /// </summary>
        public SchoshipDataList ViewData { get => _viewData; set { _viewData = value; NotifyPropertyChanged("ViewData"); } }

        /// <summary>
        /// The id is written to the model field GuardianPhoneNoCode, whose name differs from the
        /// property's. The three guardian setters below follow the same store, announce and copy
        /// pattern and have no dependent requests.
        /// </summary>
        public LookupsUiModel SelectGuardianPhoneCode
        {
            get => _SelectGuardianPhoneCode;
            set
            {
                if (value == null) return;
                _SelectGuardianPhoneCode = value;
                NotifyPropertyChanged("SelectGuardianPhoneCode");
                if (_SelectGuardianPhoneCode?.id != null)
                {
                    EnrollStudentsIPHEIModel.GuardianPhoneNoCode = _SelectGuardianPhoneCode.id;
                }

            }
        }



        public ObservableCollection<LookupsUiModel> GuardianRelationshipsList { get => _GuardianRelationshipsList; set { _GuardianRelationshipsList = value; NotifyPropertyChanged("GuardianRelationshipsList"); } }

        /// <summary>
        /// The model property it writes is spelled GuardianRelationShips, with a capital S in the
        /// middle.
        /// </summary>
        public LookupsUiModel SelectGuardianRelationships
        {
            get => _SelectGuardianRelationships;
            set
            {
                if (value == null) return;
                _SelectGuardianRelationships = value;
                NotifyPropertyChanged("SelectGuardianRelationships");
                if (_SelectGuardianRelationships?.id != null)
                {
                    EnrollStudentsIPHEIModel.GuardianRelationShips = _SelectGuardianRelationships.id;
                }

            }
        }




        public ObservableCollection<LookupsUiModel> GuardianEducationsList { get => _GuardianEducationsList; set { _GuardianEducationsList = value; NotifyPropertyChanged("GuardianEducationsList"); } }

        /// <summary>
        /// Copies the education level id into GuardianEducations and leaves the other guardian
        /// fields unchanged.
        /// </summary>
        public LookupsUiModel SelectGuardianEducations
        {
            get => _SelectGuardianEducations;
            set
            {
                if (value == null) return;
                _SelectGuardianEducations = value;
                NotifyPropertyChanged("SelectGuardianEducations");
                if (_SelectGuardianEducations?.id != null)
                {
                    EnrollStudentsIPHEIModel.GuardianEducations = _SelectGuardianEducations.id;
                }
            }
        }



        public ObservableCollection<LookupsUiModel> GuardianOccupationList { get => _GuardianOccupationList; set { _GuardianOccupationList = value; NotifyPropertyChanged("GuardianOccupationList"); } }

        /// <summary>
        /// Copies the occupation id into GuardianOccupation. The list comes from the bundle's
        /// JobCategories.
        /// </summary>
        public LookupsUiModel SelectGuardianOccupation
        {
            get => _SelectGuardianOccupation;
            set
            {
                if (value == null) return;
                _SelectGuardianOccupation = value;
                NotifyPropertyChanged("SelectGuardianOccupation");
                if (_SelectGuardianOccupation?.id != null)
                {
                    EnrollStudentsIPHEIModel.GuardianOccupation = _SelectGuardianOccupation.id;
                }
            }
        }
        #endregion

        #region Entry 3


        /// <summary>
        /// Filled once by LoadLookUpData. The choice made from it decides which zones
        /// SchoolJoneList receives.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SchoolTypesList { get => _SchoolTypesList; set { _SchoolTypesList = value; NotifyPropertyChanged("SchoolTypesList"); } }

        /// <summary>
        /// The first link of the school chain. A new real school type reloads SchoolJoneList and
        /// replaces the zone, school, certificate and study type selections with fresh empty items,
        /// so choices made for the previous type no longer show as selected.
        /// </summary>
        public LookupsUiModel SelectSchoolTypes
        {
            get => _SelectSchoolTypes;
            set
            {
                if (value == null) return;
                _SelectSchoolTypes = value;
                NotifyPropertyChanged("SelectSchoolTypes");
                if (_SelectSchoolTypes?.id != null)
                {
                    // As with emirates, "0" counts as no choice and goes straight to the counter.
                    if (_SelectSchoolTypes?.id != "0")
                    {
                        EnrollStudentsIPHEIModel.SchoolTypeId = _SelectSchoolTypes.id;
                        // SchoolType holds the type whose zones were last requested, and a null
                        // SchoolType compares as an empty string. The first pick of "2" compares
                        // "2" with "" and loads zones, and picking "2" again loads nothing.
                        if (EnrollStudentsIPHEIModel.SchoolTypeId != null && EnrollStudentsIPHEIModel.SchoolTypeId != (SchoolType == null ? string.Empty : SchoolType.id))
                        {
                            // SchoolType is assigned before the request is queued, so a repeat of
                            // the same type is suppressed even while the first zone request is
                            // still running.
                            SchoolType = _SelectSchoolTypes;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Zones depend only on the school type id. The queued lambda reads
                                // SchoolTypeId from the model when it runs, not when it was
                                // queued.
                                var responseSchool = await EnrollStudentsInPublicHEIController.GetSchoolZone(EnrollStudentsIPHEIModel.SchoolTypeId);
                                if (responseSchool.list.Count > 0)
                                {
                                    SchoolJoneList = new ObservableCollection<LookUpData>(responseSchool.list);
                                }

                                // The zone id is set to "0" so that Step3Validation reports the
                                // zone as not chosen until a new one is picked.
                                EnrollStudentsIPHEIModel.SchoolJoneId = "0";
                                // Each fresh LookUpData passes the null guard in its setter and
                                // replaces the visible selection. Whether that setter also writes
                                // the model depends on the fresh item's id.
                                SelectSchoolJone = new LookUpData();
                                SelectSchool =  new LookUpData();
                                SelectStudyCertificate =  new LookUpData();
                                SelectStudyType =  new LookUpData();
                                NotifyPropertyChanged("SelectSchoolJone");
                                NotifyPropertyChanged("SelectSchool");
                                NotifyPropertyChanged("SelectStudyCertificate");
                                NotifyPropertyChanged("SelectStudyType");

                            });

                        }
                        return;
                    }
                }
                // Counts school-type selections whose id is null or "0".
                firstSTNav++;
            }
        }





        /// <summary>
        /// SelectSchoolTypes replaces this with the zones for the chosen type. When the server
        /// returns no zones, the previous list stays.
        /// </summary>
        public ObservableCollection<LookUpData> SchoolJoneList { get => _SchoolJoneList; set { _SchoolJoneList = value; NotifyPropertyChanged("SchoolJoneList"); } }

        /// <summary>
        /// The second link of the school chain. Unlike the other links, it stores the zone's name,
        /// not its id, in SchoolJoneId and compares names to detect a change, so GetSchoolLookups
        /// receives the name. Two zones with the same name count as no change and trigger no
        /// reload.
        /// </summary>
        public LookUpData SelectSchoolJone
        {
            get => _SelectSchoolJone;
            set
            {
                if (value == null) return;
                _SelectSchoolJone = value;
                NotifyPropertyChanged("SelectSchoolJone");
                if (_SelectSchoolJone?.id != null)
                {
                    EnrollStudentsIPHEIModel.SchoolJoneId = _SelectSchoolJone.name;
                    // SchoolJone holds the zone whose schools were last requested. While it is
                    // null, the new name is compared with an empty string, so the first real zone
                    // always loads.
                    if (EnrollStudentsIPHEIModel.SchoolJoneId != null && EnrollStudentsIPHEIModel.SchoolJoneId != (SchoolJone == null ? string.Empty : SchoolJone.name))
                    {
                        SchoolJone = _SelectSchoolJone;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The school list depends on the school type, the zone name and the
                            // model's GenderId, so GenderId has to be set on the model before this
                            // point for the list to reflect it.
                            var responseSchoolZone = await EnrollStudentsInPublicHEIController.GetSchoolLookups(EnrollStudentsIPHEIModel.SchoolTypeId, EnrollStudentsIPHEIModel.SchoolJoneId, EnrollStudentsIPHEIModel.GenderId);
                            if (responseSchoolZone.list.Count > 0)
                            {
                                SchoolList = new ObservableCollection<LookUpData>(responseSchoolZone.list);
                            }

                            // The school id is set to "0" so that Step3Validation flags the school
                            // until a new one is picked. The certificate and study type selections
                            // below are replaced with fresh items too.
                            EnrollStudentsIPHEIModel.SchoolId = "0";
                            SelectSchool =  new LookUpData();
                            SelectStudyCertificate = new LookUpData();
                            SelectStudyType = new LookUpData();

                            
                            NotifyPropertyChanged("SelectSchool");
                            NotifyPropertyChanged("SelectStudyCertificate");
                            NotifyPropertyChanged("SelectStudyType");

                        });

                    }
                }
                else
                {
                    // Counts zone items with a null id. An item whose id is "0" is not caught
                    // here, and its name is stored as the zone.
                    firstSJ++;
                }
            }
        }


        public ObservableCollection<LookUpData> SchoolList { get => _SchoolList; set { _SchoolList = value; NotifyPropertyChanged("SchoolList"); } }

        /// <summary>
        /// The third link. It stores the school id, shows or hides the free-text school name, and
        /// reloads the study certificates when the school changes.
        /// </summary>
        public LookUpData SelectSchool
        {
            get => _SelectSchool;
            set
            {
                if (value == null) return;
                _SelectSchool = value;
                NotifyPropertyChanged("SelectSchool");
                if (_SelectSchool?.id != null)
                {
                    EnrollStudentsIPHEIModel.SchoolId = _SelectSchool.id;

                    // An exact, case-sensitive match on the item's name. Any other text, even one
                    // that differs only in case or spacing, hides the free-text school name.
                    if(_SelectSchool.name == "Other (Not in the List)")
                    {
                        // IsSchoolNameVisible also gates the school-name checks in
                        // Step3Validation, so the free-text name is only required while the field
                        // is shown.
                        IsSchoolNameVisible = true;
                    }
                    else
                    {
                        IsSchoolNameVisible = false;
                    }

                    // School holds the school whose certificates were last requested. A null
                    // School compares as an empty string.
                    if (EnrollStudentsIPHEIModel.SchoolId != null && EnrollStudentsIPHEIModel.SchoolId != (School == null ? string.Empty : School.id))
                    {
                        School = _SelectSchool;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Certificates depend only on the school id.
                            var responseStudyCertificate = await EnrollStudentsInPublicHEIController.GetStudyCertificate(EnrollStudentsIPHEIModel.SchoolId);
                            if (responseStudyCertificate.list.Count > 0)
                            {
                                StudyCertificateList = new ObservableCollection<LookUpData>(responseStudyCertificate.list);
                            }

                            // The certificate id is set to "0" so that validation treats it as not
                            // chosen until a new one is picked.
                            EnrollStudentsIPHEIModel.StudyCertificateId = "0";
                            SelectStudyCertificate = new LookUpData();
                            SelectStudyType = new LookUpData();
                            
                            NotifyPropertyChanged("SelectStudyCertificate");
                            NotifyPropertyChanged("SelectStudyType");
                        });

                    }
                }
                else
                {
                    // Counts school items with a null id, such as a fresh reset item whose id is
                    // null.
                    firstSC++;
                }
            }
        }

        public ObservableCollection<LookUpData> StudyCertificateList { get => _StudyCertificateList; set { _StudyCertificateList = value; NotifyPropertyChanged("StudyCertificateList"); } }

        /// <summary>
        /// The fourth link. When the certificate changes, it reloads the study types for it and
        /// replaces the study type selection with a fresh item.
        /// </summary>
        public LookUpData SelectStudyCertificate
        {
            get => _SelectStudyCertificate;
            set
            {
                if (value == null) return;
                _SelectStudyCertificate = value;
                NotifyPropertyChanged("SelectStudyCertificate");
                if (_SelectStudyCertificate?.id != null)
                {
                    EnrollStudentsIPHEIModel.StudyCertificateId = _SelectStudyCertificate.id;
                    // StudyCertificate holds the certificate whose study types were last
                    // requested, so re-picking the same certificate sends no request.
                    if (EnrollStudentsIPHEIModel.StudyCertificateId != null && EnrollStudentsIPHEIModel.StudyCertificateId != (StudyCertificate == null ? string.Empty : StudyCertificate.id))
                    {
                        StudyCertificate = _SelectStudyCertificate;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var responseStudyType = await EnrollStudentsInPublicHEIController.GetStudyType(EnrollStudentsIPHEIModel.StudyCertificateId);
                            if (responseStudyType.list.Count > 0)
                            {
                                StudyTypeList = new ObservableCollection<LookUpData>(responseStudyType.list);
                            }

                            // The study type id is set to "0" so that Step3Validation asks for it
                            // again.
                            EnrollStudentsIPHEIModel.StudyTypeId = "0";
                            SelectStudyType = new LookUpData();
                            
                            NotifyPropertyChanged("SelectStudyType");

                        });

                    }
                }
                else
                {
                    // Counts certificate items with a null id.
                    firstSSC++;
                }

            }


        }

        public ObservableCollection<LookUpData> StudyTypeList { get => _StudyTypeList; set { _StudyTypeList = value; NotifyPropertyChanged("StudyTypeList"); } }

        /// <summary>
        /// The last link. A changed study type triggers three requests, each filtered by
        /// StudyCertificateId, StudyTypeId, NationalityCategoryId and GenderId, which fill the
        /// preference, faculty and abroad-major lists.
        /// </summary>
        public LookUpData SelectStudyType
        {
            get => _SelectStudyType;
            set
            {
                if (value == null) return;
                _SelectStudyType = value;
                NotifyPropertyChanged("SelectStudyType");
                if (_SelectStudyType?.id != null)
                {
                    EnrollStudentsIPHEIModel.StudyTypeId = _SelectStudyType.id;
                    if (EnrollStudentsIPHEIModel.StudyTypeId != null && EnrollStudentsIPHEIModel.StudyTypeId != (StudyType == null ? string.Empty : StudyType.id))
                    {
                        StudyType = _SelectStudyType;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The three requests run one after another inside the queued lambda,
                            // and each awaits the one before it. An empty result leaves that
                            // request's lists as they were and does not stop the next request.
                            var responsePreferences = await EnrollStudentsInPublicHEIController.GetPreferences(EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId);
                            if (responsePreferences.list.Count > 0)
                            {
                                // PreferenceList and PreferenceList1 are two collections over the
                                // same item objects, because the ObservableCollection constructor
                                // copies references. An is_selected mark set on an item through
                                // one list is therefore seen through the other.
                                PreferenceList = new ObservableCollection<LookUpData>(responsePreferences.list);
                                PreferenceList1 = new ObservableCollection<LookUpData>(responsePreferences.list);
                            }

                            // The faculty request fills three collections that share items in the
                            // same way, so a mark set through UAEUFacultiesList also shows on the
                            // same item in the P2 and P3 lists.
                            var response = await EnrollStudentsInPublicHEIController.GetUAEUFaculties(EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId);
                            if (response.list.Count > 0)
                            {
                                UAEUFacultiesList = new ObservableCollection<LookUpData>(response.list);
                                UAEUFacultiesListP2 = new ObservableCollection<LookUpData>(response.list);
                                UAEUFacultiesListP3 = new ObservableCollection<LookUpData>(response.list);

                            }

                            // The abroad majors are shared across the three ScholarshipMajorChoice
                            // collections in the same way.
                            var responseAbroadMajors = await EnrollStudentsInPublicHEIController.GetAbroadMajors(EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId);
                            if (responseAbroadMajors.list.Count > 0)
                            {
                                ScholarshipMajorChoiceList = new ObservableCollection<LookUpData>(responseAbroadMajors.list);
                                ScholarshipMajorChoiceListP2 = new ObservableCollection<LookUpData>(responseAbroadMajors.list);
                                ScholarshipMajorChoiceListP3 = new ObservableCollection<LookUpData>(responseAbroadMajors.list);

                            }
                        });


                    }
                }
                else
                {
                    // Counts study-type items with a null id.
                    firstST++;
                }
            }
        }


        /// <summary>
        /// Checks the step 3 fields on EnrollStudentsIPHEIModel in a fixed order and stops at the
        /// first failure, showing an error alert that names the field. If every check passes, it
        /// can save a draft first and then calls SubmitMethodStep3. It is async void, so a caller
        /// cannot await it and gets control back before submission finishes.
        /// </summary>
        private async void Step3Validation(bool isSave)
        {
            try
            { 
                // Null, empty and "0" all count as no school type. "0" is the value the cascade
                // resets write.
                if (string.IsNullOrEmpty(EnrollStudentsIPHEIModel.SchoolTypeId) || EnrollStudentsIPHEIModel.SchoolTypeId == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.SchoolType, Resources.ApplicationResource.OK);
                    return;
                }
                else if (string.IsNullOrEmpty(EnrollStudentsIPHEIModel.SchoolJoneId) || EnrollStudentsIPHEIModel.SchoolJoneId == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " School Jone", Resources.ApplicationResource.OK);
                    return;
                }
                else if (string.IsNullOrEmpty(EnrollStudentsIPHEIModel.SchoolId) || EnrollStudentsIPHEIModel.SchoolId == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.School, Resources.ApplicationResource.OK);
                    return;
                }
                else if(IsSchoolNameVisible)
                {
                    // These checks run only while the free-text name is shown. A whitespace-only
                    // name is rejected first, then a name for which ValidationUtils.NumberOfCount
                    // returns less than 3.
                    if(String.IsNullOrWhiteSpace(EnrollStudentsIPHEIModel.SchoolName))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.SchoolName, Resources.ApplicationResource.OK);
                        return;
                    }

                    else if(ValidationUtils.NumberOfCount(EnrollStudentsIPHEIModel.SchoolName) < 3 )
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage +  " School name should be greater than 3 character", Resources.ApplicationResource.OK);
                        return;
                    }

                 }

                // This is a new if rather than an else-if. A shown school name that passed its
                // checks, or a hidden one, falls through to here, so the certificate and study
                // type are still checked.
                if (string.IsNullOrEmpty(EnrollStudentsIPHEIModel.StudyCertificateId) || EnrollStudentsIPHEIModel.StudyCertificateId == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " Study Certificate", Resources.ApplicationResource.OK);
                    return;
                }

                else if (string.IsNullOrEmpty(EnrollStudentsIPHEIModel.StudyTypeId) || EnrollStudentsIPHEIModel.StudyTypeId == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.StudyType, Resources.ApplicationResource.OK);
                    return;
                }
                else if(!string.IsNullOrEmpty(EnrollStudentsIPHEIModel.SISStudentNumber) && EnrollStudentsIPHEIModel.SISStudentNumber.Length < 15 )
                {
                    // SISStudentNumber is optional. Null or empty passes, a non-empty value
                    // shorter than 15 characters fails, and 15 or more characters pass.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " SISStudentNumber should be 15 number." , Resources.ApplicationResource.OK);
                    return;
                }

                // With isSave, the draft is stored first under the busy indicator.
                // SubmitMethodStep3 runs whether or not a draft was saved.
                if (isSave)
                {
                    ChangeBusyStatus(true, Resources.ApplicationResource.Loading);
                    await SaveDraft(true);
                    ChangeBusyStatus(false, null);
                }
                await SubmitMethodStep3();
            }
            catch (Exception ex)
            {
                // Any exception from the alerts, SaveDraft or SubmitMethodStep3 ends here with the
                // generic server-error dialog, and submission does not continue.
                ShowDialog(Resources.ApplicationResource.servererror,true);
            }
        }



        #endregion


        #region Entry 5
        /// <summary>
        /// Has the same shape as Step3Validation, but for the disability fields. The category and
        /// sub-category are required only when IsAnyDisability is true, and SelectHaveAnyDisability
        /// sets that flag from an id of "1".
        /// </summary>
        private async void Step4Validation(bool isSave)
        {
            try
            {
                // Null and "0" fail this check. Any other value, including an empty string,
                // passes.
                if (EnrollStudentsIPHEIModel.HaveAnyDisability == null || EnrollStudentsIPHEIModel.HaveAnyDisability == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.HaveAnyDisability, Resources.ApplicationResource.OK);
                    return;
                }
                if (IsAnyDisability)
                {

                    // The category "0" is the value the model keeps until a category is picked.
                    // The sub-category is checked only after the category passes.
                    if (EnrollStudentsIPHEIModel.DisabilityCategory == null || EnrollStudentsIPHEIModel.DisabilityCategory == "0")
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.DisabilityType, Resources.ApplicationResource.OK);
                        return;
                    }

                    else if (EnrollStudentsIPHEIModel.DisabilitySubCategory == null || EnrollStudentsIPHEIModel.DisabilitySubCategory == "0")
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.DisabilitySubCategory, Resources.ApplicationResource.OK);
                        return;

                    }


                }

                // Follows the same order as step 3: save the draft with isSave, then always
                // submit.
                if (isSave)
                {
                    ChangeBusyStatus(true, Resources.ApplicationResource.Loading);
                    await SaveDraft(true);
                    ChangeBusyStatus(false, null);
                }
                await SubmitMethodStep4();
            }
            catch (Exception ex)
            {
                // Any exception falls back to the server-error dialog, as in step 3.
                ShowDialog(Resources.ApplicationResource.servererror,true);
            }
        }

        /// <summary>
        /// Sets IsAnyDisability from the chosen id: "1" turns it on, and any other non-null id
        /// turns it off. DisabilityCategory and DisabilitySubCategory stay as they are, but
        /// Step4Validation skips them while the flag is off.
        /// </summary>
        public LookupsUiModel SelectHaveAnyDisability
        {
            get => _SelectHaveAnyDisability;
            set
            {
                if (value == null) return;
                _SelectHaveAnyDisability = value;
                NotifyPropertyChanged("SelectHaveAnyDisability");
                if (_SelectHaveAnyDisability?.id != null)
                {
                    EnrollStudentsIPHEIModel.HaveAnyDisability = _SelectHaveAnyDisability?.id;
                    if (EnrollStudentsIPHEIModel.HaveAnyDisability == "1")
                    {
                        IsAnyDisability = true;
                    }
                    else
                    {
                        IsAnyDisability = false;
                    }

                }
            }
        }

        public ObservableCollection<LookupsUiModel> HaveAnyDisabilityList { get => _HaveAnyDisabilityList; set { _HaveAnyDisabilityList = value; NotifyPropertyChanged("HaveAnyDisabilityList"); } }

        /// <summary>
        /// When the category changes, this reloads DisabilitySubCategoryList and resets the
        /// sub-category to "0" so that Step4Validation asks for it again. DisabilityCategorys
        /// remembers the category last requested, and a null one compares as an empty string.
        /// </summary>
        public LookupsUiModel SelectDisabilityCategory
        {
            get => _SelectDisabilityCategory;
            set
            {
                if (value == null) return;
                _SelectDisabilityCategory = value;
                NotifyPropertyChanged("SelectDisabilityCategory");

                if (_SelectDisabilityCategory?.id != null)
                {
                    EnrollStudentsIPHEIModel.DisabilityCategory = _SelectDisabilityCategory?.id;
                    if (EnrollStudentsIPHEIModel.DisabilityCategory != null && EnrollStudentsIPHEIModel.DisabilityCategory != (DisabilityCategorys == null ? string.Empty : DisabilityCategorys.id))
                    {
                        DisabilityCategorys = _SelectDisabilityCategory;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Sub-categories depend only on the category id. The lambda reads it
                            // from the model when it runs.
                            var responsedisabilitySubCategory = await EnrollStudentsInPublicHEIController.GetdisabilitySubCategory(EnrollStudentsIPHEIModel.DisabilityCategory);
                            if (responsedisabilitySubCategory.list.Count > 0)
                            {
                                DisabilitySubCategoryList = new ObservableCollection<LookUpData>(responsedisabilitySubCategory.list);

                            }

                            EnrollStudentsIPHEIModel.DisabilitySubCategory = "0";

                            // Replaces the shown sub-category with a fresh item. The "0" written
                            // just above remains in the model unless the fresh item's id is
                            // non-null.
                            SelectDisabilitySubCategory = new LookUpData();

                            NotifyPropertyChanged("SelectDisabilitySubCategory");


                        });
                    }
                }
            }
        }

        public ObservableCollection<LookupsUiModel> DisabilityCategoryList { get => _DisabilityCategoryList; set { _DisabilityCategoryList = value; NotifyPropertyChanged("DisabilityCategoryList"); } }

        /// <summary>
        /// The leaf of the disability cascade. An item with a null id only bumps firstDSC and
        /// leaves the model's sub-category as it was.
        /// </summary>
        public LookUpData SelectDisabilitySubCategory
        {
            get => _SelectDisabilitySubCategory;
            set
            {
                if (value == null) return;
                _SelectDisabilitySubCategory = value;
                NotifyPropertyChanged("SelectDisabilitySubCategory");
                if (_SelectDisabilitySubCategory?.id != null)
                {
                    EnrollStudentsIPHEIModel.DisabilitySubCategory = _SelectDisabilitySubCategory?.id;
                    return;
                }

                firstDSC++;
            }
        }


        #endregion


        #region FCHS
        /// <summary>
        /// Unlike the cascade setters above, this reloads FCHSProgramList on every selection with a
        /// non-null id, even when the same campus is picked again. The program request also sends
        /// the certificate, study type, nationality category and gender from the model, so those
        /// must be set first. The program selection is not cleared when the list changes.
        /// </summary>
        public LookupsUiModel SelectFchsCampuses
        {
            get { return this._SelectFchsCampuses; }
            set
            {
                if (value == null) { return; }
                this._SelectFchsCampuses = value;
                NotifyPropertyChanged("SelectFchsCampuses");
                if (_SelectFchsCampuses?.id != null)
                {
                    EnrollStudentsIPHEIModel.FCHSCampus = _SelectFchsCampuses?.id;
                    if (EnrollStudentsIPHEIModel.FCHSCampus != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            LookUpModel lookups_list = await EnrollStudentsInPublicHEIController.GetFCHSPrograms(EnrollStudentsIPHEIModel.FCHSCampus,
                                EnrollStudentsIPHEIModel.StudyCertificateId,
                                EnrollStudentsIPHEIModel.StudyTypeId,
                                EnrollStudentsIPHEIModel.NationalityCategoryId,
                                EnrollStudentsIPHEIModel.GenderId
                                );
                            // A null result or an empty list leaves FCHSProgramList as it was.
                            if (lookups_list != null && lookups_list.list.Count > 0)
                                FCHSProgramList = new ObservableCollection<LookUpData>(lookups_list.list);
                        });
                    }
                }
            }
        }
        #endregion

        #region Fchs Program Select
        /// <summary>
        /// SelectFchsCampuses replaces this list. Its items are LookUpData, not the LookupsUiModel
        /// used by the campus list.
        /// </summary>
        public ObservableCollection<LookUpData> FCHSProgramList
        {
            get
            {
                return _FCHSProgramList;
            }
            set
            {
                _FCHSProgramList = value;
                NotifyPropertyChanged("FCHSProgramList");
            }
        }
        /// <summary>
        /// Copies the program id into FCHSProgram. No other list depends on it.
        /// </summary>
        public LookUpData SelectFCHSProgram
        {
            get { return this._SelectFCHSProgram; }
            set
            {
                if (value == null) { return; }
                this._SelectFCHSProgram = value;
                NotifyPropertyChanged("SelectFCHSProgram");
                if (_SelectFCHSProgram?.id != null)
                {
                    EnrollStudentsIPHEIModel.FCHSProgram = _SelectFCHSProgram?.id;
                }
            }
        }
        #endregion

        #region KU
        /// <summary>
        /// Filled once by LoadLookUpData. The campus and program pickers in this region are
        /// independent, and no request links them.
        /// </summary>
        public ObservableCollection<LookupsUiModel> KuCampusesList
        {
            get
            {
                return _KuCampusesList;
            }
            set
            {
                _KuCampusesList = value;
                NotifyPropertyChanged("KuCampusesList");
            }
        }
        /// <summary>
        /// Copies the campus id into KUCampus. The program list is not filtered by campus.
        /// </summary>
        public LookupsUiModel SelectKuCampuses
        {
            get { return this._SelectKuCampuses; }
            set
            {
                if (value == null) { return; }
                this._SelectKuCampuses = value;
                NotifyPropertyChanged("SelectKuCampuses");
                if (_SelectKuCampuses?.id != null)
                {
                    EnrollStudentsIPHEIModel.KUCampus = _SelectKuCampuses?.id;
                }
            }
        }
        public ObservableCollection<LookupsUiModel> KuProgramsList
        {
            get
            {
                return _KuProgramsList;
            }
            set
            {
                _KuProgramsList = value;
                NotifyPropertyChanged("KuProgramsList");
            }
        }
        /// <summary>
        /// The program id goes into the model field named KUFaculty.
        /// </summary>
        public LookupsUiModel SelectKuPrograms
        {
            get { return this._SelectKuPrograms; }
            set
            {
                if (value == null) { return; }
                this._SelectKuPrograms = value;
                NotifyPropertyChanged("SelectKuPrograms");
                if (_SelectKuPrograms?.id != null)
                {
                    EnrollStudentsIPHEIModel.KUFaculty = _SelectKuPrograms?.id;
                }
            }
        }
        #endregion

        #region MBZ
        /// <summary>
        /// Filled by LoadLookUpData from the bundle's MbzCampuses. It has P2 and P3 counterparts
        /// that are built separately.
        /// </summary>
        public ObservableCollection<LookupsUiModel> MbzCampusesList
        {
            get
            {
                return _MbzCampusesList;
            }
            set
            {
                _MbzCampusesList = value;
                NotifyPropertyChanged("MbzCampusesList");
            }
        }
        /// <summary>
        /// Copies the campus id into MBZCampus without any request.
        /// </summary>
        public LookupsUiModel SelectMbzCampuses
        {
            get { return this._SelectMbzCampuses; }
            set
            {
                if (value == null) { return; }
                this._SelectMbzCampuses = value;
                NotifyPropertyChanged("SelectMbzCampuses");
                if (_SelectMbzCampuses?.id != null)
                {
                    EnrollStudentsIPHEIModel.MBZCampus = _SelectMbzCampuses?.id;
                }
            }
        }
        public ObservableCollection<LookupsUiModel> MbzProgramsList
        {
            get
            {
                return _MbzProgramsList;
            }
            set
            {
                _MbzProgramsList = value;
                NotifyPropertyChanged("MbzProgramsList");
            }
        }
        /// <summary>
        /// The program id goes into the model field named MBZFaculty.
        /// </summary>
        public LookupsUiModel SelectMbzPrograms
        {
            get { return this._SelectMbzPrograms; }
            set
            {
                if (value == null) { return; }
                this._SelectMbzPrograms = value;
                NotifyPropertyChanged("SelectMbzPrograms");
                if (_SelectMbzPrograms?.id != null)
                {
                    EnrollStudentsIPHEIModel.MBZFaculty = _SelectMbzPrograms?.id;
                }
            }
        }
        #endregion

        #region SU
        /// <summary>
        /// Filled by LoadLookUpData. Choosing a campus here does not change the program lists.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SuCampusesList
        {
            get
            {
                return _SuCampusesList;
            }
            set
            {
                _SuCampusesList = value;
                NotifyPropertyChanged("SuCampusesList");
            }
        }
        public LookupsUiModel SelectSuCampuses
        {
            get { return this._SelectSuCampuses; }
            set
            {
                if (value == null) { return; }
                this._SelectSuCampuses = value;
                NotifyPropertyChanged("SelectSuCampuses");
                if (_SelectSuCampuses?.id != null)
                {
                    EnrollStudentsIPHEIModel.SUCampus = _SelectSuCampuses?.id;
                }
            }
        }
        /// <summary>
        /// The first program list. SelectSuPrograms marks its items and derives SuProgramsList2
        /// from them.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SuProgramsList
        {
            get
            {
                return _SuProgramsList;
            }
            set
            {
                _SuProgramsList = value;
                NotifyPropertyChanged("SuProgramsList");
            }
        }
        /// <summary>
        /// The list for the second program: SuProgramsList without the first pick, rebuilt on every
        /// first-program selection.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SuProgramsList2
        {
            get
            {
                return _SuProgramsList2;
            }
            set
            {
                _SuProgramsList2 = value;
                NotifyPropertyChanged("SuProgramsList2");
            }
        }
        /// <summary>
        /// Stores the first program and rebuilds the second program's list so the first pick cannot
        /// be offered again there. It uses is_selected marks on the items of SuProgramsList, where
        /// 0 means available.
        /// </summary>
        public LookupsUiModel SelectSuPrograms
        {
            get { return this._SelectSuPrograms; }
            set
            {
                if (value == null) { return; }
                this._SelectSuPrograms = value;
                NotifyPropertyChanged("SelectSuPrograms");
                if (_SelectSuPrograms?.id != null)
                {
                    EnrollStudentsIPHEIModel.SUProgram1 = _SelectSuPrograms?.id;
                    // Clears marks 1 and 2 so a program excluded by an earlier first pick becomes
                    // available again.
                    foreach (LookupsUiModel item in SuProgramsList)
                    {
                        if (item.is_selected == 1 || item.is_selected == 2)
                        {
                            item.is_selected = 0;
                        }
                    }

                    foreach (LookupsUiModel item in SuProgramsList)
                    {
                        if (item.id == _SelectSuPrograms.id)
                        {
                            item.is_selected = 1;
                        }
                    }

                    // Example: with programs A, B and C and a first pick of B, B is marked 1 and
                    // SuProgramsList2 holds A and C. Switching the first pick to C clears B and
                    // yields A and B.
                    var programs = SuProgramsList.Where(t => t.is_selected == 0).ToList();
                    SuProgramsList2 = new ObservableCollection<LookupsUiModel>(programs);
                }
            }
        }
        /// <summary>
        /// Stores the second program id without marking any item, so nothing else is rebuilt.
        /// </summary>
        public LookupsUiModel SelectSuPrograms2
        {
            get { return this._SelectSuPrograms2; }
            set
            {
                if (value == null) { return; }
                this._SelectSuPrograms2 = value;
                NotifyPropertyChanged("SelectSuPrograms2");
                if (_SelectSuPrograms2?.id != null)
                {
                    EnrollStudentsIPHEIModel.SUProgram2 = _SelectSuPrograms2?.id;
                }
            }
        }
        #endregion

        #region RIT
        /// <summary>
        /// Filled by LoadLookUpData. The campus and program pickers here are not linked.
        /// </summary>
        public ObservableCollection<LookupsUiModel> RitCampusesList
        {
            get
            {
                return _RitCampusesList;
            }
            set
            {
                _RitCampusesList = value;
                NotifyPropertyChanged("RitCampusesList");
            }
        }
        /// <summary>
        /// Copies the campus id into RITCampus and starts no request.
        /// </summary>
        public LookupsUiModel SelectRitCampuses
        {
            get { return this._SelectRitCampuses; }
            set
            {
                if (value == null) { return; }
                this._SelectRitCampuses = value;
                NotifyPropertyChanged("SelectRitCampuses");
                if (_SelectRitCampuses?.id != null)
                {
                    EnrollStudentsIPHEIModel.RITCampus = _SelectRitCampuses?.id;
                }
            }
        }
        public ObservableCollection<LookupsUiModel> RitProgramsList
        {
            get
            {
                return _RitProgramsList;
            }
            set
            {
                _RitProgramsList = value;
                NotifyPropertyChanged("RitProgramsList");
            }
        }
        /// <summary>
        /// Copies the program id into RITProgram.
        /// </summary>
        public LookupsUiModel SelectRitPrograms
        {
            get { return this._SelectRitPrograms; }
            set
            {
                if (value == null) { return; }
                this._SelectRitPrograms = value;
                NotifyPropertyChanged("SelectRitPrograms");
                if (_SelectRitPrograms?.id != null)
                {
                    EnrollStudentsIPHEIModel.RITProgram = _SelectRitPrograms?.id;
                }
            }
        }
        #endregion

        #region AURAK
        /// <summary>
        /// Filled by LoadLookUpData, and has P2 and P3 counterparts.
        /// </summary>
        public ObservableCollection<LookupsUiModel> AurakCampusesList
        {
            get
            {
                return _AurakCampusesList;
            }
            set
            {
                _AurakCampusesList = value;
                NotifyPropertyChanged("AurakCampusesList");
            }
        }
        
        /// <summary>
        /// Copies the campus id into AURAKCampus. The major and program lists do not depend on it.
        /// </summary>
        public LookupsUiModel SelectAurakCampuses
        {
            get { return this._SelectAurakCampuses; }
            set
            {
                if (value == null) { return; }
                this._SelectAurakCampuses = value;
                NotifyPropertyChanged("SelectAurakCampuses");
                if (_SelectAurakCampuses?.id != null)
                {
                    EnrollStudentsIPHEIModel.AURAKCampus = _SelectAurakCampuses?.id;
                }
            }
        }
        public ObservableCollection<LookupsUiModel> AurakMajorsList
        {
            get
            {
                return _AurakMajorsList;
            }
            set
            {
                _AurakMajorsList = value;
                NotifyPropertyChanged("AurakMajorsList");
            }
        }
        /// <summary>
        /// Every selection with a non-null id reloads AurakProgramList through GetAURAKPrograms,
        /// even for the same major. An empty result keeps the old programs, and SelectAurakProgram
        /// is not cleared in either case.
        /// </summary>
        public LookupsUiModel SelectAurakMajors
        {
            get { return this._SelectAurakMajors; }
            set
            {
                if (value == null) { return; }
                this._SelectAurakMajors = value;
                NotifyPropertyChanged("SelectAurakMajors");
                if (_SelectAurakMajors?.id != null)
                {
                    EnrollStudentsIPHEIModel.AURAKMajor = _SelectAurakMajors?.id;

                    if (EnrollStudentsIPHEIModel.AURAKMajor != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            LookUpModel lookups_list = await EnrollStudentsInPublicHEIController.GetAURAKPrograms(EnrollStudentsIPHEIModel.AURAKMajor);
                            // Only a non-empty result replaces the list.
                            if (lookups_list.list.Count > 0)
                                AurakProgramList = new ObservableCollection<LookUpData>(lookups_list.list);
                        });
                    }
                }
            }
        }
        public ObservableCollection<LookUpData> AurakProgramList
        {
            get
            {
                return _AurakProgramList;
            }
            set
            {
                _AurakProgramList = value;
                NotifyPropertyChanged("AurakProgramList");
            }
        }
        /// <summary>
        /// Copies the program id into AURAKProgram.
        /// </summary>
        public LookUpData SelectAurakProgram
        {
            get { return this._SelectAurakProgram; }
            set
            {
                if (value == null) { return; }
                this._SelectAurakProgram = value;
                NotifyPropertyChanged("SelectAurakProgram");
                if (_SelectAurakProgram?.id != null)
                {
                    EnrollStudentsIPHEIModel.AURAKProgram = _SelectAurakProgram?.id;
                }
            }
        }
        #endregion

        #region Housing
        /// <summary>
        /// The one housing collection in this region. The five need-house setters below each write
        /// a separate model field and do not affect one another.
        /// </summary>
        public ObservableCollection<LookupsUiModel> HousingsList
        {
            get
            {
                return _HousingsList;
            }
            set
            {
                _HousingsList = value;
                NotifyPropertyChanged("HousingsList");
            }
        }
        /// <summary>
        /// Copies the housing answer into UAEUNeedHouse. The other four housing setters differ only
        /// in the model field they write.
        /// </summary>
        public LookupsUiModel SelectUAEUNeedHouse
        {
            get { return this._SelectUAEUNeedHouse; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUNeedHouse = value;
                NotifyPropertyChanged("SelectUAEUNeedHouse");
                if (_SelectUAEUNeedHouse?.id != null)
                {
                    EnrollStudentsIPHEIModel.UAEUNeedHouse = _SelectUAEUNeedHouse?.id;
                }
            }
        }
        public LookupsUiModel SelectKUNeedHouse
        {
            get { return this._SelectKUNeedHouse; }
            set
            {
                if (value == null) { return; }
                this._SelectKUNeedHouse = value;
                NotifyPropertyChanged("SelectKUNeedHouse");
                if (_SelectKUNeedHouse?.id != null)
                {
                    EnrollStudentsIPHEIModel.KUNeedHouse = _SelectKUNeedHouse?.id;
                }
            }
        }
        public LookupsUiModel SelectSUNeedHouse
        {
            get { return this._SelectSUNeedHouse; }
            set
            {
                if (value == null) { return; }
                this._SelectSUNeedHouse = value;
                NotifyPropertyChanged("SelectSUNeedHouse");
                if (_SelectSUNeedHouse?.id != null)
                {
                    EnrollStudentsIPHEIModel.SUNeedHouse = _SelectSUNeedHouse?.id;
                }
            }
        }
        public LookupsUiModel SelectRITNeedHouse
        {
            get { return this._SelectRITNeedHouse; }
            set
            {
                if (value == null) { return; }
                this._SelectRITNeedHouse = value;
                NotifyPropertyChanged("SelectRITNeedHouse");
                if (_SelectRITNeedHouse?.id != null)
                {
                    EnrollStudentsIPHEIModel.RITNeedHouse = _SelectRITNeedHouse?.id;
                }
            }
        }
        public LookupsUiModel SelectAURAKNeedHouse
        {
            get { return this._SelectAURAKNeedHouse; }
            set
            {
                if (value == null) { return; }
                this._SelectAURAKNeedHouse = value;
                NotifyPropertyChanged("SelectAURAKNeedHouse");
                if (_SelectAURAKNeedHouse?.id != null)
                {
                    EnrollStudentsIPHEIModel.AURAKNeedHouse = _SelectAURAKNeedHouse?.id;
                }
            }
        }
        #endregion

        #region Transportation
        /// <summary>
        /// The one transportation collection in this region. The three setters below each write
        /// their own model field.
        /// </summary>
        public ObservableCollection<LookupsUiModel> TransportationsList
        {
            get
            {
                return _TransportationsList;
            }
            set
            {
                _TransportationsList = value;
                NotifyPropertyChanged("TransportationsList");
            }
        }
        /// <summary>
        /// Copies the answer into KUNeedTransport. The RIT and AURAK setters below work the same
        /// way.
        /// </summary>
        public LookupsUiModel SelectKUNeedTransport
        {
            get { return this._SelectKUNeedTransport; }
            set
            {
                if (value == null) { return; }
                this._SelectKUNeedTransport = value;
                NotifyPropertyChanged("SelectKUNeedTransport");
                if (_SelectKUNeedTransport?.id != null)
                {
                    EnrollStudentsIPHEIModel.KUNeedTransport = _SelectKUNeedTransport?.id;
                }
            }
        }
        public LookupsUiModel SelectRITNeedTransport
        {
            get { return this._SelectRITNeedTransport; }
            set
            {
                if (value == null) { return; }
                this._SelectRITNeedTransport = value;
                NotifyPropertyChanged("SelectRITNeedTransport");
                if (_SelectRITNeedTransport?.id != null)
                {
                    EnrollStudentsIPHEIModel.RITNeedTransport = _SelectRITNeedTransport?.id;
                }
            }
        }
        public LookupsUiModel SelectAURAKNeedTransport
        {
            get { return this._SelectAURAKNeedTransport; }
            set
            {
                if (value == null) { return; }
                this._SelectAURAKNeedTransport = value;
                NotifyPropertyChanged("SelectAURAKNeedTransport");
                if (_SelectAURAKNeedTransport?.id != null)
                {
                    EnrollStudentsIPHEIModel.AURAKNeedTransport = _SelectAURAKNeedTransport?.id;
                }
            }
        }
        #endregion

        #region UAEU
        /// <summary>
        /// The first-choice faculty list, filled by SelectStudyType. Its items are shared with
        /// UAEUFacultiesListP2 and UAEUFacultiesListP3.
        /// </summary>
        public ObservableCollection<LookUpData> UAEUFacultiesList
        {
            get
            {
                return _UAEUFacultiesList;
            }
            set
            {
                _UAEUFacultiesList = value;
                NotifyPropertyChanged("UAEUFacultiesList");
            }
        }
        public ObservableCollection<LookUpData> UAEUFacultiesList1
        {
            get
            {
                return _UAEUFacultiesList1;
            }
            set
            {
                _UAEUFacultiesList1 = value;
                NotifyPropertyChanged("UAEUFacultiesList1");
            }
        }
        /// <summary>
        /// The second-choice list: UAEUFacultiesList without the item marked by the first choice,
        /// rebuilt by SelectUAEUFaculties1.
        /// </summary>
        public ObservableCollection<LookUpData> UAEUFacultiesList2
        {
            get
            {
                return _UAEUFacultiesList2;
            }
            set
            {
                _UAEUFacultiesList2 = value;
                NotifyPropertyChanged("UAEUFacultiesList2");
            }
        }
        /// <summary>
        /// The third-choice list: UAEUFacultiesList2 without the second choice, rebuilt by
        /// SelectUAEUFaculties2.
        /// </summary>
        public ObservableCollection<LookUpData> UAEUFacultiesList3
        {
            get
            {
                return _UAEUFacultiesList3;
            }
            set
            {
                _UAEUFacultiesList3 = value;
                NotifyPropertyChanged("UAEUFacultiesList3");
            }
        }
        /// <summary>
        /// Stores the first faculty choice, rebuilds UAEUFacultiesList2 without it, and loads that
        /// faculty's majors into UAEUMajorsList. The marks are 0 for available, 1 for the first
        /// choice and 2 for the second.
        /// </summary>
        public LookUpData SelectUAEUFaculties1
        {
            get { return this._SelectUAEUFaculties1; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUFaculties1 = value;
                NotifyPropertyChanged("SelectUAEUFaculties1");
                if (_SelectUAEUFaculties1?.id != null)
                {
                    EnrollStudentsIPHEIModel.UAEUChoice1 = _SelectUAEUFaculties1.id;
                    // Clears both marks. UAEUFacultiesList2 holds the same objects, so this also
                    // releases the second choice's mark, and that faculty shows up again when
                    // UAEUFacultiesList2 is rebuilt below.
                    foreach (LookUpData item in UAEUFacultiesList)
                    {
                        if (item.is_selected == 1 || item.is_selected == 2)
                        {
                            item.is_selected = 0;
                        }
                    }

                    foreach (LookUpData item in UAEUFacultiesList)
                    {
                        if (item.id == _SelectUAEUFaculties1.id)
                        {
                            item.is_selected = 1;
                        }
                    }

                    // Example: for faculties A, B, C and D with A picked first, A is marked 1 and
                    // UAEUFacultiesList2 is B, C, D. If C is then picked second and the first
                    // choice changes to B, A and C are cleared, B is marked 1, and
                    // UAEUFacultiesList2 becomes A, C, D.
                    var faculties = UAEUFacultiesList.Where(t => t.is_selected == 0).ToList();
                    UAEUFacultiesList2 = new ObservableCollection<LookUpData>(faculties);
                    if (EnrollStudentsIPHEIModel.UAEUChoice1 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The majors for the first faculty go to UAEUMajorsList. Each faculty
                            // choice has its own majors list, so the three loads do not overwrite
                            // each other.
                            LookUpModel lookups_list = await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice1);
                            if (lookups_list.list.Count > 0)
                                UAEUMajorsList = new ObservableCollection<LookUpData>(lookups_list.list);
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Stores the second faculty choice, rebuilds UAEUFacultiesList3 without it, and loads its
        /// majors into UAEUMajorsList1.
        /// </summary>
        public LookUpData SelectUAEUFaculties2
        {
            get { return this._SelectUAEUFaculties2; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUFaculties2 = value;

                NotifyPropertyChanged("SelectUAEUFaculties2");
                if (_SelectUAEUFaculties2?.id != null)
                {
                    EnrollStudentsIPHEIModel.UAEUChoice2 = _SelectUAEUFaculties2.id;
                    // Clears only mark 2. The first choice's mark 1 stays, and that item is not in
                    // UAEUFacultiesList2 anyway.
                    foreach (LookUpData item in UAEUFacultiesList2)
                    {
                        if (item.is_selected == 2)
                        {
                            item.is_selected = 0;
                        }
                    }

                    foreach (LookUpData item in UAEUFacultiesList2)
                    {
                        if (item.id == _SelectUAEUFaculties2.id)
                        {
                            item.is_selected = 2;
                        }
                    }

                    // Example: if UAEUFacultiesList2 is B, C, D and C is picked second, C is
                    // marked 2 and UAEUFacultiesList3 becomes B, D.
                    var faculties = UAEUFacultiesList2.Where(t => t.is_selected == 0).ToList();
                    UAEUFacultiesList3 = new ObservableCollection<LookUpData>(faculties);
                    if (EnrollStudentsIPHEIModel.UAEUChoice2 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            LookUpModel lookups_list = await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice2);
                            if (lookups_list.list.Count > 0)
                                UAEUMajorsList1 = new ObservableCollection<LookUpData>(lookups_list.list);
                        });
                    }
                }
                else
                {
                    // Counts second-choice items with a null id.
                    firstUAEUFaculties2Nav++;
                }
            }
        }
        /// <summary>
        /// The third choice marks nothing, because no later list is derived from it. It only stores
        /// UAEUChoice3 and loads UAEUMajorsList2.
        /// </summary>
        public LookUpData SelectUAEUFaculties3
        {
            get { return this._SelectUAEUFaculties3; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUFaculties3 = value;

                NotifyPropertyChanged("SelectUAEUFaculties3");
                if (_SelectUAEUFaculties3?.id != null)
                {
                    EnrollStudentsIPHEIModel.UAEUChoice3 = _SelectUAEUFaculties3.id;
                    if (EnrollStudentsIPHEIModel.UAEUChoice3 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            LookUpModel lookups_list = await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice3);
                            if (lookups_list.list.Count > 0)
                                UAEUMajorsList2 = new ObservableCollection<LookUpData>(lookups_list.list);
                        });
                    }
                }
                else
                {
                    // Counts third-choice items with a null id.
                    firstUAEF3++;
                }
            }
        }

        /// <summary>
        /// UAEUMajorsList, UAEUMajorsList1 and UAEUMajorsList2 hold the majors for faculty choices
        /// 1, 2 and 3. The list suffix runs one behind the choice number.
        /// </summary>
        public ObservableCollection<LookUpData> UAEUMajorsList
        {
            get
            {
                return _UAEUMajorsList;
            }
            set
            {
                _UAEUMajorsList = value;
                NotifyPropertyChanged("UAEUMajorsList");
            }
        }
        public ObservableCollection<LookUpData> UAEUMajorsList1
        {
            get
            {
                return _UAEUMajorsList1;
            }
            set
            {
                _UAEUMajorsList1 = value;
                NotifyPropertyChanged("UAEUMajorsList1");
            }
        }
        public ObservableCollection<LookUpData> UAEUMajorsList2
        {
            get
            {
                return _UAEUMajorsList2;
            }
            set
            {
                _UAEUMajorsList2 = value;
                NotifyPropertyChanged("UAEUMajorsList2");
            }
        }
        /// <summary>
        /// Copies the major into UAEUProgram1. An item with a null id leaves the model field
        /// unchanged and bumps firstUAEM1.
        /// </summary>
        public LookUpData SelectUAEUMajors1
        {
            get { return this._SelectUAEUMajors1; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUMajors1 = value;
                NotifyPropertyChanged("SelectUAEUMajors1");
                if (_SelectUAEUMajors1?.id != null)
                {
                    EnrollStudentsIPHEIModel.UAEUProgram1 = _SelectUAEUMajors1.id;
                }else
                {
                    firstUAEM1++;
                }
            }
        }
        /// <summary>
        /// Copies the major into UAEUProgram2. An item with a null id bumps firstUAEM2 instead.
        /// </summary>
        public LookUpData SelectUAEUMajors2
        {
            get { return this._SelectUAEUMajors2; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUMajors2 = value;
                NotifyPropertyChanged("SelectUAEUMajors2");
                if (_SelectUAEUMajors2?.id != null)
                {
                    EnrollStudentsIPHEIModel.UAEUProgram2 = _SelectUAEUMajors2.id;
                }
                else
                {
                    firstUAEM2++;
                }
            }
        }
        /// <summary>
        /// Copies the major into UAEUProgram3. An item with a null id bumps firstUAEM3 instead.
        /// </summary>
        public LookUpData SelectUAEUMajors3
        {
            get { return this._SelectUAEUMajors3; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUMajors3 = value;
                NotifyPropertyChanged("SelectUAEUMajors3");
                if (_SelectUAEUMajors3?.id != null)
                {
                    EnrollStudentsIPHEIModel.UAEUProgram3 = _SelectUAEUMajors3.id;
                }
                else
                {
                    firstUAEM3++;
                }
            }
        }
        #endregion

        #region HCT
        /// <summary>
        /// The root of the three-division chain below. LoadLookUpData does not fill it.
        /// </summary>
        public ObservableCollection<LookUpData> HCTCollegeList
        {
            get
            {
                return _HCTCollegeList;
            }
            set
            {
                _HCTCollegeList = value;
                NotifyPropertyChanged("HCTCollegeList");
            }
        }
        /// <summary>
        /// Every selection with a non-null id reloads HCTDivisionList, even for the same college.
        /// The existing division and major selections are not cleared, and HCTCollege is read again
        /// by each division's program request.
        /// </summary>
        public LookUpData SelectHCTCollege
        {
            get { return this._SelectHCTCollege; }
            set
            {
                if (value == null) { return; }
                this._SelectHCTCollege = value;
                NotifyPropertyChanged("SelectHCTCollege");
                if (_SelectHCTCollege?.id != null)
                {
                    EnrollStudentsIPHEIModel.HCTCollege = _SelectHCTCollege.id;
                    if (EnrollStudentsIPHEIModel.HCTCollege != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            LookUpModel lookups_list = await EnrollStudentsInPublicHEIController.GetHCTStreams(EnrollStudentsIPHEIModel.HCTCollege);
                            if (lookups_list.list.Count > 0)
                                HCTDivisionList = new ObservableCollection<LookUpData>(lookups_list.list);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// The first-division list, filled by SelectHCTCollege. SelectHCTDivision1 marks its items.
        /// </summary>
        public ObservableCollection<LookUpData> HCTDivisionList
        {
            get
            {
                return _HCTDivisionList;
            }
            set
            {
                _HCTDivisionList = value;
                NotifyPropertyChanged("HCTDivisionList");
            }
        }
        /// <summary>
        /// HCTDivisionList without the first division, rebuilt by SelectHCTDivision1.
        /// </summary>
        public ObservableCollection<LookUpData> HCTDivisionList1
        {
            get
            {
                return _HCTDivisionList1;
            }
            set
            {
                _HCTDivisionList1 = value;
                NotifyPropertyChanged("HCTDivisionList1");
            }
        }
        /// <summary>
        /// HCTDivisionList1 without the second division, rebuilt by SelectHCTDivision2.
        /// </summary>
        public ObservableCollection<LookUpData> HCTDivisionList2
        {
            get
            {
                return _HCTDivisionList2;
            }
            set
            {
                _HCTDivisionList2 = value;
                NotifyPropertyChanged("HCTDivisionList2");
            }
        }
        #endregion

        /// <summary>
        /// Uses the same two-mark scheme as the faculty choices. Marks 1 and 2 are cleared, the new
        /// pick is marked 1, and HCTDivisionList1 is rebuilt from the unmarked items.
        /// </summary>
        public LookUpData SelectHCTDivision1
        {
            get { return _SelectHCTDivision1; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTDivision1 = value;
                NotifyPropertyChanged("SelectHCTDivision1");
                if (_SelectHCTDivision1 != null && _SelectHCTDivision1.id != null)
                {
                    EnrollStudentsIPHEIModel.HCTDivision1 = _SelectHCTDivision1.id;
                    foreach (var model in HCTDivisionList)
                    {
                        if (model.is_selected == 1 || model.is_selected == 2)
                            model.is_selected = 0;
                    }
                    foreach (var model in HCTDivisionList)
                    {
                        if (model.id == _SelectHCTDivision1.id)
                            model.is_selected = 1;
                    }
                    // Example: for divisions A, B and C with B picked first, HCTDivisionList1
                    // becomes A, C.
                    var Data = HCTDivisionList.Where(t => t.is_selected == 0).ToList();

                    HCTDivisionList1 = new ObservableCollection<LookUpData>(Data);
                    if (EnrollStudentsIPHEIModel.HCTDivision1 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Programs are requested for the college in HCTCollege together with
                            // this division and land in HCTMajorList.
                            var Result = await EnrollStudentsInPublicHEIController.GetHCTPrograms(EnrollStudentsIPHEIModel.HCTCollege, EnrollStudentsIPHEIModel.HCTDivision1);
                            if (Result.list.Count > 0)
                            {
                                HCTMajorList = new ObservableCollection<LookUpData>(Result.list);
                            }
                        });
                    }
                }
                else
                    firstHCTD1++;
            }
        }

        /// <summary>
        /// Clears and sets only mark 2 on the shared items in HCTDivisionList1, so the first
        /// division stays excluded, and HCTDivisionList2 is rebuilt from the items still marked 0.
        /// </summary>
        public LookUpData SelectHCTDivision2
        {
            get { return _SelectHCTDivision2; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTDivision2 = value;
                NotifyPropertyChanged("SelectHCTDivision2");
                if (_SelectHCTDivision2 != null && _SelectHCTDivision2.id != null)
                {
                    EnrollStudentsIPHEIModel.HCTDivision2 = _SelectHCTDivision2.id;
                    foreach (var model in HCTDivisionList1)
                    {
                        if (model.is_selected == 2)
                            model.is_selected = 0;
                    }
                    foreach (var model in HCTDivisionList1)
                    {
                        if (model.id == _SelectHCTDivision2.id)
                            model.is_selected = 2;
                    }
                    var Data = HCTDivisionList1.Where(t => t.is_selected == 0).ToList();

                    HCTDivisionList2 = new ObservableCollection<LookUpData>(Data);
                    if (EnrollStudentsIPHEIModel.HCTDivision2 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The second division's programs go to HCTMajorList1.
                            var Result = await EnrollStudentsInPublicHEIController.GetHCTPrograms(EnrollStudentsIPHEIModel.HCTCollege, EnrollStudentsIPHEIModel.HCTDivision2);
                            if (Result.list.Count > 0)
                            {
                                HCTMajorList1 = new ObservableCollection<LookUpData>(Result.list);
                            }
                        });
                    }
                }
                else
                    firstHCTD2++;
            }
        }

        /// <summary>
        /// The third division marks nothing, because no further list is derived from it. It only
        /// loads HCTMajorList2.
        /// </summary>
        public LookUpData SelectHCTDivision3
        {
            get { return _SelectHCTDivision3; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTDivision3 = value;
                NotifyPropertyChanged("SelectHCTDivision3");
                if (_SelectHCTDivision3 != null && _SelectHCTDivision3.id != null)
                {
                    EnrollStudentsIPHEIModel.HCTDivision3 = _SelectHCTDivision3.id;
                    if (EnrollStudentsIPHEIModel.HCTDivision3 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var Result = await EnrollStudentsInPublicHEIController.GetHCTPrograms(EnrollStudentsIPHEIModel.HCTCollege, EnrollStudentsIPHEIModel.HCTDivision3);
                            if (Result.list.Count > 0)
                            {
                                HCTMajorList2 = new ObservableCollection<LookUpData>(Result.list);
                            }
                        });
                    }
                }
                else
                    firstHCTD3++;
            }
        }

        /// <summary>
        /// HCTMajorList, HCTMajorList1 and HCTMajorList2 receive the programs for division choices
        /// 1, 2 and 3.
        /// </summary>
        public ObservableCollection<LookUpData> HCTMajorList
        {
            get { return _HCTMajorList; }
            set
            {
                _HCTMajorList = value;
                NotifyPropertyChanged("HCTMajorList");
            }
        }

        public ObservableCollection<LookUpData> HCTMajorList1
        {
            get { return _HCTMajorList1; }
            set
            {
                _HCTMajorList1 = value;
                NotifyPropertyChanged("HCTMajorList1");
            }
        }

        public ObservableCollection<LookUpData> HCTMajorList2
        {
            get { return _HCTMajorList2; }
            set
            {
                _HCTMajorList2 = value;
                NotifyPropertyChanged("HCTMajorList2");
            }
        }

        /// <summary>
        /// Copies the program into HCTMajor1. An item with a null id only bumps firstHCTM1.
        /// </summary>
        public LookUpData SelectHCTMajor1
        {
            get { return _SelectHCTMajor1; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTMajor1 = value;
                NotifyPropertyChanged("SelectHCTMajor1");
                if (_SelectHCTMajor1 != null && _SelectHCTMajor1.id != null)
                {
                    EnrollStudentsIPHEIModel.HCTMajor1 = _SelectHCTMajor1.id;
                }
                else
                    firstHCTM1++;
            }
        }

        /// <summary>
        /// Copies the program into HCTMajor2. An item with a null id only bumps firstHCTM2.
        /// </summary>
        public LookUpData SelectHCTMajor2
        {
            get { return _SelectHCTMajor2; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTMajor2 = value;
                NotifyPropertyChanged("SelectHCTMajor2");
                if (_SelectHCTMajor2 != null && _SelectHCTMajor2.id != null)
                {
                    EnrollStudentsIPHEIModel.HCTMajor2 = _SelectHCTMajor2.id;
                }
                else
                    firstHCTM2++;
            }
        }

        /// <summary>
        /// Copies the program into HCTMajor3. An item with a null id only bumps firstHCTM3.
        /// </summary>
        public LookUpData SelectHCTMajor3
        {
            get { return _SelectHCTMajor3; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTMajor3 = value;
                NotifyPropertyChanged("SelectHCTMajor3");
                if (_SelectHCTMajor3 != null && _SelectHCTMajor3.id != null)
                {
                    EnrollStudentsIPHEIModel.HCTMajor3 = _SelectHCTMajor3.id;
                }
                else
                    firstHCTM3++;
            }
        }

        /// <summary>
        /// The campus list for the faculty and program chain below. LoadLookUpData does not fill
        /// it.
        /// </summary>
        public ObservableCollection<LookUpData> ZUCampusList
        {
            get { return _ZUCampusList; }
            set
            {
                _ZUCampusList = value;
                NotifyPropertyChanged("ZUCampusList");
            }
        }

        /// <summary>
        /// Stores the campus only, and picking a campus reloads no list. SelectZUFaculty and
        /// SelectZUFaculty2 send ZUCampus with their program requests, so the campus has to be set
        /// before the faculties.
        /// </summary>
        public LookUpData SelectZUCampus
        {
            get { return _SelectZUCampus; }
            set
            {
                if (value == null)
                    return;
                _SelectZUCampus = value;
                NotifyPropertyChanged("SelectZUCampus");
                if (_SelectZUCampus != null && _SelectZUCampus.id != null)
                {
                    EnrollStudentsIPHEIModel.ZUCampus = _SelectZUCampus.id;
                }
            }
        }

        public ObservableCollection<LookUpData> ZUFacultyList
        {
            get { return _ZUFacultyList; }
            set
            {
                _ZUFacultyList = value;
                NotifyPropertyChanged("ZUFacultyList");
            }
        }

        public ObservableCollection<LookUpData> ZUFacultyList2
        {
            get { return _ZUFacultyList2; }
            set
            {
                _ZUFacultyList2 = value;
                NotifyPropertyChanged("ZUFacultyList2");
            }
        }

        /// <summary>
        /// Stores the first faculty, rebuilds ZUFacultyList2 without it using marks 1 and 2, and
        /// loads programs for the campus and this faculty into ZUProgramList.
        /// </summary>
        public LookUpData SelectZUFaculty
        {
            get { return _SelectZUFaculty; }
            set
            {
                if (value == null)
                    return;
                _SelectZUFaculty = value;
                NotifyPropertyChanged("SelectZUFaculty");
                if (_SelectZUFaculty != null && _SelectZUFaculty.id != null)
                {
                    EnrollStudentsIPHEIModel.ZUFaculty = _SelectZUFaculty.id;
                    foreach (var model in ZUFacultyList)
                    {
                        if (model.is_selected == 1 || model.is_selected == 2)
                            model.is_selected = 0;
                    }
                    foreach (var model in ZUFacultyList)
                    {
                        if (model.id == _SelectZUFaculty.id)
                            model.is_selected = 1;
                    }
                    // Example: for faculties A, B and C with A picked first, A is marked 1 and
                    // ZUFacultyList2 becomes B, C.
                    var Data = ZUFacultyList.Where(t => t.is_selected == 0).ToList();

                    ZUFacultyList2 = new ObservableCollection<LookUpData>(Data);


                    if (EnrollStudentsIPHEIModel.ZUFaculty != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var Result = await EnrollStudentsInPublicHEIController.GetZUPrograms(EnrollStudentsIPHEIModel.ZUCampus, EnrollStudentsIPHEIModel.ZUFaculty);
                            if (Result.list.Count > 0)
                            {
                                ZUProgramList = new ObservableCollection<LookUpData>(Result.list);
                            }
                        });
                    }

                }
            }
        }

        /// <summary>
        /// The second faculty marks nothing. It stores ZUFaculty2 and loads ZUProgramList2 for the
        /// current ZUCampus.
        /// </summary>
        public LookUpData SelectZUFaculty2
        {
            get { return _SelectZUFaculty2; }
            set
            {
                if (value == null)
                    return;
                _SelectZUFaculty2 = value;
                NotifyPropertyChanged("SelectZUFaculty2");
                if (_SelectZUFaculty2 != null && _SelectZUFaculty2.id != null)
                {
                    EnrollStudentsIPHEIModel.ZUFaculty2 = _SelectZUFaculty2.id;
                    if (EnrollStudentsIPHEIModel.ZUFaculty2 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var Result = await EnrollStudentsInPublicHEIController.GetZUPrograms(EnrollStudentsIPHEIModel.ZUCampus, EnrollStudentsIPHEIModel.ZUFaculty2);
                            if (Result.list.Count > 0)
                            {
                                ZUProgramList2 = new ObservableCollection<LookUpData>(Result.list);
                            }
                        });
                    }
                }
                else
                    firstZUF2++;
            }
        }

        public ObservableCollection<LookUpData> ZUProgramList
        {
            get { return _ZUProgramList; }
            set
            {
                _ZUProgramList = value;
                NotifyPropertyChanged("ZUProgramList");
            }
        }

        public ObservableCollection<LookUpData> ZUProgramList2
        {
            get { return _ZUProgramList2; }
            set
            {
                _ZUProgramList2 = value;
                NotifyPropertyChanged("ZUProgramList2");
            }
        }

        /// <summary>
        /// Copies the program into ZUProgram. An item with a null id bumps firstZUP instead.
        /// </summary>
        public LookUpData SelectZUProgram
        {
            get { return _SelectZUProgram; }
            set
            {
                if (value == null)
                    return;
                _SelectZUProgram = value;
                NotifyPropertyChanged("SelectZUProgram");
                if (_SelectZUProgram != null && _SelectZUProgram.id != null)
                {
                    EnrollStudentsIPHEIModel.ZUProgram = _SelectZUProgram.id;
                }
                else
                    firstZUP++;
            }
        }

        /// <summary>
        /// Copies the program into ZUProgram2. An item with a null id bumps firstZUP2 instead.
        /// </summary>
        public LookUpData SelectZUProgram2
        {
            get { return _SelectZUProgram2; }
            set
            {
                if (value == null)
                    return;
                _SelectZUProgram2 = value;
                NotifyPropertyChanged("SelectZUProgram2");
                if (_SelectZUProgram2 != null && _SelectZUProgram2.id != null)
                {
                    EnrollStudentsIPHEIModel.ZUProgram2 = _SelectZUProgram2.id;
                }
                else
                    firstZUP2++;
            }
        }

        /// <summary>
        /// Filled by SelectStudyType together with its P2 and P3 copies, which all share the same
        /// items.
        /// </summary>
        public ObservableCollection<LookUpData> ScholarshipMajorChoiceList
        {
            get { return _ScholarshipMajorChoiceList; }
            set
            {
                _ScholarshipMajorChoiceList = value;
                NotifyPropertyChanged("ScholarshipMajorChoiceList");
            }
        }

        /// <summary>
        /// Every selection with a non-null id reloads ScholarshipProgramChoiceList through
        /// GetAbroadPrograms, even for the same major. The program selection is not cleared, and an
        /// empty result keeps the previous programs.
        /// </summary>
        public LookUpData SelectScholarshipMajorChoice
        {
            get { return _SelectScholarshipMajorChoice; }
            set
            {
                if (value == null)
                    return;
                _SelectScholarshipMajorChoice = value;
                NotifyPropertyChanged("SelectScholarshipMajorChoice");
                if (_SelectScholarshipMajorChoice != null && _SelectScholarshipMajorChoice.id != null)
                {
                    EnrollStudentsIPHEIModel.ScholarshipMajorChoice1 = _SelectScholarshipMajorChoice.id;
                    if (EnrollStudentsIPHEIModel.ScholarshipMajorChoice1 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var Result = await EnrollStudentsInPublicHEIController.GetAbroadPrograms(EnrollStudentsIPHEIModel.ScholarshipMajorChoice1);
                            if (Result.list.Count > 0)
                            {
                                ScholarshipProgramChoiceList = new ObservableCollection<LookUpData>(Result.list);
                            }
                        });
                    }
                }
            }
        }

        public ObservableCollection<LookUpData> ScholarshipProgramChoiceList
        {
            get { return _ScholarshipProgramChoiceList; }
            set
            {
                _ScholarshipProgramChoiceList = value;
                NotifyPropertyChanged("ScholarshipProgramChoiceList");
            }
        }

        /// <summary>
        /// Copies the program into ScholarshipProgramChoice1.
        /// </summary>
        public LookUpData SelectScholarshipProgramChoice
        {
            get { return _SelectScholarshipProgramChoice; }
            set
            {
                if (value == null)
                    return;
                _SelectScholarshipProgramChoice = value;
                NotifyPropertyChanged("SelectScholarshipProgramChoice");
                if (_SelectScholarshipProgramChoice != null && _SelectScholarshipProgramChoice.id != null)
                {
                    EnrollStudentsIPHEIModel.ScholarshipProgramChoice1 = _SelectScholarshipProgramChoice.id;
                }
            }
        }

        /// <summary>
        /// Filled by LoadLookUpData from the bundle's AbroadCountries, with separate P2 and P3
        /// copies.
        /// </summary>
        public ObservableCollection<LookupsUiModel> AbroadCountriesList
        {
            get { return _AbroadCountriesList; }
            set
            {
                _AbroadCountriesList = value;
                NotifyPropertyChanged("AbroadCountriesList");
            }
        }

        /// <summary>
        /// Copies the country into ScholarshipCountryChoice1. The country does not filter the major
        /// or program requests, which depend only on the study-type chain and the chosen major.
        /// </summary>
        public LookupsUiModel SelectAbroadCountries
        {
            get { return _SelectAbroadCountries; }
            set
            {
                if (value == null)
                    return;
                _SelectAbroadCountries = value;
                NotifyPropertyChanged("SelectAbroadCountries");
                if (_SelectAbroadCountries != null && _SelectAbroadCountries.id != null)
                {
                    EnrollStudentsIPHEIModel.ScholarshipCountryChoice1 = _SelectAbroadCountries.id;
                }
            }
        }

        // UAE
        public bool IsUAEUniversityP2
        {
            // The Is...P2 flags from here down are plain bindable booleans. Each setter announces
            // the change every time and changes no other state.
            get { return _IsUAEUniversityP2; }
            set
            {
                _IsUAEUniversityP2 = value;
                NotifyPropertyChanged("IsUAEUniversityP2");
            }
        }
        //hct
        public bool IsHigherCTVisibleP2
        {
            get { return _IsHigherCTVisibleP2; }
            set
            {
                _IsHigherCTVisibleP2 = value;
                NotifyPropertyChanged("IsHigherCTVisibleP2");
            }
        }
        //Zayed
        public bool IsZayedUniversityVisibleP2
        {
            get { return _IsZayedUniversityVisibleP2; }
            set
            {
                _IsZayedUniversityVisibleP2 = value;
                NotifyPropertyChanged("IsZayedUniversityVisibleP2");
            }
        }
        //MBZ
        public bool IsMBZUniversityVisibleP2
        {
            get { return _IsMBZUniversityVisibleP2; }
            set
            {
                _IsMBZUniversityVisibleP2 = value;
                NotifyPropertyChanged("IsMBZUniversityVisibleP2");
            }
        }
        //Sorbonne
        public bool IsSorbonneUniversityVisibleP2
        {
            get { return _IsSorbonneUniversityVisibleP2; }
            set
            {
                _IsSorbonneUniversityVisibleP2 = value;
                NotifyPropertyChanged("IsSorbonneUniversityVisibleP2");
            }
        }
        //RIT
        public bool IsRITVisibleP2
        {
            get { return _IsRITVisibleP2; }
            set
            {
                _IsRITVisibleP2 = value;
                NotifyPropertyChanged("IsRITVisibleP2");
            }
        }
        //AURAK
        public bool IsAURAKVisibleP2
        {
            get { return _IsAURAKVisibleP2; }
            set
            {
                _IsAURAKVisibleP2 = value;
                NotifyPropertyChanged("IsAURAKVisibleP2");
            }
        }
        //KUST
        public bool IsKUSTVisibleP2
        {
            get { return _IsKUSTVisibleP2; }
            set
            {
                _IsKUSTVisibleP2 = value;
                NotifyPropertyChanged("IsKUSTVisibleP2");
            }
        }
        //ADVETI
        public bool IsADVETIVisibleP2
        {
            get { return _IsADVETIVisibleP2; }
            set
            {
                _IsADVETIVisibleP2 = value;
                NotifyPropertyChanged("IsADVETIVisibleP2");
            }
        }
        //ADPOLY
        public bool IsADPOLYVisibleP2
        {
            get { return _IsADPOLYVisibleP2; }
            set
            {
                _IsADPOLYVisibleP2 = value;
                NotifyPropertyChanged("IsADPOLYVisibleP2");
            }
        }
        //Abroad
        public bool IsABROADVisibleP2
        {
            get { return _IsABROADVisibleP2; }
            set
            {
                _IsABROADVisibleP2 = value;
                NotifyPropertyChanged("IsABROADVisibleP2");
            }
        }

        /// <summary>
        /// SelectStudyType fills only PreferenceList and PreferenceList1, not this list.
        /// </summary>
        public ObservableCollection<LookUpData> PreferenceList2
        {
            get { return _PreferenceList2; }
            set
            {
                _PreferenceList2 = value;
                NotifyPropertyChanged("PreferenceList2");
            }
        }
    }
}
