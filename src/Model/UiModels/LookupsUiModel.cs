/*
 * Turns lookup JSON records into selectable UI list items and holds each item's checkbox state for
 * three multi-select lists. The static mappers pick the English or Arabic name from
 * Settings.SavedLanguage and can prepend a "Select" placeholder or append an "Other" entry whose
 * id is "-99". That id is what BenificaryMethod and ApplicationMethod test to show a free-text
 * entry. The constructor wires each command to a method that toggles that item's own flags, and
 * their setters raise PropertyChanged for the bound checkbox and entry visibility.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.Model.UiModels
{
    public class LookupsUiModel : BaseModel
    {
        public string id { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Integer selection flag kept apart from IsSelected; nothing here keeps the two in step.
        /// </summary>
        public int is_selected { get; set; }

        bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                SetProperty(ref isSelected, value);
            }
        }

        public bool IsArabicCountry { get; set; }

        public ICommand BenificaryCommand { get; set; }

        public ICommand ApplicationScopeCommand { get; set; }

        public ICommand RegionCommand { get; set; }

        /// <summary>
        /// Backing text for the free-text entry shown beside an "Other" item; starts empty rather
        /// than null.
        /// </summary>
        private string benificaryOtherEntry = string.Empty;

        bool _isBenificaryChecked = false;

        bool isApplicationChecked = false;

        bool isRegionChecked = false;

        bool _isVisibleBussinessCategoryEntry = false;

        bool _isVisibleApplicationScopeEntry = false;

        public LookupsUiModel()
        {
            this.BenificaryCommand = new Command(BenificaryMethod);
            this.ApplicationScopeCommand = new Command(ApplicationMethod);
            this.RegionCommand = new Command(RegionMethod);
        }

        /// <summary>
        /// Flips IsBenificaryChecked, then shows the business category entry only when the item is
        /// now checked and its id is "-99", clearing BenificaryOtherEntry first. Unchecking, or any
        /// other id, hides it. Example: tapping an "Other" item twice shows, then hides, the entry.
        /// A null id throws only on the checked path, after the flag has flipped, and the exception
        /// is caught and dropped.
        /// </summary>
        void BenificaryMethod(object obj)
        {
            try
            {
                this.IsBenificaryChecked = !this.IsBenificaryChecked;
                if (this.IsBenificaryChecked && this.id.Equals("-99"))
                {
                    this.BenificaryOtherEntry = string.Empty;
                    this.IsVisibleBussinessCategoryEntry = true;
                }
                else
                {
                    this.IsVisibleBussinessCategoryEntry = false;
                }
            }
            catch (Exception exe)
            {
            }
        }

        /// <summary>
        /// Same toggle pattern for the application scope list: when the item is now checked with id
        /// "-99", it clears BenificaryOtherEntry and shows the application scope entry; otherwise
        /// it hides that entry.
        /// </summary>
        void ApplicationMethod(object obj)
        {
            try
            {
                this.IsApplicationChecked = !IsApplicationChecked;
                if (this.IsApplicationChecked && this.id.Equals("-99"))
                {
                    this.BenificaryOtherEntry = string.Empty;
                    this.IsVisibleApplicationScopeEntry = true;
                }
                else
                {
                    this.IsVisibleApplicationScopeEntry = false;
                }

            }
            catch (Exception exe)
            {

            }
        }

        void RegionMethod(object obj)
        {
            try
            {
                this.IsRegionChecked = !IsRegionChecked;
            }
            catch (Exception exe)
            {

            }
        }

        /// <summary>
        /// These setters assign and raise PropertyChanged on every set, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsBenificaryChecked
        {
            get => _isBenificaryChecked;
            set
            {
                _isBenificaryChecked = value;
                OnPropertyChanged(nameof(IsBenificaryChecked));
            }
        }

        public bool IsApplicationChecked
        {
            get { return isApplicationChecked; }
            set
            {
                isApplicationChecked = value;
                OnPropertyChanged(nameof(IsApplicationChecked));
                OnPropertyChanged(nameof(IsApplicationChecked));
            }
        }

        public bool IsRegionChecked
        {
            get
            {
                return isRegionChecked;
            }
            set
            {
                isRegionChecked = value;
                OnPropertyChanged(nameof(IsRegionChecked));
                OnPropertyChanged(nameof(IsRegionChecked));
            }

        }

        public bool IsVisibleBussinessCategoryEntry
        {
            get => _isVisibleBussinessCategoryEntry;
            set
            {
                _isVisibleBussinessCategoryEntry = value;
                OnPropertyChanged(nameof(IsVisibleBussinessCategoryEntry));
                OnPropertyChanged(nameof(IsVisibleBussinessCategoryEntry));
            }
        }

        public bool IsVisibleApplicationScopeEntry
        {
            get => _isVisibleApplicationScopeEntry;
            set
            {
                _isVisibleApplicationScopeEntry = value;
                OnPropertyChanged(nameof(IsVisibleApplicationScopeEntry));
                OnPropertyChanged(nameof(IsVisibleApplicationScopeEntry));
            }
        }

        public string BenificaryOtherEntry
        {
            get { return benificaryOtherEntry; }
            set
            {
                benificaryOtherEntry = value;
                OnPropertyChanged(nameof(BenificaryOtherEntry));
                OnPropertyChanged(nameof(BenificaryOtherEntry));
            }
        }

        private string applicationOtherEntry = string.Empty;
        public string ApplicationOtherEntry
        {
            get { return applicationOtherEntry; }
            set
            {
                applicationOtherEntry = value;
                OnPropertyChanged(nameof(ApplicationOtherEntry));
                OnPropertyChanged(nameof(ApplicationOtherEntry));
            }
        }

        /// <summary>
        /// Mutates the given jsonModel: a null englishName or arabicName is replaced in place by
        /// the literal text "null", so the caller's object changes too. Name is englishName when
        /// Settings.SavedLanguage is "en" and arabicName for any other value; a null id becomes
        /// "0". Example: {id = null, englishName = "Select"} with "en" gives id "0" and Name
        /// "Select". A null jsonModel throws.
        /// </summary>
        public static LookupsUiModel GetUiFromJsonModel(LookupsJsonModel jsonModel)
        {
            if (jsonModel.englishName == null)
            {
                jsonModel.englishName = "null";
            }

            if (jsonModel.arabicName == null)
            {
                jsonModel.arabicName = "null";
            }

            return new LookupsUiModel
            {
                id = jsonModel.id == null ? "0" : jsonModel.id,
                Name = Settings.SavedLanguage == "en" ? jsonModel.englishName : jsonModel.arabicName,
                Title = jsonModel.Title
            };
        }

        /// <summary>
        /// Maps in input order; a null list throws at the foreach.
        /// </summary>
        public static List<LookupsUiModel> GetUiFromJsonList(List<LookupsJsonModel> jsonList)
        {
            List<LookupsUiModel> uiList = new List<LookupsUiModel>();
            foreach (LookupsJsonModel jsonModel in jsonList)
            {
                uiList.Add(GetUiFromJsonModel(jsonModel));
            }
            return uiList;
        }

        /// <summary>
        /// Same mapping as GetUiFromJsonList, except that a null list yields an empty list instead
        /// of throwing.
        /// </summary>
        public static List<LookupsUiModel> GetListUiFromJsonModel(List<LookupsJsonModel> jsonModelList)
        {
            if (jsonModelList == null)
            {
                return new List<LookupsUiModel>();
            }
            List<LookupsUiModel> uiModelList = new List<LookupsUiModel>();
            foreach (LookupsJsonModel jsonModel in jsonModelList)
            {
                uiModelList.Add(GetUiFromJsonModel(jsonModel));
            }
            return uiModelList;
        }

        /// <summary>
        /// Builds a new combined list with the placeholder first, leaving the source list
        /// unchanged; the placeholder's null id maps to "0". A null jsonModelList makes AddRange
        /// throw ArgumentNullException; an empty one gives a one-item list.
        /// </summary>
        public static List<LookupsUiModel> GetListUiFromJsonModelWithDefaultValue(List<LookupsJsonModel> jsonModelList)
        {
            List<LookupsUiModel> uiModelList = new List<LookupsUiModel>();
            List<LookupsJsonModel> combineLookupsJsonModelList = new List<LookupsJsonModel>() { new LookupsJsonModel { id = null, arabicName = "اختر", englishName = "Select", Title = " " } };
            combineLookupsJsonModelList.AddRange(jsonModelList);
            foreach (LookupsJsonModel jsonModel in combineLookupsJsonModelList)
            {
                uiModelList.Add(GetUiFromJsonModel(jsonModel));
            }
            return uiModelList;
        }

        /// <summary>
        /// Appends an "Other" entry with id "-99" after the source items, which is the id the
        /// toggle commands check. Example: two source items give three UI items, the last being
        /// "Other". A null list makes AddRange throw.
        /// </summary>
        public static List<LookupsUiModel> GetListUiFromJsonModelWithLastDefaultValue(List<LookupsJsonModel> jsonModelList)
        {
            List<LookupsUiModel> uiModelList = new List<LookupsUiModel>();
            List<LookupsJsonModel> combineLookupsJsonModelList = new List<LookupsJsonModel>();
            combineLookupsJsonModelList.AddRange(jsonModelList);
            combineLookupsJsonModelList.Add(new LookupsJsonModel { id = "-99", arabicName = "أخرى", englishName = "Other", Title = " " });
            foreach (LookupsJsonModel jsonModel in combineLookupsJsonModelList)
            {
                uiModelList.Add(GetUiFromJsonModel(jsonModel));
            }
            return uiModelList;
        }
    }
}
