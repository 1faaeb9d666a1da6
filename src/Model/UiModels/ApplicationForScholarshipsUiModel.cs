/*
 * Holds the answers of a scholarship application form as properties and fills them from a nested
 * JSON data object. Each property is stored in a private field and written through SetProperty,
 * which it inherits from NotifyPropertyChange. The static GetUiFromJsonModel builds an instance by
 * copying values from the studentGeneral, studentAddress, studentHealth, studentLastCertificate,
 * studentPreference and studentEmployee sections of a SchoshipDataList. On the way, date strings
 * are re-parsed and rewritten as MM/dd/yyyy text, and the two identity numbers lose their hyphens
 * and are kept only if what remains is all digits. The factory leaves every int? property and a
 * few string ones unset, so these stay null until other code assigns them.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using System;
using System.Text.RegularExpressions;

namespace JaldeZo.Model.UiModels
{
	/// <summary>
	/// Form state object for one application. The nullable int properties hold choices that other
	/// code sets. The string properties hold free text, dates already formatted as MM/dd/yyyy, and
	/// identifiers kept as text.
	/// </summary>
	public class ApplicationForScholarshipsUiModel: NotifyPropertyChange
	{
		#region Properties
		/// <summary>
		/// All properties in this region follow one pattern. Reading returns the private field as
		/// it is. Writing passes that field by reference, with the new value, to the inherited
		/// SetProperty, so storing the value and any change notification are left to the base
		/// class. A new property should follow the same pattern so it behaves like the others.
		/// </summary>
		private string _nameArabic;
		public string NameArabic
		{
			get { return _nameArabic; }
			set { SetProperty(ref _nameArabic, value); }
		}


		private string _nameInEnglish;
		public string NameInEnglish
		{
			get { return _nameInEnglish; }
			set { SetProperty(ref _nameInEnglish, value); }
		}


		/// <summary>
		/// Kept as a string, not a DateTime. The factory fills it by parsing the source dateOfBirth
		/// with ParsingHelper and formatting the result as MM/dd/yyyy. For example, a parsed 9
		/// March 2001 becomes "03/09/2001". When the helper returns null, the property stays null
		/// rather than empty.
		/// </summary>
		private string _dateofBirth;
		public string DateofBirth
		{
			get { return _dateofBirth; }
			set { SetProperty(ref _dateofBirth, value); }
		}


		/// <summary>
		/// Not filled by GetUiFromJsonModel. It stays null on a freshly built instance until
		/// another caller sets it.
		/// </summary>
		private int? _genderId;
		public int? GenderId
		{
			get { return _genderId; }
			set { SetProperty(ref _genderId, value); }
		}

		/// <summary>
		/// The factory takes studentGeneral.emiratesId, removes every hyphen, and keeps the result
		/// only if it is digits alone. For example, "12-345-6" becomes "123456". A value with any
		/// other character, such as "AB-12", becomes string.Empty, and a missing source also gives
		/// string.Empty. So unlike most text fields here, it is never null straight after the
		/// factory runs.
		/// </summary>
		private string _studentEmirate;
		public string StudentEmirate
		{
			get { return _studentEmirate; }
			set { SetProperty(ref _studentEmirate, value); }
		}

		/// <summary>
		/// Copied as it is from studentGeneral.familyBookNo, with no cleanup or validation.
		/// </summary>
		private string _studentFamilyBookNo;
		public string StudentFamilyBookNo
		{
			get { return _studentFamilyBookNo; }
			set { SetProperty(ref _studentFamilyBookNo, value); }
		}

		/// <summary>
		/// Filled from studentGeneral.familyId, so it holds that identifier as text and not a
		/// display name.
		/// </summary>
		private string _family;
		public string Family
		{
			get { return _family; }
			set { SetProperty(ref _family, value); }
		}

		/// <summary>
		/// Filled from studentGeneral.townId, which is likewise an identifier carried as a string.
		/// </summary>
		private string _town;
		public string Town
		{
			get { return _town; }
			set { SetProperty(ref _town, value); }
		}

		private string _studentPassportNo;
		public string StudentPassportNo
		{
			get { return _studentPassportNo; }
			set { SetProperty(ref _studentPassportNo, value); }
		}

		private string _studentPassportUnifiedNo;
		public string StudentPassportUnifiedNo
		{
			get { return _studentPassportUnifiedNo; }
			set { SetProperty(ref _studentPassportUnifiedNo, value); }
		}

		/// <summary>
		/// Copied from the source member alEdhbara. The spelling differs between the two names, and
		/// anyone searching across the mapping needs both.
		/// </summary>
		private string _aLEthbara;
		public string ALEthbara
		{
			get { return _aLEthbara; }
			set { SetProperty(ref _aLEthbara, value); }
		}

		private string _passportPlaceOfIssueID;
		public string PassportPlaceOfIssueID
		{
			get { return _passportPlaceOfIssueID; }
			set { SetProperty(ref _passportPlaceOfIssueID, value); }
		}

		/// <summary>
		/// Filled from studentGeneral.passportDateOfIssue through the same parse-then-format step
		/// as DateofBirth, so it is MM/dd/yyyy text or null.
		/// </summary>
		private string _passportDateOfIssue;
		public string PassportDateOfIssue
		{
			get { return _passportDateOfIssue; }
			set { SetProperty(ref _passportDateOfIssue, value); }
		}

		/// <summary>
		/// Filled from studentGeneral.passportDateofExpiry in the same way as the issue date.
		/// </summary>
		private string _studentPassportDateOfExpiry;
		public string StudentPassportDateOfExpiry
		{
			get { return _studentPassportDateOfExpiry; }
			set { SetProperty(ref _studentPassportDateOfExpiry, value); }
		}

		private string _placeofBirth;
		public string PlaceofBirth
		{
			get { return _placeofBirth; }
			set { SetProperty(ref _placeofBirth, value); }
		}

		/// <summary>
		/// One of the int? selections the factory does not touch. It starts as null on every
		/// instance the factory returns.
		/// </summary>
		private int? _maritalStatusID;
		public int? MaritalStatusID
		{
			get { return _maritalStatusID; }
			set { SetProperty(ref _maritalStatusID, value); }
		}

		private int? _isSpouseOnScholarshipID;
		public int? IsSpouseOnScholarshipID
		{
			get { return _isSpouseOnScholarshipID; }
			set { SetProperty(ref _isSpouseOnScholarshipID, value); }
		}

		/// <summary>
		/// Follows the same rule as StudentEmirate, applied to studentGeneral.spouseEmirateId.
		/// Hyphens are removed, and the result is kept only if it is all digits; otherwise the
		/// property gets string.Empty.
		/// </summary>
		private string _spouseEmirates;
		public string SpouseEmirates
		{
			get { return _spouseEmirates; }
			set { SetProperty(ref _spouseEmirates, value); }
		}

		/// <summary>
		/// Copied from the source member spouseWroking, whose spelling differs from this property's
		/// name.
		/// </summary>
		private string _spouseWorking;
		public string SpouseWorking
		{
			get { return _spouseWorking; }
			set { SetProperty(ref _spouseWorking, value); }
		}

		/// <summary>
		/// Built from numberOfDependencies with ?.ToString(), so a count of 3 becomes "3". A null
		/// source count leaves this property null, not "0".
		/// </summary>
		private string _dependents;
		public string Dependents
		{
			get { return _dependents; }
			set { SetProperty(ref _dependents, value); }
		}

		private string _poBox;
		public string PoBox
		{
			get { return _poBox; }
			set { SetProperty(ref _poBox, value); }
		}

		/// <summary>
		/// Not set by the factory, even though PoBox and CO from the same address section are.
		/// </summary>
		private int? _emirateID;
		public int? EmirateID
		{
			get { return _emirateID; }
			set { SetProperty(ref _emirateID, value); }
		}

		/// <summary>
		/// Filled from studentAddress.address. The whole free-text address lands in this property.
		/// </summary>
		private string _cO;
		public string CO
		{
			get { return _cO; }
			set { SetProperty(ref _cO, value); }
		}

		private string _mobileCode;
		public string MobileCode
		{
			get { return _mobileCode; }
			set { SetProperty(ref _mobileCode, value); }
		}

		private string _mobileNumber;
		public string MobileNumber
		{
			get { return _mobileNumber; }
			set { SetProperty(ref _mobileNumber, value); }
		}

		private string _mobileCode2;
		public string MobileCode2
		{
			get { return _mobileCode2; }
			set { SetProperty(ref _mobileCode2, value); }
		}

		private string _mobileNumber2;
		public string MobileNumber2
		{
			get { return _mobileNumber2; }
			set { SetProperty(ref _mobileNumber2, value); }
		}

		private string _email;
		public string Email
		{
			get { return _email; }
			set { SetProperty(ref _email, value); }
		}

		private string _residencePhone;
		public string ResidencePhone
		{
			get { return _residencePhone; }
			set { SetProperty(ref _residencePhone, value); }
		}

		private string _residencePhoneCode;
		public string ResidencePhoneCode
		{
			get { return _residencePhoneCode; }
			set { SetProperty(ref _residencePhoneCode, value); }
		}

		private string _legalGuardianName;
		public string LegalGuardianName
		{
			get { return _legalGuardianName; }
			set { SetProperty(ref _legalGuardianName, value); }
		}

		private string _guardianPhoneNo;
		public string GuardianPhoneNo
		{
			get { return _guardianPhoneNo; }
			set { SetProperty(ref _guardianPhoneNo, value); }
		}

		private string _guardianPhoneNoCode;
		public string GuardianPhoneNoCode
		{
			get { return _guardianPhoneNoCode; }
			set { SetProperty(ref _guardianPhoneNoCode, value); }
		}

		private string _guardianEmail;
		public string GuardianEmail
		{
			get { return _guardianEmail; }
			set { SetProperty(ref _guardianEmail, value); }
		}

		/// <summary>
		/// Neither this value nor DisabilitySubCategory is set by the factory. Only the description
		/// below is taken from studentHealth.
		/// </summary>
		private int? _haveAnyDisability;
		public int? HaveAnyDisability
		{
			get { return _haveAnyDisability; }
			set { SetProperty(ref _haveAnyDisability, value); }
		}

		private int? _disabilitySubCategory;
		public int? DisabilitySubCategory
		{
			get { return _disabilitySubCategory; }
			set { SetProperty(ref _disabilitySubCategory, value); }
		}

		/// <summary>
		/// The only field the factory reads from the studentHealth section, copied from
		/// disabilityDescription.
		/// </summary>
		private string _describespecificdisability;
		public string Describespecificdisability
		{
			get { return _describespecificdisability; }
			set { SetProperty(ref _describespecificdisability, value); }
		}

		/// <summary>
		/// Left null by the factory. The certificate details below are still filled from
		/// studentLastCertificate regardless of this value.
		/// </summary>
		private int? _lastCertificateID;
		public int? LastCertificateID
		{
			get { return _lastCertificateID; }
			set { SetProperty(ref _lastCertificateID, value); }
		}

		/// <summary>
		/// Filled from latestCertificateSpecialisation, which is the same source as Stream. The two
		/// start equal but are separate fields, so editing one later does not change the other.
		/// </summary>
		private string _specialization;
		public string Specialization
		{
			get { return _specialization; }
			set { SetProperty(ref _specialization, value); }
		}

		/// <summary>
		/// Filled from latestCertificatePlaceOfIssue, shared with School. Both get the same
		/// starting value.
		/// </summary>
		private string _institution;
		public string Institution
		{
			get { return _institution; }
			set { SetProperty(ref _institution, value); }
		}

		/// <summary>
		/// Copied from latestCertificateYearOfPass as text, without any date parsing.
		/// </summary>
		private string _yearOfGraudation;
		public string YearOfGraudation
		{
			get { return _yearOfGraudation; }
			set { SetProperty(ref _yearOfGraudation, value); }
		}

		/// <summary>
		/// Filled from latestCertificateIssuingCountry as a string. The int? Courtry further down
		/// is a separate field that the factory does not fill.
		/// </summary>
		private string _countryStep4;
		public string CountryStep4
		{
			get { return _countryStep4; }
			set { SetProperty(ref _countryStep4, value); }
		}

		/// <summary>
		/// Filled from latestCertificateFinalGrade, shared with Percentage. It is kept as text, so
		/// no numeric range is enforced here.
		/// </summary>
		private string _certificateAverage;
		public string CertificateAverage
		{
			get { return _certificateAverage; }
			set { SetProperty(ref _certificateAverage, value); }
		}

		private int? _isYourCertificateEqualizedAttestedID;
		public int? IsYourCertificateEqualizedAttestedID
		{
			get { return _isYourCertificateEqualizedAttestedID; }
			set { SetProperty(ref _isYourCertificateEqualizedAttestedID, value); }
		}

		/// <summary>
		/// Filled from latestCertificateEqualizationDate through the parse-then-format step, giving
		/// MM/dd/yyyy or null.
		/// </summary>
		private string _dateOfEqualizationAttested;
		public string DateOfEqualizationAttested
		{
			get { return _dateOfEqualizationAttested; }
			set { SetProperty(ref _dateOfEqualizationAttested, value); }
		}

		/// <summary>
		/// Copied from latestCertificateEqualizationNo without change.
		/// </summary>
		private string _applicationNumberOfEqualizationAttested;
		public string ApplicationNumberOfEqualizationAttested
		{
			get { return _applicationNumberOfEqualizationAttested; }
			set { SetProperty(ref _applicationNumberOfEqualizationAttested, value); }
		}

		/// <summary>
		/// Same source as Specialization (latestCertificateSpecialisation).
		/// </summary>
		private string _stream;
		public string Stream
		{
			get { return _stream; }
			set { SetProperty(ref _stream, value); }
		}

		/// <summary>
		/// Same source as Institution (latestCertificatePlaceOfIssue).
		/// </summary>
		private string _school;
		public string School
		{
			get { return _school; }
			set { SetProperty(ref _school, value); }
		}

		/// <summary>
		/// Same source as CertificateAverage (latestCertificateFinalGrade).
		/// </summary>
		private string _percentage;
		public string Percentage
		{
			get { return _percentage; }
			set { SetProperty(ref _percentage, value); }
		}

		private int? _doesCertificateRequireLaungageID;
		public int? DoesCertificateRequireLaungageID
		{
			get { return _doesCertificateRequireLaungageID; }
			set { SetProperty(ref _doesCertificateRequireLaungageID, value); }
		}

		private int? _languageID;
		public int? LanguageID
		{
			get { return _languageID; }
			set { SetProperty(ref _languageID, value); }
		}

		/// <summary>
		/// Copied from studentLastCertificate.languageScore as text.
		/// </summary>
		private string _languageScore;
		public string LanguageScore
		{
			get { return _languageScore; }
			set { SetProperty(ref _languageScore, value); }
		}

		/// <summary>
		/// Filled from studentLastCertificate.languageDate as MM/dd/yyyy, or null when the helper
		/// gives no date.
		/// </summary>
		private string _languageScoreDate;
		public string LanguageScoreDate
		{
			get { return _languageScoreDate; }
			set { SetProperty(ref _languageScoreDate, value); }
		}

		private int? _studyLevel;
		public int? StudyLevel
		{
			get { return _studyLevel; }
			set { SetProperty(ref _studyLevel, value); }
		}

		/// <summary>
		/// An int? left null by the factory. It is separate from the string CountryStep4.
		/// </summary>
		private int? _courtry;
		public int? Courtry
		{
			get { return _courtry; }
			set { SetProperty(ref _courtry, value); }
		}

		/// <summary>
		/// The factory fills the text parts of the first preference (city, sub-major, years,
		/// admission letter, dates, language score). It leaves its int? parts such as institution,
		/// major, mode and language type null.
		/// </summary>
		private string _firstInstitutionCity;
		public string FirstInstitutionCity
		{
			get { return _firstInstitutionCity; }
			set { SetProperty(ref _firstInstitutionCity, value); }
		}

		private int? _firstInstitution;
		public int? FirstInstitution
		{
			get { return _firstInstitution; }
			set { SetProperty(ref _firstInstitution, value); }
		}

		private int? _firstStudyMajor;
		public int? FirstStudyMajor
		{
			get { return _firstStudyMajor; }
			set { SetProperty(ref _firstStudyMajor, value); }
		}

		private string _firstStudySubMajor;
		public string FirstStudySubMajor
		{
			get { return _firstStudySubMajor; }
			set { SetProperty(ref _firstStudySubMajor, value); }
		}

		private int? _firstStudyMode;
		public int? FirstStudyMode
		{
			get { return _firstStudyMode; }
			set { SetProperty(ref _firstStudyMode, value); }
		}

		/// <summary>
		/// Neither this nor FirstYearsOfStudyStep5 is filled by the factory. Only FirstStudyMode's
		/// text sibling FirstYearsOfStudy receives a value.
		/// </summary>
		private int? _firstStudyModeStep5;
		public int? FirstStudyModeStep5
		{
			get { return _firstStudyModeStep5; }
			set { SetProperty(ref _firstStudyModeStep5, value); }
		}

		/// <summary>
		/// Copied from studentPreference.firstYearsOfStudy as text.
		/// </summary>
		private string _firstYearsOfStudy;
		public string FirstYearsOfStudy
		{
			get { return _firstYearsOfStudy; }
			set { SetProperty(ref _firstYearsOfStudy, value); }
		}

		private string _firstYearsOfStudyStep5;
		public string FirstYearsOfStudyStep5
		{
			get { return _firstYearsOfStudyStep5; }
			set { SetProperty(ref _firstYearsOfStudyStep5, value); }
		}

		/// <summary>
		/// Filled from studentPreference.firstStudyStartDate in MM/dd/yyyy form, or null.
		/// </summary>
		private string _firstStudyStartDate;
		public string FirstStudyStartDate
		{
			get { return _firstStudyStartDate; }
			set { SetProperty(ref _firstStudyStartDate, value); }
		}

		/// <summary>
		/// Filled from firstStudyExpectedGraduationDate in MM/dd/yyyy form. No check compares it
		/// with the start date.
		/// </summary>
		private string _firstStudyExpectedGraduationDate;
		public string FirstStudyExpectedGraduationDate
		{
			get { return _firstStudyExpectedGraduationDate; }
			set { SetProperty(ref _firstStudyExpectedGraduationDate, value); }
		}

		private string _firstStudyAdmissionLetter;
		public string FirstStudyAdmissionLetter
		{
			get { return _firstStudyAdmissionLetter; }
			set { SetProperty(ref _firstStudyAdmissionLetter, value); }
		}

		private int? _firstCurrentlyStudying;
		public int? FirstCurrentlyStudying
		{
			get { return _firstCurrentlyStudying; }
			set { SetProperty(ref _firstCurrentlyStudying, value); }
		}

		private int? _firstStudyNeedLanguage;
		public int? FirstStudyNeedLanguage
		{
			get { return _firstStudyNeedLanguage; }
			set { SetProperty(ref _firstStudyNeedLanguage, value); }
		}

		private int? _firstLanguageType;
		public int? FirstLanguageType
		{
			get { return _firstLanguageType; }
			set { SetProperty(ref _firstLanguageType, value); }
		}

		private string _firstLanguageScore;
		public string FirstLanguageScore
		{
			get { return _firstLanguageScore; }
			set { SetProperty(ref _firstLanguageScore, value); }
		}

		/// <summary>
		/// Filled from studentPreference.firstLanguageDate in MM/dd/yyyy form, or null.
		/// </summary>
		private string _firstLanguageDate;
		public string FirstLanguageDate
		{
			get { return _firstLanguageDate; }
			set { SetProperty(ref _firstLanguageDate, value); }
		}

		/// <summary>
		/// Left null by the factory, even when the second-preference text fields below are filled
		/// from the source.
		/// </summary>
		private int? _secondPreference;
		public int? SecondPreference
		{
			get { return _secondPreference; }
			set { SetProperty(ref _secondPreference, value); }
		}

		private int? _secondCountry;
		public int? SecondCountry
		{
			get { return _secondCountry; }
			set { SetProperty(ref _secondCountry, value); }
		}

		private string _secondInstitutionCity;
		public string SecondInstitutionCity
		{
			get { return _secondInstitutionCity; }
			set { SetProperty(ref _secondInstitutionCity, value); }
		}

		private int? _secondInstitution;
		public int? SecondInstitution
		{
			get { return _secondInstitution; }
			set { SetProperty(ref _secondInstitution, value); }
		}

		private int? _secondStudyMajor;
		public int? SecondStudyMajor
		{
			get { return _secondStudyMajor; }
			set { SetProperty(ref _secondStudyMajor, value); }
		}

		private string _secondStudySubMajor;
		public string SecondStudySubMajor
		{
			get { return _secondStudySubMajor; }
			set { SetProperty(ref _secondStudySubMajor, value); }
		}

		private int? _secondStudyMode;
		public int? SecondStudyMode
		{
			get { return _secondStudyMode; }
			set { SetProperty(ref _secondStudyMode, value); }
		}

		private string _secondYearsOfStudy;
		public string SecondYearsOfStudy
		{
			get { return _secondYearsOfStudy; }
			set { SetProperty(ref _secondYearsOfStudy, value); }
		}

		/// <summary>
		/// Filled from secondStudyStartDate in MM/dd/yyyy form, or null.
		/// </summary>
		private string _secondStudyStartDate;
		public string SecondStudyStartDate
		{
			get { return _secondStudyStartDate; }
			set { SetProperty(ref _secondStudyStartDate, value); }
		}

		/// <summary>
		/// Filled from secondStudyExpectedGraduationDate in the same way.
		/// </summary>
		private string _secondStudyExpectedGraduationDate;
		public string SecondStudyExpectedGraduationDate
		{
			get { return _secondStudyExpectedGraduationDate; }
			set { SetProperty(ref _secondStudyExpectedGraduationDate, value); }
		}

		private string _secondStudyAdmissionLetter;
		public string SecondStudyAdmissionLetter
		{
			get { return _secondStudyAdmissionLetter; }
			set { SetProperty(ref _secondStudyAdmissionLetter, value); }
		}

		private int? _secondCurrentlyStudying;
		public int? SecondCurrentlyStudying
		{
			get { return _secondCurrentlyStudying; }
			set { SetProperty(ref _secondCurrentlyStudying, value); }
		}

		private int? _secondStudyNeedLanguage;
		public int? SecondStudyNeedLanguage
		{
			get { return _secondStudyNeedLanguage; }
			set { SetProperty(ref _secondStudyNeedLanguage, value); }
		}

		private int? _secondLanguageType;
		public int? SecondLanguageType
		{
			get { return _secondLanguageType; }
			set { SetProperty(ref _secondLanguageType, value); }
		}

		private string _secondLanguageScore;
		public string SecondLanguageScore
		{
			get { return _secondLanguageScore; }
			set { SetProperty(ref _secondLanguageScore, value); }
		}

		/// <summary>
		/// Filled from studentPreference.secondLanguageDate in MM/dd/yyyy form, or null.
		/// </summary>
		private string _secondLanguageDate;
		public string SecondLanguageDate
		{
			get { return _secondLanguageDate; }
			set { SetProperty(ref _secondLanguageDate, value); }
		}

		/// <summary>
		/// Not set by the factory. The employer text fields below are copied from studentEmployee
		/// whatever this value later becomes.
		/// </summary>
		private int? _isEmployee;
		public int? IsEmployee
		{
			get { return _isEmployee; }
			set { SetProperty(ref _isEmployee, value); }
		}

		private string _employer;
		public string Employer
		{
			get { return _employer; }
			set { SetProperty(ref _employer, value); }
		}

		private int? _employerType;
		public int? EmployerType
		{
			get { return _employerType; }
			set { SetProperty(ref _employerType, value); }
		}

		private int? _employerEmirate;
		public int? EmployerEmirate
		{
			get { return _employerEmirate; }
			set { SetProperty(ref _employerEmirate, value); }
		}

		private string _employeeManager;
		public string EmployeeManager
		{
			get { return _employeeManager; }
			set { SetProperty(ref _employeeManager, value); }
		}

		private string _employeeDesignation;
		public string EmployeeDesignation
		{
			get { return _employeeDesignation; }
			set { SetProperty(ref _employeeDesignation, value); }
		}

		/// <summary>
		/// Copied from the source member employeeYearOfExperiance, whose name carries the same
		/// spelling.
		/// </summary>
		private string _employeeYearOfExperiance;
		public string EmployeeYearOfExperiance
		{
			get { return _employeeYearOfExperiance; }
			set { SetProperty(ref _employeeYearOfExperiance, value); }
		}

		private string _employerPhone;
		public string EmployerPhone
		{
			get { return _employerPhone; }
			set { SetProperty(ref _employerPhone, value); }
		}

		private string _employerFax;
		public string EmployerFax
		{
			get { return _employerFax; }
			set { SetProperty(ref _employerFax, value); }
		}

		private string _employerEmail;
		public string EmployerEmail
		{
			get { return _employerEmail; }
			set { SetProperty(ref _employerEmail, value); }
		}

		/// <summary>
		/// Not filled by the factory, and neither is EmployeeOnLeaveWithSalary. Only the two leave
		/// dates are read from the source.
		/// </summary>
		private int? _employeeOnStudyLeave;
		public int? EmployeeOnStudyLeave
		{
			get { return _employeeOnStudyLeave; }
			set { SetProperty(ref _employeeOnStudyLeave, value); }
		}

		private string _employeeOnLeaveWithSalary;
		public string EmployeeOnLeaveWithSalary
		{
			get { return _employeeOnLeaveWithSalary; }
			set { SetProperty(ref _employeeOnLeaveWithSalary, value); }
		}

		/// <summary>
		/// Filled from studentEmployee.studyLeaveFromDate as MM/dd/yyyy, or null.
		/// </summary>
		private string _studyLeaveFromDate;
		public string StudyLeaveFromDate
		{
			get { return _studyLeaveFromDate; }
			set { SetProperty(ref _studyLeaveFromDate, value); }
		}

		/// <summary>
		/// Filled from studentEmployee.studyLeaveToDate as MM/dd/yyyy. Nothing checks that it falls
		/// after StudyLeaveFromDate.
		/// </summary>
		private string _studyLeaveToDate;
		public string StudyLeaveToDate
		{
			get { return _studyLeaveToDate; }
			set { SetProperty(ref _studyLeaveToDate, value); }
		}

		#endregion

		/// <summary>
		/// Maps one JSON record onto a new UI model. Every source access uses ?. so that a null
		/// jsonModel or a missing section leaves the matching properties null instead of throwing.
		/// The ID fields are the exception and get string.Empty. For the date fields, a missing
		/// section passes null into ParsingHelper.StringToDateTimeParse.
		/// </summary>
		public static ApplicationForScholarshipsUiModel GetUiFromJsonModel(SchoshipDataList jsonModel)
		{
			// The pattern is anchored at both ends and needs at least one digit. A value made only
			// of hyphens, such as "---", becomes "" after Replace, fails the match, and ends up as
			// string.Empty. It is built once per call and shared by both ID checks.
			Regex regex = new Regex(@"^[0-9]+$");
			// The object initializer assigns through the property setters, so each value passes
			// through SetProperty during construction. Fields with no assignment here keep their
			// default of null.
			ApplicationForScholarshipsUiModel returnResult = new ApplicationForScholarshipsUiModel()
			{
				NameArabic = jsonModel?.studentGeneral?.nameArabic,
				NameInEnglish = jsonModel?.studentGeneral?.nameEnglish,
				StudentEmirate = jsonModel?.studentGeneral?.emiratesId != null && regex.IsMatch(jsonModel?.studentGeneral?.emiratesId.Replace("-", string.Empty)) ? jsonModel?.studentGeneral?.emiratesId.Replace("-", string.Empty) : string.Empty,
				StudentFamilyBookNo = jsonModel?.studentGeneral?.familyBookNo,
				Family = jsonModel?.studentGeneral?.familyId,
				Town = jsonModel?.studentGeneral?.townId,
				StudentPassportNo = jsonModel?.studentGeneral?.passportNo,
				StudentPassportUnifiedNo = jsonModel?.studentGeneral?.passportUnifiedNo,
				ALEthbara = jsonModel?.studentGeneral?.alEdhbara,
				PlaceofBirth = jsonModel?.studentGeneral?.placeOfBirth,
				SpouseEmirates = jsonModel?.studentGeneral?.spouseEmirateId != null && regex.IsMatch(jsonModel?.studentGeneral?.spouseEmirateId.Replace("-", string.Empty)) ? jsonModel?.studentGeneral?.spouseEmirateId.Replace("-", string.Empty) : string.Empty,
				SpouseWorking = jsonModel?.studentGeneral?.spouseWroking,
				Dependents = jsonModel?.studentGeneral?.numberOfDependencies?.ToString(),
				DateofBirth = ParsingHelper.StringToDateTimeParse(jsonModel?.studentGeneral?.dateOfBirth)?.ToString("MM/dd/yyyy"),
				StudentPassportDateOfExpiry = ParsingHelper.StringToDateTimeParse(jsonModel?.studentGeneral?.passportDateofExpiry)?.ToString("MM/dd/yyyy"),
				PassportDateOfIssue = ParsingHelper.StringToDateTimeParse(jsonModel?.studentGeneral?.passportDateOfIssue)?.ToString("MM/dd/yyyy"),
				PoBox = jsonModel?.studentAddress?.poBox,
				CO = jsonModel?.studentAddress?.address,
				MobileCode = jsonModel?.studentAddress?.mobileCode,
				MobileNumber = jsonModel?.studentAddress?.mobileNo,
				MobileCode2 = jsonModel?.studentAddress?.mobileCode2,
				MobileNumber2 = jsonModel?.studentAddress?.mobileNo2,
				Email = jsonModel?.studentAddress?.email,
				ResidencePhone = jsonModel?.studentAddress?.residencePhoneNo,
				ResidencePhoneCode = jsonModel?.studentAddress?.residencePhoneCode,
				LegalGuardianName = jsonModel?.studentAddress?.legalGuardianName,
				GuardianPhoneNo = jsonModel?.studentAddress?.legalGuardianPhoneNo,
				GuardianPhoneNoCode = jsonModel?.studentAddress?.legalGuardianPhoneCode,
				GuardianEmail = jsonModel?.studentAddress?.legalGuardianEmail,
				Describespecificdisability = jsonModel?.studentHealth?.disabilityDescription,
				Specialization = jsonModel?.studentLastCertificate?.latestCertificateSpecialisation,
				Institution = jsonModel?.studentLastCertificate?.latestCertificatePlaceOfIssue,
				YearOfGraudation = jsonModel?.studentLastCertificate?.latestCertificateYearOfPass,
				CountryStep4 = jsonModel?.studentLastCertificate?.latestCertificateIssuingCountry,
				CertificateAverage = jsonModel?.studentLastCertificate?.latestCertificateFinalGrade,
				ApplicationNumberOfEqualizationAttested = jsonModel?.studentLastCertificate?.latestCertificateEqualizationNo,
				Stream = jsonModel?.studentLastCertificate?.latestCertificateSpecialisation,
				School = jsonModel?.studentLastCertificate?.latestCertificatePlaceOfIssue,
				Percentage = jsonModel?.studentLastCertificate?.latestCertificateFinalGrade,
				LanguageScore = jsonModel?.studentLastCertificate?.languageScore,
				LanguageScoreDate = ParsingHelper.StringToDateTimeParse(jsonModel?.studentLastCertificate?.languageDate)?.ToString("MM/dd/yyyy"),
				DateOfEqualizationAttested = ParsingHelper.StringToDateTimeParse(jsonModel?.studentLastCertificate?.latestCertificateEqualizationDate)?.ToString("MM/dd/yyyy"),
				FirstInstitutionCity = jsonModel?.studentPreference?.firstInstitutionCity,
				FirstStudySubMajor = jsonModel?.studentPreference?.firstStudySubMajor,
				FirstYearsOfStudy = jsonModel?.studentPreference?.firstYearsOfStudy,
				FirstStudyAdmissionLetter = jsonModel?.studentPreference?.firstStudyAdmissionLetter,
				FirstStudyStartDate = ParsingHelper.StringToDateTimeParse(jsonModel?.studentPreference?.firstStudyStartDate)?.ToString("MM/dd/yyyy"),
				FirstStudyExpectedGraduationDate = ParsingHelper.StringToDateTimeParse(jsonModel?.studentPreference?.firstStudyExpectedGraduationDate)?.ToString("MM/dd/yyyy"),
				FirstLanguageDate = ParsingHelper.StringToDateTimeParse(jsonModel?.studentPreference?.firstLanguageDate)?.ToString("MM/dd/yyyy"),
				FirstLanguageScore = jsonModel?.studentPreference?.firstLanguageScore,
				SecondInstitutionCity = jsonModel?.studentPreference?.secondInstitutionCity,
				SecondStudySubMajor = jsonModel?.studentPreference?.secondStudySubMajor,
				SecondYearsOfStudy = jsonModel?.studentPreference?.secondYearsOfStudy,
				SecondStudyAdmissionLetter = jsonModel?.studentPreference?.secondStudyAdmissionLetter,
				SecondLanguageScore = jsonModel?.studentPreference?.secondLanguageScore,
				SecondStudyStartDate = ParsingHelper.StringToDateTimeParse(jsonModel?.studentPreference?.secondStudyStartDate)?.ToString("MM/dd/yyyy"),
				SecondStudyExpectedGraduationDate = ParsingHelper.StringToDateTimeParse(jsonModel?.studentPreference?.secondStudyExpectedGraduationDate)?.ToString("MM/dd/yyyy"),
				SecondLanguageDate = ParsingHelper.StringToDateTimeParse(jsonModel?.studentPreference?.secondLanguageDate)?.ToString("MM/dd/yyyy"),
				Employer = jsonModel?.studentEmployee?.employer,
				EmployeeManager = jsonModel?.studentEmployee?.employeeManager,
				EmployeeDesignation = jsonModel?.studentEmployee?.employeeDesignation,
				EmployeeYearOfExperiance = jsonModel?.studentEmployee?.employeeYearOfExperiance,
				EmployerPhone = jsonModel?.studentEmployee?.employerPhone,
				EmployerFax = jsonModel?.studentEmployee?.employerFax,
				EmployerEmail = jsonModel?.studentEmployee?.employerEmail,
				StudyLeaveFromDate = ParsingHelper.StringToDateTimeParse(jsonModel?.studentEmployee?.studyLeaveFromDate)?.ToString("MM/dd/yyyy"),
				StudyLeaveToDate = ParsingHelper.StringToDateTimeParse(jsonModel?.studentEmployee?.studyLeaveToDate)?.ToString("MM/dd/yyyy")
			};
			// The returned instance is new on each call and shares no state with earlier results.
			return returnResult;
		}

	}
}
