/*
 * Bindable form model for a teaching-staff attestation case. It has the same applicant identity,
 * contact, emirate and institute fields as the continuing-student model. In place of study and
 * transfer details it holds a list of described attachments. Every property writes its private
 * field through the inherited SetProperty helper.
 */
using System.Collections.Generic;

using JaldeZo.Helpers;

namespace JaldeZo.Model.JsonModels
{
    public class AttestationsTeachingStaffHEJsonModel : NotifyPropertyChange
    {
        /// <summary>
        /// Email and applicantEmail are two independent values with their own backing fields.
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
        /// Non-nullable, so 0 stands for not yet set. The same goes for nationalityId, emirateId
        /// and instituteId.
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
        /// The code and the number are stored separately, as in the mobile pair below.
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
        /// <summary>
        /// A string, not an int, so it holds whatever text was entered. It is not checked against
        /// attachments.Count.
        /// </summary>
        private string _numberOfDocuments;
        public string numberOfDocuments
        {
            get { return _numberOfDocuments; }
            set { SetProperty(ref _numberOfDocuments, value); }
        }
        /// <summary>
        /// Null until a list is assigned. Replacing the list goes through SetProperty, but adding
        /// or removing entries in the existing list does not.
        /// </summary>
        private List<AttachmentDescJsonModel> _attachments;
        public List<AttachmentDescJsonModel> attachments
        {
            get { return _attachments; }
            set { SetProperty(ref _attachments, value); }
        }
    }
}
