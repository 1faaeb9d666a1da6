/*
 * Bindable form model for a continuing-student attestation case. It holds the applicant's identity
 * and contact details, the institute and study placement, the purpose, and transfer details. Each
 * property stores into its own private field through the inherited SetProperty helper. Selections
 * are non-nullable ints, so an untouched one reads 0 rather than null. A count and the transfer
 * hours are kept as strings exactly as entered.
 */
using JaldeZo.Helpers;

namespace JaldeZo.Model.JsonModels
{
    public class AttestationsContinousStudentHEJsonModel: NotifyPropertyChange
    {
        /// <summary>
        /// Email and applicantEmail below have separate backing fields, so setting one does not
        /// change the other.
        /// </summary>
        private string _email;
        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }
        private string _applicantName;
        public string applicantName
        {
            get { return _applicantName; }
            set { SetProperty(ref _applicantName, value); }
        }
        /// <summary>
        /// A plain int, so it holds 0 until a selection is made. Code that checks for a missing
        /// choice has to treat 0 as unset, because null is not possible. The same holds for every
        /// int property in this class.
        /// </summary>
        private int _genderId;
        public int genderId
        {
            get { return _genderId; }
            set { SetProperty(ref _genderId, value); }
        }
        private int _nationalityId;
        public int nationalityId
        {
            get { return _nationalityId; }
            set { SetProperty(ref _nationalityId, value); }
        }
        private string _idNumber;
        public string idNumber
        {
            get { return _idNumber; }
            set { SetProperty(ref _idNumber, value); }
        }
        /// <summary>
        /// The dialing code and the number are kept as two strings, here and in the mobileCode and
        /// mobileNumber pair below.
        /// </summary>
        private string _phoneCode;
        public string phoneCode
        {
            get { return _phoneCode; }
            set { SetProperty(ref _phoneCode, value); }
        }
        private string _phoneNumber;
        public string phoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value); }
        }
        private string _mobileCode;
        public string mobileCode
        {
            get { return _mobileCode; }
            set { SetProperty(ref _mobileCode, value); }
        }
        private string _mobileNumber;
        public string mobileNumber
        {
            get { return _mobileNumber; }
            set { SetProperty(ref _mobileNumber, value); }
        }
        private string _poBox;
        public string poBox
        {
            get { return _poBox; }
            set { SetProperty(ref _poBox, value); }
        }
        private string _applicantEmail;
        public string applicantEmail
        {
            get { return _applicantEmail; }
            set { SetProperty(ref _applicantEmail, value); }
        }
        private int _emirateId;
        public int emirateId
        {
            get { return _emirateId; }
            set { SetProperty(ref _emirateId, value); }
        }
        private int _instituteId;
        public int instituteId
        {
            get { return _instituteId; }
            set { SetProperty(ref _instituteId, value); }
        }
        private int _studyLevelId;
        public int studyLevelId
        {
            get { return _studyLevelId; }
            set { SetProperty(ref _studyLevelId, value); }
        }
        private int _majorId;
        public int majorId
        {
            get { return _majorId; }
            set { SetProperty(ref _majorId, value); }
        }
        private int _concentrationId;
        public int concentrationId
        {
            get { return _concentrationId; }
            set { SetProperty(ref _concentrationId, value); }
        }
        /// <summary>
        /// A string even though it names a count, so any text is accepted. A reader that needs a
        /// number must parse it, for example "3" to 3.
        /// </summary>
        private string _numberOfDocuments;
        public string numberOfDocuments
        {
            get { return _numberOfDocuments; }
            set { SetProperty(ref _numberOfDocuments, value); }
        }
        private string _studentId;
        public string studentId
        {
            get { return _studentId; }
            set { SetProperty(ref _studentId, value); }
        }
        private int _purposeOfAttestation;
        public int purposeOfAttestation
        {
            get { return _purposeOfAttestation; }
            set { SetProperty(ref _purposeOfAttestation, value); }
        }
        /// <summary>
        /// Starts a group of transfer fields: institute name, country id and hours. Nothing here
        /// requires them to be set together.
        /// </summary>
        private string _transferInstituteName;
        public string transferInstituteName
        {
            get { return _transferInstituteName; }
            set { SetProperty(ref _transferInstituteName, value); }
        }
        private int _transferCountryId;
        public int transferCountryId
        {
            get { return _transferCountryId; }
            set { SetProperty(ref _transferCountryId, value); }
        }
        /// <summary>
        /// A string like numberOfDocuments, so a value such as "12.5" passes through unparsed.
        /// </summary>
        private string _transferHours;
        public string transferHours
        {
            get { return _transferHours; }
            set { SetProperty(ref _transferHours, value); }
        }
    }
}
