/*
 * Manages a user's chosen educational institutions for a permit. It loads every institution and
 * the saved choices from the server, lets the user add or remove entries locally, and posts the
 * full list of ids after each change. OnViewAppearing starts the chain by loading the lookup list,
 * and that step loads the saved choices when none are held yet. Add and delete first edit
 * SelectedEducetionalInstetuationlist, then call SubmitMethod. SubmitMethod sends every remaining
 * id and, on success, reloads the saved choices, so the local list and ListHeight are rebuilt from
 * the server's answer.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.WebRequests;
using JaldeZo.Resources;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Commands are bound from the page, and the two request objects supply all server data.
    /// </summary>
    public class PermitEMSATAccessVM : newBaseViewModel
    {
        #region --Fields--
        private ILookupsWebRequests _lookupsWebRequests;
        private IScheduleExamWebRequest _ischeduleExamWebRequest;      
        /// <summary>
        /// Full lookup list from the server; it is fetched on appearance only while it is null or
        /// empty.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _EducetionalInstetuationList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectedEducetionalInstetuation = new LookupsUiModel();
        /// <summary>
        /// Working selection; add and delete change it locally, and each reload of saved choices
        /// replaces it wholesale.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _SelectedEducetionalInstetuationlist = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Last selection the server returned; it is read only to decide whether saved choices
        /// still need loading.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _CurrentEducetionalInstetuationList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Height for the selected-entries list. Add raises it by 90 and delete lowers it by 83,
        /// then a reload recomputes it as count times 85.
        /// </summary>
        private double _ListHeight = 0d;
        #endregion

        #region --Properties--
        public ObservableCollection<LookupsUiModel> EducetionalInstetuationList
        {
            get { return _EducetionalInstetuationList; }
            set { _EducetionalInstetuationList = value;
                NotifyPropertyChanged("EducetionalInstetuationList"); }
        }        
        public LookupsUiModel SelectedEducetionalInstetuation
        {
            get { return _SelectedEducetionalInstetuation; }
            set { _SelectedEducetionalInstetuation = value;  NotifyPropertyChanged("SelectedEducetionalInstetuation"); }
        }
        public ObservableCollection<LookupsUiModel> SelectedEducetionalInstetuationlist
        {
            get { return _SelectedEducetionalInstetuationlist; }
            set { _SelectedEducetionalInstetuationlist = value; NotifyPropertyChanged("SelectedEducetionalInstetuationlist"); }
        }
        public ObservableCollection<LookupsUiModel> CurrentEducetionalInstetuationList
        {
            get { return _CurrentEducetionalInstetuationList; }
            set { _CurrentEducetionalInstetuationList = value; NotifyPropertyChanged("CurrentEducetionalInstetuationList"); }
        }
        public double ListHeight
        {
            get { return _ListHeight; }
            set { _ListHeight = value; NotifyPropertyChanged("ListHeight"); }
        }
        #region -- Public Commands --     
        public ICommand AddEducetionalInstetuation { get; set; }        
        public ICommand DeleteEducetionalInstetuation { get; private set; }
        public ICommand SubmitCommand { get; private set; }
        public ICommand BackButton { get; set; }
        #endregion
        #endregion       
        /// <summary>
        /// When a request object isn't passed, the shared Instance of that request class is used
        /// instead.
        /// </summary>
        public PermitEMSATAccessVM(string title, ILookupsWebRequests lookupsWebRequests = null
            ,IScheduleExamWebRequest ischeduleExamWebRequest = null)
        {
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            _ischeduleExamWebRequest = ischeduleExamWebRequest ?? ScheduleExamWebRequest.Instance;
            Title = title;
            SetupCommands();
        }
        #region --Command Helpers--
        private void SetupCommands()
        {
            BackButton = new Command(GoToPreviousPage);
            AddEducetionalInstetuation = new Command(AddEducetionalInstetuationMethod);
            DeleteEducetionalInstetuation = new Command(DeleteFromList);
            SubmitCommand = new Command<object>(SubmitMethod);
        }

        /// <summary>
        /// Expects the entry's id as a string parameter; anything else, or null, does nothing.
        /// </summary>
        private async void DeleteFromList(object obj)
        {
            try
            {
                if (obj != null)
                {
                    var id = obj as String;
                    if (id != null)
                    {
                        // Only a Yes answer removes the entry and saves the change.
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError
                     , ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            var selecteditem = SelectedEducetionalInstetuationlist.FirstOrDefault(x => x.id == id);
                            SelectedEducetionalInstetuationlist.Remove(selecteditem);
                            ListHeight = ListHeight - 83d;
                            // The shrunk list is posted at once, even when it is now empty,
                            // because SubmitMethod's empty-list check applies only to "Add".
                            SubmitMethod("Delete");
                        }
                    }      
                }
            }
            catch (Exception ex)
            {
            newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);
            }
        }

        private async void AddEducetionalInstetuationMethod(object obj)
        {
            // A count of 0, 1 or 2 lets one more in, so this command holds at most three entries.
            if (SelectedEducetionalInstetuationlist.Count <= 2)
            {
                // With no pick, or a pick without an id, the user is asked to choose an
                // institution.
                if (SelectedEducetionalInstetuation == null || SelectedEducetionalInstetuation?.id == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo
                                , ApplicationResource.GmMessage + " " + ApplicationResource.EducetionalInstetuation
                                                            , ApplicationResource.OK, null);
                }
                else
                {
                    // Ids stay unique in the list; a repeat is refused with the institution's name
                    // in the message.
                    if (SelectedEducetionalInstetuationlist.Any(x => x.id == SelectedEducetionalInstetuation.id))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle
                                    , SelectedEducetionalInstetuation.Name + " " + ApplicationResource.isalreadyexist
                                                                , ApplicationResource.OK, null);
                    }
                    else
                    {
                        SelectedEducetionalInstetuationlist.Add(SelectedEducetionalInstetuation);
                        SelectedEducetionalInstetuation = new LookupsUiModel();
                        ListHeight = ListHeight + 90d;
                        // Each accepted add is saved straight away rather than waiting for a
                        // separate submit.
                        SubmitMethod("Add");
                    }
                   
                }
            }
            else
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle
                                    , ApplicationResource.MaximumEducation
                                                , ApplicationResource.OK, null);
            }
        }

        /// <summary>
        /// Takes "Add" or "Delete" as its parameter; the value must be a string or null, or the
        /// cast fails and the exception is caught.
        /// </summary>
        private async void SubmitMethod(object type)
        {
            try
            {
                // Blocks posting an empty selection only when the call comes from an add.
                if ((string)type == "Add" && SelectedEducetionalInstetuationlist.Count == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo
                               , ApplicationResource.GmMessage + " " + ApplicationResource.EducetionalInstetuation
                                                           , ApplicationResource.OK, null);
                    return;
                }
                PermitHigherEducationinstitutionJsonModel input = CreateJsonModel();
                if (input == null)
                {
                    return;
                }            
                // The whole list is posted, not just the changed entry, so the server's set
                // matches the local one.
                Task<ApiResult> webServiceTask = _ischeduleExamWebRequest.PostEducationinstitutions(input);
                if (webServiceTask != null)
                {
                    var webResponse = await HandleWebRequest(webServiceTask, true, ApplicationResource.Loading);
                    if (webResponse.Item1)
                    {
                        // After a successful post, saved choices are reloaded and overwrite the
                        // local list and its height.
                        GetCurrentEducetionalInstetuationData();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Copies the selected ids, in list order, into a new request model; an empty selection
        /// gives an empty institutes list.
        /// </summary>
        PermitHigherEducationinstitutionJsonModel CreateJsonModel()
        {
            List<string> datasaved = new List<string>();
            datasaved.AddRange(SelectedEducetionalInstetuationlist.Select(x => x.id));
            PermitHigherEducationinstitutionJsonModel input = new PermitHigherEducationinstitutionJsonModel()
            {
                institutes = datasaved
            };
            return input;
        }
        /// <summary>
        /// A "FirstStep" parameter asks before closing the modal page, and declining leaves it
        /// open; any other value closes it without asking.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError
                    , ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        await Navigation.PopModalAsync();
                        return;
                    }
                }         
                else 
                {
                    await Navigation.PopModalAsync();
                }
                       
            }
            catch (Exception ex)
            {
                newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);
            }         
        }
        /// <summary>
        /// Replaces the lookup list with the server's items, turned into UI models, then loads
        /// saved choices if needed.
        /// </summary>
        async void GetEducetionalInstetuationList()
        {
            try
            {
                Task<LookupsApplicationJsonModel> webServiceTask = _lookupsWebRequests.GetEducationinstitutions();
                if (webServiceTask != null)
                {
                    var webResponse = await HandleWebRequest(webServiceTask, true, ApplicationResource.Loading);
                    if (webResponse.Item1)
                    {
                        EducetionalInstetuationList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(webResponse.Item2.items));
                        // Saved choices are fetched here only when none are held, so reloading
                        // lookups does not overwrite local edits.
                        if (CurrentEducetionalInstetuationList == null || CurrentEducetionalInstetuationList.Count == 0)
                        {
                            GetCurrentEducetionalInstetuationData();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Rebuilds both the server snapshot and the working list from the same response, then
        /// sizes the list.
        /// </summary>
        async void GetCurrentEducetionalInstetuationData()
        {
            try
            {
                Task<LookupsApplicationJsonModel> webServiceTask = _lookupsWebRequests.GetSelectedEducationinstitutions();
                if (webServiceTask != null)
                {
                    var webResponse = await HandleWebRequest(webServiceTask, true, ApplicationResource.Loading);
                    if (webResponse.Item1)
                    {
                        CurrentEducetionalInstetuationList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(webResponse.Item2.items));
                        // A separate collection, so adding or removing in the working list leaves
                        // CurrentEducetionalInstetuationList unchanged.
                        SelectedEducetionalInstetuationlist = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(webResponse.Item2.items));
                        if (SelectedEducetionalInstetuationlist == null || SelectedEducetionalInstetuationlist.Count == 0) {
                            ListHeight = 0d;
                        }
                        else
                        {
                            // 85 per entry, so two entries give a height of 170.
                            ListHeight = SelectedEducetionalInstetuationlist.Count * 85;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);
            }
        }
        #endregion   
        /// <summary>
        /// Lookups load on the first appearance and on any later appearance while the list is still
        /// empty, such as after a failed request.
        /// </summary>
        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
            if (EducetionalInstetuationList == null || EducetionalInstetuationList.Count == 0)
            {
                GetEducetionalInstetuationList();
            }
        }
    }
}
