/*
 * Loads the list of FAQ groups and gives each group a local icon name based on its position. Once
 * FaqGroups has been set, Init skips loading, so the groups load once per instance. LoadData fills
 * the icon table on first use and fetches the groups on a worker thread. It copies each group's id
 * and both names into a new model with a Photo added, then publishes the result through FaqGroups.
 * BackTapped returns to the previous page.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Helpers;
using JaldeZo.Model;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace JaldeZo.ViewModels
{
    public class ServiceFaqViewModel : ViewModelBase
    {
        PageNavigationService _navigationService;
        public ServiceFaqViewModel(PageNavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
        }
        private ObservableCollection<JaldeZo.API.Model.API_models.FAQGroupModel> _faqGroups;
        public ObservableCollection<JaldeZo.API.Model.API_models.FAQGroupModel> FaqGroups
        {
            get { return _faqGroups; }
            set
            {
                _faqGroups = value;
                RaisePropertyChanged("FaqGroups");
            }
        }

        /// <summary>
        /// Icon table keyed by Id from 1 to 16; names repeat, so several groups can get the same
        /// icon.
        /// </summary>
        List<PhotoModel> PhotoList = new List<PhotoModel>();
        public async Task Init()
        {
            if (_faqGroups != null)
            {
                return;
            }

            await LoadData();

        }

        /// <summary>
        /// Entries are appended without clearing, so a second call would add duplicates; LoadData
        /// calls this only when the table is empty.
        /// </summary>
        public void LoadPhotos()
        {
            PhotoList.Add(new PhotoModel() { Id = 1, Name = "ic_admission" });
            PhotoList.Add(new PhotoModel() { Id = 2, Name = "ic_certificate" });
            PhotoList.Add(new PhotoModel() { Id = 3, Name = "ic_commission" });
            PhotoList.Add(new PhotoModel() { Id = 4, Name = "ic_equivalency" });
            PhotoList.Add(new PhotoModel() { Id = 5, Name = "ic_scholar" });
            PhotoList.Add(new PhotoModel() { Id = 6, Name = "ic_admission" });
            PhotoList.Add(new PhotoModel() { Id = 7, Name = "ic_certificate" });
            PhotoList.Add(new PhotoModel() { Id = 8, Name = "ic_commission" });
            PhotoList.Add(new PhotoModel() { Id = 9, Name = "ic_equivalency" });
            PhotoList.Add(new PhotoModel() { Id = 10, Name = "ic_scholar" });
            PhotoList.Add(new PhotoModel() { Id = 11, Name = "ic_admission" });
            PhotoList.Add(new PhotoModel() { Id = 12, Name = "ic_commission" });
            PhotoList.Add(new PhotoModel() { Id = 13, Name = "ic_message" });
            PhotoList.Add(new PhotoModel() { Id = 14, Name = "ic_commission" });
            PhotoList.Add(new PhotoModel() { Id = 15, Name = "ic_certificate" });
            PhotoList.Add(new PhotoModel() { Id = 16, Name = "ic_admission" });
        }

        private async Task LoadData()
        {
            try
            {
                int i = 0;
                await Task.Run(async () =>
                {
                    if (PhotoList.Count == 0)
                    {
                        LoadPhotos();
                    }
                    var resultApi = await GeneralController.GetFAQGroupsAsync();
                    if (resultApi != null)
                    {
                        ObservableCollection<JaldeZo.API.Model.API_models.FAQGroupModel> groupList = new ObservableCollection<JaldeZo.API.Model.API_models.FAQGroupModel>(resultApi.list);

                        List<JaldeZo.API.Model.API_models.FAQGroupModel> groupListChange = new List<JaldeZo.API.Model.API_models.FAQGroupModel>();
                        foreach (var item in groupList)
                        {
                            JaldeZo.API.Model.API_models.FAQGroupModel itemChange = new JaldeZo.API.Model.API_models.FAQGroupModel();
                            itemChange.id = item.id;
                            itemChange.arabicName = item.arabicName;
                            itemChange.englishName = item.englishName;
                            // The fixed fallback applies only when the table has no name for Id 1,
                            // which is not the case once LoadPhotos has run.
                            if (PhotoList.FirstOrDefault(x => x.Id == 1)?.Name == null)
                            {
                                itemChange.Photo = "ic_admission";
                            }
                            else
                            {
                                // Mapping by position: the group at index i takes the icon with Id
                                // i+1, so the third group (i = 2) gets "ic_commission". From the
                                // seventeenth group on, no Id matches and Photo is null.
                                itemChange.Photo = PhotoList.FirstOrDefault(x => x.Id == i + 1)?.Name;
                            }
                            i++;
                            groupListChange.Add(itemChange);
                        }

                        // This is set inside Task.Run, so the change notification is raised on the
                        // worker thread. A null API result leaves FaqGroups null, so a later Init
                        // will try again.
                        FaqGroups = new ObservableCollection<JaldeZo.API.Model.API_models.FAQGroupModel>(groupListChange);
                    }                  
                    
                });
            }
            catch (Exception e)
            {
                // Failures are only written to the console, and FaqGroups keeps its earlier value.
                Console.WriteLine(e.Message);
            }
        }

        private DelegateCommand _BackTapped;
        public DelegateCommand BackTapped
        {
            get
            {
                return _BackTapped ?? (_BackTapped = new DelegateCommand(() =>
                {
                    On_BackTapped();
                }));
            }
        }

        private async void On_BackTapped()
        {
            await _navigationService.GoBackAsync();
        }

    }
}
