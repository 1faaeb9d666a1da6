using JaldeZo.API.Controllers;
using JaldeZo.Common.CommonData;
using JaldeZo.Common.CommonUtilitesr;
using JaldeZo.Common.Constants;
using JaldeZo.Common.CustomControls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.Views;
using Microsoft.AppCenter.Crashes;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        #region Method
        private async Task LoadLookUpData()
        {
            try
            {
                EnrollSInPublicHEILookupsJsonModel Lookups = await EnrollStudentsInPublicHEIController.GetEnrollSInPHEILookups();

                if (Lookups != null)
                {
                    EnrollPublicHEILookups = Lookups;
                    NationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Citizenships.ToList()));
                    GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Genders.ToList()));
                    MaritalStatusList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MaritalStatuses.ToList()));

                    var countriesList = await ConfigurationController.GetCountriesForNapo();
                    var Countries = new List<LookupsJsonModel>();
                    if (countriesList != null && countriesList.Any())
                    {
                        Countries = countriesList.Select(c => new LookupsJsonModel
                        {
                            id = c.Id.ToString(),
                            NameEN = c.NameEn,
                            NameAR = c.NameAr
                        }).ToList();
                    }

                    if (Countries.Any())
                    {
                            StudentNationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(Countries));
                            MotherNationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(Countries));

                    }

                    PassportTypeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.PassportTypes.ToList()));
                    MobileCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MobilePhoneCodes.ToList()));
                    MobileCode2List = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.MobilePhoneCodes.ToList()));
                    ResidencePhoneCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.PhoneCodes.ToList()));
                    GuardianPhoneCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.PhoneCodes.ToList()));
                    GuardianRelationshipsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.Relationships.ToList()));
                    GuardianEducationsList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.EducationLevels.ToList()));
                    GuardianOccupationList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.JobCategories.ToList()));
                    SchoolTypesList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.SchoolTypes.ToList()));
                    HaveAnyDisabilityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.YesNos.ToList()));
                    DisabilityCategoryList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(EnrollPublicHEILookups.DisabilityCategories.ToList()));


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
                Crashes.TrackError(ex);
            }
        }
        #endregion
    }
}
