/*
 * Drives the P3 pickers of the public HEI enrollment form and its close, back and draft-save
 * actions. Each picker setter ignores null, stores the chosen item's id in
 * EnrollStudentsIPHEIModel and raises a change notification. Faculty and scholarship-major setters
 * also start an async lookup on the main thread, which replaces a dependent program list. The
 * faculty setter also rebuilds the second faculty list without the chosen faculty. SaveDraft
 * serializes the whole model and creates a draft on first use; it keeps the returned CRM id and
 * order number so that later saves update the same draft.
 */
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using JaldeZo.API.Controllers;
using JaldeZo.Helpers;
using JaldeZo.Enums;
using JaldeZo.Resources;
using Prism.Ioc;
using Prism.Navigation;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        /// <summary>
        /// Choosing a faculty stores it as ZUFaculty and flags it in ZUFacultyListP3. It then fills
        /// ZUFacultyList2P3 with the remaining faculties, so the second picker cannot offer the
        /// same faculty again. Finally it loads the programs for ZUCampus and this faculty.
        /// </summary>
        public LookUpData SelectZUFacultyP3
        {
            get
            {
                return _SelectZUFacultyP3;
            }
            set
            {
                // A null assignment returns early, so the previous selection and the model value
                // both stay as they were.
                if (value == null)
                {
                    return;
                }
                _SelectZUFacultyP3 = value;
                NotifyPropertyChanged(nameof(SelectZUFacultyP3));

                if (_SelectZUFacultyP3?.id!=null)
                {
                    EnrollStudentsIPHEIModel.ZUFaculty = _SelectZUFacultyP3.id;
                    // Flags 1 and 2 are reset first, so only the new choice ends up flagged; items
                    // with any other is_selected value keep it.
                    foreach (var b in ZUFacultyListP3)
                    {
                        if (b.is_selected ==1 || b.is_selected==2)
                        {
                            b.is_selected = 0;
                        }
                    }

                    // Example: with faculties A, B and C, choosing B leaves B at 1 and A and C at
                    // 0, so ZUFacultyList2P3 becomes [A, C].
                    foreach (var a in ZUFacultyListP3)
                    {
                        if (a.id ==_SelectZUFacultyP3.id)
                        {
                            a.is_selected = 1;
                        }
                    }
                    var filteredlist = ZUFacultyListP3;
                    var d = filteredlist;
                    List<LookUpData> data = new List<LookUpData>();

                    List<LookUpData> data1 = new List<LookUpData>();

                    data = d.ToList();

                    // Only items whose flag is exactly 0 are kept, so an item holding any other
                    // flag value is also left out of the second list.
                    data1 = (from t in data
                             where t.is_selected == 0
                             select t).ToList();
                    ZUFacultyList2P3 = new System.Collections.ObjectModel.ObservableCollection<LookUpData>(data1);

                    if (EnrollStudentsIPHEIModel.ZUFaculty!=null)
                    {

                        // The program list is replaced only when the lookup returns items. An
                        // empty result leaves the previous faculty's programs in ZUProgramListP3.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var ProgramModel = await EnrollStudentsInPublicHEIController.GetZUPrograms(EnrollStudentsIPHEIModel.ZUCampus, EnrollStudentsIPHEIModel.ZUFaculty);
                            if (ProgramModel.list.Count > 0)
                            {
                                ZUProgramListP3 = new System.Collections.ObjectModel.ObservableCollection<LookUpData>(ProgramModel.list);

                            }
                        });


                    }
                }
            }
        }
        public LookUpData SelectZUFaculty2P3
        {
            get
            {
                return _SelectZUFaculty2P3;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectZUFaculty2P3 = value;
                NotifyPropertyChanged(nameof(SelectZUFaculty2P3));
                // While firstZUF2P3 is 1 or less, a selection only increments the counter and
                // leaves ZUFaculty2 and ZUProgramList2P3 untouched. If the counter starts at 0,
                // the first two non-null selections are skipped and the third one takes effect. A
                // selection whose id is null also only increments the counter.
                if (_SelectZUFaculty2P3?.id != null && firstZUF2P3>1)
                {
                   
                    EnrollStudentsIPHEIModel.ZUFaculty2 = _SelectZUFaculty2P3.id;

                    if (EnrollStudentsIPHEIModel.ZUFaculty2 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The campus comes from ZUCampus, the same campus used for the first
                            // faculty's lookup.
                            var ProgramModel = await EnrollStudentsInPublicHEIController.GetZUPrograms(EnrollStudentsIPHEIModel.ZUCampus, EnrollStudentsIPHEIModel.ZUFaculty2);
                            if (ProgramModel.list.Count > 0)
                            {
                                // As with the first faculty, an empty result keeps the old
                                // ZUProgramList2P3.
                                ZUProgramList2P3 = new System.Collections.ObjectModel.ObservableCollection<LookUpData>(ProgramModel.list);

                            }
                        });
                    }

                }
                else
                {
                    firstZUF2P3++;
                }
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<LookUpData> ZUProgramListP3
        {
            get { return _ZUProgramListP3; }
            set
            {
                _ZUProgramListP3 = value;
                NotifyPropertyChanged(nameof(ZUProgramListP3));
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<LookUpData> ZUProgramList2P3
        {
            get { return _ZUProgramList2P3; }
            set
            {
                _ZUProgramList2P3 = value;
                NotifyPropertyChanged(nameof(ZUProgramList2P3));
            }
        }
        public LookUpData SelectZUProgramP3
        {
            get
            {
                return _SelectZUProgramP3;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectZUProgramP3 = value;
                NotifyPropertyChanged(nameof(SelectZUProgramP3));
                // The program id is written straight to the model with no further lookup.
                // firstZUPP3 is incremented only for an item with a null id and is not read here.
                if (_SelectZUProgramP3?.id != null)
                {

                    EnrollStudentsIPHEIModel.ZUProgram = _SelectZUProgramP3.id;
                }
                else
                {
                    firstZUPP3++;
                }
            }
        }
        public LookUpData SelectZUProgram2P3
        {
            get
            {
                return _SelectZUProgram2P3;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectZUProgram2P3 = value;
                NotifyPropertyChanged(nameof(SelectZUProgram2P3));
                // Mirrors SelectZUProgramP3 but writes ZUProgram2 and counts null-id items in
                // firstZUP2P3.
                if (_SelectZUProgram2P3?.id != null)
                {
                       EnrollStudentsIPHEIModel.ZUProgram2 = _SelectZUProgram2P3.id;

                }
                else
                {
                    firstZUP2P3++;
                }
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<LookUpData> ScholarshipMajorChoiceListP3
        {
            get { return _ScholarshipMajorChoiceListP3; }
            set
            {
                _ScholarshipMajorChoiceListP3 = value;
                NotifyPropertyChanged(nameof(ScholarshipMajorChoiceListP3));
            }
        }
        /// <summary>
        /// Choosing a major stores ScholarshipMajorChoice1 and loads the abroad programs for it
        /// into ScholarshipProgramChoiceListP3. The list is replaced only when the lookup returns
        /// at least one program.
        /// </summary>
        public LookUpData SelectScholarshipMajorChoiceP3
        {
            get
            {
                return _SelectScholarshipMajorChoiceP3;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectScholarshipMajorChoiceP3 = value;
                NotifyPropertyChanged(nameof(SelectScholarshipMajorChoiceP3));
                if (_SelectScholarshipMajorChoiceP3?.id != null)
                {
                    EnrollStudentsIPHEIModel.ScholarshipMajorChoice1 = _SelectScholarshipMajorChoiceP3.id;

                    if (EnrollStudentsIPHEIModel.ScholarshipMajorChoice1 != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var ProgramModel = await EnrollStudentsInPublicHEIController.GetAbroadPrograms(EnrollStudentsIPHEIModel.ScholarshipMajorChoice1);
                            if (ProgramModel.list.Count > 0)
                            {
                                ScholarshipProgramChoiceListP3 = new System.Collections.ObjectModel.ObservableCollection<LookUpData>(ProgramModel.list);

                            }
                        });
                    }
                }
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<LookUpData> ScholarshipProgramChoiceListP3
        {
            get { return _ScholarshipProgramChoiceListP3; }
            set
            {
                _ScholarshipProgramChoiceListP3 = value;
                NotifyPropertyChanged(nameof(ScholarshipProgramChoiceListP3));
            }
        }
        /// <summary>
        /// Stores the chosen program as ScholarshipProgramChoice1 and starts no lookup.
        /// </summary>
        public LookUpData SelectScholarshipProgramChoiceP3
        {
            get
            {
                return _SelectScholarshipProgramChoiceP3;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectScholarshipProgramChoiceP3 = value;
                NotifyPropertyChanged(nameof(SelectScholarshipProgramChoiceP3));
                if (_SelectScholarshipProgramChoiceP3?.id != null)
                {
                    EnrollStudentsIPHEIModel.ScholarshipProgramChoice1 = _SelectScholarshipProgramChoiceP3.id;
                }
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<LookupsUiModel> AbroadCountriesListP3
        {
            get { return _AbroadCountriesListP3; }
            set
            {
                _AbroadCountriesListP3 = value;
                NotifyPropertyChanged(nameof(AbroadCountriesListP3));
            }
        }

        /// <summary>
        /// The country picker is bound to LookupsUiModel items, and the chosen id is stored as
        /// ScholarshipCountryChoice1.
        /// </summary>
        public LookupsUiModel SelectAbroadCountriesP3
        {
            get
            {
                return _SelectAbroadCountriesP3;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectAbroadCountriesP3 = value;
                NotifyPropertyChanged(nameof(SelectAbroadCountriesP3));
                if (_SelectAbroadCountriesP3?.id != null)
                {
                    EnrollStudentsIPHEIModel.ScholarshipCountryChoice1 = _SelectAbroadCountriesP3.id;
                }
            }
        }

        #region Methods

        /// <summary>
        /// Navigates only after the user confirms. The absolute URI makes Prism rebuild the
        /// navigation stack with the dashboard as its root.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var CloseConfirmation = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                if (CloseConfirmation)
                {
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }
            });
        }

        /// <summary>
        /// Only the "FirstStep" argument asks for confirmation; any other value pops the modal page
        /// at once. A null step throws on Equals, and the catch shows the server error dialog
        /// instead.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {
                    var CloseConfirmation = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (CloseConfirmation)
                    {
                        await Navigation.PopModalAsync();
                    }
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }


        /// <summary>
        /// Copies each stored value that is not null into its matching Select property. Going
        /// through the setters runs their side effects, while null values are skipped so existing
        /// selections stay.
        /// </summary>
        public void GetBindDropDown()
        {
            if (SchoolType != null)
            {
                SelectSchoolTypes = SchoolType;
            }
            if (SchoolJone != null)
            {
                SelectSchoolJone = SchoolJone;
            }
            if (School != null)
            {
                SelectSchool = School;
            }
            if (StudyCertificate != null)
            {
                SelectStudyCertificate = StudyCertificate;
            }
            if (StudyType != null)
            {
                SelectStudyType = StudyType;
            }
            if (DisabilityCategorys != null)
            {
                SelectDisabilityCategory = DisabilityCategorys;
            }

        }


        /// <summary>
        /// Command handler, declared async void, that always saves silently, so no success alert
        /// appears. SaveDraft rethrows its errors, and this catch turns them into the server error
        /// dialog.
        /// </summary>
        private async void SaveDraftAsync(object step)
        {
            try
            {
                await SaveDraft(true);
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        private async Task SaveDraft(bool silent = true)
        {

            try
            {
                // The model is serialized before the call. On a first save the JSON therefore
                // carries no CRMApplicationId or OrderNumber, because these are set only from the
                // response.
                var JsonString = JsonConvert.SerializeObject(EnrollStudentsIPHEIModel);

                CallApi.Show();

                API.Model.ServiceDraftResponse serviceDraftResponse;

                // An empty or null CRMApplicationId means no draft exists yet. Storing the
                // returned CRM_Id and OrderNumber sends every later save to UpdateDraft instead.
                if (string.IsNullOrEmpty(EnrollStudentsIPHEIModel.CRMApplicationId))
                {
                    serviceDraftResponse = await ServiceCatalogController.SaveDraft(ServiceId, JsonString, 1);
                    EnrollStudentsIPHEIModel.CRMApplicationId = serviceDraftResponse.CRM_Id;
                    EnrollStudentsIPHEIModel.OrderNumber = serviceDraftResponse.OrderNumber;
                }
                else
                {
                    serviceDraftResponse = await ServiceCatalogController.UpdateDraft(EnrollStudentsIPHEIModel.CRMApplicationId, ServiceId, EnrollStudentsIPHEIModel.OrderNumber, JsonString, 1);
                }

                // The busy indicator is hidden after either branch. The catch hides it as well, so
                // a failed call does not leave it showing.
                CallApi.Hide();

                // The default is silent; only a call with false shows the success alert.
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(
                             AlertTypeEnum.Success,
                             ApplicationResource.SuccessMessage,
                             ApplicationResource.ApplicationSavedSuccessfully,
                             ApplicationResource.OK
                             );
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                // The message is written to the console, and the bare throw then passes the
                // original exception to the caller.
                Console.WriteLine(ex.Message);
                throw;
            }

        }

        #endregion


    }
}
