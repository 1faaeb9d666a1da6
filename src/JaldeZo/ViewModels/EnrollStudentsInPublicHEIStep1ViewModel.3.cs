using JaldeZo.API;
using JaldeZo.API.Controllers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Utils;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        #region FCHS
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
                            if (lookups_list != null && lookups_list.list.Count > 0)
                                FCHSProgramList = new ObservableCollection<LookUpData>(lookups_list.list);
                        });
                    }
                }
            }
        }
        #endregion

        #region Fchs Program Select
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

                    var programs = SuProgramsList.Where(t => t.is_selected == 0).ToList();
                    SuProgramsList2 = new ObservableCollection<LookupsUiModel>(programs);
                }
            }
        }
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

                    var faculties = UAEUFacultiesList.Where(t => t.is_selected == 0).ToList();
                    UAEUFacultiesList2 = new ObservableCollection<LookUpData>(faculties);
                    if (EnrollStudentsIPHEIModel.UAEUChoice1 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            LookUpModel lookups_list = await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice1);
                            if (lookups_list.list.Count > 0)
                                UAEUMajorsList = new ObservableCollection<LookUpData>(lookups_list.list);
                        });
                    }
                }
            }
        }
        public LookUpData SelectUAEUFaculties2
        {
            get { return this._SelectUAEUFaculties2; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUFaculties2 = value;

                NotifyPropertyChanged("SelectUAEUFaculties2");
                if (_SelectUAEUFaculties2?.id != null && firstUAEUFaculties2Nav > 1)
                {
                    EnrollStudentsIPHEIModel.UAEUChoice2 = _SelectUAEUFaculties2.id;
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
                    firstUAEUFaculties2Nav++;
                }
            }
        }
        public LookUpData SelectUAEUFaculties3
        {
            get { return this._SelectUAEUFaculties3; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUFaculties3 = value;

                NotifyPropertyChanged("SelectUAEUFaculties3");
                if (_SelectUAEUFaculties3?.id != null && firstUAEF3 > 1)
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
                    firstUAEF3++;
                }
            }
        }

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
        public LookUpData SelectUAEUMajors1
        {
            get { return this._SelectUAEUMajors1; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUMajors1 = value;
                NotifyPropertyChanged("SelectUAEUMajors1");
                if (_SelectUAEUMajors1?.id != null && firstUAEM1 > 1)
                {
                    EnrollStudentsIPHEIModel.UAEUProgram1 = _SelectUAEUMajors1.id;
                }else
                {
                    firstUAEM1++;
                }
            }
        }
        public LookUpData SelectUAEUMajors2
        {
            get { return this._SelectUAEUMajors2; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUMajors2 = value;
                NotifyPropertyChanged("SelectUAEUMajors2");
                if (_SelectUAEUMajors2?.id != null && firstUAEM2 > 1)
                {
                    EnrollStudentsIPHEIModel.UAEUProgram2 = _SelectUAEUMajors2.id;
                }
                else
                {
                    firstUAEM2++;
                }
            }
        }
        public LookUpData SelectUAEUMajors3
        {
            get { return this._SelectUAEUMajors3; }
            set
            {
                if (value == null) { return; }
                this._SelectUAEUMajors3 = value;
                NotifyPropertyChanged("SelectUAEUMajors3");
                if (_SelectUAEUMajors3?.id != null && firstUAEM3 > 1)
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
    }
}
