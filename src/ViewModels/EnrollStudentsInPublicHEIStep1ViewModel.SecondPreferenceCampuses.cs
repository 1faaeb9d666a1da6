/*
 * Handles the second-preference part of the enrollment form. Picking a second preference narrows
 * the third-preference choices, resets the third-preference selections and visibility flags, and
 * then shows the second-preference controls for the chosen institution. Each institution has
 * campus and program collections bound to pickers. Picking a campus writes its id into the shared
 * EnrollStudentsIPHEIModel, and for ADPOLY, ADVETI and FCHS it also fetches that campus's programs
 * and replaces the program collection. Picking a program writes its id into the same model, which
 * is the state every setter here shares. PreferenceList2 must be filled before a second preference
 * is set, and a campus must be picked before its fetched program list has entries.
 */
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        /// <summary>
        /// Picker-bound second preference. A null value is ignored. A non-null value is stored and
        /// announced first. The cascade below runs only when the item has an id and SecondPre is
        /// already above 1; otherwise the else branch increments SecondPre. For example, starting
        /// from 0, two sets with an id only raise SecondPre to 1 and then 2, and the third set runs
        /// the cascade.
        /// </summary>
        public LookUpData SelectSecondPreference
        {
            get => _SelectSecondPreference;
            set
            {
                // Returning early on null keeps the previous selection and model value.
                if (value == null)
                    return;

                _SelectSecondPreference = value;
                NotifyPropertyChanged("SelectSecondPreference");
                // Before the list below is built, PreferenceList2 is re-marked: any item marked 2
                // (the previous second choice) goes back to 0, and the item whose id equals the
                // new choice is marked 2. The marks live on the item objects, so they persist
                // across later calls.
                if (_SelectSecondPreference != null && _SelectSecondPreference?.id != null
                    && SecondPre > 1)
                {
                    // get All Selected Item form listItemA
                    // and replace in old index Id = 0
                    foreach (LookUpData dataA in PreferenceList2)
                        if (dataA.is_selected == 2)
                            dataA.is_selected = 0;

                    // and replace in new Index for Id is_Selected = 2
                    foreach (LookUpData dataA in PreferenceList2)
                        if (dataA.id == _SelectSecondPreference.id)
                            dataA.is_selected = 2;

                    // then clear item where id = 0 in main list
                    // to create new List listItemB

                    var _list = PreferenceList2
                        .Where(t => t.is_selected == 0).ToList();
                    // PreferenceList3 is built only from items still marked 0. It leaves out the
                    // item just marked 2 and any item with another non-zero mark. Example: with A,
                    // B and C all at 0 and B picked, B becomes 2 and the third-preference list is
                    // A, C. The new collection holds the same item objects as PreferenceList2, so
                    // mark changes made later show through both.
                    PreferenceList3 = new ObservableCollection<LookUpData>(_list);


                    // emty other Values
                    SelectThirdPreference = new LookUpData();
                    // The third preference is replaced by a blank item because its old value may
                    // no longer be in PreferenceList3. The change is then announced explicitly by
                    // name.
                    NotifyPropertyChanged("SelectThirdPreference");
                    // The third-preference selections are reset to new empty objects instead of
                    // null, because setters written like the ones here return early on null and
                    // would keep the old choice. Each reset uses the property's own type:
                    // LookUpData for some and LookupsUiModel for others.
                    SelectUAEUFaculties1P3 = new LookUpData();
                    SelectUAEUMajors1P3 = new LookUpData();
                    SelectUAEUFaculties2P3 = new LookUpData();
                    SelectUAEUMajors2P3 = new LookUpData();
                    SelectUAEUFaculties3P3 = new LookUpData();
                    SelectUAEUMajors3P3 = new LookUpData();
                    // The housing and transport choices for the third preference are reset along
                    // with the faculty and major choices. A changed second preference therefore
                    // never leaves part of an earlier third-preference answer in place.
                    SelectUAEUNeedHouseP3 = new LookupsUiModel();
                    SelectHCTCollegeP3 = new LookUpData();
                    SelectHCTDivision1P3 = new LookUpData();
                    SelectHCTMajor1P3 = new LookUpData();
                    SelectHCTDivision2P3 = new LookUpData();
                    SelectHCTMajor2P3 = new LookUpData();
                    SelectHCTDivision3P3 = new LookUpData();
                    SelectHCTMajor3P3 = new LookUpData();
                    SelectZUCampusP3 = new LookUpData();
                    SelectZUFacultyP3 = new LookUpData();
                    SelectZUProgramP3 = new LookUpData();
                    SelectZUFaculty2P3 = new LookUpData();
                    SelectZUProgram2P3 = new LookUpData();
                    SelectScholarshipMajorChoiceP3 = new LookUpData();
                    SelectScholarshipProgramChoiceP3 = new LookUpData();
                    SelectAbroadCountriesP3 = new LookupsUiModel();
                    SelectAdpolyCampusesP3 = new LookupsUiModel();
                    SelectADPOLYProgramP3 = new LookUpData();
                    SelectAdvetiCampusesP3 = new LookupsUiModel();
                    SelectADVETIProgramP3 = new LookUpData();
                    SelectFchsCampusesP3 = new LookupsUiModel();
                    SelectFCHSProgramP3 = new LookUpData();
                    SelectKuCampusesP3 = new LookupsUiModel();
                    SelectKuProgramsP3 = new LookupsUiModel();
                    SelectKUNeedHouseP3 = new LookupsUiModel();
                    SelectKUNeedTransportP3 = new LookupsUiModel();
                    SelectMbzCampusesP3 = new LookupsUiModel();
                    SelectMbzProgramsP3 = new LookupsUiModel();
                    SelectSuCampusesP3 = new LookupsUiModel();
                    SelectSuProgramsP3 = new LookupsUiModel();
                    SelectSuPrograms2P3 = new LookupsUiModel();
                    SelectSUNeedHouseP3 = new LookupsUiModel();
                    SelectRitCampusesP3 = new LookupsUiModel();
                    SelectRitProgramsP3 = new LookupsUiModel();
                    SelectRITNeedHouseP3 = new LookupsUiModel();
                    SelectRITNeedTransportP3 = new LookupsUiModel();
                    SelectAurakCampusesP3 = new LookupsUiModel();
                    SelectAurakMajorsP3 = new LookupsUiModel();
                    SelectAurakProgramP3 = new LookUpData();
                    SelectAURAKNeedHouseP3 = new LookupsUiModel();
                    SelectAURAKNeedTransportP3 = new LookupsUiModel();

                    // Every third-preference institution panel is hidden, since no third
                    // preference is selected after the reset. These flags are set at once, before
                    // the posted action below changes any second-preference flag.
                    IsUAEUniversityP3 = false;
                    IsHigherCTVisibleP3 = false;
                    IsZayedUniversityVisibleP3 = false;
                    IsABROADVisibleP3 = false;
                    IsADPOLYVisibleP3 = false;
                    IsMBZUniversityVisibleP3 = false;
                    IsKUSTVisibleP3 = false;
                    IsADVETIVisibleP3 = false;
                    IsSorbonneUniversityVisibleP3 = false;
                    IsRITVisibleP3 = false;
                    IsAURAKVisibleP3 = false;


                    // This work is posted to the UI thread and runs after the setter has returned.
                    // The lambda reads the field _SelectSecondPreference when it runs, not when it
                    // is posted. If the property is set again before the action runs, the later
                    // value is the one used.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The model's Preference2 is written inside the posted action, so code
                        // that reads it right after the setter returns may still see the previous
                        // id.
                        EnrollStudentsIPHEIModel.Preference2 = _SelectSecondPreference.id;

                        // The ids are compared with ordinal string equality in separate if blocks,
                        // not else-if. At most one block can match. Each block sets its own flag
                        // true and the other ten false, so only one second-preference panel stays
                        // visible. An id that matches no block leaves all eleven flags as they
                        // were before.
                        if (EnrollStudentsIPHEIModel.Preference2 == "1") //UAEU
                        {
                            IsUAEUniversityP2 = true;
                            IsHigherCTVisibleP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsRITVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }
                        // Same pattern as the block above. Only the true flag differs, so a new
                        // institution block must assign all eleven flags to keep the one-panel
                        // rule.
                        if (EnrollStudentsIPHEIModel.Preference2 == "2") //HCT
                        {
                            IsHigherCTVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsRITVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }

                        if (EnrollStudentsIPHEIModel.Preference2 == "3") //ZU
                        {
                            IsZayedUniversityVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsHigherCTVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsRITVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }

                        if (EnrollStudentsIPHEIModel.Preference2 == "4") //ABROAD
                        {
                            IsABROADVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsHigherCTVisibleP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsRITVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }

                        // The two-digit ids are compared as whole strings. "71" matches only this
                        // block and never the "7"-style single-digit checks; a value such as "071"
                        // would match no block.
                        if (EnrollStudentsIPHEIModel.Preference2 == "71") //ADPOLY    
                        {
                            IsADPOLYVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsHigherCTVisibleP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsRITVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }

                        // The blocks are not in numeric id order ("9" comes before "8"). Order
                        // does not matter, because the checks are exclusive.
                        if (EnrollStudentsIPHEIModel.Preference2 == "9") //MBZUNI    
                        {
                            IsMBZUniversityVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsHigherCTVisibleP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsRITVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }
                        if (EnrollStudentsIPHEIModel.Preference2 == "8") //KUST    
                        {
                            IsKUSTVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsHigherCTVisibleP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsRITVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }

                        if (EnrollStudentsIPHEIModel.Preference2 == "72") //ADVETI    
                        {
                            IsADVETIVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsHigherCTVisibleP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsRITVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }

                        if (EnrollStudentsIPHEIModel.Preference2 == "10") //SORBONNE  
                        {
                            IsSorbonneUniversityVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsHigherCTVisibleP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsRITVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }

                        if (EnrollStudentsIPHEIModel.Preference2 == "11") //RIT  
                        {
                            IsRITVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsHigherCTVisibleP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsAURAKVisibleP2 = false;
                        }

                        // This is the last of the eleven blocks. Each one assigns the same eleven
                        // P2 flags, so the set of flags stays consistent whichever id is chosen.
                        if (EnrollStudentsIPHEIModel.Preference2 == "12") //AURAK  
                        {
                            IsAURAKVisibleP2 = true;
                            IsUAEUniversityP2 = false;
                            IsHigherCTVisibleP2 = false;
                            IsZayedUniversityVisibleP2 = false;
                            IsABROADVisibleP2 = false;
                            IsADPOLYVisibleP2 = false;
                            IsMBZUniversityVisibleP2 = false;
                            IsKUSTVisibleP2 = false;
                            IsADVETIVisibleP2 = false;
                            IsSorbonneUniversityVisibleP2 = false;
                            IsRITVisibleP2 = false;
                        }
                    });
                }
                else
                { SecondPre++; }
            }
        }

        /// <summary>
        /// Campus collection for the ADPOLY second-preference picker. Assigning a new collection
        /// announces the property so the picker reloads. Adds or removes inside the same collection
        /// are reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<LookupsUiModel> AdpolyCampusesListP2
        {
            get => _AdpolyCampusesListP2;
            set
            {
                _AdpolyCampusesListP2 = value;
                NotifyPropertyChanged("AdpolyCampusesListP2");
            }
        }
        /// <summary>
        /// The ADPOLY campus selection ignores null. A campus with an id is written to the model
        /// and triggers a program fetch for that campus.
        /// </summary>
        public LookupsUiModel SelectAdpolyCampusesP2
        {
            get => _SelectAdpolyCampusesP2;
            set
            {
                if (value == null)
                    return;

                _SelectAdpolyCampusesP2 = value;
                NotifyPropertyChanged("SelectAdpolyCampusesP2");
                if (_SelectAdpolyCampusesP2?.id != null)
                {
                    // The campus id is stored in the model before the fetch, because the fetch
                    // reads its campus argument from the model, not from the selected item.
                    EnrollStudentsIPHEIModel.ADPOLYCampus = _SelectAdpolyCampusesP2?.id;
                    #region [- Call APi for Get ADPOLYPrograms -]
                    if (EnrollStudentsIPHEIModel.ADPOLYCampus != null)
                    {
                        // The fetch is posted to the UI thread and awaited there, so the setter
                        // returns at once. The filter values are read from the model when the
                        // action runs, so changes made in between are picked up.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Programs are filtered by campus plus study certificate, study type,
                            // nationality category and gender, all taken from
                            // EnrollStudentsIPHEIModel. These fields need values from earlier on
                            // the form for the result to match the student.
                            var _object = await API.Controllers.EnrollStudentsInPublicHEIController.GetADPOLYPrograms(EnrollStudentsIPHEIModel.ADPOLYCampus, EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId);
                            // The program collection is replaced only when the result has entries.
                            // An empty result leaves the previous campus's programs bound. The
                            // current ADPOLY program selection and the model's ADPOLYProgram are
                            // not reset when the campus changes.
                            if (_object.list.Count > 0)
                            {
                                ADPOLYProgramListP2 = new ObservableCollection<LookUpData>(_object.list);
                            }

                        });
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Program collection for the ADPOLY second-preference picker. It is replaced as a whole by
        /// the campus setter's fetch.
        /// </summary>
        public ObservableCollection<LookUpData> ADPOLYProgramListP2
        {
            get => _ADPOLYProgramListP2;
            set
            {
                _ADPOLYProgramListP2 = value;
                NotifyPropertyChanged("ADPOLYProgramListP2");
            }
        }
        /// <summary>
        /// The selected ADPOLY program is copied into the model's ADPOLYProgram only when it has an
        /// id. A null value is ignored.
        /// </summary>
        public LookUpData SelectADPOLYProgramP2
        {
            get => _SelectADPOLYProgramP2;
            set
            {
                if (value == null)
                    return;

                _SelectADPOLYProgramP2 = value;
                NotifyPropertyChanged("SelectADPOLYProgramP2");
                if (_SelectADPOLYProgramP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.ADPOLYProgram = _SelectADPOLYProgramP2?.id;
                }
            }
        }

        /// <summary>
        /// Campus collection for the ADVETI second-preference picker. Replacing it announces the
        /// property by name.
        /// </summary>
        public ObservableCollection<LookupsUiModel> AdvetiCampusesListP2
        {
            get => _AdvetiCampusesListP2;
            set
            {
                _AdvetiCampusesListP2 = value;
                NotifyPropertyChanged("AdvetiCampusesListP2");
            }
        }
        /// <summary>
        /// The ADVETI campus selection stores the campus id, then fetches programs. This request
        /// passes only the campus and none of the certificate, study type, nationality or gender
        /// filters used for ADPOLY and FCHS.
        /// </summary>
        public LookupsUiModel SelectAdvetiCampusesP2
        {
            get => _SelectAdvetiCampusesP2;
            set
            {
                if (value == null)
                    return;

                _SelectAdvetiCampusesP2 = value;
                NotifyPropertyChanged("SelectAdvetiCampusesP2");
                if (_SelectAdvetiCampusesP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.ADVETICampus = _SelectAdvetiCampusesP2?.id;
                    #region [- Call APi for Get ADVETIPrograms -]
                    if (EnrollStudentsIPHEIModel.ADVETICampus != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var _object = await API.Controllers.EnrollStudentsInPublicHEIController.GetADVETIPrograms(EnrollStudentsIPHEIModel.ADVETICampus);
                            // A null response or an empty list leaves the current ADVETI program
                            // collection in place. Only a non-empty result replaces it.
                            if (_object != null && _object.list.Count > 0)
                            {
                                ADVETIProgramListP2 = new ObservableCollection<LookUpData>(_object.list);
                            }

                        });
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Program collection for the ADVETI second-preference picker. It is filled by the campus
        /// setter's fetch.
        /// </summary>
        public ObservableCollection<LookUpData> ADVETIProgramListP2
        {
            get => _ADVETIProgramListP2;
            set
            {
                _ADVETIProgramListP2 = value;
                NotifyPropertyChanged("ADVETIProgramListP2");
            }
        }
        /// <summary>
        /// Stores the chosen ADVETI program. Null is ignored. An item with an id writes the model's
        /// ADVETIProgram.
        /// </summary>
        public LookUpData SelectADVETIProgramP2
        {
            get => _SelectADVETIProgramP2;
            set
            {
                if (value == null)
                    return;

                _SelectADVETIProgramP2 = value;
                NotifyPropertyChanged("SelectADVETIProgramP2");
                // Null values have already returned, so the else branch runs only for a non-null
                // item whose id is null. It counts such selections in firstADVETPP2 and leaves the
                // model's ADVETIProgram unchanged.
                if (_SelectADVETIProgramP2 != null && _SelectADVETIProgramP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.ADVETIProgram = _SelectADVETIProgramP2?.id;
                }
                else { firstADVETPP2++; }
            }
        }

        /// <summary>
        /// Campus collection for the FCHS second-preference picker.
        /// </summary>
        public ObservableCollection<LookupsUiModel> FchsCampusesListP2
        {
            get => _FchsCampusesListP2;
            set
            {
                _FchsCampusesListP2 = value;
                NotifyPropertyChanged("FchsCampusesListP2");
            }
        }
        /// <summary>
        /// The FCHS campus selection stores the campus id and fetches its programs, following the
        /// same path as ADPOLY.
        /// </summary>
        public LookupsUiModel SelectFchsCampusesP2
        {
            get => _SelectFchsCampusesP2;
            set
            {
                if (value == null)
                    return;

                _SelectFchsCampusesP2 = value;
                NotifyPropertyChanged("SelectFchsCampusesP2");
                if (_SelectFchsCampusesP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.FCHSCampus = _SelectFchsCampusesP2?.id;
                    #region [- Call APi for Get FCHSPrograms -]
                    if (EnrollStudentsIPHEIModel.FCHSCampus != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Uses the same five filters as the ADPOLY request, read from the
                            // model when the posted action runs.
                            var _object = await API.Controllers.EnrollStudentsInPublicHEIController.GetFCHSPrograms(EnrollStudentsIPHEIModel.FCHSCampus, EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId);
                            // The null and empty checks keep the previous FCHS program list when
                            // nothing usable comes back.
                            if (_object != null && _object.list.Count > 0)
                            {
                                FCHSProgramListP2 = new ObservableCollection<LookUpData>(_object.list);
                            }

                        });
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Program collection for the FCHS second-preference picker. It is replaced by the campus
        /// setter's fetch.
        /// </summary>
        public ObservableCollection<LookUpData> FCHSProgramListP2
        {
            get => _FCHSProgramListP2;
            set
            {
                _FCHSProgramListP2 = value;
                NotifyPropertyChanged("FCHSProgramListP2");
            }
        }
        /// <summary>
        /// Writes the chosen FCHS program id into the model's FCHSProgram. Null values and items
        /// without an id change nothing.
        /// </summary>
        public LookUpData SelectFCHSProgramP2
        {
            get => _SelectFCHSProgramP2;
            set
            {
                if (value == null)
                    return;

                _SelectFCHSProgramP2 = value;
                NotifyPropertyChanged("SelectFCHSProgramP2");
                if (_SelectFCHSProgramP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.FCHSProgram = _SelectFCHSProgramP2?.id;
                }
            }
        }

        /// <summary>
        /// Campus collection for the KU second-preference picker.
        /// </summary>
        public ObservableCollection<LookupsUiModel> KuCampusesListP2
        {
            get => _KuCampusesListP2;
            set
            {
                _KuCampusesListP2 = value;
                NotifyPropertyChanged("KuCampusesListP2");
            }
        }
        /// <summary>
        /// Picking a KU campus only records its id in KUCampus. KuProgramsListP2 is not reloaded in
        /// this setter.
        /// </summary>
        public LookupsUiModel SelectKuCampusesP2
        {
            get => _SelectKuCampusesP2;
            set
            {
                if (value == null)
                    return;

                _SelectKuCampusesP2 = value;
                NotifyPropertyChanged("SelectKuCampusesP2");
                if (_SelectKuCampusesP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.KUCampus = _SelectKuCampusesP2?.id;
                }
            }
        }

        /// <summary>
        /// Program collection for the KU second-preference picker. Replacing it announces the
        /// property.
        /// </summary>
        public ObservableCollection<LookupsUiModel> KuProgramsListP2
        {
            get => _KuProgramsListP2;
            set
            {
                _KuProgramsListP2 = value;
                NotifyPropertyChanged("KuProgramsListP2");
            }
        }
        /// <summary>
        /// The KU program choice is written to the model field KUFaculty, not to a field named for
        /// programs.
        /// </summary>
        public LookupsUiModel SelectKuProgramsP2
        {
            get => _SelectKuProgramsP2;
            set
            {
                if (value == null)
                    return;

                _SelectKuProgramsP2 = value;
                NotifyPropertyChanged("SelectKuProgramsP2");
                if (_SelectKuProgramsP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.KUFaculty = _SelectKuProgramsP2?.id;
                }
            }
        }

        /// <summary>
        /// Campus collection for the MBZ second-preference picker.
        /// </summary>
        public ObservableCollection<LookupsUiModel> MbzCampusesListP2
        {
            get => _MbzCampusesListP2;
            set
            {
                _MbzCampusesListP2 = value;
                NotifyPropertyChanged("MbzCampusesListP2");
            }
        }
        /// <summary>
        /// Picking an MBZ campus only records its id in MBZCampus. No program fetch follows.
        /// </summary>
        public LookupsUiModel SelectMbzCampusesP2
        {
            get => _SelectMbzCampusesP2;
            set
            {
                if (value == null)
                    return;

                _SelectMbzCampusesP2 = value;
                NotifyPropertyChanged("SelectMbzCampusesP2");
                if (_SelectMbzCampusesP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.MBZCampus = _SelectMbzCampusesP2?.id;
                }
            }
        }

        /// <summary>
        /// Program collection for the MBZ second-preference picker.
        /// </summary>
        public ObservableCollection<LookupsUiModel> MbzProgramsListP2
        {
            get => _MbzProgramsListP2;
            set
            {
                _MbzProgramsListP2 = value;
                NotifyPropertyChanged("MbzProgramsListP2");
            }
        }
        /// <summary>
        /// The MBZ program choice is written to the model field MBZFaculty.
        /// </summary>
        public LookupsUiModel SelectMbzProgramsP2
        {
            get => _SelectMbzProgramsP2;
            set
            {
                if (value == null)
                    return;

                _SelectMbzProgramsP2 = value;
                NotifyPropertyChanged("SelectMbzProgramsP2");
                if (_SelectMbzProgramsP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.MBZFaculty = _SelectMbzProgramsP2?.id;
                }
            }
        }

        /// <summary>
        /// Campus collection for the SU second-preference picker.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SuCampusesListP2
        {
            get => _SuCampusesListP2;
            set
            {
                _SuCampusesListP2 = value;
                NotifyPropertyChanged("SuCampusesListP2");
            }
        }
        /// <summary>
        /// Picking an SU campus only records its id in SUCampus. Neither SU program list is rebuilt
        /// here.
        /// </summary>
        public LookupsUiModel SelectSuCampusesP2
        {
            get => _SelectSuCampusesP2;
            set
            {
                if (value == null)
                    return;

                _SelectSuCampusesP2 = value;
                NotifyPropertyChanged("SelectSuCampusesP2");
                if (_SelectSuCampusesP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.SUCampus = _SelectSuCampusesP2?.id;
                }
            }
        }

        /// <summary>
        /// Full SU program collection for the first SU program picker. Its items carry the
        /// is_selected marks that drive SuProgramsList2P2.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SuProgramsListP2
        {
            get => _SuProgramsListP2;
            set
            {
                _SuProgramsListP2 = value;
                NotifyPropertyChanged("SuProgramsListP2");
            }
        }
        /// <summary>
        /// SU program choices for the second SU program picker. It is rebuilt by SelectSuProgramsP2
        /// so that it excludes the first choice.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SuProgramsList2P2
        {
            get => _SuProgramsList2P2;
            set
            {
                _SuProgramsList2P2 = value;
                NotifyPropertyChanged("SuProgramsList2P2");
            }
        }
        /// <summary>
        /// The first SU program choice writes SUProgram1, re-marks SuProgramsListP2, and rebuilds
        /// the second SU program list from it.
        /// </summary>
        public LookupsUiModel SelectSuProgramsP2
        {
            get => _SelectSuProgramsP2;
            set
            {
                if (value == null)
                    return;

                _SelectSuProgramsP2 = value;
                NotifyPropertyChanged("SelectSuProgramsP2");
                if (_SelectSuProgramsP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.SUProgram1 = _SelectSuProgramsP2?.id;

                    // get All Selected Item form listItemA
                    // and replace in old index Id = 0
                    foreach (LookupsUiModel dataA in SuProgramsListP2)
                    {
                        // Both mark values 1 and 2 are cleared, so any item marked 2 by other code
                        // is also returned to 0 here.
                        if (dataA.is_selected == 1 || dataA.is_selected == 2)
                        {
                            dataA.is_selected = 0;
                        }
                    }
                    // and replace in new Index for Id is_Selected = 1
                    foreach (LookupsUiModel dataA in SuProgramsListP2)
                    {
                        if (dataA.id == _SelectSuProgramsP2.id)
                        {
                            dataA.is_selected = 1;
                        }
                    }
                    // then clear item where id = 0 in main list
                    // to create new List listItemB

                    var _list = SuProgramsListP2.Where(t => t.is_selected == 0).ToList();

                    // Only items left at 0 go into the second list. Example: with X, Y and Z and Y
                    // chosen, Y is marked 1 and the list is X, Z. If Z is chosen later, Y goes
                    // back to 0, Z becomes 1, and the list is X, Y. An existing second SU program
                    // selection is not cleared, even when it equals the new first choice.
                    SuProgramsList2P2 = new ObservableCollection<LookupsUiModel>(_list);
                }
            }
        }
        /// <summary>
        /// The second SU program choice only writes SUProgram2. It does not mark items, so it does
        /// not change what the first SU picker offers.
        /// </summary>
        public LookupsUiModel SelectSuPrograms2P2
        {
            get => _SelectSuPrograms2P2;
            set
            {
                if (value == null)
                    return;

                _SelectSuPrograms2P2 = value;
                NotifyPropertyChanged("SelectSuPrograms2P2");
                if (_SelectSuPrograms2P2?.id != null)
                {
                    EnrollStudentsIPHEIModel.SUProgram2 = _SelectSuPrograms2P2?.id;
                }
            }
        }

        /// <summary>
        /// Campus collection for the RIT second-preference picker.
        /// </summary>
        public ObservableCollection<LookupsUiModel> RitCampusesListP2
        {
            get => _RitCampusesListP2;
            set
            {
                _RitCampusesListP2 = value;
                NotifyPropertyChanged("RitCampusesListP2");
            }
        }
        /// <summary>
        /// Picking an RIT campus records its id in RITCampus. RitProgramsListP2 is not refreshed
        /// here.
        /// </summary>
        public LookupsUiModel SelectRitCampusesP2
        {
            get => _SelectRitCampusesP2;
            set
            {
                if (value == null)
                    return;

                _SelectRitCampusesP2 = value;
                NotifyPropertyChanged("SelectRitCampusesP2");
                if (_SelectRitCampusesP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.RITCampus = _SelectRitCampusesP2?.id;
                }
            }
        }

        /// <summary>
        /// Program collection for the RIT second-preference picker.
        /// </summary>
        public ObservableCollection<LookupsUiModel> RitProgramsListP2
        {
            get => _RitProgramsListP2;
            set
            {
                _RitProgramsListP2 = value;
                NotifyPropertyChanged("RitProgramsListP2");
            }
        }
        /// <summary>
        /// Writes the chosen RIT program id into RITProgram. Null values and items without an id
        /// are skipped.
        /// </summary>
        public LookupsUiModel SelectRitProgramsP2
        {
            get => _SelectRitProgramsP2;
            set
            {
                if (value == null)
                    return;

                _SelectRitProgramsP2 = value;
                NotifyPropertyChanged("SelectRitProgramsP2");
                if (_SelectRitProgramsP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.RITProgram = _SelectRitProgramsP2?.id;
                }
            }
        }

        /// <summary>
        /// Campus collection for the AURAK second-preference picker.
        /// </summary>
        public ObservableCollection<LookupsUiModel> AurakCampusesListP2
        {
            get => _AurakCampusesListP2;
            set
            {
                _AurakCampusesListP2 = value;
                NotifyPropertyChanged("AurakCampusesListP2");
            }
        }
        /// <summary>
        /// Picking an AURAK campus records its id in AURAKCampus. No majors list is fetched or
        /// rebuilt by this setter.
        /// </summary>
        public LookupsUiModel SelectAurakCampusesP2
        {
            get => _SelectAurakCampusesP2;
            set
            {
                if (value == null)
                    return;

                _SelectAurakCampusesP2 = value;
                NotifyPropertyChanged("SelectAurakCampusesP2");
                if (_SelectAurakCampusesP2?.id != null)
                {
                    EnrollStudentsIPHEIModel.AURAKCampus = _SelectAurakCampusesP2?.id;
                }
            }
        }

        /// <summary>
        /// AURAK majors collection for the second preference. Replacing it as a whole announces the
        /// property by name so bound pickers reload.
        /// </summary>
        public ObservableCollection<LookupsUiModel> AurakMajorsListP2
        {
            get => _AurakMajorsListP2;
            set
            {
                _AurakMajorsListP2 = value;
                NotifyPropertyChanged("AurakMajorsListP2");
            }
        }
    }
}
