/*
 * Defines a bindable attestation model and a plain counterpart that holds only the request fields.
 * AttestationGEJsonModel keeps every value except id in a private backing field and writes it
 * through the inherited SetProperty helper. It adds the applicant's name, contact and identity
 * fields to the request fields. AttestationGERequestModel repeats the request fields and the
 * attachment list as auto-properties, without the personal fields and without SetProperty. Both
 * constructors set the same few nullable numbers to 0 and location to an empty string, so those
 * start non-null while the other nullable values start null.
 */
using JaldeZo.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    /// <summary>
    /// Numeric selections are int?, so they can be null. Free text and references are strings, and
    /// payDeliveryFee is a bool that starts false.
    /// </summary>
    public class AttestationGEJsonModel :NotifyPropertyChange
    {
        /// <summary>
        /// Assigns through the properties, so SetProperty runs for each seeded value during
        /// construction. Afterwards stream, numberOfCopies, emirates, periodOfStudy and
        /// cirriculumType read 0, location reads "", and grade, gender and the other unseeded int?
        /// values read null.
        /// </summary>
        public AttestationGEJsonModel()
        {
            stream = 0;
            numberOfCopies = 0;
            emirates = 0;
            location = "";


            numberOfCopies = 0;
            periodOfStudy  = 0;
            cirriculumType = 0;
            
        }
        /// <summary>
        /// id is the only auto-property in this class, so it is the one value that does not go
        /// through SetProperty.
        /// </summary>
        public string id { get; set; }
        private string _firstName;

        public string firstName
        {
            get { return _firstName; }
            set
            {
                SetProperty(ref _firstName, value);
                
            }
        }
        private string _secondName;

        public string secondName
        {
            get { return _secondName; }
            set
            {
                SetProperty(ref _secondName, value);
            }
        }
        private string _lastName;

        public string lastName
        {
            get { return _lastName; }
            set
            {
                SetProperty(ref _lastName, value);
            }
        }
        private string _mobileNumber;

        public string mobileNumber
        {
            get { return _mobileNumber; }
            set
            {
                SetProperty(ref _mobileNumber, value);
            }
        }
        private string _email;

        public string email
        {
            get { return _email; }
            set
            {
                SetProperty(ref _email, value);
            }
        }
        private string _emiratesIdentity;

        public string emiratesIdentity
        {
            get { return _emiratesIdentity; }
            set
            {
                SetProperty(ref _emiratesIdentity, value);
            }
        }
        private string _sisNumber;

        public string sisNumber
        {
            get { return _sisNumber; }
            set
            {
                SetProperty(ref _sisNumber, value);
            }
        }
        private string _schoolName;

        public string schoolName
        {
            get { return _schoolName; }
            set
            {
                SetProperty(ref _schoolName, value);
            }
        }
        /// <summary>
        /// Nullable like the other numeric fields, so null means no value was given. This differs
        /// from the 0 the constructor puts into stream and its peers.
        /// </summary>
        private int? _nationality;

        public int? nationality
        {
            get { return _nationality; }
            set
            {
                SetProperty(ref _nationality, value);
            }
        }
        private int? _gender;

        public int? gender
        {
            get { return _gender; }
            set
            {
                SetProperty(ref _gender, value);
            }
        }
        private int? _requestType;

        public int? requestType
        {
            get { return _requestType; }
            set
            {
                SetProperty(ref _requestType, value);
            }
        }
        private int? _numberOfCopies;

        public int? numberOfCopies
        {
            get { return _numberOfCopies; }
            set
            {
                SetProperty(ref _numberOfCopies, value);
            }
        }
        private int? _educationalZone;

        public int? educationalZone
        {
            get { return _educationalZone; }
            set
            {
                SetProperty(ref _educationalZone, value);
            }
        }
        private int? _grade;

        public int? grade
        {
            get { return _grade; }
            set
            {
                SetProperty(ref _grade, value);
            }
        }
        private int? _stream;

        public int? stream
        {
            get { return _stream; }
            set
            {
                SetProperty(ref _stream, value);
            }
        }
        private int? _certificateType;

        public int? certificateType
        {
            get { return _certificateType; }
            set
            {
                SetProperty(ref _certificateType, value);
            }
        }
        private int? _academicYear;

        public int? academicYear
        {
            get { return _academicYear; }
            set
            {
                SetProperty(ref _academicYear, value);
            }
        }
        private int? _periodOfStudy;

        public int? periodOfStudy
        {
            get { return _periodOfStudy; }
            set
            {
                SetProperty(ref _periodOfStudy, value);
            }
        }
        private int? _educationType;

        public int? educationType
        {
            get { return _educationType; }
            set
            {
                SetProperty(ref _educationType, value);
            }
        }
        private int? _cirriculumType;

        public int? cirriculumType
        {
            get { return _cirriculumType; }
            set
            {
                SetProperty(ref _cirriculumType, value);
            }
        }
        private int? _emirates;

        public int? emirates
        {
            get { return _emirates; }
            set
            {
                SetProperty(ref _emirates, value);
            }
        }
        private string _location;

        public string location
        {
            get { return _location; }
            set
            {
                SetProperty(ref _location, value);
            }
        }
        /// <summary>
        /// A plain bool that the constructor leaves alone, so it is false on a new instance.
        /// </summary>
        private bool _payDeliveryFee;

        public bool payDeliveryFee
        {
            get { return _payDeliveryFee; }
            set { SetProperty(ref _payDeliveryFee, value); }
        }
        /// <summary>
        /// Null until a list is assigned. Assigning a new list goes through SetProperty, but adding
        /// to or removing from the existing list does not.
        /// </summary>
        private List<AttestationGEJsonAttachment> _attachments;

        public List<AttestationGEJsonAttachment> attachments
        {
            get { return _attachments; }
            set { SetProperty(ref _attachments, value); }
        }

    }
    /// <summary>
    /// Holds the same request fields, attachments and constructor defaults as
    /// AttestationGEJsonModel, using plain auto-properties. It has no id, name, contact, identity,
    /// sisNumber, nationality or gender fields.
    /// </summary>
    public class AttestationGERequestModel
    {
        /// <summary>
        /// Seeds the same values as AttestationGEJsonModel's constructor, so a fresh instance of
        /// either class has matching zeros and an empty location.
        /// </summary>
        public AttestationGERequestModel()
        {
            stream = 0;
            numberOfCopies = 0;
            emirates = 0;
            location = "";
            


            numberOfCopies = 0;
            periodOfStudy = 0;
            cirriculumType = 0;
        }
        public int? requestType { get; set; }
        public int? numberOfCopies { get; set; }
        public int? educationalZone { get; set; }
        public string schoolName { get; set; }
        public int? grade { get; set; }
        public int? stream { get; set; }
        public int? certificateType { get; set; }
        public int? academicYear { get; set; }
        public int? periodOfStudy { get; set; }
        public int? educationType { get; set; }
        public int? cirriculumType { get; set; }
        public int? emirates { get; set; }
        public string location { get; set; }
        public bool payDeliveryFee { get; set; }
        /// <summary>
        /// Null until assigned, like the list on the bindable model. Both use the same element
        /// type, so a list from one model can be assigned to the other.
        /// </summary>
        public List<AttestationGEJsonAttachment> attachments { get; set; }

    }
}
