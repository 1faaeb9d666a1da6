/*
 * Loads and shows the detail views of a certificate equivalency form. Two methods fetch the
 * transfer-hour and previous-certificate lists through HandleWebRequest. Three item handlers turn
 * a tapped id into a filled detail panel: each looks the id up in its list, sets the matching
 * picker selections, then on the main thread rebuilds CertificateEquivalencyHigherEducationUi from
 * the shared GeneralInformation and CertificateInformation objects, plus the selected nested
 * entry. Visibility flags switch each section between its list and its details, and the Hide
 * methods switch it back. SetupCommands binds these handlers to the view's command properties, and
 * OnViewAppearing fills lookup lists on first display.
 */
using Flurl.Http;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Newtonsoft.Json.Linq;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
	public partial class CertificateEquivalencyHigherEducationVM : newBaseViewModel
	{
		/// <summary>
		/// Fetches the transfer hours for the current request and certificate. The certificate id
		/// comes from CertificateEquivalencyHigherEducationUi, so that model must already hold the
		/// certificate whose hours are wanted. HandleWebRequest shows the loading indicator while
		/// the call runs.
		/// </summary>
		public async Task GetTransferHoursDetailsMethod()
		{
			try
			{
				var (dataIsValid, result) = await HandleWebRequest(_icertificateequivalencyHigherEducationWebRequest.GetListTransferHours(_Requestid, CertificateEquivalencyHigherEducationUi.CertificateId), showLoader: true, loaderMessage: ApplicationResource.Loading);
				// When the response is not valid, TransferHourList keeps whatever it held before.
				// The whole collection is replaced, not cleared and refilled.
				if (dataIsValid)
				{
					TransferHourList = new ObservableCollection<TransferHoursJsonModel>(result.TransferHourList);
				}
			}
			catch (Exception)
			{
				// Any exception from the request or from building the collection ends here and
				// only shows the generic server error dialog; nothing is rethrown.
				ShowDialog(ApplicationResource.servererror, true);
			}
		}

		/// <summary>
		/// Same flow as GetTransferHoursDetailsMethod, but the previous-certificate list is keyed
		/// only by _Requestid, not by certificate.
		/// </summary>
		public async Task GetPreviousCertificatesDetailsMethod()
		{
			try
			{
				var (dataIsValid, result) = await HandleWebRequest(_icertificateequivalencyHigherEducationWebRequest.GetListPreviouscertificates(_Requestid), showLoader: true, loaderMessage: ApplicationResource.Loading);
				if (dataIsValid)
				{
					PreviousCertList = new ObservableCollection<PreviouscertificatesJsonModel>(result.PreviousCertList);
				}
			}
			catch (Exception)
			{
				ShowDialog(ApplicationResource.servererror, true);
			}
		}
		/// <summary>
		/// Command handler for a tapped previous-certificate row. Only a string parameter is acted
		/// on; null or any other type does nothing.
		/// </summary>
		private void ViewSelectPreviousCertItem(object obj)
		{
			try
			{
				if (obj != null)
				{
					if (obj is string id)
					{
						// If no entry has this id, PreviousCerDetails becomes null and the next
						// line throws on PreviousCerDetails.StudyLevelId; the catch below then
						// shows the server error dialog.
						PreviousCerDetails = PreviousCertList.FirstOrDefault(x => x.PreviousCertificateId == id);
						SelectStudyLevel = StudyLevelList.FirstOrDefault(x => x.id == PreviousCerDetails.StudyLevelId);
						// The picker selections are set before the UI model is rebuilt, and
						// outside the main-thread block, so they take effect immediately on the
						// calling thread.
						SelectCountry4 = CountryList.FirstOrDefault(x => x.id == PreviousCerDetails.CountryId);
						// Code inside this lambda runs later on the main thread, so exceptions
						// thrown in it are not caught by the surrounding try.
						Device.BeginInvokeOnMainThread(() =>
						{
							// A fresh UI model is built rather than editing the existing one, so
							// fields not copied below start at their defaults.
							CertificateEquivalencyHigherEducationUi = new Model.UiModels.CertificateEquivalencyHigherEducationUiModel();
							CertificateEquivalencyHigherEducationUi.StudentName = GeneralInformation?.StudentName;
							// A date that parses is rewritten as month/day/year, for example 3 May
							// 2001 gives "05/03/2001"; a value that does not parse to a DateTime
							// gives null. The "/" in the pattern follows the current culture's
							// date separator.
							CertificateEquivalencyHigherEducationUi.DateOfBirth = ParsingHelper.StringToDateTimeParse(GeneralInformation?.DateOfBirth) is DateTime t ? t.ToString("MM/dd/yyyy") : null;
							CertificateEquivalencyHigherEducationUi.IdentCardNo = GeneralInformation?.IdentCardNo;
							CertificateEquivalencyHigherEducationUi.IDnumber = GeneralInformation?.IDnumber;
							CertificateEquivalencyHigherEducationUi.CompanyName = GeneralInformation?.CompanyName;
							CertificateEquivalencyHigherEducationUi.MobileCode = GeneralInformation?.MobileCode;
							CertificateEquivalencyHigherEducationUi.MobileNumber = GeneralInformation?.MobileNumber;
							CertificateEquivalencyHigherEducationUi.PhoneCode = GeneralInformation?.PhoneCode;
							CertificateEquivalencyHigherEducationUi.PhoneNumber = GeneralInformation?.phoneNumber;
							CertificateEquivalencyHigherEducationUi.Email = Settings.email;
							CertificateEquivalencyHigherEducationUi.CertificateId = CertificateInformation?.CertificateId;
							CertificateEquivalencyHigherEducationUi.ApplicationId = CertificateInformation?.applicationId;
							CertificateEquivalencyHigherEducationUi.ValidateCertificate = CertificateInformation?.ValidateCertificate;
							CertificateEquivalencyHigherEducationUi.ValidationNumberReceived = CertificateInformation?.ValidationNumberReceived;
							ValidationNumberReceived = CertificateInformation?.ValidationNumberReceived;
							CertificateEquivalencyHigherEducationUi.CertIssueInstitue = CertificateInformation?.CertIssueInstitue;
							CertificateEquivalencyHigherEducationUi.CertificateIssuedInstituteTypeId = CertificateInformation?.CertificateIssuedInstituteTypeId;
							CertificateEquivalencyHigherEducationUi.CertificateName = CertificateInformation?.CertificateName;
							CertificateEquivalencyHigherEducationUi.Major = CertificateInformation?.Major;
							CertificateEquivalencyHigherEducationUi.Specialization = CertificateInformation?.Specialization;
							CertificateEquivalencyHigherEducationUi.PostGraduateThesis = CertificateInformation?.PostGraduateThesis;
							CertificateEquivalencyHigherEducationUi.Other = CertificateInformation?.other;
							CertificateEquivalencyHigherEducationUi.SponsoringAuthority = CertificateInformation?.SponsoringAuthority;
							CertificateEquivalencyHigherEducationUi.NoOfSemesters = CertificateInformation?.NoOfSemesters;
							CertificateEquivalencyHigherEducationUi.NoOfYears = CertificateInformation?.NoOfYears;
							CertificateEquivalencyHigherEducationUi.CountOfCreditHours = CertificateInformation?.CountOfCreditHours;
							CertificateEquivalencyHigherEducationUi.YearOfStartStudy = CertificateInformation?.YearOfStartStudy;
							CertificateEquivalencyHigherEducationUi.GraduationYear = CertificateInformation?.GraduationYear;
							CertificateEquivalencyHigherEducationUi.Notes = CertificateInformation?.Notes;
							// TransferHourDetails is read without a null check, so this view
							// relies on it having been set first, as ViewSelectTransferHourItem
							// does.
							CertificateEquivalencyHigherEducationUi.TransferHourId = TransferHourDetails.TransferHourId;
							CertificateEquivalencyHigherEducationUi.CertificateId = CertificateInformation?.CertificateId;
							CertificateEquivalencyHigherEducationUi.University_College = TransferHourDetails.University_College;
							CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered = TransferHourDetails.CountOfYears_HoursTransfered;
							University_College = TransferHourDetails.University_College;
							// The transferred count is parsed as a double and shown with no
							// decimals, so "7.6" is shown as "8" and "30.0" as "30".
							double d = ParsingHelper.StringToDoubleParse(TransferHourDetails.CountOfYears_HoursTransfered);
							CountOfYears_HoursTransfered = d.ToString("0");
							CertificateEquivalencyHigherEducationUi.PreviousCertificateId = id;
							CertificateEquivalencyHigherEducationUi.EducationalEstablishment = PreviousCerDetails.EducationalEstablishment;
							CertificateEquivalencyHigherEducationUi.CertificateTitle = PreviousCerDetails.CertificateTitle;
							CertificateEquivalencyHigherEducationUi.FromYear = PreviousCerDetails?.FromYear;
							CertificateEquivalencyHigherEducationUi.ToYear = PreviousCerDetails?.ToYear;

							// After the model is filled, the flags switch the section from its
							// list to the details panel; HidePreviousCertDetails reverses the last
							// three.
							IsMarked = true;

							ShowPreviousCertDetails = true;
							btnShowPreviousCertDetails = true;
							ShowPreviousCertList = false;
						});
					}
				}
			}
			catch (Exception)
			{
				ShowDialog(ApplicationResource.servererror, true);
			}
		}

		/// <summary>
		/// Command handler for a tapped transfer-hour row. It follows the same pattern as
		/// ViewSelectPreviousCertItem but sets TransferHourDetails, which the previous-certificate
		/// view later reads.
		/// </summary>
		private void ViewSelectTransferHourItem(object obj)
		{
			try
			{
				if (obj != null)
				{
					if (obj is string id)
					{
						// An unknown id leaves TransferHourDetails null, and the country lookup on
						// the next line then throws into the catch below.
						TransferHourDetails = TransferHourList.FirstOrDefault(x => x.TransferHourId == id);
						SelectCountry3 = CountryList.FirstOrDefault(x => x.id == TransferHourDetails.CountryId);
						Device.BeginInvokeOnMainThread(() =>
						{
							CertificateEquivalencyHigherEducationUi = new Model.UiModels.CertificateEquivalencyHigherEducationUiModel();
							CertificateEquivalencyHigherEducationUi.StudentName = GeneralInformation?.StudentName;
							CertificateEquivalencyHigherEducationUi.DateOfBirth = ParsingHelper.StringToDateTimeParse(GeneralInformation?.DateOfBirth) is DateTime t ? t.ToString("MM/dd/yyyy") : null;
							CertificateEquivalencyHigherEducationUi.IdentCardNo = GeneralInformation?.IdentCardNo;
							CertificateEquivalencyHigherEducationUi.IDnumber = GeneralInformation?.IDnumber;
							CertificateEquivalencyHigherEducationUi.CompanyName = GeneralInformation?.CompanyName;
							CertificateEquivalencyHigherEducationUi.MobileCode = GeneralInformation?.MobileCode;
							CertificateEquivalencyHigherEducationUi.MobileNumber = GeneralInformation?.MobileNumber;
							CertificateEquivalencyHigherEducationUi.PhoneCode = GeneralInformation?.PhoneCode;
							CertificateEquivalencyHigherEducationUi.PhoneNumber = GeneralInformation?.phoneNumber;
							CertificateEquivalencyHigherEducationUi.Email = Settings.email;
							CertificateEquivalencyHigherEducationUi.CertificateId = CertificateInformation?.CertificateId;
							CertificateEquivalencyHigherEducationUi.ApplicationId = CertificateInformation?.applicationId;
							CertificateEquivalencyHigherEducationUi.ValidateCertificate = CertificateInformation?.ValidateCertificate;
							CertificateEquivalencyHigherEducationUi.ValidationNumberReceived = CertificateInformation?.ValidationNumberReceived;
							ValidationNumberReceived = CertificateInformation?.ValidationNumberReceived;
							CertificateEquivalencyHigherEducationUi.CertIssueInstitue = CertificateInformation?.CertIssueInstitue;
							CertificateEquivalencyHigherEducationUi.CertificateIssuedInstituteTypeId = CertificateInformation?.CertificateIssuedInstituteTypeId;
							CertificateEquivalencyHigherEducationUi.CertificateName = CertificateInformation?.CertificateName;
							CertificateEquivalencyHigherEducationUi.Major = CertificateInformation?.Major;
							CertificateEquivalencyHigherEducationUi.Specialization = CertificateInformation?.Specialization;
							CertificateEquivalencyHigherEducationUi.PostGraduateThesis = CertificateInformation?.PostGraduateThesis;
							CertificateEquivalencyHigherEducationUi.Other = CertificateInformation?.other;
							CertificateEquivalencyHigherEducationUi.SponsoringAuthority = CertificateInformation?.SponsoringAuthority;
							CertificateEquivalencyHigherEducationUi.NoOfSemesters = CertificateInformation?.NoOfSemesters;
							CertificateEquivalencyHigherEducationUi.NoOfYears = CertificateInformation?.NoOfYears;
							CertificateEquivalencyHigherEducationUi.CountOfCreditHours = CertificateInformation?.CountOfCreditHours;
							CertificateEquivalencyHigherEducationUi.YearOfStartStudy = CertificateInformation?.YearOfStartStudy;
							CertificateEquivalencyHigherEducationUi.GraduationYear = CertificateInformation?.GraduationYear;
							CertificateEquivalencyHigherEducationUi.Notes = CertificateInformation?.Notes;
							// The tapped id is used directly here rather than
							// TransferHourDetails.TransferHourId; both are equal when the lookup
							// succeeded.
							CertificateEquivalencyHigherEducationUi.TransferHourId = id;
							CertificateEquivalencyHigherEducationUi.CertificateId = CertificateInformation?.CertificateId;
							CertificateEquivalencyHigherEducationUi.University_College = TransferHourDetails.University_College;
							CertificateEquivalencyHigherEducationUi.CountOfYears_HoursTransfered = TransferHourDetails.CountOfYears_HoursTransfered;
							University_College = TransferHourDetails.University_College;
							// The displayed count is rounded to a whole number in the same way as
							// in the previous-certificate view.
							double d = ParsingHelper.StringToDoubleParse(TransferHourDetails.CountOfYears_HoursTransfered);
							CountOfYears_HoursTransfered = d.ToString("0");

							ShowTransferHourDetails = true;
							btnShowTransferHourDetails = true;
							ShowTransferHourList = false;
						});
					}
				}
			}
			catch (Exception)
			{
				ShowDialog(ApplicationResource.servererror, true);
			}
		}

		/// <summary>
		/// Command handler for a tapped certificate row. It selects the certificate, sets every
		/// related picker and radio-button state from it, and then opens the certificate details
		/// panel.
		/// </summary>
		private void ViewSelectItem(object obj)
		{
			try
			{
				if (obj != null)
				{
					if (obj is string id)
					{
						// CertificateInformation is the shared certificate that all three detail
						// views copy from, so selecting a certificate here changes what the other
						// two views show.
						CertificateInformation = CertificateList.FirstOrDefault(x => x.CertificateId == id);
						// These lookups use ?. on both the lists and CertificateInformation, so a
						// missing list or an unknown id leaves the selection null instead of
						// throwing.
						SelectCountryOfStudyForCertificate = CountryOfStudyForCertificateList?.FirstOrDefault(x => x.id == CertificateInformation?.CountryId);
						SelectCertificateLevel = CertificateLevelList?.FirstOrDefault(x => x.id == CertificateInformation?.CertificateLevelId);
						SelectTheExamPlaceCountry = TheExamPlaceCountryList?.FirstOrDefault(x => x.id == CertificateInformation?.ExamPlaceCountryId);
						SelectStudyArea = StudyAreaList?.FirstOrDefault(x => x.id == CertificateInformation?.StudyAreaId);
						SelectStudyType = StudyTypeList?.FirstOrDefault(x => x.id == CertificateInformation?.StudyTypeId);
						SelectSponsoredBy = SponsoredByList?.FirstOrDefault(x => x.id == CertificateInformation?.SponsoredBy);

						// Exactly one of each radio-button pair is set true. A ScholarshipTypeId
						// of "1" selects the special-account button, and any other value,
						// including null, selects the scholarship button.
						if (CertificateInformation?.ScholarshipTypeId == "1")
						{
							SpecialAccountButton = true;
							ScholarshipButton = false;
						}
						else
						{
							SpecialAccountButton = false;
							ScholarshipButton = true;
						}

						// An institute type of "1" turns on PrivateButton; every other value,
						// including null, turns on PublicButton.
						if (CertificateInformation?.CertificateIssuedInstituteTypeId == "1")
						{
							PublicButton = false;
							PrivateButton = true;
						}
						else
						{
							PrivateButton = false;
							PublicButton = true;
						}

						// Whether a validation number exists decides the yes/no choice and
						// overwrites ValidateCertificate on the shared certificate, so the stored
						// answer always matches the number field. When CertificateInformation is
						// null this test is true for the else branch, and its assignment throws
						// into the catch.
						if (!String.IsNullOrEmpty(CertificateInformation?.ValidationNumberReceived))
						{
							NoButton = false;
							YesButton = true;
							CertificateInformation.ValidateCertificate = "yes";
							// The same handler the ValidateCertificateRadioButton command uses is
							// called with "0" here and "1" in the else branch, keeping that radio
							// button's dependent fields in step with the chosen answer.
							ShowHideValidationNumberReceived("0");
						}
						else
						{
							YesButton = false;
							NoButton = true;
							CertificateInformation.ValidateCertificate = "no";
							ShowHideValidationNumberReceived("1");
						}


						// Unlike the nested views, this block copies only general and certificate
						// fields. Transfer-hour and previous-certificate fields in the new model
						// stay at their defaults.
						Device.BeginInvokeOnMainThread(() =>
						{
							CertificateEquivalencyHigherEducationUi = new Model.UiModels.CertificateEquivalencyHigherEducationUiModel();
							CertificateEquivalencyHigherEducationUi.StudentName = GeneralInformation?.StudentName;
							CertificateEquivalencyHigherEducationUi.DateOfBirth = ParsingHelper.StringToDateTimeParse(GeneralInformation?.DateOfBirth) is DateTime t ? t.ToString("MM/dd/yyyy") : null;
							CertificateEquivalencyHigherEducationUi.IdentCardNo = GeneralInformation?.IdentCardNo;
							CertificateEquivalencyHigherEducationUi.IDnumber = GeneralInformation?.IDnumber;
							CertificateEquivalencyHigherEducationUi.CompanyName = GeneralInformation?.CompanyName;
							CertificateEquivalencyHigherEducationUi.MobileCode = GeneralInformation?.MobileCode;
							CertificateEquivalencyHigherEducationUi.MobileNumber = GeneralInformation?.MobileNumber;
							CertificateEquivalencyHigherEducationUi.PhoneCode = GeneralInformation?.PhoneCode;
							CertificateEquivalencyHigherEducationUi.PhoneNumber = GeneralInformation?.phoneNumber;
							CertificateEquivalencyHigherEducationUi.Email = Settings.email;
							// The tapped id is stored as CertificateId, so the later transfer-hour
							// request uses this certificate.
							CertificateEquivalencyHigherEducationUi.CertificateId = id;
							CertificateEquivalencyHigherEducationUi.ApplicationId = CertificateInformation?.applicationId;
							CertificateEquivalencyHigherEducationUi.ValidateCertificate = CertificateInformation?.ValidateCertificate;
							CertificateEquivalencyHigherEducationUi.ValidationNumberReceived = CertificateInformation?.ValidationNumberReceived;
							ValidationNumberReceived = CertificateInformation?.ValidationNumberReceived;
							CertificateEquivalencyHigherEducationUi.CertIssueInstitue = CertificateInformation?.CertIssueInstitue;
							CertificateEquivalencyHigherEducationUi.CertificateIssuedInstituteTypeId = CertificateInformation?.CertificateIssuedInstituteTypeId;
							CertificateEquivalencyHigherEducationUi.CertificateName = CertificateInformation?.CertificateName;
							CertificateEquivalencyHigherEducationUi.Major = CertificateInformation?.Major;
							CertificateEquivalencyHigherEducationUi.Specialization = CertificateInformation?.Specialization;
							CertificateEquivalencyHigherEducationUi.PostGraduateThesis = CertificateInformation?.PostGraduateThesis;
							CertificateEquivalencyHigherEducationUi.Other = CertificateInformation?.other;
							CertificateEquivalencyHigherEducationUi.SponsoringAuthority = CertificateInformation?.SponsoringAuthority;
							CertificateEquivalencyHigherEducationUi.NoOfSemesters = CertificateInformation?.NoOfSemesters;
							CertificateEquivalencyHigherEducationUi.NoOfYears = CertificateInformation?.NoOfYears;
							CertificateEquivalencyHigherEducationUi.CountOfCreditHours = CertificateInformation?.CountOfCreditHours;
							CertificateEquivalencyHigherEducationUi.YearOfStartStudy = CertificateInformation?.YearOfStartStudy;
							CertificateEquivalencyHigherEducationUi.GraduationYear = CertificateInformation?.GraduationYear;
							CertificateEquivalencyHigherEducationUi.Notes = CertificateInformation?.Notes;

							ShowCertificateDetails = true;
							btnShowCertificateDetails = true;
							ShowCertificateList = false;
						});
					}
				}
			}
			catch (Exception)
			{
				ShowDialog(ApplicationResource.servererror, true);

			}
		}

		/// <summary>
		/// Creates every command the view binds to and wires it to its handler. The three row-tap
		/// commands are Command&lt;object&gt; so the tapped id reaches the handler as its
		/// parameter. Each call replaces all command instances.
		/// </summary>
		private void SetupCommands()
		{
			ContinueCommand = new Command(NavigateToSteps);
			AddPreviousAcademicCertificatesCommand = new Command(AddPreviousAcademicCertificates);
			AddCommand = new Command(AddEnteries);
			DeleteCommand1 = new Command(DelEnteries1);
			DeleteCommand2 = new Command(DelEnteries2);
			DeleteCommand3 = new Command(DelEnteries3);
			DeleteCommand4 = new Command(DelEnteries4);
			DeleteCommand5 = new Command(DelEnteries5);
			DeleteCommand6 = new Command(DelEnteries6);
			DeleteCommand7 = new Command(DelEnteries7);
			DeleteCommand8 = new Command(DelEnteries8);
			DeleteCommand9 = new Command(DelEnteries9);
			DeleteCommand10 = new Command(DelEnteries10);
			BackButton = new Command(GoToPreviousPage);
			CloseService = new Command(CloseServiceMethod);
			SaveCommand = new Command(SaveServiceMethod);
			ValidateCertificateRadioButton = new Command(ShowHideValidationNumberReceived);
			CertificateIssuedInstituteTypeRadioButton = new Command(CertificateIssuedInstituteTypeRadioButtonCommand);
			ScholarshipTypeRadioButton = new Command(ScholarshipTypeRadioButtonCommand);
			UploadFile = new Command(UploadFileMethod);
			DeleteFile = new Command(DeleteFromList);
			SubmitCommand = new Command(SubmitMethod);
			ViewSelectItemCommand = new Command<object>(ViewSelectItem);
			HideCertificateDetailsCommand = new Command(HideCertificateDetails);
			ViewSelectTransferHourItemCommand = new Command<object>(ViewSelectTransferHourItem);
			HideTransferHourDetailsCommand = new Command(HideTransferHourDetails);
			ViewSelectPreviousCertItemCommand = new Command<object>(ViewSelectPreviousCertItem);
			HidePreviousCertDetailsCommand = new Command(HidePreviousCertDetails);
		}

		/// <summary>
		/// The three Hide methods undo the flag changes made by their matching view handler. The
		/// detail data is left in place, so reopening a row rebuilds it anyway.
		/// </summary>
		private void HidePreviousCertDetails(object obj)
		{
			ShowPreviousCertDetails = false;
			btnShowPreviousCertDetails = false;
			ShowPreviousCertList = true;
		}
		private void HideTransferHourDetails(object obj)
		{
			ShowTransferHourDetails = false;
			btnShowTransferHourDetails = false;
			ShowTransferHourList = true;
		}

		private void HideCertificateDetails(object obj)
		{
			ShowCertificateDetails = false;
			btnShowCertificateDetails = false;
			ShowCertificateList = true;
		}

		/// <summary>
		/// Runs each time the view appears and loads lookup lists that are still empty. Because it
		/// is async void, the try block is the only place its failures are handled.
		/// </summary>
		public async override void OnViewAppearing()
		{
			try
			{
				base.OnViewAppearing();
				if (_IsAddCertificate)
				{
					// In add-certificate mode the countries load only when the list exists and is
					// empty; a null list compares unequal to 0 and is skipped.
					if (CountryOfStudyForCertificateList?.Count == 0)
					{
						await LoadCountryOfStudyForCertificate();
					}
				}
				else
				{
					// Outside upload mode, mobile codes load only while MobileCodeList is empty,
					// so later appearances do not repeat the request.
					if (!_isUploademode && MobileCodeList.Count == 0)
					{
						await LoadMobilecode();
					}
				}
			}
			catch (Exception)
			{
				ShowDialog(ApplicationResource.servererror, true);
			}
		}
	}
}
