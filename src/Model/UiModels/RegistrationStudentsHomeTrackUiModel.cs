/*
 * Maps a home-track student details JSON record into a bindable form model covering the student's
 * general, passport, address, health and employment data. Most string fields go through
 * SetProperty so form bindings can update, while the numeric ids are plain auto-properties.
 * GetUiFromJsonModel reads studentGeneral, studentAddress, studentHealth and studentEmployee. It
 * writes dates in one text format and reduces the Emirates value to digits.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using System.Text.RegularExpressions;

namespace JaldeZo.Model.UiModels
{
    public class RegistrationStudentsHomeTrackUiModel : NotifyPropertyChange
    {
        private string _ellatecStudentNo;

        public string EllatecStudentNo
        {
            get => _ellatecStudentNo;
            set => SetProperty(ref _ellatecStudentNo, value);
        }


        private string _nameArabic;

        public string NameArabic
        {
            get => _nameArabic;
            set => SetProperty(ref _nameArabic, value);
        }

        /// <summary>
        /// StudyGrade notifies through SetProperty but is not filled by the mapper, so it stays 0
        /// after mapping.
        /// </summary>
        private int _studyGrade;

        public int StudyGrade
        {
            get => _studyGrade;
            set => SetProperty(ref _studyGrade, value);
        }

        private string _placeOfBirth;

        public string PlaceOfBirth
        {
            get => _placeOfBirth;
            set => SetProperty(ref _placeOfBirth, value);
        }

        private string _dateOfBirth;

        public string DateOfBirth
        {
            get => _dateOfBirth;
            set => SetProperty(ref _dateOfBirth, value);
        }

        private string _religion;

        public string Religion
        {
            get => _religion;
            set => SetProperty(ref _religion, value);
        }

        /// <summary>
        /// The mapper fills this from the same ellatecStudentId as EllatecStudentNo.
        /// </summary>
        private string _sISStudentNunber;

        public string SISStudentNunber
        {
            get => _sISStudentNunber;
            set => SetProperty(ref _sISStudentNunber, value);
        }

        private string _emirates;

        public string Emirates
        {
            get => _emirates;
            set => SetProperty(ref _emirates, value);
        }

        private string _familyBookNo;

        public string FamilyBookNo
        {
            get => _familyBookNo;
            set => SetProperty(ref _familyBookNo, value);
        }

        private string _passportNo;

        public string PassportNo
        {
            get => _passportNo;
            set => SetProperty(ref _passportNo, value);
        }

        private string _passportDateOfIssue;

        public string PassportDateOfIssue
        {
            get => _passportDateOfIssue;
            set => SetProperty(ref _passportDateOfIssue, value);
        }

        private string _passportDateofExpiry;

        public string PassportDateofExpiry
        {
            get => _passportDateofExpiry;
            set => SetProperty(ref _passportDateofExpiry, value);
        }

        /// <summary>
        /// These int ids, like the others below, are auto-properties without change notification
        /// and are not set by GetUiFromJsonModel, so they stay 0 until assigned.
        /// </summary>
        public int CountryOfBirth { get; set; }

        public int StudentGender { get; set; }

        public int StudentNationality { get; set; }

        /// <summary>
        /// Address fields come from studentAddress; a missing section leaves all four null.
        /// </summary>
        private string _residenceArea;

        public string ResidenceArea
        {
            get => _residenceArea;
            set => SetProperty(ref _residenceArea, value);
        }

        private string _residencePhone;

        public string ResidencePhone
        {
            get => _residencePhone;
            set => SetProperty(ref _residencePhone, value);
        }

        private string _mobileNo;

        public string MobileNo
        {
            get => _mobileNo;
            set => SetProperty(ref _mobileNo, value);
        }

        private string _email;

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public int ResidenceEmirate { get; set; }

        public int ResidencePhoneCode { get; set; }

        public int MobileCode { get; set; }
        public int Disability { get; set; }
        public int DisabilityCategory { get; set; }

        /// <summary>
        /// The only health field the mapper fills; Disability and DisabilityCategory stay 0.
        /// </summary>
        private string _disabilityDescription;

        public string DisabilityDescription
        {
            get => _disabilityDescription;
            set => SetProperty(ref _disabilityDescription, value);
        }

        public int IsEmployee { get; set; }

        private string _employer;

        public string Employer
        {
            get => _employer;
            set => SetProperty(ref _employer, value);
        }

        private string _employerPhone;

        public string EmployerPhone
        {
            get => _employerPhone;
            set => SetProperty(ref _employerPhone, value);
        }

        private string _employerEmail;

        public string EmployerEmail
        {
            get => _employerEmail;
            set => SetProperty(ref _employerEmail, value);
        }

        /// <summary>
        /// Every JSON path uses null-conditional access, so a null jsonModel or a missing section
        /// leaves the matching properties null instead of throwing. Emirates is the exception and
        /// becomes empty.
        /// </summary>
        public static RegistrationStudentsHomeTrackUiModel GetUiFromJsonModel(DetailsHomeTrack jsonModel)
        {
            // The pattern needs at least one character, all digits 0 to 9, so a value that is
            // empty after dash removal fails.
            Regex regexItem = new Regex("^[0-9]+$");

            // Dates go through ParsingHelper.StringToDateTimeParse and, when that yields a value,
            // are written as MM/dd/yyyy, where / is the current culture's date separator;
            // otherwise the field is null. For Emirates, a null emiratesId gives empty; otherwise
            // dashes are removed and the result is kept only if it is all digits. Example:
            // "12-345" becomes "12345", "AB-12" becomes "", and "-" becomes "".
            return new RegistrationStudentsHomeTrackUiModel()
            {
                EllatecStudentNo = jsonModel?.studentGeneral?.ellatecStudentId,
                NameArabic = jsonModel?.studentGeneral?.nameArabic,
                PlaceOfBirth = jsonModel?.studentGeneral?.placeOfBirth,
                DateOfBirth = ParsingHelper.StringToDateTimeParse(jsonModel?.studentGeneral?.dateOfBirth)?.ToString("MM/dd/yyyy"),
                Religion = jsonModel?.studentGeneral?.religion,
                SISStudentNunber = jsonModel?.studentGeneral?.ellatecStudentId,
                Emirates = jsonModel?.studentGeneral?.emiratesId != null ? (regexItem.IsMatch(jsonModel?.studentGeneral?.emiratesId.Replace("-", string.Empty)) ? jsonModel?.studentGeneral?.emiratesId.Replace("-", string.Empty) : "") : string.Empty,
                FamilyBookNo = jsonModel?.studentGeneral?.familyBookNo,
                PassportNo = jsonModel?.studentGeneral?.passportNo,
                PassportDateOfIssue = ParsingHelper.StringToDateTimeParse(jsonModel?.studentGeneral?.passportDateOfIssue)?.ToString("MM/dd/yyyy"),
                PassportDateofExpiry = ParsingHelper.StringToDateTimeParse(jsonModel?.studentGeneral?.passportDateofExpiry)?.ToString("MM/dd/yyyy"),

                ResidenceArea = jsonModel?.studentAddress?.residenceArea,
                ResidencePhone = jsonModel?.studentAddress?.residencePhone,
                MobileNo = jsonModel?.studentAddress?.mobileNo,
                Email = jsonModel?.studentAddress?.email,

                DisabilityDescription = jsonModel?.studentHealth?.disabilityDescription,

                Employer = jsonModel?.studentEmployee?.employer,
                EmployerPhone = jsonModel?.studentEmployee?.employerPhone,
                EmployerEmail = jsonModel?.studentEmployee?.employerEmail
            };
        }
    }
}
