/*
 * Holds a special-needs registration form for binding to a view, filled from its JSON counterpart.
 * GetUiFromJsonModel copies each JSON field onto a new instance. It turns four ID strings into
 * integers through ParsingHelper.StringToIntParse and passes the text and the attachment list
 * through unchanged. GetUiFromJsonList does this for each element in order. Most setters go
 * through SetProperty from the NotifyPropertyChange base, keyed by the property's own name.
 */
using System.Collections.Generic;
using JaldeZo.Model.JsonModels;
using JaldeZo.Helpers;

namespace JaldeZo.Model.UiModels
{
    public class SpecialNeedRegisterationUiModel : NotifyPropertyChange
    {
        #region Properties
        public string StudentName { get { return _studentName; } set { SetProperty(ref _studentName, value, nameof(StudentName)); } }
        public string ApplicantName { get { return _applicantName; } set { SetProperty(ref _applicantName, value, nameof(ApplicantName)); } }
        public string FatherPhoneNumber { get { return _fatherPhoneNumber; } set { SetProperty(ref _fatherPhoneNumber, value, nameof(FatherPhoneNumber)); } }
        public string Email { get { return _email; } set { SetProperty(ref _email, value, nameof(Email)); } }
        public string Nationality { get { return _nationality; } set { SetProperty(ref _nationality, value, nameof(Nationality)); } }
        public string DateofBirth { get { return _dateofBirth; } set { SetProperty(ref _dateofBirth, value, nameof(DateofBirth)); } }
        public string PlaceofBirth { get { return _placeofBirth; } set { SetProperty(ref _placeofBirth, value, nameof(PlaceofBirth)); } }
        public string Gender { get { return _gender; } set { SetProperty(ref _gender, value, nameof(Gender)); } }
        public string HomeAddress { get { return _homeAddress; } set { SetProperty(ref _homeAddress, value, nameof(HomeAddress)); } }
        /// <summary>
        /// Zone, EmirateId, StudentRedirectedFromId and DisabilityCategoryId are plain
        /// auto-properties. Unlike the string and list properties around them, setting them does
        /// not call SetProperty.
        /// </summary>
        public int Zone { get; set; }
        public int EmirateId { get; set; }
        public int StudentRedirectedFromId { get; set; }
        public string RedirectingEntityName { get { return _redirectingEntityName; } set { SetProperty(ref _redirectingEntityName, value, nameof(RedirectingEntityName)); } }
        public int DisabilityCategoryId { get; set; }
        public string DisabilityDetails { get { return _disabilityDetails; } set { SetProperty(ref _disabilityDetails, value, nameof(DisabilityDetails)); } }
        /// <summary>
        /// Holds the same List instance as the JSON model it came from, so adding or removing
        /// attachments through either object changes both.
        /// </summary>
        public List<AttachmentJsonModel> Attachments { get { return _attachments; } set { SetProperty(ref _attachments, value, nameof(Attachments)); } }
        public string UpdateComments { get { return _updateComments; } set { SetProperty(ref _updateComments, value, nameof(UpdateComments)); } }
        public string WorkFlowId { get { return _workFlowId; } set { SetProperty(ref _workFlowId, value, nameof(WorkFlowId)); } }
        public string UserId { get { return _userId; } set { SetProperty(ref _userId, value, nameof(UserId)); } }

        #endregion

        #region Fields
        /// <summary>
        /// Backing stores for the properties above. Write them through the properties so that each
        /// change passes through SetProperty.
        /// </summary>
        private string _studentName;
        private string _applicantName;
        private string _fatherPhoneNumber;
        private string _email;
        private string _nationality;
        private string _dateofBirth;
        private string _placeofBirth;
        private string _gender;
        private string _homeAddress;
        private string _redirectingEntityName;
        private string _disabilityDetails;
        private List<AttachmentJsonModel> _attachments;
        private string _updateComments;
        private string _workFlowId;
        private string _userId;
        #endregion
        /// <summary>
        /// Uses an object initializer, so each setter runs once while the object is built.
        /// DateofBirth stays the string that was received, HomeAddress comes from the JSON address
        /// field and Zone comes from educationalZoneId.
        /// </summary>
        public static SpecialNeedRegisterationUiModel GetUiFromJsonModel(SpecialNeedRegisterationJsonModel jsonModel)
        {
            return new SpecialNeedRegisterationUiModel()
            {
                StudentName = jsonModel.studentName,
                ApplicantName = jsonModel.applicantName,
                FatherPhoneNumber = jsonModel.fatherPhoneNumber,
                Email = jsonModel.email,
                Nationality = jsonModel.nationality,
                DateofBirth = jsonModel.dateOfBirth,
                PlaceofBirth = jsonModel.placeOfBirth,
                Gender = jsonModel.gender,
                HomeAddress = jsonModel.address,
                Zone = ParsingHelper.StringToIntParse(jsonModel.educationalZoneId),
                EmirateId = ParsingHelper.StringToIntParse(jsonModel.emirateId),
                StudentRedirectedFromId = ParsingHelper.StringToIntParse(jsonModel.studentRedirectedFromId),
                RedirectingEntityName = jsonModel.redirectingEntityName,
                DisabilityCategoryId = ParsingHelper.StringToIntParse(jsonModel.disabilityCategoryId),
                DisabilityDetails = jsonModel.disabilityDetails,
                Attachments = jsonModel.attachments,
                UpdateComments = jsonModel.updateComments,
                WorkFlowId = jsonModel.workFlowID,
                UserId = jsonModel.userID
            };

        }

        /// <summary>
        /// Gives one result for each input element, in the same order, and an empty input gives an
        /// empty list.
        /// </summary>
        public static List<SpecialNeedRegisterationUiModel> GetUiFromJsonList(List<SpecialNeedRegisterationJsonModel> jsonList)
        {
            List<SpecialNeedRegisterationUiModel> UiModels = new List<SpecialNeedRegisterationUiModel>();

            foreach (var obj in jsonList)
            {
                UiModels.Add(GetUiFromJsonModel(obj));
            }
            return UiModels;
        }
    }
}
