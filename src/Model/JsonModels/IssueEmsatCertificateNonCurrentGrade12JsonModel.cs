/*
 * Models behind the IssueEmsatCertificateNonCurrentGrade12 request: a bindable form model, a
 * slimmer request model, and lookup containers that supply choice lists. The form model keeps each
 * value in a private field and routes every setter except id through SetProperty from its
 * NotifyPropertyChange base. The request model shares the zone, school, grade, year and attachment
 * members with the form model, with matching names and types. The lookup models each hold lists of
 * LookupsJsonModel entries, one list per category.
 */
using JaldeZo.Helpers;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class IssueEmsatCertificateNonCurrentGrade12JsonModel : NotifyPropertyChange
    {
        /// <summary>
        /// id is a plain auto-property, so unlike the other members a change to it does not go
        /// through SetProperty.
        /// </summary>
        public string id { get; set; }
        private string _firstName;
        public string firstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }
        private string _secondName;
        public string secondName
        {
            get => _secondName;
            set => SetProperty(ref _secondName, value);
        }
        private string _lastName;
        public string lastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }
        private string _mobileNumber;
        public string mobileNumber
        {
            get => _mobileNumber;
            set => SetProperty(ref _mobileNumber, value);
        }
        private string _email;
        public string email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }
        private string _emiratesIdentity;
        public string emiratesIdentity
        {
            get => _emiratesIdentity;
            set => SetProperty(ref _emiratesIdentity, value);
        }
        private string _sisNumber;
        public string sisNumber
        {
            get => _sisNumber;
            set => SetProperty(ref _sisNumber, value);
        }
        /// <summary>
        /// nationality, gender, educationalZone, grade and academicYear are nullable ints, so null
        /// can mark an unset value instead of 0.
        /// </summary>
        private int? _nationality;
        public int? nationality
        {
            get => _nationality;
            set => SetProperty(ref _nationality, value);
        }
        private int? _gender;
        public int? gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }
        private string _schoolName;
        public string schoolName
        {
            get => _schoolName;
            set => SetProperty(ref _schoolName, value);
        }
        private int? _educationalZone;
        public int? educationalZone
        {
            get => _educationalZone;
            set => SetProperty(ref _educationalZone, value);
        }
        private int? _grade;
        public int? grade
        {
            get => _grade;
            set => SetProperty(ref _grade, value);
        }
        private int? _academicYear;
        public int? academicYear
        {
            get => _academicYear;
            set => SetProperty(ref _academicYear, value);
        }
        /// <summary>
        /// Only assigning a new list passes through SetProperty; calling Add or Remove on the
        /// current list never touches this setter.
        /// </summary>
        private List<IssueEmsatCertificateNonCurrentGrade12JsonAttachment> _attachments;
        public List<IssueEmsatCertificateNonCurrentGrade12JsonAttachment> attachments
        {
            get => _attachments;
            set => SetProperty(ref _attachments, value);
        }
    }
    /// <summary>
    /// Repeats five of the form model's members with the same names and types, without any
    /// property-change plumbing.
    /// </summary>
    public class IssueEmsatCertificateNonCurrentGrade12RequestModel
    {
        public int? educationalZone { get; set; }
        public string schoolName { get; set; }
        public int? grade { get; set; }
        public int? academicYear { get; set; }
        public List<IssueEmsatCertificateNonCurrentGrade12JsonAttachment> attachments { get; set; }
    }
    /// <summary>
    /// Each member is a separate list of LookupsJsonModel entries named after its category; a list
    /// that is never assigned stays null.
    /// </summary>
    public class IssueEmsatCertificateNonCurrentGrade12LookUpsModel
    {
        public List<LookupsJsonModel> relatedTo { get; set; }
        public List<LookupsJsonModel> services { get; set; }
        public List<LookupsJsonModel> serviceChannels { get; set; }
        public List<LookupsJsonModel> beneficaryCategories { get; set; }
        public List<LookupsJsonModel> applicationScopes { get; set; }
        public List<LookupsJsonModel> regions { get; set; }
        public List<LookupsJsonModel> nationalities { get; set; }
        public List<LookupsJsonModel> emirates { get; set; }
        public List<LookupsJsonModel> ageRanges { get; set; }
        public List<LookupsJsonModel> genders { get; set; }
        public List<LookupsJsonModel> preferedLanguages { get; set; }
        public List<LookupsJsonModel> customerTypes { get; set; }
        public List<LookupsJsonModel> publicTypes { get; set; }
        public List<LookupsJsonModel> relationships { get; set; }
        public List<LookupsJsonModel> studyTypes { get; set; }
        public List<LookupsJsonModel> sectorTypes { get; set; }
        public List<LookupsJsonModel> disabilityTypes { get; set; }
    }
    /// <summary>
    /// Groups the lookup lists used for attestation, one LookupsJsonModel list per category.
    /// </summary>
    public class AttestationLookupModel
    {
        public List<LookupsJsonModel> requestTypes { get; set; }
        public List<LookupsJsonModel> educationalZones { get; set; }
        public List<LookupsJsonModel> grades { get; set; }
        public List<LookupsJsonModel> certificateTypes { get; set; }
        public List<LookupsJsonModel> academicYears { get; set; }
        public List<LookupsJsonModel> periodOfStudys { get; set; }
    }
    /// <summary>
    /// A reduced lookup set: three LookupsJsonModel lists plus basicInfo, whose entries are untyped
    /// objects that need casting or conversion before use.
    /// </summary>
    public class IssueEmsatCertificateNonCurrentGrade12LookUpsModel_v2
    {
        public List<LookupsJsonModel> educationalZones { get; set; }
        public List<LookupsJsonModel> grades { get; set; }
        public List<LookupsJsonModel> academicYears { get; set; }
        public List<object> basicInfo { get; set; }
    }
}
