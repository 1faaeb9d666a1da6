using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Prism.Unity;
using Prism.Ioc;
using Prism.Commands;
using Prism.Logging;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using System.Runtime.CompilerServices;
using JaldeZo.API.Services;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel: newBaseViewModel
    {

        public ObservableCollection<LookupsUiModel> MobileCode2List { get => _mobileCode2List; set { _mobileCode2List = value; NotifyPropertyChanged("MobileCode2List"); } }
       

        public ObservableCollection<LookupsUiModel> EmirateList6 { get => _EmirateList6; set { _EmirateList6 = value; NotifyPropertyChanged("EmirateList6"); } }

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
        public ObservableCollection<GetEmiratModel> EmirateList { get => _EmirateList; set { _EmirateList = value; NotifyPropertyChanged("EmirateList"); } }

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
                    if (_SelectedEmirate?.id != "0" && firstEmiratNav > 0)
                    {
                        EnrollStudentsIPHEIModel.EmirateID = _SelectedEmirate.id;
                        if (EnrollStudentsIPHEIModel.EmirateID != null && EnrollStudentsIPHEIModel.EmirateID != EmiratId)
                        {
                            EmiratId = _SelectedEmirate.id;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                
                                var responseEmiratList = await EnrollStudentsInPublicHEIController.GetAreaOfResidence(EnrollStudentsIPHEIModel.EmirateID);
                                if (responseEmiratList.list.Count > 0)
                                {
                                    AreaOfResidenceList = new ObservableCollection<LookUpData>(responseEmiratList.list);
                                }

                                EnrollStudentsIPHEIModel.AreaOfResidence = "0";
                                SelectedAreaOfResidence = new LookUpData();
                                
                                

                                NotifyPropertyChanged("SelectedAreaOfResidence");
                                

                            });
                        }
                        return;
                    }
                }
                firstEmiratNav++;
            }
        }
        #endregion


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

        public bool HideSubmit
        {
            get => _HideSubmit;
            set
            {
                _HideSubmit = value;
                NotifyPropertyChanged("HideSubmit");
            }
        }

        public bool CheckValidation
        {
            get => _CheckValidation;
            set
            {
                _CheckValidation = value;
                NotifyPropertyChanged("CheckValidation");
            }
        }

        public ObservableCollection<LookUpData> AreaOfResidenceList { get => _AreaOfResidenceList; set { _AreaOfResidenceList = value; NotifyPropertyChanged("AreaOfResidenceList"); } }

        public LookUpData SelectedAreaOfResidence
        {
            get => _SelectedAreaOfResidence;
            set
            {
                if (value == null) return;
                _SelectedAreaOfResidence = value;
                NotifyPropertyChanged("SelectedAreaOfResidence");
                if (_SelectedAreaOfResidence?.id != null && firstNavArea > 1)
                {
                    EnrollStudentsIPHEIModel.AreaOfResidence = _SelectedAreaOfResidence.id;
                    return;
                }

                firstNavArea++;
            }
        }


        public ObservableCollection<LookupsUiModel> ResidencePhoneCodeList { get => _ResidencePhoneCodeList; set { _ResidencePhoneCodeList = value; NotifyPropertyChanged("ResidencePhoneCodeList"); } }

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

        public ObservableCollection<LookupsUiModel> GuardianPhoneCodeList { get => _GuardianPhoneCodeList; set { _GuardianPhoneCodeList = value; NotifyPropertyChanged("GuardianPhoneCodeList"); } }

        public SchoshipDataList ViewData { get => _viewData; set { _viewData = value; NotifyPropertyChanged("ViewData"); } }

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


        public ObservableCollection<LookupsUiModel> SchoolTypesList { get => _SchoolTypesList; set { _SchoolTypesList = value; NotifyPropertyChanged("SchoolTypesList"); } }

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
                    if (_SelectSchoolTypes?.id != "0")
                    {
                        EnrollStudentsIPHEIModel.SchoolTypeId = _SelectSchoolTypes.id;
                        if (EnrollStudentsIPHEIModel.SchoolTypeId != null && EnrollStudentsIPHEIModel.SchoolTypeId != (SchoolType == null ? string.Empty : SchoolType.id))
                        {
                            SchoolType = _SelectSchoolTypes;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                var responseSchool = await EnrollStudentsInPublicHEIController.GetSchoolZone(EnrollStudentsIPHEIModel.SchoolTypeId);
                                if (responseSchool.list.Count > 0)
                                {
                                    SchoolJoneList = new ObservableCollection<LookUpData>(responseSchool.list);
                                }

                                EnrollStudentsIPHEIModel.SchoolJoneId = "0";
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
                firstSTNav++;
            }
        }





        public ObservableCollection<LookUpData> SchoolJoneList { get => _SchoolJoneList; set { _SchoolJoneList = value; NotifyPropertyChanged("SchoolJoneList"); } }

        public LookUpData SelectSchoolJone
        {
            get => _SelectSchoolJone;
            set
            {
                if (value == null) return;
                _SelectSchoolJone = value;
                NotifyPropertyChanged("SelectSchoolJone");
                if (_SelectSchoolJone?.id != null && firstSJ > 1)
                {
                    EnrollStudentsIPHEIModel.SchoolJoneId = _SelectSchoolJone.name;
                    if (EnrollStudentsIPHEIModel.SchoolJoneId != null && EnrollStudentsIPHEIModel.SchoolJoneId != (SchoolJone == null ? string.Empty : SchoolJone.id))
                    {
                        SchoolJone = _SelectSchoolJone;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var responseSchoolZone = await EnrollStudentsInPublicHEIController.GetSchoolLookups(EnrollStudentsIPHEIModel.SchoolTypeId, EnrollStudentsIPHEIModel.SchoolJoneId, EnrollStudentsIPHEIModel.GenderId);
                            if (responseSchoolZone.list.Count > 0)
                            {
                                SchoolList = new ObservableCollection<LookUpData>(responseSchoolZone.list);
                            }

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
                    firstSJ++;
                }
            }
        }


        public ObservableCollection<LookUpData> SchoolList { get => _SchoolList; set { _SchoolList = value; NotifyPropertyChanged("SchoolList"); } }

        public LookUpData SelectSchool
        {
            get => _SelectSchool;
            set
            {
                if (value == null) return;
                _SelectSchool = value;
                NotifyPropertyChanged("SelectSchool");
                if (_SelectSchool?.id != null && firstSC > 1)
                {
                    EnrollStudentsIPHEIModel.SchoolId = _SelectSchool.id;

                    if(_SelectSchool.name == "Other (Not in the List)")
                    {
                        IsSchoolNameVisible = true;
                    }

                    if (EnrollStudentsIPHEIModel.SchoolId != null && EnrollStudentsIPHEIModel.SchoolId != (School == null ? string.Empty : School.id))
                    {
                        School = _SelectSchool;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var responseStudyCertificate = await EnrollStudentsInPublicHEIController.GetStudyCertificate(EnrollStudentsIPHEIModel.SchoolId);
                            if (responseStudyCertificate.list.Count > 0)
                            {
                                StudyCertificateList = new ObservableCollection<LookUpData>(responseStudyCertificate.list);
                            }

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
                    firstSC++;
                }
            }
        }

        public ObservableCollection<LookUpData> StudyCertificateList { get => _StudyCertificateList; set { _StudyCertificateList = value; NotifyPropertyChanged("StudyCertificateList"); } }

        public LookUpData SelectStudyCertificate
        {
            get => _SelectStudyCertificate;
            set
            {
                if (value == null) return;
                _SelectStudyCertificate = value;
                NotifyPropertyChanged("SelectStudyCertificate");
                if (_SelectStudyCertificate?.id != null && firstSSC > 1)
                {
                    EnrollStudentsIPHEIModel.StudyCertificateId = _SelectStudyCertificate.id;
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

                            EnrollStudentsIPHEIModel.StudyTypeId = "0";
                            SelectStudyType = new LookUpData();
                            
                            NotifyPropertyChanged("SelectStudyType");

                        });

                    }
                }
                else
                {
                    firstSSC++;
                }

            }


        }

        public ObservableCollection<LookUpData> StudyTypeList { get => _StudyTypeList; set { _StudyTypeList = value; NotifyPropertyChanged("StudyTypeList"); } }

        public LookUpData SelectStudyType
        {
            get => _SelectStudyType;
            set
            {
                if (value == null) return;
                _SelectStudyType = value;
                NotifyPropertyChanged("SelectStudyType");
                if (_SelectStudyType?.id != null && firstST > 1)
                {
                    EnrollStudentsIPHEIModel.StudyTypeId = _SelectStudyType.id;
                    if (EnrollStudentsIPHEIModel.StudyTypeId != null && EnrollStudentsIPHEIModel.StudyTypeId != (StudyType == null ? string.Empty : StudyType.id))
                    {
                        StudyType = _SelectStudyType;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var responsePreferences = await EnrollStudentsInPublicHEIController.GetPreferences(EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId);
                            if (responsePreferences.list.Count > 0)
                            {
                                PreferenceList = new ObservableCollection<LookUpData>(responsePreferences.list);
                                PreferenceList1 = new ObservableCollection<LookUpData>(responsePreferences.list);
                            }

                            var response = await EnrollStudentsInPublicHEIController.GetUAEUFaculties(EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId);
                            if (response.list.Count > 0)
                            {
                                UAEUFacultiesList = new ObservableCollection<LookUpData>(response.list);
                                UAEUFacultiesListP2 = new ObservableCollection<LookUpData>(response.list);
                                UAEUFacultiesListP3 = new ObservableCollection<LookUpData>(response.list);

                            }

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
                    firstST++;
                }
            }
        }


        private async void Step3Validation(bool isSave)
        {
            try
            { 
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
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " SISStudentNumber should be 15 number." , Resources.ApplicationResource.OK);
                    return;
                }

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
                ShowDialog(Resources.ApplicationResource.servererror,true);
            }
        }



        #endregion


        #region Entry 5
        private async void Step4Validation(bool isSave)
        {
            try
            {
                if (EnrollStudentsIPHEIModel.HaveAnyDisability == null || EnrollStudentsIPHEIModel.HaveAnyDisability == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.HaveAnyDisability, Resources.ApplicationResource.OK);
                    return;
                }
                if (IsAnyDisability)
                {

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
                ShowDialog(Resources.ApplicationResource.servererror,true);
            }
        }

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
                            var responsedisabilitySubCategory = await EnrollStudentsInPublicHEIController.GetdisabilitySubCategory(EnrollStudentsIPHEIModel.DisabilityCategory);
                            if (responsedisabilitySubCategory.list.Count > 0)
                            {
                                DisabilitySubCategoryList = new ObservableCollection<LookUpData>(responsedisabilitySubCategory.list);

                            }

                            EnrollStudentsIPHEIModel.DisabilitySubCategory = "0";

                            SelectDisabilitySubCategory = new LookUpData();

                            NotifyPropertyChanged("SelectDisabilitySubCategory");


                        });
                    }
                }
            }
        }

        public ObservableCollection<LookupsUiModel> DisabilityCategoryList { get => _DisabilityCategoryList; set { _DisabilityCategoryList = value; NotifyPropertyChanged("DisabilityCategoryList"); } }

        public LookUpData SelectDisabilitySubCategory
        {
            get => _SelectDisabilitySubCategory;
            set
            {
                if (value == null) return;
                _SelectDisabilitySubCategory = value;
                NotifyPropertyChanged("SelectDisabilitySubCategory");
                if (_SelectDisabilitySubCategory?.id != null && firstDSC > 1)
                {
                    EnrollStudentsIPHEIModel.DisabilitySubCategory = _SelectDisabilitySubCategory?.id;
                    return;
                }

                firstDSC++;
            }
        }


        #endregion

    }
}
