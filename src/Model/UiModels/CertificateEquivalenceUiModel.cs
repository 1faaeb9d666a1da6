/*
 * Represents a certificate equivalence request as bindable properties, filled from the JSON model
 * by a single static mapper. Most values pass straight through as strings. The zone, pickup-place
 * and grade-level identifiers arrive as strings and are converted to int through
 * ParsingHelper.StringToIntParse. Every property setter goes through the inherited SetProperty, so
 * the mapper's object initializer also assigns through those setters.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using System.Collections.Generic;

namespace JaldeZo.Model.UiModels
{
   public class CertificateEquivalenceUiModel: NotifyPropertyChange
    {

        private string _studentName;
        private string _studentNumber;
        private string _fatherName;
        private string _contactNo;
        private string _nationality;
        private string _dateofBirth;
        private string _schoolName;
        /// <summary>
        /// Zone, PlaceToPickDocumentId and GradeLevelId are the only numeric fields here; each is 0
        /// until assigned.
        /// </summary>
        private int _zone;
        private string _countryofStudy;
        private string _certificateSchoolType;
        private string whomToSubmit;
        private string _equivalencFor;
        private int _placeToPickDocumentId;
        private string _certificateName;
        private string _certificateSchoolName;
        private string _certificateLevel;
        private string _graduateYear;
        private int _gradeLevelId;
        private string _comments;
        private string _gender;
        /// <summary>
        /// Holds the JSON attachment models themselves rather than a UI wrapper type, so callers
        /// work with the same objects the JSON layer produced.
        /// </summary>
        private List<AttachmentJsonModel> _attachments;


        public string StudentName { get => _studentName; set => SetProperty(ref _studentName, value); }
        public string StudentNumber { get => _studentNumber; set => SetProperty(ref _studentNumber, value); }
        public string FatherName { get => _fatherName; set => SetProperty(ref _fatherName, value); }
        public string ContactNo { get => _contactNo; set => SetProperty(ref _contactNo, value); }
        public string Nationality { get => _nationality; set => SetProperty(ref _nationality, value); }
        public string DateofBirth { get => _dateofBirth; set => SetProperty(ref _dateofBirth, value); }
        public string SchoolName { get => _schoolName; set => SetProperty(ref _schoolName, value); }
        public int Zone { get => _zone; set => SetProperty(ref _zone, value); }
        public string CountryofStudy { get => _countryofStudy; set => SetProperty(ref _countryofStudy, value); }
        public string CertificateSchoolType { get => _certificateSchoolType; set => SetProperty(ref _certificateSchoolType, value); }
        public string WhomToSubmit { get => whomToSubmit; set => SetProperty(ref whomToSubmit, value); }
        public string EquivalencFor { get => _equivalencFor; set => SetProperty(ref _equivalencFor, value); }
        public int PlaceToPickDocumentId { get => _placeToPickDocumentId; set => SetProperty(ref _placeToPickDocumentId, value); }
        public string CertificateName { get => _certificateName; set => SetProperty(ref _certificateName, value); }
        public string CertificateSchoolName { get => _certificateSchoolName; set => SetProperty(ref _certificateSchoolName, value); }
        public string CertificateLevel { get => _certificateLevel; set => SetProperty(ref _certificateLevel, value); }
        public string GraduateYear { get => _graduateYear; set => SetProperty(ref _graduateYear, value); }
        public int GradeLevelId { get => _gradeLevelId; set => SetProperty(ref _gradeLevelId, value); }
        public string Comments { get => _comments; set => SetProperty(ref _comments, value); }
        public string Gender { get => _gender; set => SetProperty(ref _gender, value); }
        /// <summary>
        /// The setter stores the list reference it is given. Adding or removing items in that list
        /// later changes its contents without calling this setter.
        /// </summary>
        public List<AttachmentJsonModel> Attachments { get => _attachments; set => SetProperty(ref _attachments, value); }



        /// <summary>
        /// Builds a new instance from jsonModel, which must not be null because its fields are read
        /// without null checks. Some sources are named differently: StudentName comes from name,
        /// and Zone comes from zoneId.
        /// </summary>
        public static CertificateEquivalenceUiModel GetUiFromJsonModel(JsonModels.CertificateEquivalenceJsonModel jsonModel)
        {
            // Three identifiers are converted from string to int by StringToIntParse; what that
            // helper returns for empty or non-numeric text is decided inside it, not here.
            // Attachments is assigned the JSON model's own list, so both objects share one list
            // instance.
            return new CertificateEquivalenceUiModel
            {
                StudentName = jsonModel.name,
                StudentNumber = jsonModel.studentNumber,
                FatherName = jsonModel.fatherName,
                ContactNo = jsonModel.contactNo,
                Nationality = jsonModel.nationality,
                DateofBirth = jsonModel.dateOfBirth,
                Gender = jsonModel.gender,
                SchoolName = jsonModel.schoolName,
                Zone = Helpers.ParsingHelper.StringToIntParse(jsonModel.zoneId),
                CountryofStudy = jsonModel.countryOfStudy,
                CertificateSchoolType = jsonModel.certificateSchoolType,
                WhomToSubmit = jsonModel.whomToSubmit,
                EquivalencFor = jsonModel.equivalencFor,
                PlaceToPickDocumentId = Helpers.ParsingHelper.StringToIntParse(jsonModel.placeToPickDocumentId),
                CertificateName = jsonModel.certificateName,
                CertificateSchoolName = jsonModel.certificateSchoolName,
                CertificateLevel = jsonModel.certificateLevel,
                GraduateYear = jsonModel.graduateYear,
                GradeLevelId = Helpers.ParsingHelper.StringToIntParse(jsonModel.gradeLevelId),
                Comments = jsonModel.comments,
                Attachments = jsonModel.attachments
            };
        }

    }
}
