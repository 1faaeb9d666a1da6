/*
 * Backs the form rows for earlier certificates and travel periods. Setters raise change
 * notifications through BaseModel's SetProperty so bound views update. Each certificate row
 * carries its own country, study level and year lists for its pickers. Choosing a start or
 * graduation year item copies that item's Name into the matching string property, which raises its
 * own notification.
 */
using System.Collections.Generic;
using JaldeZo.Model.UiModels;

namespace JaldeZo.Model.EquivalencyHE
{
    public class PreviousCertificatesUIModel : BaseModel
    {
        /// <summary>
        /// A plain property with no notification, so changing Id does not update bound views.
        /// </summary>
        public string Id { get; set; }
        public List<LookupsUiModel> CountriesList { get; set; }
        public List<LookupsUiModel> StudyLevelsList { get; set; }
        public List<LookupsUiModel> Years { get; set; }

        LookupsUiModel _selectedCountry;
        public LookupsUiModel SelectedCountry { get => _selectedCountry; set => SetProperty(ref _selectedCountry, value); }

        string _instituteName;
        public string InstituteName { get => _instituteName; set => SetProperty(ref _instituteName, value); }

        string _title;
        public string Title { get => _title; set => SetProperty(ref _title, value); }

        /// <summary>
        /// Despite the name, it holds the whole lookup item, not an id.
        /// </summary>
        LookupsUiModel _studyLevelId;
        public LookupsUiModel StudyLevelId { get => _studyLevelId; set => SetProperty(ref _studyLevelId, value); }

        string _studyStartYear;
        public string StudyStartYear { get => _studyStartYear; set => SetProperty(ref _studyStartYear, value); }

        string _graduationYear;
        public string GraduationYear { get => _graduationYear; set => SetProperty(ref _graduationYear, value); }

        LookupsUiModel _selectedStudyStartYear;
        public LookupsUiModel SelectedStudyStartYear
        {
            get => _selectedStudyStartYear;
            set
            {
                SetProperty(ref _selectedStudyStartYear, value);
                // A null selection clears the string through the null-conditional; picking an item
                // named "2018" sets StudyStartYear to "2018".
                StudyStartYear = value?.Name;
            }
        }

        LookupsUiModel _selectedGraduationYear;
        public LookupsUiModel SelectedGraduationYear
        {
            get => _selectedGraduationYear;
            set
            {
                SetProperty(ref _selectedGraduationYear, value);
                // Setting GraduationYear directly does not change this selection; the link runs
                // only from selection to string.
                GraduationYear = value?.Name;
            }
        }
    }

    public class TravelDetailUIModel : BaseModel
    {
        public string Id { get; set; }

        string _exitDate;
        public string ExitDate { get => _exitDate; set => SetProperty(ref _exitDate, value); }

        string _entryDate;
        public string EntryDate { get => _entryDate; set => SetProperty(ref _entryDate, value); }
    }
}
