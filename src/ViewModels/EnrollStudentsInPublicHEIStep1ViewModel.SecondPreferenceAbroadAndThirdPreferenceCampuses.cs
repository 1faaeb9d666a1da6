/*
 * Holds the bindable selection and list properties for the second-preference faculty, program and
 * abroad-scholarship pickers, and for the third-preference institution pickers of the enrollment
 * view model. Each selection setter ignores null, stores the item, raises a change notification
 * and copies the item's id into the shared EnrollStudentsIPHEIModel, which is the state these
 * properties build up together. Several setters then queue an async lookup on the main thread
 * whose result replaces a dependent list, so a campus, faculty or major has to be chosen before
 * its program list can fill. The third-preference setter maps a preference code to exactly one
 * visible institution section and hides the other ten.
 */
#region References
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeZo.API.Controllers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
#endregion

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        #region properties
        /// <summary>
        /// Selecting a faculty stores its id as ZUFaculty2 and fetches the programs for that
        /// faculty together with the already stored ZUCampus; a null assignment returns at once, so
        /// clearing the picker never clears the stored faculty or its program list.
        /// </summary>
        public LookUpData SelectZUFaculty2P2
        {
            get { return _SelectZUFaculty2P2; }
            set
            {
                // Because null returns here, the later null test on the field always passes and
                // only the id check can send control to the else branch.
                if (value == null)
                    return;
                // The field is written before NotifyPropertyChanged so a binding that re-reads the
                // property when the event fires gets the new item.
                _SelectZUFaculty2P2 = value;
                NotifyPropertyChanged("SelectZUFaculty2P2");
                if (_SelectZUFaculty2P2 != null && _SelectZUFaculty2P2.id != null)
                {
                    // The id is copied into the model before the lookup is queued, so the lookup's
                    // ZUFaculty2 argument is this id unless another faculty is chosen before the
                    // queued lambda runs.
                    EnrollStudentsIPHEIModel.ZUFaculty2 = _SelectZUFaculty2P2.id;
                    // Genenrate Majors List
                    if (EnrollStudentsIPHEIModel.ZUFaculty2 != null)
                    {
                        // Generate Majors List
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The lambda runs after the setter has returned and reads ZUCampus and
                            // ZUFaculty2 from the model at that moment; if the faculty changes
                            // twice quickly, two lookups run and whichever finishes last sets
                            // ZUProgramList2P2.
                            LookUpModel MajorslistJsonObject = await EnrollStudentsInPublicHEIController.GetZUPrograms(EnrollStudentsIPHEIModel.ZUCampus, EnrollStudentsIPHEIModel.ZUFaculty2);

                            // An empty result leaves the current ZUProgramList2P2 in place instead
                            // of clearing it.
                            if (MajorslistJsonObject.list.Count > 0)
                            {
                                // A new collection is assigned through the property rather than
                                // refilling the old one, so the picker gets a single change
                                // notification for the whole list.
                                ZUProgramList2P2 = new ObservableCollection<LookUpData>(MajorslistJsonObject.list);
                            }
                        });
                    }
                }
                else
                    firstZUF2P2++;
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification; adding to or removing from the
        /// existing collection relies on ObservableCollection's own events instead.
        /// </summary>
        public ObservableCollection<LookUpData> ZUProgramListP2
        {
            get { return _ZUProgramListP2; }
            set
            {
                _ZUProgramListP2 = value;
                NotifyPropertyChanged("ZUProgramListP2");
            }
        }
        /// <summary>
        /// Filled by the SelectZUFaculty2P2 setter from the lookup keyed by ZUCampus and
        /// ZUFaculty2.
        /// </summary>
        public ObservableCollection<LookUpData> ZUProgramList2P2
        {
            get { return _ZUProgramList2P2; }
            set
            {
                _ZUProgramList2P2 = value;
                NotifyPropertyChanged("ZUProgramList2P2");
            }
        }
        /// <summary>
        /// Writes ZUProgram, not ZUProgram2, so this picker and SelectZUProgram2P2 each own a
        /// separate program field in the model.
        /// </summary>
        public LookUpData SelectZUProgramP2
        {
            get { return _SelectZUProgramP2; }
            set
            {
                if (value == null)
                    return;
                _SelectZUProgramP2 = value;
                NotifyPropertyChanged("SelectZUProgramP2");
                if (_SelectZUProgramP2 != null && _SelectZUProgramP2.id != null)
                {
                    EnrollStudentsIPHEIModel.ZUProgram = _SelectZUProgramP2.id;
                }
                else
                    firstZUPP2++;
            }
        }
        /// <summary>
        /// Stores the program picked from the faculty-filtered list as ZUProgram2; no lookup
        /// follows, so this is the last step of the chain that starts at SelectZUFaculty2P2.
        /// </summary>
        public LookUpData SelectZUProgram2P2
        {
            get { return _SelectZUProgram2P2; }
            set
            {
                if (value == null)
                    return;
                _SelectZUProgram2P2 = value;
                NotifyPropertyChanged("SelectZUProgram2P2");

                // Save in Study Model
                if (_SelectZUProgram2P2 != null && _SelectZUProgram2P2.id != null)
                    EnrollStudentsIPHEIModel.ZUProgram2 = _SelectZUProgram2P2.id;
                else
                    firstZUP2P2++;
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification so a bound picker reloads its
        /// items.
        /// </summary>
        public ObservableCollection<LookUpData> ScholarshipMajorChoiceListP2
        {
            get { return _ScholarshipMajorChoiceListP2; }
            set
            {
                _ScholarshipMajorChoiceListP2 = value;
                NotifyPropertyChanged("ScholarshipMajorChoiceListP2");
            }
        }
        /// <summary>
        /// The chosen major is stored as ScholarshipMajorChoice1 and drives the abroad program
        /// lookup; unlike the faculty and program setters there is no counter, so a null id is
        /// ignored.
        /// </summary>
        public LookUpData SelectScholarshipMajorChoiceP2
        {
            get { return _SelectScholarshipMajorChoiceP2; }
            set
            {
                if (value == null)
                    return;

                _SelectScholarshipMajorChoiceP2 = value;
                NotifyPropertyChanged("SelectScholarshipMajorChoiceP2");

                // Save in Study Model
                if (_SelectScholarshipMajorChoiceP2 != null && _SelectScholarshipMajorChoiceP2.id != null)
                {
                    EnrollStudentsIPHEIModel.ScholarshipMajorChoice1 = _SelectScholarshipMajorChoiceP2.id;

                    // Generate Scholarship Program List from Api
                    if (EnrollStudentsIPHEIModel.ScholarshipMajorChoice1 != null)
                    {
                        // Generate Majors List
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // GetAbroadPrograms is given only the major id, so the country chosen
                            // in SelectAbroadCountriesP2 has no effect on which programs are
                            // listed.
                            LookUpModel ScholarshipProgramlistJsonObject = await EnrollStudentsInPublicHEIController.GetAbroadPrograms(EnrollStudentsIPHEIModel.ScholarshipMajorChoice1);

                            // An empty result keeps the previous ScholarshipProgramChoiceListP2,
                            // so programs from an earlier major stay in the list until a non-empty
                            // result replaces them.
                            if (ScholarshipProgramlistJsonObject.list.Count > 0)
                            {
                                ScholarshipProgramChoiceListP2 = new ObservableCollection<LookUpData>(ScholarshipProgramlistJsonObject.list);
                            }
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Filled by the SelectScholarshipMajorChoiceP2 setter from the abroad program lookup.
        /// </summary>
        public ObservableCollection<LookUpData> ScholarshipProgramChoiceListP2
        {
            get { return _ScholarshipProgramChoiceListP2; }
            set
            {
                _ScholarshipProgramChoiceListP2 = value;
                NotifyPropertyChanged("ScholarshipProgramChoiceListP2");
            }
        }
        /// <summary>
        /// Stores the chosen abroad program as ScholarshipProgramChoice1; it triggers no further
        /// lookup and ignores items with a null id.
        /// </summary>
        public LookUpData SelectScholarshipProgramChoiceP2
        {
            get { return _SelectScholarshipProgramChoiceP2; }
            set
            {
                if (value == null)
                    return;

                _SelectScholarshipProgramChoiceP2 = value;
                NotifyPropertyChanged("SelectScholarshipProgramChoiceP2");

                // Save in Study Model
                if (_SelectScholarshipProgramChoiceP2 != null && _SelectScholarshipProgramChoiceP2.id != null)
                    EnrollStudentsIPHEIModel.ScholarshipProgramChoice1 = _SelectScholarshipProgramChoiceP2.id;
            }
        }
        /// <summary>
        /// Holds LookupsUiModel items, unlike the LookUpData lists above, so the selection below
        /// has that type too.
        /// </summary>
        public ObservableCollection<LookupsUiModel> AbroadCountriesListP2
        {
            get { return _AbroadCountriesListP2; }
            set
            {
                _AbroadCountriesListP2 = value;
                NotifyPropertyChanged("AbroadCountriesListP2");
            }
        }
        /// <summary>
        /// The country is stored as ScholarshipCountryChoice1 on its own; it neither depends on nor
        /// refreshes the major or program lists.
        /// </summary>
        public LookupsUiModel SelectAbroadCountriesP2
        {
            get { return _SelectAbroadCountriesP2; }
            set
            {
                if (value == null)
                    return;

                _SelectAbroadCountriesP2 = value;
                NotifyPropertyChanged("SelectAbroadCountriesP2");

                if (_SelectAbroadCountriesP2 != null && _SelectAbroadCountriesP2.id != null)
                    EnrollStudentsIPHEIModel.ScholarshipCountryChoice1 = _SelectAbroadCountriesP2.id;
            }
        }
        #endregion
        /// <summary>
        /// One of eleven section flags set together by SelectThirdPreference; set true for
        /// preference code "1". Each flag setter only stores and notifies, so mutual exclusion
        /// comes from SelectThirdPreference alone.
        /// </summary>
        public bool IsUAEUniversityP3
        {
            get { return _IsUAEUniversityP3; }
            set
            {
                _IsUAEUniversityP3 = value;
                NotifyPropertyChanged("IsUAEUniversityP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "2" and false for every other
        /// listed code.
        /// </summary>
        public bool IsHigherCTVisibleP3
        {
            get { return _IsHigherCTVisibleP3; }
            set
            {
                _IsHigherCTVisibleP3 = value;
                NotifyPropertyChanged("IsHigherCTVisibleP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "3" and false for every other
        /// listed code.
        /// </summary>
        public bool IsZayedUniversityVisibleP3
        {
            get { return _IsZayedUniversityVisibleP3; }
            set
            {
                _IsZayedUniversityVisibleP3 = value;
                NotifyPropertyChanged("IsZayedUniversityVisibleP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "9" and false for every other
        /// listed code.
        /// </summary>
        public bool IsMBZUniversityVisibleP3
        {
            get { return _IsMBZUniversityVisibleP3; }
            set
            {
                _IsMBZUniversityVisibleP3 = value;
                NotifyPropertyChanged("IsMBZUniversityVisibleP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "10" and false for every other
        /// listed code.
        /// </summary>
        public bool IsSorbonneUniversityVisibleP3
        {
            get { return _IsSorbonneUniversityVisibleP3; }
            set
            {
                _IsSorbonneUniversityVisibleP3 = value;
                NotifyPropertyChanged("IsSorbonneUniversityVisibleP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "11" and false for every other
        /// listed code.
        /// </summary>
        public bool IsRITVisibleP3
        {
            get { return _IsRITVisibleP3; }
            set
            {
                _IsRITVisibleP3 = value;
                NotifyPropertyChanged("IsRITVisibleP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "12" and false for every other
        /// listed code.
        /// </summary>
        public bool IsAURAKVisibleP3
        {
            get { return _IsAURAKVisibleP3; }
            set
            {
                _IsAURAKVisibleP3 = value;
                NotifyPropertyChanged("IsAURAKVisibleP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "8" and false for every other
        /// listed code.
        /// </summary>
        public bool IsKUSTVisibleP3
        {
            get { return _IsKUSTVisibleP3; }
            set
            {
                _IsKUSTVisibleP3 = value;
                NotifyPropertyChanged("IsKUSTVisibleP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "72" and false for every other
        /// listed code.
        /// </summary>
        public bool IsADVETIVisibleP3
        {
            get { return _IsADVETIVisibleP3; }
            set
            {
                _IsADVETIVisibleP3 = value;
                NotifyPropertyChanged("IsADVETIVisibleP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "71" and false for every other
        /// listed code.
        /// </summary>
        public bool IsADPOLYVisibleP3
        {
            get { return _IsADPOLYVisibleP3; }
            set
            {
                _IsADPOLYVisibleP3 = value;
                NotifyPropertyChanged("IsADPOLYVisibleP3");
            }
        }
        /// <summary>
        /// Set true by SelectThirdPreference for preference code "4" and false for every other
        /// listed code.
        /// </summary>
        public bool IsABROADVisibleP3
        {
            get { return _IsABROADVisibleP3; }
            set
            {
                _IsABROADVisibleP3 = value;
                NotifyPropertyChanged("IsABROADVisibleP3");
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification so a bound picker reloads its
        /// items.
        /// </summary>
        public ObservableCollection<LookUpData> PreferenceList3
        {
            get { return _PreferenceList3; }
            set
            {
                _PreferenceList3 = value;
                NotifyPropertyChanged("PreferenceList3");
            }
        }
        /// <summary>
        /// Stores the third preference and, once the thirdPre gate is passed, writes its id to
        /// Preference3 and shows the one section whose code matches. The item and its notification
        /// are applied even while the gate holds, so the picker can show a value the model has not
        /// taken.
        /// </summary>
        public LookUpData SelectThirdPreference
        {
            get { return _SelectThirdPreference; }
            set
            {
                if (value == null)
                    return;

                _SelectThirdPreference = value;
                NotifyPropertyChanged("SelectThirdPreference");
                // While thirdPre is 1 or less, a selection with an id only increments thirdPre.
                // For example, starting from 0, the first selection makes it 1, the second makes
                // it 2, and only the third reaches the block below.
                if (_SelectThirdPreference != null && _SelectThirdPreference.id != null && thirdPre > 1)
                {
                    // Preference3 is written inside the queued lambda, so it changes only after
                    // the setter has returned, and the lambda reads _SelectThirdPreference when it
                    // runs; if two selections are queued, both lambdas see the later item.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Save in Study Model
                        EnrollStudentsIPHEIModel.Preference3 = _SelectThirdPreference.id;

                        // Slect HEI Type
                        if (EnrollStudentsIPHEIModel.Preference3 == "1")
                        {
                            // Code "1": this flag is turned on and the other ten are turned off,
                            // leaving exactly one institution section visible.
                            IsUAEUniversityP3 = true;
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
                        }
                        // The checks are separate ifs, but Preference3 can equal only one code, so
                        // at most one block runs; a code matching none of the eleven leaves every
                        // flag as it was.
                        if (EnrollStudentsIPHEIModel.Preference3 == "2")
                        {
                            IsHigherCTVisibleP3 = true;
                            IsUAEUniversityP3 = false;
                            IsZayedUniversityVisibleP3 = false;
                            IsABROADVisibleP3 = false;
                            IsADPOLYVisibleP3 = false;
                            IsMBZUniversityVisibleP3 = false;
                            IsKUSTVisibleP3 = false;
                            IsADVETIVisibleP3 = false;
                            IsSorbonneUniversityVisibleP3 = false;
                            IsRITVisibleP3 = false;
                            IsAURAKVisibleP3 = false;
                        }
                        // Code "3": only IsZayedUniversityVisibleP3 ends up true.
                        if (EnrollStudentsIPHEIModel.Preference3 == "3")
                        {
                            IsZayedUniversityVisibleP3 = true;
                            IsUAEUniversityP3 = false;
                            IsHigherCTVisibleP3 = false;
                            IsABROADVisibleP3 = false;
                            IsADPOLYVisibleP3 = false;
                            IsMBZUniversityVisibleP3 = false;
                            IsKUSTVisibleP3 = false;
                            IsADVETIVisibleP3 = false;
                            IsSorbonneUniversityVisibleP3 = false;
                            IsRITVisibleP3 = false;
                            IsAURAKVisibleP3 = false;
                        }
                        // Code "4": only IsABROADVisibleP3 ends up true, which is the only case
                        // where the abroad section shows for the third preference.
                        if (EnrollStudentsIPHEIModel.Preference3 == "4")
                        {
                            IsABROADVisibleP3 = true;
                            IsUAEUniversityP3 = false;
                            IsHigherCTVisibleP3 = false;
                            IsZayedUniversityVisibleP3 = false;
                            IsADPOLYVisibleP3 = false;
                            IsMBZUniversityVisibleP3 = false;
                            IsKUSTVisibleP3 = false;
                            IsADVETIVisibleP3 = false;
                            IsSorbonneUniversityVisibleP3 = false;
                            IsRITVisibleP3 = false;
                            IsAURAKVisibleP3 = false;
                        }
                        // The codes are compared as exact strings, so "71" and "72" select
                        // different sections and a value such as " 71" matches none.
                        if (EnrollStudentsIPHEIModel.Preference3 == "71")
                        {
                            IsADPOLYVisibleP3 = true;
                            IsUAEUniversityP3 = false;
                            IsHigherCTVisibleP3 = false;
                            IsZayedUniversityVisibleP3 = false;
                            IsABROADVisibleP3 = false;
                            IsMBZUniversityVisibleP3 = false;
                            IsKUSTVisibleP3 = false;
                            IsADVETIVisibleP3 = false;
                            IsSorbonneUniversityVisibleP3 = false;
                            IsRITVisibleP3 = false;
                            IsAURAKVisibleP3 = false;
                        }
                        // Code "9": only IsMBZUniversityVisibleP3 ends up true.
                        if (EnrollStudentsIPHEIModel.Preference3 == "9")
                        {
                            IsMBZUniversityVisibleP3 = true;
                            IsUAEUniversityP3 = false;
                            IsHigherCTVisibleP3 = false;
                            IsZayedUniversityVisibleP3 = false;
                            IsABROADVisibleP3 = false;
                            IsADPOLYVisibleP3 = false;
                            IsKUSTVisibleP3 = false;
                            IsADVETIVisibleP3 = false;
                            IsSorbonneUniversityVisibleP3 = false;
                            IsRITVisibleP3 = false;
                            IsAURAKVisibleP3 = false;
                        }
                        // Code "8": only IsKUSTVisibleP3 ends up true.
                        if (EnrollStudentsIPHEIModel.Preference3 == "8")
                        {
                            IsKUSTVisibleP3 = true;
                            IsUAEUniversityP3 = false;
                            IsHigherCTVisibleP3 = false;
                            IsZayedUniversityVisibleP3 = false;
                            IsABROADVisibleP3 = false;
                            IsADPOLYVisibleP3 = false;
                            IsMBZUniversityVisibleP3 = false;
                            IsADVETIVisibleP3 = false;
                            IsSorbonneUniversityVisibleP3 = false;
                            IsRITVisibleP3 = false;
                            IsAURAKVisibleP3 = false;
                        }
                        // Code "72": only IsADVETIVisibleP3 ends up true.
                        if (EnrollStudentsIPHEIModel.Preference3 == "72")
                        {
                            IsADVETIVisibleP3 = true;
                            IsUAEUniversityP3 = false;
                            IsHigherCTVisibleP3 = false;
                            IsZayedUniversityVisibleP3 = false;
                            IsABROADVisibleP3 = false;
                            IsADPOLYVisibleP3 = false;
                            IsMBZUniversityVisibleP3 = false;
                            IsKUSTVisibleP3 = false;
                            IsSorbonneUniversityVisibleP3 = false;
                            IsRITVisibleP3 = false;
                            IsAURAKVisibleP3 = false;
                        }
                        // Code "10": only IsSorbonneUniversityVisibleP3 ends up true.
                        if (EnrollStudentsIPHEIModel.Preference3 == "10")
                        {
                            IsSorbonneUniversityVisibleP3 = true;
                            IsUAEUniversityP3 = false;
                            IsHigherCTVisibleP3 = false;
                            IsZayedUniversityVisibleP3 = false;
                            IsABROADVisibleP3 = false;
                            IsADPOLYVisibleP3 = false;
                            IsMBZUniversityVisibleP3 = false;
                            IsKUSTVisibleP3 = false;
                            IsADVETIVisibleP3 = false;
                            IsRITVisibleP3 = false;
                            IsAURAKVisibleP3 = false;
                        }
                        // Code "11": only IsRITVisibleP3 ends up true.
                        if (EnrollStudentsIPHEIModel.Preference3 == "11")
                        {
                            IsRITVisibleP3 = true;
                            IsUAEUniversityP3 = false;
                            IsHigherCTVisibleP3 = false;
                            IsZayedUniversityVisibleP3 = false;
                            IsABROADVisibleP3 = false;
                            IsADPOLYVisibleP3 = false;
                            IsMBZUniversityVisibleP3 = false;
                            IsKUSTVisibleP3 = false;
                            IsADVETIVisibleP3 = false;
                            IsSorbonneUniversityVisibleP3 = false;
                            IsAURAKVisibleP3 = false;
                        }
                        // Code "12": only IsAURAKVisibleP3 ends up true, the last of the eleven
                        // mutually exclusive cases.
                        if (EnrollStudentsIPHEIModel.Preference3 == "12")
                        {
                            IsAURAKVisibleP3 = true;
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
                        }
                    });
                }
                else
                    thirdPre++;
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification so a bound picker reloads its
        /// items.
        /// </summary>
        public ObservableCollection<LookupsUiModel> AdpolyCampusesListP3
        {
            get { return _AdpolyCampusesListP3; }
            set
            {
                _AdpolyCampusesListP3 = value;
                NotifyPropertyChanged("AdpolyCampusesListP3");
            }
        }
        /// <summary>
        /// The campus is stored as ADPOLYCampus and starts a program lookup that also filters by
        /// certificate, study type, nationality category and gender taken from the model.
        /// </summary>
        public LookupsUiModel SelectAdpolyCampusesP3
        {
            get { return _SelectAdpolyCampusesP3; }
            set
            {
                if (value == null)
                    return;
                _SelectAdpolyCampusesP3 = value;
                NotifyPropertyChanged("SelectAdpolyCampusesP3");

                // Save in Study Model
                if (_SelectAdpolyCampusesP3 != null && _SelectAdpolyCampusesP3.id != null)
                {
                    // The null-conditional adds nothing here because the item was already checked
                    // for null; the stored value is simply the item's id.
                    EnrollStudentsIPHEIModel.ADPOLYCampus = _SelectAdpolyCampusesP3?.id;

                    // Generate ADPOLYProgram List from Api
                    if (EnrollStudentsIPHEIModel.ADPOLYCampus != null)
                    {
                        // Generate Majors List
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The four extra filters are read from the model when the lambda runs,
                            // so whatever they hold then, including null, is what the request is
                            // filtered by.
                            LookUpModel ADPOLYProgramListJsonObject = await EnrollStudentsInPublicHEIController.GetADPOLYPrograms(EnrollStudentsIPHEIModel.ADPOLYCampus, EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId);

                            // An empty result keeps the previous ADPOLYProgramListP3 instead of
                            // clearing it.
                            if (ADPOLYProgramListJsonObject.list.Count > 0)
                            {
                                ADPOLYProgramListP3 = new ObservableCollection<LookUpData>(ADPOLYProgramListJsonObject.list);
                            }
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Filled by the SelectAdpolyCampusesP3 setter from the campus-and-applicant filtered
        /// lookup.
        /// </summary>
        public ObservableCollection<LookUpData> ADPOLYProgramListP3
        {
            get { return _ADPOLYProgramListP3; }
            set
            {
                _ADPOLYProgramListP3 = value;
                NotifyPropertyChanged("ADPOLYProgramListP3");
            }
        }
        /// <summary>
        /// Stores the chosen program as ADPOLYProgram; no further lookup follows.
        /// </summary>
        public LookUpData SelectADPOLYProgramP3
        {
            get { return _SelectADPOLYProgramP3; }
            set
            {
                if (value == null)
                    return;
                _SelectADPOLYProgramP3 = value;
                NotifyPropertyChanged("SelectADPOLYProgramP3");
                // Save in Study Model
                if (_SelectADPOLYProgramP3 != null && _SelectADPOLYProgramP3.id != null)
                    EnrollStudentsIPHEIModel.ADPOLYProgram = _SelectADPOLYProgramP3?.id;
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification so a bound picker reloads its
        /// items.
        /// </summary>
        public ObservableCollection<LookupsUiModel> AdvetiCampusesListP3
        {
            get { return _AdvetiCampusesListP3; }
            set
            {
                _AdvetiCampusesListP3 = value;
                NotifyPropertyChanged("AdvetiCampusesListP3");
            }
        }
        /// <summary>
        /// The campus is stored as ADVETICampus and starts a program lookup keyed by that campus
        /// alone, without the applicant filters used for ADPOLY and FCHS.
        /// </summary>
        public LookupsUiModel SelectAdvetiCampusesP3
        {
            get { return _SelectAdvetiCampusesP3; }
            set
            {
                if (value == null)
                    return;
                _SelectAdvetiCampusesP3 = value;
                NotifyPropertyChanged("SelectAdvetiCampusesP3");

                // Save in Study Model
                if (_SelectAdvetiCampusesP3 != null && _SelectAdvetiCampusesP3.id != null)
                {
                    EnrollStudentsIPHEIModel.ADVETICampus = _SelectAdvetiCampusesP3?.id;

                    // Genenrate ADVETI Program List
                    if (EnrollStudentsIPHEIModel.ADVETICampus != null)
                    {
                        // Generate Majors List
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Runs after the setter returns and reads ADVETICampus from the model
                            // at that time, so a later campus change before the lambda runs is
                            // what gets queried.
                            LookUpModel ADVETIProgramListJsonObject = await EnrollStudentsInPublicHEIController.GetADVETIPrograms(EnrollStudentsIPHEIModel.ADVETICampus);

                            // The result is checked for null before its list is read, so a null or
                            // empty result leaves ADVETIProgramListP3 unchanged.
                            if (ADVETIProgramListJsonObject != null && ADVETIProgramListJsonObject.list.Count > 0)
                            {
                                ADVETIProgramListP3 = new ObservableCollection<LookUpData>(ADVETIProgramListJsonObject.list);
                            }
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Filled by the SelectAdvetiCampusesP3 setter from the campus-keyed lookup.
        /// </summary>
        public ObservableCollection<LookUpData> ADVETIProgramListP3
        {
            get { return _ADVETIProgramListP3; }
            set
            {
                _ADVETIProgramListP3 = value;
                NotifyPropertyChanged("ADVETIProgramListP3");
            }
        }
        /// <summary>
        /// Stores the chosen program as ADVETIProgram; a non-null item with a null id leaves the
        /// model unchanged and increments firstADVETPP3 instead.
        /// </summary>
        public LookUpData SelectADVETIProgramP3
        {
            get { return _SelectADVETIProgramP3; }
            set
            {
                if (value == null)
                    return;
                _SelectADVETIProgramP3 = value;
                NotifyPropertyChanged("SelectADVETIProgramP3");
                // Save in Study Model
                if (_SelectADVETIProgramP3 != null && _SelectADVETIProgramP3.id != null)
                    EnrollStudentsIPHEIModel.ADVETIProgram = _SelectADVETIProgramP3?.id;
                else
                    firstADVETPP3++;
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification so a bound picker reloads its
        /// items.
        /// </summary>
        public ObservableCollection<LookupsUiModel> FchsCampusesListP3
        {
            get { return _FchsCampusesListP3; }
            set
            {
                _FchsCampusesListP3 = value;
                NotifyPropertyChanged("FchsCampusesListP3");
            }
        }
        /// <summary>
        /// The campus is stored as FCHSCampus and starts a program lookup filtered the same way as
        /// ADPOLY, by campus plus certificate, study type, nationality category and gender.
        /// </summary>
        public LookupsUiModel SelectFchsCampusesP3
        {
            get { return _SelectFchsCampusesP3; }
            set
            {
                if (value == null)
                    return;
                _SelectFchsCampusesP3 = value;
                NotifyPropertyChanged("SelectFchsCampusesP3");

                // Save in Study Model
                if (_SelectFchsCampusesP3 != null && _SelectFchsCampusesP3.id != null)
                {
                    EnrollStudentsIPHEIModel.FCHSCampus = _SelectFchsCampusesP3?.id;

                    // Gen FCHS Programs
                    if (EnrollStudentsIPHEIModel.FCHSCampus != null)
                    {
                        // Generate Majors List
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // All five arguments are read from the model when the queued lambda
                            // runs, not when the campus was chosen.
                            LookUpModel FCHSProgramListJsonObject = await EnrollStudentsInPublicHEIController.GetFCHSPrograms(EnrollStudentsIPHEIModel.FCHSCampus, EnrollStudentsIPHEIModel.StudyCertificateId, EnrollStudentsIPHEIModel.StudyTypeId, EnrollStudentsIPHEIModel.NationalityCategoryId, EnrollStudentsIPHEIModel.GenderId);

                            // A null or empty result leaves FCHSProgramListP3 as it was.
                            if (FCHSProgramListJsonObject != null && FCHSProgramListJsonObject.list.Count > 0)
                            {
                                FCHSProgramListP3 = new ObservableCollection<LookUpData>(FCHSProgramListJsonObject.list);
                            }
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Filled by the SelectFchsCampusesP3 setter from the campus-and-applicant filtered lookup.
        /// </summary>
        public ObservableCollection<LookUpData> FCHSProgramListP3
        {
            get { return _FCHSProgramListP3; }
            set
            {
                _FCHSProgramListP3 = value;
                NotifyPropertyChanged("FCHSProgramListP3");
            }
        }
        /// <summary>
        /// Stores the chosen program as FCHSProgram; no further lookup follows.
        /// </summary>
        public LookUpData SelectFCHSProgramP3
        {
            get { return _SelectFCHSProgramP3; }
            set
            {
                if (value == null)
                    return;
                _SelectFCHSProgramP3 = value;
                NotifyPropertyChanged("SelectFCHSProgramP3");
                // Save in Study Model
                if (_SelectFCHSProgramP3 != null && _SelectFCHSProgramP3.id != null)
                    EnrollStudentsIPHEIModel.FCHSProgram = _SelectFCHSProgramP3?.id;
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification so a bound picker reloads its
        /// items.
        /// </summary>
        public ObservableCollection<LookupsUiModel> KuCampusesListP3
        {
            get { return _KuCampusesListP3; }
            set
            {
                _KuCampusesListP3 = value;
                NotifyPropertyChanged("KuCampusesListP3");
            }
        }
        /// <summary>
        /// Stores the campus as KUCampus only; unlike the ADPOLY, ADVETI and FCHS campus setters,
        /// it starts no lookup and does not change KuProgramsListP3.
        /// </summary>
        public LookupsUiModel SelectKuCampusesP3
        {
            get { return _SelectKuCampusesP3; }
            set
            {
                if (value == null)
                    return;
                _SelectKuCampusesP3 = value;
                NotifyPropertyChanged("SelectKuCampusesP3");
                // Save in Study Model
                if (_SelectKuCampusesP3 != null && _SelectKuCampusesP3.id != null)
                    EnrollStudentsIPHEIModel.KUCampus = _SelectKuCampusesP3?.id;
            }
        }
        /// <summary>
        /// Holds LookupsUiModel items; nothing in these setters fills or filters it.
        /// </summary>
        public ObservableCollection<LookupsUiModel> KuProgramsListP3
        {
            get { return _KuProgramsListP3; }
            set
            {
                _KuProgramsListP3 = value;
                NotifyPropertyChanged("KuProgramsListP3");
            }
        }
        /// <summary>
        /// The chosen item's id is stored as KUFaculty, not as a program field, even though it
        /// comes from the programs list.
        /// </summary>
        public LookupsUiModel SelectKuProgramsP3
        {
            get { return _SelectKuProgramsP3; }
            set
            {
                if (value == null)
                    return;
                _SelectKuProgramsP3 = value;
                NotifyPropertyChanged("SelectKuProgramsP3");
                // Save in Study Model
                if (_SelectKuProgramsP3 != null && _SelectKuProgramsP3.id != null)
                    EnrollStudentsIPHEIModel.KUFaculty = _SelectKuProgramsP3?.id;
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification so a bound picker reloads its
        /// items.
        /// </summary>
        public ObservableCollection<LookupsUiModel> MbzCampusesListP3
        {
            get { return _MbzCampusesListP3; }
            set
            {
                _MbzCampusesListP3 = value;
                NotifyPropertyChanged("MbzCampusesListP3");
            }
        }
        /// <summary>
        /// Stores the campus as MBZCampus only; it starts no lookup and does not change
        /// MbzProgramsListP3.
        /// </summary>
        public LookupsUiModel SelectMbzCampusesP3
        {
            get { return _SelectMbzCampusesP3; }
            set
            {
                if (value == null)
                    return;
                _SelectMbzCampusesP3 = value;
                NotifyPropertyChanged("SelectMbzCampusesP3");
                // Save in Study Model
                if (_SelectMbzCampusesP3 != null && _SelectMbzCampusesP3.id != null)
                    EnrollStudentsIPHEIModel.MBZCampus = _SelectMbzCampusesP3?.id;
            }
        }
        /// <summary>
        /// Holds LookupsUiModel items; nothing in these setters fills or filters it.
        /// </summary>
        public ObservableCollection<LookupsUiModel> MbzProgramsListP3
        {
            get { return _MbzProgramsListP3; }
            set
            {
                _MbzProgramsListP3 = value;
                NotifyPropertyChanged("MbzProgramsListP3");
            }
        }
        /// <summary>
        /// The chosen item's id is stored as MBZFaculty, not as a program field, even though it
        /// comes from the programs list.
        /// </summary>
        public LookupsUiModel SelectMbzProgramsP3
        {
            get { return _SelectMbzProgramsP3; }
            set
            {
                if (value == null)
                    return;
                _SelectMbzProgramsP3 = value;
                NotifyPropertyChanged("SelectMbzProgramsP3");
                // Save in Study Model
                if (_SelectMbzProgramsP3 != null && _SelectMbzProgramsP3.id != null)
                    EnrollStudentsIPHEIModel.MBZFaculty = _SelectMbzProgramsP3?.id;
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification so a bound picker reloads its
        /// items.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SuCampusesListP3
        {
            get { return _SuCampusesListP3; }
            set
            {
                _SuCampusesListP3 = value;
                NotifyPropertyChanged("SuCampusesListP3");
            }
        }
        /// <summary>
        /// Stores the campus as SUCampus only; it starts no lookup and does not change the program
        /// lists.
        /// </summary>
        public LookupsUiModel SelectSuCampusesP3
        {
            get { return _SelectSuCampusesP3; }
            set
            {
                if (value == null)
                    return;
                _SelectSuCampusesP3 = value;
                NotifyPropertyChanged("SelectSuCampusesP3");
                // Save in Study Model
                if (_SelectSuCampusesP3 != null && _SelectSuCampusesP3.id != null)
                    EnrollStudentsIPHEIModel.SUCampus = _SelectSuCampusesP3?.id;
            }
        }
        /// <summary>
        /// Source for the first program choice; the is_selected value on its items decides which
        /// items are copied into SuProgramsList2P3.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SuProgramsListP3
        {
            get { return _SuProgramsListP3; }
            set
            {
                _SuProgramsListP3 = value;
                NotifyPropertyChanged("SuProgramsListP3");
            }
        }
        /// <summary>
        /// Rebuilt by SelectSuProgramsP3 from the items of SuProgramsListP3 whose is_selected is 0,
        /// so the first choice never appears in it.
        /// </summary>
        public ObservableCollection<LookupsUiModel> SuProgramsList2P3
        {
            get { return _SuProgramsList2P3; }
            set
            {
                _SuProgramsList2P3 = value;
                NotifyPropertyChanged("SuProgramsList2P3");
            }
        }
        /// <summary>
        /// Stores the first program as SUProgram1, marks it in SuProgramsListP3 and rebuilds the
        /// second list without it, so the same program cannot be chosen twice.
        /// </summary>
        public LookupsUiModel SelectSuProgramsP3
        {
            get { return _SelectSuProgramsP3; }
            set
            {
                if (value == null)
                    return;
                _SelectSuProgramsP3 = value;
                NotifyPropertyChanged("SelectSuProgramsP3");
                // Save in Study Model
                if (_SelectSuProgramsP3 != null && _SelectSuProgramsP3.id != null)
                {
                    EnrollStudentsIPHEIModel.SUProgram1 = _SelectSuProgramsP3?.id;
                    // Remove Selected Institute from Other List
                    foreach (var item in SuProgramsListP3)
                    {
                        // Clears both marks 1 and 2 before marking, so only the newest first
                        // choice stays excluded and a program picked earlier returns to the second
                        // list.
                        if (item.is_selected == 1 || item.is_selected == 2)
                            item.is_selected = 0;
                    }
                    // Matches by id, so every item sharing the chosen id is marked, not only the
                    // instance that was picked.
                    foreach (var item in SuProgramsListP3)
                    {
                        if (item.id == _SelectSuProgramsP3.id)
                            item.is_selected = 1;
                    }
                    // For example, with programs A, B and C and B chosen, B gets is_selected 1 and
                    // the filter keeps A and C; choosing C next resets B to 0 and keeps A and B.
                    var InstituesList2 = SuProgramsListP3.Where<LookupsUiModel>(t => (t.is_selected == 0)).ToList<LookupsUiModel>();
                    // The second list holds the same item objects as the first, so later
                    // is_selected changes affect both; SelectSuPrograms2P3 and SUProgram2 keep
                    // their current values when the list is rebuilt.
                    SuProgramsList2P3 = new ObservableCollection<LookupsUiModel>(InstituesList2);
                }
            }
        }
        /// <summary>
        /// Stores the second program as SUProgram2; it does not set is_selected, so it never
        /// removes items from either list.
        /// </summary>
        public LookupsUiModel SelectSuPrograms2P3
        {
            get { return _SelectSuPrograms2P3; }
            set
            {
                if (value == null)
                    return;
                _SelectSuPrograms2P3 = value;
                NotifyPropertyChanged("SelectSuPrograms2P3");
                // Save in Study Model
                if (_SelectSuPrograms2P3 != null && _SelectSuPrograms2P3.id != null)
                    EnrollStudentsIPHEIModel.SUProgram2 = _SelectSuPrograms2P3?.id;
            }
        }
        /// <summary>
        /// Replacing this collection raises a change notification so a bound picker reloads its
        /// items; adding to the existing collection relies on ObservableCollection's own events
        /// instead.
        /// </summary>
        public ObservableCollection<LookupsUiModel> RitCampusesListP3
        {
            get { return _RitCampusesListP3; }
            set
            {
                _RitCampusesListP3 = value;
                NotifyPropertyChanged("RitCampusesListP3");
            }
        }
    }
}
