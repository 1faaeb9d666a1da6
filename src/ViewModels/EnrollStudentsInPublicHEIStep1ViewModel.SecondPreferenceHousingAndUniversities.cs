/*
 * Turns the second-preference selections on the enrollment page into ids on the shared
 * EnrollStudentsIPHEIModel, and fills dependent lookup lists as those selections change. Almost
 * every selection setter follows one pattern: ignore null, store the item, raise property change,
 * and copy the item's id into the matching model field only when that id is non-null. Some setters
 * trigger cascades. A university, college or faculty choice posts an async lookup call to the main
 * thread and replaces the bound list of majors, programs or streams. For ranked faculty and
 * division choices, earlier picks are tagged through is_selected, and the next choice's list is
 * rebuilt from the untagged items. Each setter returns before its lookup finishes, so a dependent
 * list changes later, and only if the response holds at least one item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeZo.API.Controllers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Prism.Navigation;
using Xamarin.Forms;

namespace JaldeZo.ViewModels {
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel {
        #region Functions

        #endregion
        #region Properties

        #region Page 2

        #region Accomodation and Transport Services
        /// <summary>
        /// Choosing a major stores its id as AURAKMajor, then asks the controller for that major's
        /// programs. AurakProgramListP2 is replaced only when the response list is not empty. On an
        /// empty response, the previous program list stays bound.
        /// </summary>
        public LookupsUiModel SelectAurakMajorsP2 { get => _SelectAurakMajorsP2; set {
                if (value == null) { return; } _SelectAurakMajorsP2 = value; NotifyPropertyChanged("SelectAurakMajorsP2");
                if (_SelectAurakMajorsP2?.id != null) {
                    EnrollStudentsIPHEIModel.AURAKMajor = _SelectAurakMajorsP2?.id;
                    if (EnrollStudentsIPHEIModel.AURAKMajor != null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            LookUpModel AurakPrograms = await EnrollStudentsInPublicHEIController.GetAURAKPrograms(EnrollStudentsIPHEIModel.AURAKMajor);
                            if (AurakPrograms.list.Count > 0) {
                                AurakProgramListP2 = new ObservableCollection<LookUpData>(AurakPrograms.list);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Program list for the AURAK major picked above. It is replaced as a whole, not edited in
        /// place, so the setter's change notification is what refreshes the bound picker.
        /// </summary>
        public ObservableCollection<LookUpData> AurakProgramListP2 { get => _AurakProgramListP2; set { _AurakProgramListP2 = value; NotifyPropertyChanged("AurakProgramListP2"); } }

        /// <summary>
        /// Stores the chosen program id as AURAKProgram. No list depends on this choice.
        /// </summary>
        public LookUpData SelectAurakProgramP2 { get => _SelectAurakProgramP2; set {
                if (value == null) { return; }_SelectAurakProgramP2 = value; NotifyPropertyChanged("SelectAurakProgramP2");
                if (_SelectAurakProgramP2?.id != null) {
                    EnrollStudentsIPHEIModel.AURAKProgram = _SelectAurakProgramP2?.id;
                }
            }
        }


        /// <summary>
        /// One shared option list. All five housing pickers below can bind to it, and each picker
        /// writes its own model field.
        /// </summary>
        public ObservableCollection<LookupsUiModel> HousingsListP2 { get => _HousingsListP2; set { _HousingsListP2 = value; NotifyPropertyChanged("HousingsListP2"); } }

        /// <summary>
        /// The housing setters work the same way. A null value is ignored, so the previous choice
        /// and model value remain. A non-null item with a null id is stored and announced, but the
        /// model field is not changed.
        /// </summary>
        public LookupsUiModel SelectUAEUNeedHouseP2 { get => _SelectUAEUNeedHouseP2; set {
                if (value == null) { return; }_SelectUAEUNeedHouseP2 = value; NotifyPropertyChanged("SelectUAEUNeedHouseP2");
                if (_SelectUAEUNeedHouseP2?.id != null) {
                    EnrollStudentsIPHEIModel.UAEUNeedHouse = _SelectUAEUNeedHouseP2?.id;
                }
            }
        }
        public LookupsUiModel SelectKUNeedHouseP2 { get => _SelectKUNeedHouseP2; set {
                if (value == null) { return; }_SelectKUNeedHouseP2 = value; NotifyPropertyChanged("SelectKUNeedHouseP2");
                if (_SelectKUNeedHouseP2?.id != null) {
                    EnrollStudentsIPHEIModel.KUNeedHouse = _SelectKUNeedHouseP2?.id;
                }
            }
        }
        public LookupsUiModel SelectSUNeedHouseP2 { get => _SelectSUNeedHouseP2; set {
                if (value == null) { return; }_SelectSUNeedHouseP2 = value; NotifyPropertyChanged("SelectSUNeedHouseP2");
                if (_SelectSUNeedHouseP2?.id != null) {
                    EnrollStudentsIPHEIModel.SUNeedHouse = _SelectSUNeedHouseP2?.id;
                }
            }
        }
        public LookupsUiModel SelectRITNeedHouseP2 { get => _SelectRITNeedHouseP2; set {
                if (value == null) { return; }_SelectRITNeedHouseP2 = value; NotifyPropertyChanged("SelectRITNeedHouseP2");
                if (_SelectRITNeedHouseP2?.id != null) {
                    EnrollStudentsIPHEIModel.RITNeedHouse = _SelectRITNeedHouseP2?.id;
                }
            }
        }
        public LookupsUiModel SelectAURAKNeedHouseP2 { get => _SelectAURAKNeedHouseP2; set {
                if (value == null) { return; }_SelectAURAKNeedHouseP2 = value; NotifyPropertyChanged("SelectAURAKNeedHouseP2");
                if (_SelectAURAKNeedHouseP2?.id != null) {
                    EnrollStudentsIPHEIModel.AURAKNeedHouse = _SelectAURAKNeedHouseP2?.id;
                }
            }
        }

        /// <summary>
        /// Shared option list for the three transport pickers below.
        /// </summary>
        public ObservableCollection<LookupsUiModel> TransportationsListP2 { get => _TransportationsListP2; set { _TransportationsListP2 = value; NotifyPropertyChanged("TransportationsListP2"); } }


        /// <summary>
        /// Transport setters follow the same null rules as the housing setters. Only KU, RIT and
        /// AURAK have a transport field here.
        /// </summary>
        public LookupsUiModel SelectKUNeedTransportP2 { get => _SelectKUNeedTransportP2; set {
                if (value == null) { return; }_SelectKUNeedTransportP2 = value; NotifyPropertyChanged("SelectKUNeedTransportP2");
                if (_SelectKUNeedTransportP2?.id != null) {
                    EnrollStudentsIPHEIModel.KUNeedTransport = _SelectKUNeedTransportP2?.id;
                }
            }
        }
        public LookupsUiModel SelectRITNeedTransportP2 { get => _SelectRITNeedTransportP2; set {
                if (value == null) { return; }_SelectRITNeedTransportP2 = value; NotifyPropertyChanged("SelectRITNeedTransportP2");
                if (_SelectRITNeedTransportP2?.id != null) {
                    EnrollStudentsIPHEIModel.RITNeedTransport = _SelectRITNeedTransportP2?.id;
                }
            }
        }
        public LookupsUiModel SelectAURAKNeedTransportP2 { get => _SelectAURAKNeedTransportP2; set {
                if (value == null) { return; }_SelectAURAKNeedTransportP2 = value; NotifyPropertyChanged("SelectAURAKNeedTransportP2");
                if (_SelectAURAKNeedTransportP2?.id != null) {
                    EnrollStudentsIPHEIModel.AURAKNeedTransport = _SelectAURAKNeedTransportP2?.id;
                }
            }
        }

        #endregion

        #region UAEU


        /// <summary>
        /// Full faculty list for the three ranked UAEU choices. Its items' is_selected values
        /// record which rank has taken them: 0 means free, 1 means first choice, 2 means second
        /// choice.
        /// </summary>
        public ObservableCollection<LookUpData> UAEUFacultiesListP2 { get => _UAEUFacultiesListP2; set { _UAEUFacultiesListP2 = value; NotifyPropertyChanged("UAEUFacultiesListP2"); } }

        /// <summary>
        /// Derived lists built by the choice setters. List2 holds faculties left after choice 1,
        /// and List3 holds those left after choice 2. List1 is not written in this file.
        /// </summary>
        public ObservableCollection<LookUpData> UAEUFacultiesList1P2 { get => _UAEUFacultiesList1P2; set { _UAEUFacultiesList1P2 = value; NotifyPropertyChanged("UAEUFacultiesList1P2"); } }
        public ObservableCollection<LookUpData> UAEUFacultiesList2P2 { get => _UAEUFacultiesList2P2; set { _UAEUFacultiesList2P2 = value; NotifyPropertyChanged("UAEUFacultiesList2P2"); } }
        public ObservableCollection<LookUpData> UAEUFacultiesList3P2 { get => _UAEUFacultiesList3P2; set { _UAEUFacultiesList3P2 = value; NotifyPropertyChanged("UAEUFacultiesList3P2"); } }

        /// <summary>
        /// First-ranked UAEU faculty. It rebuilds the choice-2 list and loads majors into
        /// UAEUMajorsListP2. It assumes UAEUFacultiesListP2 has been populated, because the loops
        /// iterate it directly.
        /// </summary>
        public LookUpData SelectUAEUFaculties1P2 {
            get => _SelectUAEUFaculties1P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectUAEUFaculties1P2 = value;
                NotifyPropertyChanged("SelectUAEUFaculties1P2");
                // With a null id, this does nothing beyond storing and notifying. The model, tags
                // and lists keep their earlier state.
                if (_SelectUAEUFaculties1P2?.id != null ) {

                    EnrollStudentsIPHEIModel.UAEUChoice1 = _SelectUAEUFaculties1P2.id;
                    // Clears both rank tags before re-tagging. Without this, changing choice 1
                    // would leave the old first choice and a second choice tagged, hiding them
                    // from the rebuilt list. Example: with A,B,C,D and B already tagged 1, picking
                    // A first returns B to 0.
                    foreach (var i in UAEUFacultiesListP2) {
                        if (i.is_selected == 1 || i.is_selected == 2) {
                            i.is_selected = 0;
                        }
                    }
                    // Tags every item whose id equals the new first choice. If ids repeat in the
                    // list, all matching items are tagged and removed from the next list.
                    foreach (var i in UAEUFacultiesListP2) {
                        if (i.id == _SelectUAEUFaculties1P2.id) {
                            i.is_selected = 1;
                        }
                    }
                    // Untagged items form the choice-2 list. Example: faculties A,B,C,D with B
                    // chosen give A,C,D. List3 and the second selection are not rebuilt here.
                    List<LookUpData> UAEUFacult1List1Nams = UAEUFacultiesListP2.Where(t => t.is_selected == 0).ToList();
                    UAEUFacultiesList2P2 = new ObservableCollection<LookUpData>(UAEUFacult1List1Nams);

                    if (EnrollStudentsIPHEIModel.UAEUChoice1 != null) {
                        // The lookup is posted to the main thread and awaited there. The
                        // assignment below therefore runs after this setter has returned, and a
                        // slow response can land after a newer choice's response.
                        Device.BeginInvokeOnMainThread(async () => {
                            LookUpModel UAEUMajors = await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice1);
                            // Only a non-empty response replaces the majors list. An empty one
                            // leaves the majors of any earlier faculty in place.
                            if (UAEUMajors.list.Count > 0) {
                                UAEUMajorsListP2 = new ObservableCollection<LookUpData>(UAEUMajors.list);
                            }
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Counts how often choice 2 was set with an item whose id is null. In this file it is only
        /// ever incremented.
        /// </summary>
        private int firstUAEUFaculties2NavP2 = 0;
        /// <summary>
        /// Second-ranked UAEU faculty. It is picked from UAEUFacultiesList2P2, so choice 1 must
        /// have been made first for that list to exist. It rebuilds the choice-3 list and loads
        /// majors into UAEUMajorsList1P2.
        /// </summary>
        public LookUpData SelectUAEUFaculties2P2 {
            get => _SelectUAEUFaculties2P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectUAEUFaculties2P2 = value;
                NotifyPropertyChanged("SelectUAEUFaculties2P2");
                if (_SelectUAEUFaculties2P2?.id != null) {
                    EnrollStudentsIPHEIModel.UAEUChoice2 = _SelectUAEUFaculties2P2.id;
                    // Clears only the 2 tags. Items tagged 1 were already excluded when List2 was
                    // built, so they are never seen here.
                    foreach (var i in UAEUFacultiesList2P2) {
                        if (i.is_selected == 2) {
                            i.is_selected = 0;
                        }
                    }
                    // Tags the new second choice with 2 inside List2, leaving choice 1's tag
                    // untouched.
                    foreach (var i in UAEUFacultiesList2P2) {
                        if (i.id == _SelectUAEUFaculties2P2.id) {
                            i.is_selected = 2;
                        }
                    }
                    // Untagged List2 items form the choice-3 list. Example: List2 = A,C,D with C
                    // chosen gives List3 = A,D.
                    List<LookUpData> UAEUFacult1List1Nams = UAEUFacultiesList2P2.Where(t => t.is_selected == 0).ToList();
                    UAEUFacultiesList3P2 = new ObservableCollection<LookUpData>(UAEUFacult1List1Nams);

                    if (EnrollStudentsIPHEIModel.UAEUChoice2 != null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            LookUpModel UAEUMajors = await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice2);
                            if (UAEUMajors.list.Count > 0) {
                                UAEUMajorsList1P2 = new ObservableCollection<LookUpData>(UAEUMajors.list);
                            }
                        });
                    }
                } else {
                    // Reached for a non-null item whose id is null. The model field and derived
                    // lists are left as they were.
                    ++firstUAEUFaculties2NavP2;
                }
            }
        }
        /// <summary>
        /// Counts choice-3 settings made with an item whose id is null. It is only incremented in
        /// this file.
        /// </summary>
        private int firstUAEF3P2 = 0;
        /// <summary>
        /// Third-ranked UAEU faculty. It tags nothing and builds no further list, since no later
        /// rank follows. It only stores the id and loads majors into UAEUMajorsList2P2.
        /// </summary>
        public LookUpData SelectUAEUFaculties3P2 {
            get => _SelectUAEUFaculties3P2;
            set {
                if (value == null) {
                    return;
                }

                _SelectUAEUFaculties3P2 = value;
                NotifyPropertyChanged("SelectUAEUFaculties3P2");
                // If the id is null, the else branch only counts the event, and UAEUChoice3 keeps
                // its earlier value.
                if (_SelectUAEUFaculties3P2?.id != null) {
                    EnrollStudentsIPHEIModel.UAEUChoice3 = _SelectUAEUFaculties3P2.id;
                    if (EnrollStudentsIPHEIModel.UAEUChoice3 != null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            LookUpModel UAEUMajors = await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice3);
                            if (UAEUMajors.list.Count > 0) {
                                UAEUMajorsList2P2 = new ObservableCollection<LookUpData>(UAEUMajors.list);
                            }
                        });
                    }
                } else {
                    ++firstUAEF3P2;
                }
            }
        }
        /// <summary>
        /// Major lists filled by the faculty setters. ListP2 comes from choice 1, List1P2 from
        /// choice 2, and List2P2 from choice 3, each replaced whole when a non-empty response
        /// arrives.
        /// </summary>
        public ObservableCollection<LookUpData> UAEUMajorsListP2 { get => _UAEUMajorsListP2; set { _UAEUMajorsListP2 = value; NotifyPropertyChanged("UAEUMajorsListP2"); } }
        public ObservableCollection<LookUpData> UAEUMajorsList1P2 { get => _UAEUMajorsList1P2; set { _UAEUMajorsList1P2 = value; NotifyPropertyChanged("UAEUMajorsList1P2"); } }
        public ObservableCollection<LookUpData> UAEUMajorsList2P2 { get => _UAEUMajorsList2P2; set { _UAEUMajorsList2P2 = value; NotifyPropertyChanged("UAEUMajorsList2P2"); } }


        /// <summary>
        /// The three major setters map ranks 1, 2 and 3 onto UAEUProgram1, UAEUProgram2 and
        /// UAEUProgram3. They do not cross-check each other, so the same program can be stored
        /// under more than one rank.
        /// </summary>
        public LookUpData SelectUAEUMajors1P2 {
            get => _SelectUAEUMajors1P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectUAEUMajors1P2 = value;
                NotifyPropertyChanged("SelectUAEUMajors1P2");
                if (_SelectUAEUMajors1P2?.id != null) {
                    EnrollStudentsIPHEIModel.UAEUProgram1 = _SelectUAEUMajors1P2.id;
                } else {
                    // Counts settings with an item whose id is null, leaving UAEUProgram1
                    // unchanged.
                    ++firstUAEM1P2;
                }
            }
        }
        /// <summary>
        /// Counter for null-id items given to the second major picker.
        /// </summary>
        private int firstUAEM2P2 = 0;
        public LookUpData SelectUAEUMajors2P2 {
            get => _SelectUAEUMajors2P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectUAEUMajors2P2 = value;
                NotifyPropertyChanged("SelectUAEUMajors2P2");
                if (_SelectUAEUMajors2P2?.id != null) {
                    EnrollStudentsIPHEIModel.UAEUProgram2 = _SelectUAEUMajors2P2.id;
                } else {
                    ++firstUAEM2P2;
                }
            }
        }
        /// <summary>
        /// Counter for null-id items given to the third major picker.
        /// </summary>
        private int firstUAEM3P2 = 0;
        public LookUpData SelectUAEUMajors3P2 {
            get => _SelectUAEUMajors3P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectUAEUMajors3P2 = value;
                NotifyPropertyChanged("SelectUAEUMajors3P2");
                if (_SelectUAEUMajors3P2?.id != null) {
                    EnrollStudentsIPHEIModel.UAEUProgram3 = _SelectUAEUMajors3P2.id;
                } else {
                    ++firstUAEM3P2;
                }
            }
        }
        #endregion

        #region HCT

        /// <summary>
        /// College list. The chosen college scopes both the stream lookup and every later program
        /// lookup for the three division choices.
        /// </summary>
        public ObservableCollection<LookUpData> HCTCollegeListP2 { get => _HCTCollegeListP2; set { _HCTCollegeListP2 = value; NotifyPropertyChanged("HCTCollegeListP2"); } }

        /// <summary>
        /// Stores HCTCollege and loads its streams into HCTDivisionListP2. Division choices already
        /// made are not cleared or re-tagged when the college changes.
        /// </summary>
        public LookUpData SelectHCTCollegeP2 { get => _SelectHCTCollegeP2; set {
                if (value == null) { return; }_SelectHCTCollegeP2 = value; NotifyPropertyChanged("SelectHCTCollegeP2");
                if (_SelectHCTCollegeP2?.id != null) {
                    EnrollStudentsIPHEIModel.HCTCollege = _SelectHCTCollegeP2.id;
                    if (EnrollStudentsIPHEIModel.HCTCollege != null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            // The lookup uses the model's HCTCollege value, which was assigned
                            // just above, rather than the selected item.
                            LookUpModel HCTStreams = await EnrollStudentsInPublicHEIController.GetHCTStreams(EnrollStudentsIPHEIModel.HCTCollege);
                            if (HCTStreams.list.Count > 0) {
                                HCTDivisionListP2 = new ObservableCollection<LookUpData>(HCTStreams.list);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Division lists for the ranked HCT choices. ListP2 is the full stream list, List1P2 is
        /// what remains after choice 1, and List2P2 is what remains after choice 2. They are tagged
        /// the same way as the UAEU faculties.
        /// </summary>
        public ObservableCollection<LookUpData> HCTDivisionListP2 { get => _HCTDivisionListP2; set { _HCTDivisionListP2 = value; NotifyPropertyChanged("HCTDivisionListP2"); } }
        public ObservableCollection<LookUpData> HCTDivisionList1P2 { get => _HCTDivisionList1P2; set { _HCTDivisionList1P2 = value; NotifyPropertyChanged("HCTDivisionList1P2"); } }
        public ObservableCollection<LookUpData> HCTDivisionList2P2 { get => _HCTDivisionList2P2; set { _HCTDivisionList2P2 = value; NotifyPropertyChanged("HCTDivisionList2P2"); } }

        /// <summary>
        /// First-ranked division. It mirrors the UAEU first choice: it clears tags 1 and 2 on the
        /// full list, tags the pick 1, rebuilds the next list and loads programs into
        /// HCTMajorListP2.
        /// </summary>
        public LookUpData SelectHCTDivision1P2 {
            get => _SelectHCTDivision1P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectHCTDivision1P2 = value;
                NotifyPropertyChanged("SelectHCTDivision1P2");
                if (_SelectHCTDivision1P2?.id != null) {

                    EnrollStudentsIPHEIModel.HCTDivision1 = _SelectHCTDivision1P2.id;
                    // Clearing both ranks lets a changed first choice return earlier picks to the
                    // pool before the next list is rebuilt.
                    foreach (var i in HCTDivisionListP2) {
                        if (i.is_selected == 1 || i.is_selected == 2) {
                            i.is_selected = 0;
                        }
                    }
                    foreach (var i in HCTDivisionListP2) {
                        if (i.id == _SelectHCTDivision1P2.id) {
                            i.is_selected = 1;
                        }
                    }
                    // Example: streams S1,S2,S3 with S2 chosen give HCTDivisionList1P2 = S1,S3.
                    List<LookUpData> HCTDiv1List1Nams = HCTDivisionListP2.Where(t => t.is_selected == 0).ToList();
                    HCTDivisionList1P2 = new ObservableCollection<LookUpData>(HCTDiv1List1Nams);

                    if (EnrollStudentsIPHEIModel.HCTDivision1 != null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            // Programs depend on both college and division. If HCTCollege has not
                            // been set, its current model value, possibly null, is passed as is.
                            LookUpModel HCTMajors = await EnrollStudentsInPublicHEIController.GetHCTPrograms(EnrollStudentsIPHEIModel.HCTCollege, EnrollStudentsIPHEIModel.HCTDivision1);
                            if (HCTMajors.list.Count > 0) {
                                HCTMajorListP2 = new ObservableCollection<LookUpData>(HCTMajors.list);
                            }
                        });
                    }
                } else {
                    ++firstHCTD1P2;
                }
            }
        }
        private int firstHCTD2P2 = 0;
        /// <summary>
        /// Second-ranked division, picked from HCTDivisionList1P2. Only rank-2 tags are cleared
        /// there, then the remainder becomes HCTDivisionList2P2. Programs go to HCTMajorList1P2.
        /// </summary>
        public LookUpData SelectHCTDivision2P2 {
            get => _SelectHCTDivision2P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectHCTDivision2P2 = value;
                NotifyPropertyChanged("SelectHCTDivision2P2");
                if (_SelectHCTDivision2P2?.id != null) {

                    EnrollStudentsIPHEIModel.HCTDivision2 = _SelectHCTDivision2P2.id;
                    // Items tagged 1 are absent from List1P2, so only earlier second picks can be
                    // found and reset.
                    foreach (var i in HCTDivisionList1P2) {
                        if (i.is_selected == 2) {
                            i.is_selected = 0;
                        }
                    }
                    foreach (var i in HCTDivisionList1P2) {
                        if (i.id == _SelectHCTDivision2P2.id) {
                            i.is_selected = 2;
                        }
                    }
                    // Example: List1P2 = S1,S3 with S3 chosen gives HCTDivisionList2P2 = S1.
                    List<LookUpData> HCTDiv1List1Nams = HCTDivisionList1P2.Where(t => t.is_selected == 0).ToList();
                    HCTDivisionList2P2 = new ObservableCollection<LookUpData>(HCTDiv1List1Nams);

                    if (EnrollStudentsIPHEIModel.HCTDivision2 != null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            LookUpModel HCTMajors = await EnrollStudentsInPublicHEIController.GetHCTPrograms(EnrollStudentsIPHEIModel.HCTCollege, EnrollStudentsIPHEIModel.HCTDivision2);
                            if (HCTMajors.list.Count > 0) {
                                HCTMajorList1P2 = new ObservableCollection<LookUpData>(HCTMajors.list);
                            }
                        });
                    }
                } else {
                    ++firstHCTD2P2;
                }
            }
        }
        private int firstHCTD3P2 = 0;
        /// <summary>
        /// Third-ranked division. There is no later rank, so there is no tagging or list
        /// rebuilding, only the id and a program lookup.
        /// </summary>
        public LookUpData SelectHCTDivision3P2 {
            get => _SelectHCTDivision3P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectHCTDivision3P2 = value;
                NotifyPropertyChanged("SelectHCTDivision3P2");
                if (_SelectHCTDivision3P2?.id != null) {

                    EnrollStudentsIPHEIModel.HCTDivision3 = _SelectHCTDivision3P2.id;

                    if (EnrollStudentsIPHEIModel.HCTDivision3 != null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            // Programs for the third division fill HCTMajorList2P2, still scoped
                            // by the current college.
                            LookUpModel HCTMajors = await EnrollStudentsInPublicHEIController.GetHCTPrograms(EnrollStudentsIPHEIModel.HCTCollege, EnrollStudentsIPHEIModel.HCTDivision3);
                            if (HCTMajors.list.Count > 0) {
                                HCTMajorList2P2 = new ObservableCollection<LookUpData>(HCTMajors.list);
                            }
                        });
                    }
                } else {
                    ++firstHCTD3P2;
                }
            }
        }

        /// <summary>
        /// Program lists, one per division rank. Each is replaced only by a non-empty response for
        /// that rank's division.
        /// </summary>
        public ObservableCollection<LookUpData> HCTMajorListP2 { get => _HCTMajorListP2; set { _HCTMajorListP2 = value; NotifyPropertyChanged("HCTMajorListP2"); } }
        public ObservableCollection<LookUpData> HCTMajorList1P2 { get => _HCTMajorList1P2; set { _HCTMajorList1P2 = value; NotifyPropertyChanged("HCTMajorList1P2"); } }
        public ObservableCollection<LookUpData> HCTMajorList2P2 { get => _HCTMajorList2P2; set { _HCTMajorList2P2 = value; NotifyPropertyChanged("HCTMajorList2P2"); } }


        /// <summary>
        /// Stores the first-ranked program. A null id only bumps a counter, leaving HCTMajor1
        /// unchanged.
        /// </summary>
        public LookUpData SelectHCTMajor1P2 {
            get => _SelectHCTMajor1P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectHCTMajor1P2 = value;
                NotifyPropertyChanged("SelectHCTMajor1P2");
                if (_SelectHCTMajor1P2?.id != null) {
                    EnrollStudentsIPHEIModel.HCTMajor1 = _SelectHCTMajor1P2.id;
                } else {
                    ++firstHCTM1P2;
                }
            }
        }

        /// <summary>
        /// Same as the first rank, for HCTMajor2. Nothing stops it from matching HCTMajor1.
        /// </summary>
        public LookUpData SelectHCTMajor2P2 {
            get => _SelectHCTMajor2P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectHCTMajor2P2 = value;
                NotifyPropertyChanged("SelectHCTMajor2P2");
                if (_SelectHCTMajor2P2?.id != null) {
                    EnrollStudentsIPHEIModel.HCTMajor2 = _SelectHCTMajor2P2.id;
                } else {
                    ++firstHCTM2P2;
                }
            }
        }

        /// <summary>
        /// Same as the first rank, for HCTMajor3.
        /// </summary>
        public LookUpData SelectHCTMajor3P2 {
            get => _SelectHCTMajor3P2;
            set {
                if (value == null) {
                    return;
                }
                _SelectHCTMajor3P2 = value;
                NotifyPropertyChanged("SelectHCTMajor3P2");
                if (_SelectHCTMajor3P2?.id != null) {
                    EnrollStudentsIPHEIModel.HCTMajor3 = _SelectHCTMajor3P2.id;
                } else {
                    ++firstHCTM3P2;
                }
            }
        }
        #endregion

        #region ZU
        /// <summary>
        /// Campus list. The chosen campus scopes the program lookup made when a faculty is chosen.
        /// </summary>
        public ObservableCollection<LookUpData> ZUCampusListP2 { get => _ZUCampusListP2; set { _ZUCampusListP2 = value; NotifyPropertyChanged("ZUCampusListP2"); } }

        /// <summary>
        /// Only stores ZUCampus. A program list already loaded for another campus is not refreshed
        /// when the campus changes.
        /// </summary>
        public LookUpData SelectZUCampusP2 { get => _SelectZUCampusP2; set {
                if (value == null) { return; }_SelectZUCampusP2 = value; NotifyPropertyChanged("SelectZUCampusP2");
                if (_SelectZUCampusP2?.id != null) {
                    EnrollStudentsIPHEIModel.ZUCampus = _SelectZUCampusP2.id;
                }
            }
        }

        /// <summary>
        /// The full faculty list, plus List2P2, which holds faculties other than the current pick.
        /// </summary>
        public ObservableCollection<LookUpData> ZUFacultyListP2 { get => _ZUFacultyListP2; set { _ZUFacultyListP2 = value; NotifyPropertyChanged("ZUFacultyListP2"); } }
        public ObservableCollection<LookUpData> ZUFacultyList2P2 { get => _ZUFacultyList2P2; set { _ZUFacultyList2P2 = value; NotifyPropertyChanged("ZUFacultyList2P2"); } }

        /// <summary>
        /// Stores ZUFaculty, tags the pick with 1 after clearing tags 1 and 2, rebuilds
        /// ZUFacultyList2P2 from untagged items, and loads programs into ZUProgramListP2.
        /// </summary>
        public LookUpData SelectZUFacultyP2 { get => _SelectZUFacultyP2; set {
                if (value == null) { return; }_SelectZUFacultyP2 = value; NotifyPropertyChanged("SelectZUFacultyP2");
                if (_SelectZUFacultyP2?.id != null) {
                    EnrollStudentsIPHEIModel.ZUFaculty = _SelectZUFacultyP2.id;
                    // Clearing both tag values returns a previous pick to the pool, so List2P2
                    // always excludes only the latest faculty.
                    foreach (var i in ZUFacultyListP2) {
                        if (i.is_selected == 1 || i.is_selected == 2) {
                            i.is_selected = 0;
                        }
                    }
                    foreach (var i in ZUFacultyListP2) {
                        if (i.id == _SelectZUFacultyP2.id) {
                            i.is_selected = 1;
                        }
                    }
                    // Example: faculties F1,F2,F3 with F2 chosen give ZUFacultyList2P2 = F1,F3.
                    List<LookUpData> UAEUFacult1List1Nams = ZUFacultyListP2.Where(t => t.is_selected == 0).ToList();
                    ZUFacultyList2P2 = new ObservableCollection<LookUpData>(UAEUFacult1List1Nams);

                    if (EnrollStudentsIPHEIModel.ZUFaculty != null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            // The lookup uses the model's ZUCampus at this moment. Choosing a
                            // faculty before a campus passes whatever campus value the model
                            // holds.
                            LookUpModel ZUPrograms = await EnrollStudentsInPublicHEIController.GetZUPrograms(EnrollStudentsIPHEIModel.ZUCampus, EnrollStudentsIPHEIModel.ZUFaculty);
                            if (ZUPrograms.list.Count > 0) {
                                ZUProgramListP2 = new ObservableCollection<LookUpData>(ZUPrograms.list);
                            }
                        });
                    }
                }
            }
        }

        #endregion

        #endregion
        #endregion
    }
}
