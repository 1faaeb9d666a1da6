/*
 * Holds the bindable state behind a form's preference, campus and program pickers: lookup lists,
 * the chosen items and visibility flags, each raising NotifyPropertyChanged when set. Choosing a
 * first preference marks it in PreferenceList1 and builds PreferenceList2 from the unmarked items.
 * It also empties PreferenceList3 and resets every dependent selection for all three preferences.
 * It then queues work on the main thread that records the id in
 * EnrollStudentsIPHEIModel.Preference1 and sets the panel flags that the id maps to. Campus
 * setters write their id into the same shared EnrollStudentsIPHEIModel and load program lists
 * through EnrollStudentsInPublicHEIController; program setters write the chosen id back into that
 * model, so the model collects the form's answers across these setters.
 */
using System;
using Newtonsoft.Json;
using Prism.Navigation;
using Flurl.Http.Content;
using Flurl.Http;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using System.Threading.Tasks;
using Prism.Unity;
using Plugin.Connectivity;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using JaldeZo.Views;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using JaldeZo.Model.UiModels;
using JaldeZo.Model.JsonModels;
using JaldeZo.API.Controllers;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        /// <summary>
        /// Bindable lookup list; the setter replaces the whole collection and notifies, so the view
        /// rebinds to the new instance rather than tracking item changes.
        /// </summary>
        public ObservableCollection<LookUpData> DisabilitySubCategoryList
        {
            get => _DisabilitySubCategoryList;
            set
            {
                _DisabilitySubCategoryList = value;
                NotifyPropertyChanged(nameof(DisabilitySubCategoryList));
            }
        }

        /// <summary>
        /// Brackets its body with CallApi.Show and CallApi.Hide, so the indicator is shown and
        /// hidden again within the same call.
        /// </summary>
        private async Task SubmitData()
        {
            CallApi.Show();

            CallApi.Hide();
        }

        /// <summary>
        /// Turned on only by SelectFirstPreference when the first preference id is "1"; each of the
        /// other ten handled ids turns it off, and an unhandled id leaves it as it was.
        /// </summary>
        bool _IsUAEUniversity;
        public bool IsUAEUniversity
        {
            get => _IsUAEUniversity;
            set
            {
                _IsUAEUniversity = value;
                NotifyPropertyChanged(nameof(IsUAEUniversity));
            }
        }

        /// <summary>
        /// Turned on only when the first preference id is "2"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsHigherCTVisible; 
        public bool IsHigherCTVisible
        {
            get => _IsHigherCTVisible;
            set
            {
                _IsHigherCTVisible = value;
                NotifyPropertyChanged(nameof(IsHigherCTVisible));
            }
        }

        /// <summary>
        /// Turned on only when the first preference id is "3"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsZayedUniversityVisible;
        public bool IsZayedUniversityVisible
        {
            get => _IsZayedUniversityVisible;
            set
            {
                _IsZayedUniversityVisible = value;
                NotifyPropertyChanged(nameof(IsZayedUniversityVisible));
            }
        }

        /// <summary>
        /// Turned on only when the first preference id is "9"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsMBZUniversityVisible;
        public bool IsMBZUniversityVisible
        {
            get => _IsMBZUniversityVisible;
            set
            {
                _IsMBZUniversityVisible = value;
                NotifyPropertyChanged(nameof(IsMBZUniversityVisible));
            }
        }

        /// <summary>
        /// Turned on only when the first preference id is "10"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsSorbonneUniversityVisible;
        public bool IsSorbonneUniversityVisible
        {
            get => _IsSorbonneUniversityVisible;
            set
            {
                _IsSorbonneUniversityVisible = value;
                NotifyPropertyChanged(nameof(IsSorbonneUniversityVisible));
            }
        }
        /// <summary>
        /// Turned on only when the first preference id is "11"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsRITVisible;
        public bool IsRITVisible
        {
            get => _IsRITVisible;
            set
            {
                _IsRITVisible = value;
                NotifyPropertyChanged(nameof(IsRITVisible));
            }
        }

        /// <summary>
        /// Turned on only when the first preference id is "12"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsAURAKVisible;
        public bool IsAURAKVisible
        {
            get => _IsAURAKVisible;
            set
            {
                _IsAURAKVisible = value;
                NotifyPropertyChanged(nameof(IsAURAKVisible));
            }
        }

        /// <summary>
        /// Turned on only when the first preference id is "8"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsKUSTVisible;
        public bool IsKUSTVisible
        {
            get => _IsKUSTVisible;
            set
            {
                _IsKUSTVisible = value;
                NotifyPropertyChanged(nameof(IsKUSTVisible));
            }
        }

        /// <summary>
        /// Turned on only when the first preference id is "72"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsADVETIVisible; 
        public bool IsADVETIVisible
        {
            get => _IsADVETIVisible;
            set
            {
                _IsADVETIVisible = value;
                NotifyPropertyChanged(nameof(IsADVETIVisible));
            }
        }

        /// <summary>
        /// Turned on only when the first preference id is "71"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsADPOLYVisible; 

        public bool IsADPOLYVisible
        {
            get => _IsADPOLYVisible;
            set
            {
                _IsADPOLYVisible = value;
                NotifyPropertyChanged(nameof(IsADPOLYVisible));
            }
        }

        /// <summary>
        /// Turned on only when the first preference id is "4"; the other handled ids set it to
        /// false.
        /// </summary>
        bool _IsABROADVisible;
        public bool IsABROADVisible
        {
            get => _IsABROADVisible;
            set
            {
                _IsABROADVisible = value;
                NotifyPropertyChanged(nameof(IsABROADVisible));
            }
        }

        #region ==================== العبارات ==================
        /// <summary>
        /// Bindable preference list; assigning a new collection notifies the view, but the
        /// selection logic below reads PreferenceList1, not this list.
        /// </summary>
        public ObservableCollection<LookUpData> PreferenceList
        {
            get => _PreferenceList;
            set
            {
                _PreferenceList = value;
                NotifyPropertyChanged(nameof(PreferenceList));
            }
        }
        /// <summary>
        /// Source list for the first-preference picker; SelectFirstPreference enumerates it, so it
        /// must hold a collection before a first preference with an id is set. Its items'
        /// is_selected values act as marks: 1 for the first choice, 2 for another choice, 0 for
        /// free.
        /// </summary>
        public ObservableCollection<LookUpData> PreferenceList1
        {
            get => _PreferenceList1;
            set
            {
                _PreferenceList1 = value;
                NotifyPropertyChanged(nameof(PreferenceList1));
            }
        }

        /// <summary>
        /// Drives the whole first-preference cascade: marks the choice, rebuilds the second and
        /// third lists, clears all dependent selections, and switches the institution panels.
        /// </summary>
        public LookUpData SelectFirstPreference
        {
            get => _SelectFirstPreference;
            set
            {
                // A null from the binding is ignored, so the previous choice and everything
                // derived from it stay in place.
                if (value == null) { return; }
               
                _SelectFirstPreference = value;
                NotifyPropertyChanged(nameof(SelectFirstPreference));
                // Only a choice with an id triggers the cascade; a choice without one is stored
                // and notified but changes nothing else.
                if (_SelectFirstPreference?.id != null)
                {
                    // Clears both first-choice (1) and other-choice (2) marks before re-marking,
                    // so the old first choice, and any item marked 2, become free again. Items
                    // with any other value keep it.
                    foreach (var item in PreferenceList1)
                    {
                        if (item.is_selected == 1 || item.is_selected == 2)
                        {
                            item.is_selected = 0;
                        }
                    }

                    // Marks every item whose id equals the new choice's id with 1; duplicate ids
                    // would all be marked.
                    foreach (var item in PreferenceList1)
                    {
                        if (item.id == _SelectFirstPreference.id)
                        {
                            item.is_selected = 1;
                        }
                    }
                    // PreferenceList2 holds only unmarked items. Example: ids A, B, C, D marked 1,
                    // 2, 0, 0; choosing C resets A and B to 0 and marks C with 1, so
                    // PreferenceList2 becomes A, B, D.
                    var Obj = PreferenceList1.Where(t => t.is_selected == 0).ToList();
                    PreferenceList2 = new ObservableCollection<LookUpData>(Obj);
                    // The third list is emptied, so a third preference cannot be picked until a
                    // second one is chosen again.
                    PreferenceList3 = new ObservableCollection<LookUpData>();

                    // The second and third choices are replaced with blank items and then notified
                    // explicitly, so the pickers show no stale selection after the lists change.
                    SelectSecondPreference = new LookUpData();
                    SelectThirdPreference = new LookUpData();

                    NotifyPropertyChanged(nameof(SelectSecondPreference));
                    NotifyPropertyChanged(nameof(SelectThirdPreference));

                    // Each dependent first-preference selection is replaced with a new blank
                    // object instead of null, since these setters return early on null. A blank
                    // without an id is stored and notified but, in the campus setters shown here,
                    // neither writes the model nor loads programs, so model fields written earlier
                    // keep their values.
                    SelectUAEUFaculties1 = new LookUpData();
                    SelectUAEUMajors1 = new LookUpData();
                    SelectUAEUFaculties2 = new LookUpData();
                    SelectUAEUMajors2 = new LookUpData();
                    SelectUAEUFaculties3 = new LookUpData();
                    SelectUAEUMajors3 = new LookUpData();
                    SelectUAEUNeedHouse = new LookupsUiModel();

                    SelectHCTCollege = new LookUpData();
                    SelectHCTDivision1 = new LookUpData();
                    SelectHCTMajor1 = new LookUpData();

                    SelectHCTDivision2 = new LookUpData();
                    SelectHCTMajor2 = new LookUpData();
                    SelectHCTDivision3 = new LookUpData();
                    SelectHCTMajor3 = new LookUpData();

                    SelectZUCampus = new LookUpData();
                    SelectZUFaculty = new LookUpData();
                    SelectZUProgram = new LookUpData();

                    SelectZUFaculty2 = new LookUpData();
                    SelectZUProgram2 = new LookUpData();
                    SelectScholarshipMajorChoice = new LookUpData();
                    SelectScholarshipProgramChoice = new LookUpData();

                    SelectAbroadCountries = new LookupsUiModel();

                    SelectAdpolyCampuses = new LookupsUiModel();
                    SelectADPOLYProgram = new LookUpData();

                    SelectAdvetiCampuses = new LookupsUiModel();
                    SelectADVETIProgram = new LookUpData();

                    SelectFchsCampuses = new LookupsUiModel();
                    SelectFCHSProgram = new LookUpData();

                    SelectKuCampuses = new LookupsUiModel();
                    SelectKuPrograms = new LookupsUiModel();
                    SelectKUNeedHouse = new LookupsUiModel();
                    SelectKUNeedTransport = new LookupsUiModel();


                    SelectMbzCampuses = new LookupsUiModel();
                    SelectMbzPrograms = new LookupsUiModel();

                    SelectSuCampuses = new LookupsUiModel();
                    SelectSuPrograms = new LookupsUiModel();
                    SelectSuPrograms2 = new LookupsUiModel();
                    SelectSUNeedHouse = new LookupsUiModel();

                    SelectRitCampuses = new LookupsUiModel();
                    SelectRitPrograms = new LookupsUiModel();
                    SelectRITNeedHouse = new LookupsUiModel();
                    SelectRITNeedTransport = new LookupsUiModel();

                    SelectAurakCampuses = new LookupsUiModel();
                    SelectAurakMajors = new LookupsUiModel();
                    SelectAurakProgram = new LookUpData();
                    SelectAURAKNeedHouse = new LookupsUiModel();
                    SelectAURAKNeedTransport = new LookupsUiModel();

                    // The same reset for every selection tied to the second preference (P2
                    // suffix), because a new first preference invalidates the second list.
                    SelectUAEUFaculties1P2 = new LookUpData();
                    SelectUAEUMajors1P2 = new LookUpData();
                    SelectUAEUFaculties2P2 = new LookUpData();
                    SelectUAEUMajors2P2 = new LookUpData();
                    SelectUAEUFaculties3P2 = new LookUpData();
                    SelectUAEUMajors3P2 = new LookUpData();
                    SelectUAEUNeedHouseP2 = new LookupsUiModel();

                    SelectHCTCollegeP2 = new LookUpData();
                    SelectHCTDivision1P2 = new LookUpData();
                    SelectHCTMajor1P2 = new LookUpData();

                    SelectHCTDivision2P2 = new LookUpData();
                    SelectHCTMajor2P2 = new LookUpData();
                    SelectHCTDivision3P2 = new LookUpData();
                    SelectHCTMajor3P2 = new LookUpData();

                    SelectZUCampusP2 = new LookUpData();
                    SelectZUFacultyP2 = new LookUpData();
                    SelectZUProgramP2 = new LookUpData();

                    SelectZUFaculty2P2 = new LookUpData();
                    SelectZUProgram2P2 = new LookUpData();
                    SelectScholarshipMajorChoiceP2 = new LookUpData();
                    SelectScholarshipProgramChoiceP2 = new LookUpData();

                    SelectAbroadCountriesP2 = new LookupsUiModel();

                    SelectAdpolyCampusesP2 = new LookupsUiModel();
                    SelectADPOLYProgramP2 = new LookUpData();

                    SelectAdvetiCampusesP2 = new LookupsUiModel();
                    SelectADVETIProgramP2 = new LookUpData();

                    SelectFchsCampusesP2 = new LookupsUiModel();
                    SelectFCHSProgramP2 = new LookUpData();

                    SelectKuCampusesP2 = new LookupsUiModel();
                    SelectKuProgramsP2 = new LookupsUiModel();
                    SelectKUNeedHouseP2 = new LookupsUiModel();
                    SelectKUNeedTransportP2 = new LookupsUiModel();


                    SelectMbzCampusesP2 = new LookupsUiModel();
                    SelectMbzProgramsP2 = new LookupsUiModel();

                    SelectSuCampusesP2 = new LookupsUiModel();
                    SelectSuProgramsP2 = new LookupsUiModel();
                    SelectSuPrograms2P2 = new LookupsUiModel();
                    SelectSUNeedHouseP2 = new LookupsUiModel();

                    SelectRitCampusesP2 = new LookupsUiModel();
                    SelectRitProgramsP2 = new LookupsUiModel();
                    SelectRITNeedHouseP2 = new LookupsUiModel();
                    SelectRITNeedTransportP2 = new LookupsUiModel();

                    SelectAurakCampusesP2 = new LookupsUiModel();
                    SelectAurakMajorsP2 = new LookupsUiModel();
                    SelectAurakProgramP2 = new LookUpData();
                    SelectAURAKNeedHouseP2 = new LookupsUiModel();
                    SelectAURAKNeedTransportP2 = new LookupsUiModel();

                    // The same reset for every selection tied to the third preference (P3 suffix).
                    SelectUAEUFaculties1P3 = new LookUpData();
                    SelectUAEUMajors1P3 = new LookUpData();
                    SelectUAEUFaculties2P3 = new LookUpData();
                    SelectUAEUMajors2P3 = new LookUpData();
                    SelectUAEUFaculties3P3 = new LookUpData();
                    SelectUAEUMajors3P3 = new LookUpData();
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





                    // Hides every second- and third-preference panel; they reappear only when
                    // those preferences are chosen again.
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
                    IsAURAKVisibleP2 = false;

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





                    // Queued on the main thread, so the model write and the flag changes below run
                    // after this setter returns, not in the same call. The resets above have
                    // already run by then.
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        // Records the chosen id in the shared model; any later step that reads
                        // Preference1 sees this value.
                        EnrollStudentsIPHEIModel.Preference1 = _SelectFirstPreference.id;



                        // Each branch below turns one flag on and the other ten off, so at most
                        // one first-preference panel is visible. An id matching no branch, such as
                        // "5", writes Preference1 but leaves every flag as it was.
                        if (EnrollStudentsIPHEIModel.Preference1 == "1")
                        {
                            IsUAEUniversity = true;
                            IsHigherCTVisible = false;
                            IsZayedUniversityVisible = false;
                            IsABROADVisible = false;
                            IsADPOLYVisible = false;
                            IsMBZUniversityVisible = false;
                            IsKUSTVisible = false;
                            IsADVETIVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsRITVisible = false;
                            IsAURAKVisible = false;
                        }


                        if (EnrollStudentsIPHEIModel.Preference1 == "2")
                        {
                            IsHigherCTVisible = true;
                            IsUAEUniversity = false;
                            IsZayedUniversityVisible = false;
                            IsABROADVisible = false;
                            IsADPOLYVisible = false;
                            IsMBZUniversityVisible = false;
                            IsKUSTVisible = false;
                            IsADVETIVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsRITVisible = false;
                            IsAURAKVisible = false;
                        }


                        if (EnrollStudentsIPHEIModel.Preference1 == "3")
                        {
                            IsZayedUniversityVisible = true;
                            IsUAEUniversity = false;
                            IsHigherCTVisible = false;
                            IsABROADVisible = false;
                            IsADPOLYVisible = false;
                            IsMBZUniversityVisible = false;
                            IsKUSTVisible = false;
                            IsADVETIVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsRITVisible = false;
                            IsAURAKVisible = false;
                        }
                        if (EnrollStudentsIPHEIModel.Preference1 == "4")
                        {
                            IsABROADVisible = true;
                            IsUAEUniversity = false;
                            IsHigherCTVisible = false;
                            IsZayedUniversityVisible = false;
                            IsADPOLYVisible = false;
                            IsMBZUniversityVisible = false;
                            IsKUSTVisible = false;
                            IsADVETIVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsRITVisible = false;
                            IsAURAKVisible = false;
                        }
                        if (EnrollStudentsIPHEIModel.Preference1 == "71")
                        {
                            IsADPOLYVisible = true;
                            IsUAEUniversity = false;
                            IsHigherCTVisible = false;
                            IsZayedUniversityVisible = false;
                            IsABROADVisible = false;
                            IsMBZUniversityVisible = false;
                            IsKUSTVisible = false;
                            IsADVETIVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsRITVisible = false;
                            IsAURAKVisible = false;
                        }
                        if (EnrollStudentsIPHEIModel.Preference1 == "9")
                        {
                            IsMBZUniversityVisible = true;
                            IsUAEUniversity = false;
                            IsHigherCTVisible = false;
                            IsZayedUniversityVisible = false;
                            IsABROADVisible = false;
                            IsADPOLYVisible = false;
                            IsKUSTVisible = false;
                            IsADVETIVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsRITVisible = false;
                            IsAURAKVisible = false;
                        }
                        if (EnrollStudentsIPHEIModel.Preference1 == "8")
                        {
                            IsKUSTVisible = true;
                            IsUAEUniversity = false;
                            IsHigherCTVisible = false;
                            IsZayedUniversityVisible = false;
                            IsABROADVisible = false;
                            IsADPOLYVisible = false;
                            IsMBZUniversityVisible = false;
                            IsADVETIVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsRITVisible = false;
                            IsAURAKVisible = false;
                        }
                        if (EnrollStudentsIPHEIModel.Preference1 == "72")
                        {
                            IsADVETIVisible = true;
                            IsUAEUniversity = false;
                            IsHigherCTVisible = false;
                            IsZayedUniversityVisible = false;
                            IsABROADVisible = false;
                            IsADPOLYVisible = false;
                            IsMBZUniversityVisible = false;
                            IsKUSTVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsRITVisible = false;
                            IsAURAKVisible = false;
                        }
                        if (EnrollStudentsIPHEIModel.Preference1 == "10")
                        {
                            IsSorbonneUniversityVisible = true;
                            IsUAEUniversity = false;
                            IsHigherCTVisible = false;
                            IsZayedUniversityVisible = false;
                            IsABROADVisible = false;
                            IsADPOLYVisible = false;
                            IsMBZUniversityVisible = false;
                            IsKUSTVisible = false;
                            IsADVETIVisible = false;
                            IsRITVisible = false;
                            IsAURAKVisible = false;
                        }
                        if (EnrollStudentsIPHEIModel.Preference1 == "11")
                        {
                            IsRITVisible = true;
                            IsUAEUniversity = false;
                            IsHigherCTVisible = false;
                            IsZayedUniversityVisible = false;
                            IsABROADVisible = false;
                            IsADPOLYVisible = false;
                            IsMBZUniversityVisible = false;
                            IsKUSTVisible = false;
                            IsADVETIVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsAURAKVisible = false;
                        }
                        if (EnrollStudentsIPHEIModel.Preference1 == "12")
                        {
                            IsAURAKVisible = true;
                            IsUAEUniversity = false;
                            IsHigherCTVisible = false;
                            IsZayedUniversityVisible = false;
                            IsABROADVisible = false;
                            IsADPOLYVisible = false;
                            IsMBZUniversityVisible = false;
                            IsKUSTVisible = false;
                            IsADVETIVisible = false;
                            IsSorbonneUniversityVisible = false;
                            IsRITVisible = false;
                        }

                        

                    });

                }
            }

        }
        #endregion



        #region ============= ADPOLY
        //------ CAMPUS DP ADPOLY

        public ObservableCollection<LookupsUiModel> AdpolyCampusesList
        {
            get => _AdpolyCampusesList;
            set
            {
                _AdpolyCampusesList = value;
                NotifyPropertyChanged(nameof(AdpolyCampusesList));
            }
        }


        /// <summary>
        /// Chosen campus for the first preference; its id becomes the campus filter for the program
        /// list.
        /// </summary>
        public LookupsUiModel SelectAdpolyCampuses
        {
            get => _SelectAdpolyCampuses;
            set
            {
                // Null from the binding is ignored, keeping the previous campus and program list.
                if (value == null) { return; }
               
                _SelectAdpolyCampuses = value;
                NotifyPropertyChanged(nameof(SelectAdpolyCampuses));

                if (_SelectAdpolyCampuses?.id != null)
                {
                    // The id is copied into the shared model before the fetch, because the fetch
                    // reads its campus argument from the model.
                    EnrollStudentsIPHEIModel.ADPOLYCampus = _SelectAdpolyCampuses?.id;

                    if (EnrollStudentsIPHEIModel.ADPOLYCampus != null)
                    {
                        // The fetch runs on the main thread, so the program list is assigned
                        // there. Its arguments are the campus id plus the certificate, study type,
                        // nationality category and gender ids already stored in the model.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var obj1 = await EnrollStudentsInPublicHEIController.GetADPOLYPrograms(
                                EnrollStudentsIPHEIModel.ADPOLYCampus, EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId
                                );
                            // A result with items replaces ADPOLYProgramList; an empty result
                            // leaves the previous list in place. Example: changing from a campus
                            // with 4 programs to one with 0 keeps the 4 in the picker.
                            if (obj1.list.Count > 0)
                            {
                                ADPOLYProgramList = new ObservableCollection<LookUpData>(obj1.list);
                            }

                        });


                    }
                }
            }
        }


        //------ PROGRAMS  ADPOLY
        public ObservableCollection<LookUpData> ADPOLYProgramList
        {
            get => _ADPOLYProgramList;
            set
            {
                _ADPOLYProgramList = value;
                NotifyPropertyChanged(nameof(ADPOLYProgramList));
            }
        }
        /// <summary>
        /// Chosen program; a selection with an id is written to ADPOLYProgram in the shared model,
        /// while null or an id-less placeholder leaves the model untouched.
        /// </summary>
        public LookUpData SelectADPOLYProgram
        {
            get => _SelectADPOLYProgram;
            set
            {
                if (value == null) { return; }

                _SelectADPOLYProgram = value;
                NotifyPropertyChanged(nameof(SelectADPOLYProgram));

                if (_SelectADPOLYProgram?.id != null)
                {
                    EnrollStudentsIPHEIModel.ADPOLYProgram = _SelectADPOLYProgram?.id;
                }
            }
        }
        #endregion

        #region ============= ADVETI

        //------ CAMPUS DP ADVETI

        public ObservableCollection<LookupsUiModel> AdvetiCampusesList
        {
            get => _AdvetiCampusesList;
            set
            {
                _AdvetiCampusesList = value;
                NotifyPropertyChanged(nameof(AdvetiCampusesList));
            }
        }


        /// <summary>
        /// Chosen campus; as with the other campus picker, its id is stored in the model and then
        /// used to load the program list.
        /// </summary>
        public LookupsUiModel SelectAdvetiCampuses
        {
            get => _SelectAdvetiCampuses;
            set
            {
                if (value == null) { return; }
               
                _SelectAdvetiCampuses = value;
                NotifyPropertyChanged(nameof(SelectAdvetiCampuses));

                if (_SelectAdvetiCampuses?.id != null)
                {
                    EnrollStudentsIPHEIModel.ADVETICampus = _SelectAdvetiCampuses?.id;

                    if (EnrollStudentsIPHEIModel.ADVETICampus != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Unlike the other campus fetch, only the campus id is passed;
                            // certificate, study type, nationality and gender are not sent.
                            var obj1 = await EnrollStudentsInPublicHEIController.GetADVETIPrograms
                                (
                                EnrollStudentsIPHEIModel.ADVETICampus
                                ); if (obj1 != null)
                            {
                                if (obj1.list.Count > 0)
                                {
                                    ADVETIProgramList = new ObservableCollection<LookUpData>(obj1.list);
                                }
                            }

                        });


                    }
                }
            }
        }




        //------ PROGRAMS  ADVETI
        public ObservableCollection<LookUpData> ADVETIProgramList
        {
            get => _ADVETIProgramList;
            set
            {
                _ADVETIProgramList = value;
                NotifyPropertyChanged(nameof(ADVETIProgramList));
            }
        }
        /// <summary>
        /// Chosen program. A selection with an id is stored in ADVETIProgram and the setter returns
        /// at once.
        /// </summary>
        public LookUpData SelectADVETIProgram
        {
            get => _SelectADVETIProgram;
            set
            {
                if (value == null) { return; }
               
                _SelectADVETIProgram = value;
                NotifyPropertyChanged(nameof(SelectADVETIProgram));

                if (_SelectADVETIProgram?.id != null)
                {
                    EnrollStudentsIPHEIModel.ADVETIProgram = _SelectADVETIProgram?.id;
                    return;
                }
                // Reached only when the new selection has no id, such as the blank placeholder
                // from the first-preference reset; each such assignment adds one to firstADVETP.
                firstADVETP++;




            }
        }
        #endregion


        #region ============= FCHS
        //------ CAMPUS DP FCHS

        public ObservableCollection<LookupsUiModel> FchsCampusesList
        {
            // Bindable campus list; the setter swaps the whole collection and notifies the view so
            // the picker rebinds.
            get => _FchsCampusesList;
            set
            {
                _FchsCampusesList = value;
                NotifyPropertyChanged(nameof(FchsCampusesList));
            }
        }
        #endregion

    }
}
