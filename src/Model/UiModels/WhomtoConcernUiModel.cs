/*
 * Holds the entries of the to-whom-it-may-concern form as bindable properties, each stored in its
 * own private field and set through NotifyPropertyChange's SetProperty. Lookup choices are ints
 * that start at 0; typed entries, including year, credit-hour and semester counts, are strings
 * that start null.
 */
using JaldeZo.Helpers;

namespace JaldeZo.Model.UiModels
{
    public class WhomtoConcernUiModel : NotifyPropertyChange
    {
        /// <summary>
        /// Field names are shorter than their property names, e.g. _currentInstitution backs
        /// CurrentEducationalInstitutionName and _years backs NumberOfYears, so match them by the
        /// setter, not by name.
        /// </summary>
        string _currentInstitution, _currentStudyLevel, _currentMajor, _currentYears, _studyMajor, _studySubMajor, _years, _creditHours, _semesters;
        string _applicantName, _mobileNumber, _mobileNumberCode, _phoneNumber, _fax, _identityNumber, _email, _remarks;
        /// <summary>
        /// These ints all start at 0, so an id of 0 reads the same as no selection.
        /// </summary>
        int _issueCountry, _studyType, _studyCountry, _institutionId, _studyLevel, _studyMajorId, _programme, _gender, _nationality;

        public string CurrentEducationalInstitutionName { get => _currentInstitution; set => SetProperty(ref _currentInstitution, value); }
        public string CurrentStudyLevel { get => _currentStudyLevel; set => SetProperty(ref _currentStudyLevel, value); }
        public string CurrentMajor { get => _currentMajor; set => SetProperty(ref _currentMajor, value); }
        /// <summary>
        /// CurrentNumberOfYears uses _currentYears while NumberOfYears uses _years; giving both one
        /// field would make the two properties share a value.
        /// </summary>
        public string CurrentNumberOfYears { get => _currentYears; set => SetProperty(ref _currentYears, value); }
        public int IssueCountry { get => _issueCountry; set => SetProperty(ref _issueCountry, value); }
        public int StudyType { get => _studyType; set => SetProperty(ref _studyType, value); }
        public int StudyCountry { get => _studyCountry; set => SetProperty(ref _studyCountry, value); }
        /// <summary>
        /// The institution id is an int, while the current institution is free text held in a
        /// string.
        /// </summary>
        public int StudyEducationalInstitutionId { get => _institutionId; set => SetProperty(ref _institutionId, value); }
        public int StudyLevel { get => _studyLevel; set => SetProperty(ref _studyLevel, value); }
        public int StudyMajorId { get => _studyMajorId; set => SetProperty(ref _studyMajorId, value); }
        public string StudyMajor { get => _studyMajor; set => SetProperty(ref _studyMajor, value); }
        public string StudySubMajor { get => _studySubMajor; set => SetProperty(ref _studySubMajor, value); }
        public string NumberOfYears { get => _years; set => SetProperty(ref _years, value); }
        public string NumberOfCreditHours { get => _creditHours; set => SetProperty(ref _creditHours, value); }
        public string NumberOfSemesters { get => _semesters; set => SetProperty(ref _semesters, value); }
        public int Programme { get => _programme; set => SetProperty(ref _programme, value); }
        public string ApplicantName { get => _applicantName; set => SetProperty(ref _applicantName, value); }
        public string MobileNumber { get => _mobileNumber; set => SetProperty(ref _mobileNumber, value); }
        /// <summary>
        /// Mobile code and mobile number are separate properties, each bound and set on its own.
        /// </summary>
        public string MobileNumberCode { get => _mobileNumberCode; set => SetProperty(ref _mobileNumberCode, value); }
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        public string Fax { get => _fax; set => SetProperty(ref _fax, value); }
        public int Gender { get => _gender; set => SetProperty(ref _gender, value); }
        /// <summary>
        /// identityNumber keeps its lower-case name; bindings have to use that exact name.
        /// </summary>
        public string identityNumber { get => _identityNumber; set => SetProperty(ref _identityNumber, value); }
        public string Email { get => _email; set => SetProperty(ref _email, value); }
        public int Nationality { get => _nationality; set => SetProperty(ref _nationality, value); }
        public string Remarks { get => _remarks; set => SetProperty(ref _remarks, value); }
    }
}
