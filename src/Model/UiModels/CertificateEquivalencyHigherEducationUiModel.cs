/*
 * Holds the entries of the higher-education certificate equivalency form as bindable properties.
 * Each property keeps its own private backing field and writes through BaseModel's SetProperty by
 * reference, so the stored value and the change notice stay together. Picker selections are ints
 * and stay 0 until chosen. Every other field, including counts, years and some ids, is a string
 * and starts null.
 */
namespace JaldeZo.Model.UiModels
{
    public class CertificateEquivalencyHigherEducationUiModel : BaseModel
    {
        /// <summary>
        /// Starts at 0, the same value an untouched picker leaves, so 0 can't tell "not chosen"
        /// apart from a real id of 0.
        /// </summary>
        int _emirateId;
        /// <summary>
        /// Every setter passes its own field by reference; pointing two properties at one field
        /// would make them overwrite each other.
        /// </summary>
        public int EmirateId { get => _emirateId; set => SetProperty(ref _emirateId, value); }
        int _employerId;
        /// <summary>
        /// Like the other int ids, EmployerId is a value type, so it is never null when the model
        /// is read or sent; absent means 0.
        /// </summary>
        public int EmployerId { get => _employerId; set => SetProperty(ref _employerId, value); }
        int _genderId;
        public int GenderId { get => _genderId; set => SetProperty(ref _genderId, value); }
        int _nationalityId;
        public int NationalityId { get => _nationalityId; set => SetProperty(ref _nationalityId, value); }
        int _scholarshipTypeId;
        public int ScholarshipTypeId { get => _scholarshipTypeId; set => SetProperty(ref _scholarshipTypeId, value); }
        int _studyLevelId;
        public int StudyLevelId { get => _studyLevelId; set => SetProperty(ref _studyLevelId, value); }
        string _applicationId;
        /// <summary>
        /// ApplicationId is text and stays null for a new form until it is assigned.
        /// </summary>
        public string ApplicationId { get => _applicationId; set => SetProperty(ref _applicationId, value); }
        string _certIssueInstitue;
        public string CertIssueInstitue { get => _certIssueInstitue; set => SetProperty(ref _certIssueInstitue, value); }
        string _certificateId;
        public string CertificateId { get => _certificateId; set => SetProperty(ref _certificateId, value); }
        string _certificateIssuedInstituteTypeId;
        /// <summary>
        /// Unlike the int ids above, CertificateIssuedInstituteTypeId is a string, so comparing it
        /// with an int lookup id needs a parse or ToString first.
        /// </summary>
        public string CertificateIssuedInstituteTypeId { get => _certificateIssuedInstituteTypeId; set => SetProperty(ref _certificateIssuedInstituteTypeId, value); }
        string _certificateName;
        public string CertificateName { get => _certificateName; set => SetProperty(ref _certificateName, value); }
        string _certificateTitle;
        public string CertificateTitle { get => _certificateTitle; set => SetProperty(ref _certificateTitle, value); }
        string _companyName;
        public string CompanyName { get => _companyName; set => SetProperty(ref _companyName, value); }
        string _countOfCreditHours;
        /// <summary>
        /// Credit hours are kept as the raw entered text, blanks included; any numeric rule has to
        /// parse it first, e.g. "120" to 120.
        /// </summary>
        public string CountOfCreditHours { get => _countOfCreditHours; set => SetProperty(ref _countOfCreditHours, value); }
        string _countOfYears_HoursTransfered;
        /// <summary>
        /// The transferred years or hours count is text too and needs the same parsing before any
        /// comparison.
        /// </summary>
        public string CountOfYears_HoursTransfered { get => _countOfYears_HoursTransfered; set => SetProperty(ref _countOfYears_HoursTransfered, value); }
        string _dateOfBirth;
        /// <summary>
        /// Date of birth is a string, not a DateTime, so its format is whatever the writer puts in.
        /// </summary>
        public string DateOfBirth { get => _dateOfBirth; set => SetProperty(ref _dateOfBirth, value); }
        string _educationalEstablishment;
        public string EducationalEstablishment { get => _educationalEstablishment; set => SetProperty(ref _educationalEstablishment, value); }
        string _email;
        public string Email { get => _email; set => SetProperty(ref _email, value); }
        string _fileDescription;
        public string FileDescription { get => _fileDescription; set => SetProperty(ref _fileDescription, value); }
        string _fromYear;
        /// <summary>
        /// FromYear and ToYear are two independent strings; any order rule between them has to
        /// compare parsed values, e.g. 2015 before 2019.
        /// </summary>
        public string FromYear { get => _fromYear; set => SetProperty(ref _fromYear, value); }
        string _graduationYear;
        public string GraduationYear { get => _graduationYear; set => SetProperty(ref _graduationYear, value); }
        string _iDnumber;
        public string IDnumber { get => _iDnumber; set => SetProperty(ref _iDnumber, value); }
        string _identCardNo;
        public string IdentCardNo { get => _identCardNo; set => SetProperty(ref _identCardNo, value); }
        string _major;
        public string Major { get => _major; set => SetProperty(ref _major, value); }
        string _mobileCode;
        /// <summary>
        /// Mobile code and mobile number are separate properties, each bound and set on its own, as
        /// are PhoneCode and PhoneNumber.
        /// </summary>
        public string MobileCode { get => _mobileCode; set => SetProperty(ref _mobileCode, value); }
        string _mobileNumber;
        public string MobileNumber { get => _mobileNumber; set => SetProperty(ref _mobileNumber, value); }
        string _noOfSemesters;
        public string NoOfSemesters { get => _noOfSemesters; set => SetProperty(ref _noOfSemesters, value); }
        string _noOfYears;
        public string NoOfYears { get => _noOfYears; set => SetProperty(ref _noOfYears, value); }
        string _notes;
        public string Notes { get => _notes; set => SetProperty(ref _notes, value); }
        string _other;
        public string Other { get => _other; set => SetProperty(ref _other, value); }
        string _phoneCode;
        public string PhoneCode { get => _phoneCode; set => SetProperty(ref _phoneCode, value); }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        string _postGraduateThesis;
        public string PostGraduateThesis { get => _postGraduateThesis; set => SetProperty(ref _postGraduateThesis, value); }
        string _previousCertificateId;
        /// <summary>
        /// PreviousCertificateId is text alongside CertificateId; both start null.
        /// </summary>
        public string PreviousCertificateId { get => _previousCertificateId; set => SetProperty(ref _previousCertificateId, value); }
        string _specialization;
        public string Specialization { get => _specialization; set => SetProperty(ref _specialization, value); }
        string _sponsoringAuthority;
        public string SponsoringAuthority { get => _sponsoringAuthority; set => SetProperty(ref _sponsoringAuthority, value); }
        string _studentName;
        public string StudentName { get => _studentName; set => SetProperty(ref _studentName, value); }
        string _toYear;
        public string ToYear { get => _toYear; set => SetProperty(ref _toYear, value); }
        string _transferHourId;
        public string TransferHourId { get => _transferHourId; set => SetProperty(ref _transferHourId, value); }
        string _university_College;
        public string University_College { get => _university_College; set => SetProperty(ref _university_College, value); }
        string _validateCertificate;
        public string ValidateCertificate { get => _validateCertificate; set => SetProperty(ref _validateCertificate, value); }
        string _validationNumberReceived;
        public string ValidationNumberReceived { get => _validationNumberReceived; set => SetProperty(ref _validationNumberReceived, value); }
        string _yearOfStartStudy;
        /// <summary>
        /// A field added to this form needs its own backing field and SetProperty call like these,
        /// or bindings won't hear of its changes.
        /// </summary>
        public string YearOfStartStudy { get => _yearOfStartStudy; set => SetProperty(ref _yearOfStartStudy, value); }
    }
}
