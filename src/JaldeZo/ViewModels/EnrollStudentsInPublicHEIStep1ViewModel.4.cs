using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeZo.Model.UiModels;
using JaldeZo.Services;
using JaldeZo.Views;
using JaldeZo.API.Controllers;
using Prism.Services;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel:newBaseViewModel
    {
        public LookUpData SelectHCTDivision1
        {
            get { return _SelectHCTDivision1; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTDivision1 = value;
                NotifyPropertyChanged("SelectHCTDivision1");
                if (_SelectHCTDivision1 != null && _SelectHCTDivision1.id != null && firstHCTD1 > 1)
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
                    var Data = HCTDivisionList.Where(t => t.is_selected == 0).ToList();

                    HCTDivisionList1 = new ObservableCollection<LookUpData>(Data);
                    if (EnrollStudentsIPHEIModel.HCTDivision1 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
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

        public LookUpData SelectHCTDivision2
        {
            get { return _SelectHCTDivision2; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTDivision2 = value;
                NotifyPropertyChanged("SelectHCTDivision2");
                if (_SelectHCTDivision2 != null && _SelectHCTDivision2.id != null && firstHCTD2 > 1)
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

        public LookUpData SelectHCTDivision3
        {
            get { return _SelectHCTDivision3; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTDivision3 = value;
                NotifyPropertyChanged("SelectHCTDivision3");
                if (_SelectHCTDivision3 != null && _SelectHCTDivision3.id != null && firstHCTD3 > 1)
                {
                    EnrollStudentsIPHEIModel.HCTDivision3 = _SelectHCTDivision3.id;
                    if (EnrollStudentsIPHEIModel.HCTDivision3 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {

                        });
                    }
                }
                else
                    firstHCTD3++;
            }
        }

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

        public LookUpData SelectHCTMajor1
        {
            get { return _SelectHCTMajor1; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTMajor1 = value;
                NotifyPropertyChanged("SelectHCTMajor1");
                if (_SelectHCTMajor1 != null && _SelectHCTMajor1.id != null && firstHCTM1 > 1)
                {
                    EnrollStudentsIPHEIModel.HCTMajor1 = _SelectHCTMajor1.id;
                }
                else
                    firstHCTM1++;
            }
        }

        public LookUpData SelectHCTMajor2
        {
            get { return _SelectHCTMajor2; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTMajor2 = value;
                NotifyPropertyChanged("SelectHCTMajor2");
                if (_SelectHCTMajor2 != null && _SelectHCTMajor2.id != null && firstHCTM2 > 1)
                {
                    EnrollStudentsIPHEIModel.HCTMajor2 = _SelectHCTMajor2.id;
                }
                else
                    firstHCTM2++;
            }
        }

        public LookUpData SelectHCTMajor3
        {
            get { return _SelectHCTMajor3; }
            set
            {
                if (value == null)
                    return;
                _SelectHCTMajor3 = value;
                NotifyPropertyChanged("SelectHCTMajor3");
                if (_SelectHCTMajor3 != null && _SelectHCTMajor3.id != null && firstHCTM3 > 2)
                {
                    EnrollStudentsIPHEIModel.HCTMajor3 = _SelectHCTMajor3.id;
                }
                else
                    firstHCTM3++;
            }
        }

        public ObservableCollection<LookUpData> ZUCampusList
        {
            get { return _ZUCampusList; }
            set
            {
                _ZUCampusList = value;
                NotifyPropertyChanged("ZUCampusList");
            }
        }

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

        public LookUpData SelectZUFaculty2
        {
            get { return _SelectZUFaculty2; }
            set
            {
                if (value == null)
                    return;
                _SelectZUFaculty2 = value;
                NotifyPropertyChanged("SelectZUFaculty2");
                if (_SelectZUFaculty2 != null && _SelectZUFaculty2.id != null && firstZUF2 > 1)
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

        public LookUpData SelectZUProgram
        {
            get { return _SelectZUProgram; }
            set
            {
                if (value == null)
                    return;
                _SelectZUProgram = value;
                NotifyPropertyChanged("SelectZUProgram");
                if (_SelectZUProgram != null && _SelectZUProgram.id != null && firstZUP > 1)
                {
                    EnrollStudentsIPHEIModel.ZUProgram = _SelectZUProgram.id;
                }
                else
                    firstZUP++;
            }
        }

        public LookUpData SelectZUProgram2
        {
            get { return _SelectZUProgram2; }
            set
            {
                if (value == null)
                    return;
                _SelectZUProgram2 = value;
                NotifyPropertyChanged("SelectZUProgram2");
                if (_SelectZUProgram2 != null && _SelectZUProgram2.id != null && firstZUP2 > 1)
                {
                    EnrollStudentsIPHEIModel.ZUProgram2 = _SelectZUProgram2.id;
                }
                else
                    firstZUP2++;
            }
        }

        public ObservableCollection<LookUpData> ScholarshipMajorChoiceList
        {
            get { return _ScholarshipMajorChoiceList; }
            set
            {
                _ScholarshipMajorChoiceList = value;
                NotifyPropertyChanged("ScholarshipMajorChoiceList");
            }
        }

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

        public ObservableCollection<LookupsUiModel> AbroadCountriesList
        {
            get { return _AbroadCountriesList; }
            set
            {
                _AbroadCountriesList = value;
                NotifyPropertyChanged("AbroadCountriesList");
            }
        }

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
