/*
 * Holds a student academic record request for binding to a view, filled from its JSON counterpart.
 * All seventeen properties keep their value in a private field and are set through SetProperty
 * from the NotifyPropertyChange base, keyed by the property name. GetUiFromJsonModel copies each
 * JSON field straight across with no parsing. GetUiFromJsonList applies it to each element in
 * order.
 */
using System.Collections.Generic;
using JaldeZo.Model.JsonModels;
using JaldeZo.Helpers;

namespace JaldeZo.Model.UiModels
{
    public class StudentAcademicRecordUiModel : NotifyPropertyChange
    {
        #region Properties 
        public string StudentName { get { return _studentName; } set { SetProperty(ref _studentName, value, nameof(StudentName)); } }
        public string FatherName { get { return _fatherName; } set { SetProperty(ref _fatherName, value, nameof(FatherName)); } }
        public string StudentNumber { get { return _studentNumber; } set { SetProperty(ref _studentNumber, value, nameof(StudentNumber)); } }
        public string ContactNo { get { return _contactNo; } set { SetProperty(ref _contactNo, value, nameof(ContactNo)); } }
        public string Nationality { get { return _nationality; } set { SetProperty(ref _nationality, value, nameof(Nationality)); } }
        public string DateofBirth { get { return _dateofBirth; } set { SetProperty(ref _dateofBirth, value, nameof(DateofBirth)); } }
        public string Gender { get { return _gender; } set { SetProperty(ref _gender, value, nameof(Gender)); } }
        public string SchoolName { get { return _schoolName; } set { SetProperty(ref _schoolName, value, nameof(SchoolName)); } }
        /// <summary>
        /// Unlike the special-needs registration model, Zone here is a string and takes
        /// educationalZoneId exactly as received, with no integer conversion.
        /// </summary>
        public string Zone { get { return _zone; } set { SetProperty(ref _zone, value, nameof(Zone)); } }
        public string SchoolType { get { return _schoolType; } set { SetProperty(ref _schoolType, value, nameof(SchoolType)); } }
        public string WhomToSubmit { get { return _whomToSubmit; } set { SetProperty(ref _whomToSubmit, value, nameof(WhomToSubmit)); } }
        public string Comments { get { return _comments; } set { SetProperty(ref _comments, value, nameof(Comments)); } }
        /// <summary>
        /// Holds the same List instance as the source JSON model, so changes to the attachments
        /// through either object are seen by both.
        /// </summary>
        public List<AttachmentJsonModel> Attachments { get { return _attachments; } set { SetProperty(ref _attachments, value, nameof(Attachments)); } }
        public string UpdateComments { get { return _updateComments; } set { SetProperty(ref _updateComments, value, nameof(UpdateComments)); } }
        public string PlaceofBirth { get { return _placeofBirth; } set { SetProperty(ref _placeofBirth, value, nameof(PlaceofBirth)); } }
        /// <summary>
        /// The school year bounds stay the raw strings from the JSON model. Nothing here checks
        /// that begin comes before end, or that either one is a valid year.
        /// </summary>
        public string SchoolYearBegin { get { return _schoolYearBegin; } set { SetProperty(ref _schoolYearBegin, value, nameof(SchoolYearBegin)); } }
        public string SchoolYearEnd { get { return _schoolYearEnd; } set { SetProperty(ref _schoolYearEnd, value, nameof(SchoolYearEnd)); } }

        #endregion 

        #region Fields
        /// <summary>
        /// Backing stores for the properties above. Change them through the properties so that
        /// SetProperty sees each update.
        /// </summary>
        private string _studentName;
        private string _fatherName;
        private string _studentNumber;
        private string _contactNo;
        private string _nationality;
        private string _dateofBirth;
        private string _gender;
        private string _schoolName;
        private string _zone;
        private string _schoolType;
        private string _whomToSubmit;
        private string _comments;
        private List<AttachmentJsonModel> _attachments;
        private string _updateComments;
        private string _placeofBirth;
        private string _schoolYearBegin;
        private string _schoolYearEnd;

        #endregion 

        /// <summary>
        /// Every value is copied as it is, so null JSON fields become null properties. Dates, the
        /// contact number and the zone keep their original text form.
        /// </summary>
        public static StudentAcademicRecordUiModel GetUiFromJsonModel(StudentAcademicRecordJsonModel jsonModel)
        {
            return new StudentAcademicRecordUiModel()
            {
                StudentName = jsonModel.studentName,
                FatherName = jsonModel.fatherName,
                StudentNumber = jsonModel.studentNumber,
                ContactNo = jsonModel.contactNo,
                Nationality = jsonModel.nationality,
                DateofBirth = jsonModel.dateOfBirth,
                Gender = jsonModel.gender,
                SchoolName = jsonModel.schoolName,
                Zone = jsonModel.educationalZoneId,
                SchoolType = jsonModel.schoolType,
                WhomToSubmit = jsonModel.whomToSubmit,
                Comments = jsonModel.comments,
                Attachments = jsonModel.attachments,
                UpdateComments = jsonModel.updateComments,
                PlaceofBirth = jsonModel.placeOfBirth,
                SchoolYearBegin = jsonModel.schoolYearBegin,
                SchoolYearEnd = jsonModel.schoolYearEnd
            };
        }
        /// <summary>
        /// Gives one result for each input element, in the same order, and an empty input gives an
        /// empty list.
        /// </summary>
        public static List<StudentAcademicRecordUiModel> GetUiFromJsonList(List<StudentAcademicRecordJsonModel> jsonList)
        {
            List<StudentAcademicRecordUiModel> response = new List<StudentAcademicRecordUiModel>();
            foreach (var obj in jsonList)
            {
                response.Add(GetUiFromJsonModel(obj));
            }
            return response;
        }
    }
}
