/*
 * Builds and submits a public higher-education enrollment application from the form values held in
 * EnrollStudentsIPHEIModel, and routes step navigation commands to per-step validation.
 * Area-of-residence lookups run on the UI thread and fill AreaOfResidenceList for the chosen
 * emirate. Navigation commands arrive as objects compared with step-name strings; NavigateToSteps
 * forwards to ValidateFinalStep, which validates the matching step or, for the last step, awaits
 * GetInilializeSubmitModel. That method reads the signed-in user's profile, copies and parses the
 * form fields into six request parts plus a document list, sends them behind a loading indicator,
 * and opens the happiness-meter page modally on success. Exceptions in these methods are caught
 * and shown as dialogs or alerts instead of being rethrown.
 */
#region Using Directives

using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Xamarin.Essentials;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#endregion

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        private static string EmiratId = string.Empty;

        /// <summary>
        /// Loads the residence areas for the emirate currently selected in the model
        /// (EnrollStudentsIPHEIModel.EmirateID) and publishes them through AreaOfResidenceList. It
        /// is async void, so callers cannot await it; it has its own catch, and any exception is
        /// turned into a server-error dialog.
        /// </summary>
        private async void GetAreaOfResidence()
        {
            try
            {
                LookUpModel AreaOfResidenceListData = await EnrollStudentsInPublicHEIController.GetAreaOfResidence(EnrollStudentsIPHEIModel.EmirateID);
                // A non-empty result replaces the bound collection with a new one, so the UI sees
                // a single change; an empty result leaves the previous list in place, so areas
                // from an earlier emirate stay shown. A null list throws here and reaches the
                // catch below.
                if (AreaOfResidenceListData.list.Count > 0)
                    AreaOfResidenceList = new ObservableCollection<LookUpData>(AreaOfResidenceListData.list);
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }

        }

        /// <summary>
        /// Schedules GetAreaOfResidence on the main thread and returns at once, so the returned
        /// task completes before the lookup has finished. The catch only covers failures while
        /// scheduling; errors during the lookup are handled inside GetAreaOfResidence.
        /// </summary>
        private async Task LoadAreaOfResidence()
        {
            try
            {
                Device.BeginInvokeOnMainThread(GetAreaOfResidence);
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// Assembles the full submission and sends it. The fields are filled from
        /// EnrollStudentsIPHEIModel, so every earlier step must already have set them. Any parse,
        /// conversion or network exception jumps to the catch at the end, which hides the loader
        /// and shows the exception message; nothing is submitted in that case.
        /// </summary>
        public async Task GetInilializeSubmitModel()
        {
            try
            {
                NapoStudentGeneralSSORequest napoStudentGeneralSSORequest = new NapoStudentGeneralSSORequest();
                NapoStudentGeneralRequest napoStudentGeneralRequest = new NapoStudentGeneralRequest();
                NapoStudentAddressRequest napoStudentAddressRequest = new NapoStudentAddressRequest();
                NapoStudentHealthRequest napoStudentHealthRequest = new NapoStudentHealthRequest();
                NapoStudentSchoolRequest napoStudentSchoolRequest = new NapoStudentSchoolRequest();
                NapoStudentPreferenceRequest napoStudentPreferenceRequest = new NapoStudentPreferenceRequest();
                // Sent as an empty list; no documents are added anywhere in this method.
                List<NapoStudentDocument> napoStudentDocument = new List<NapoStudentDocument>();


                // The profile is fetched before anything is shown to the user, and its fields
                // supply the user id, Emirates ID number, user name and residential status of the
                // SSO part.
                var userProfile = await UsersController.GetUserProfile();

                napoStudentGeneralSSORequest.UserId = userProfile.ItemID.ToString();
                napoStudentGeneralSSORequest.EmirateId = userProfile.EmiratesIdNumber;
                napoStudentGeneralSSORequest.AlManhalStudentId = EnrollStudentsIPHEIModel.SISStudentNumber;
                napoStudentGeneralSSORequest.UserName = userProfile.UserName;
                napoStudentGeneralSSORequest.ResidentialStatus = userProfile.ResidentialStatus;

                napoStudentGeneralRequest.citizenshipId = EnrollStudentsIPHEIModel.NationalityCategoryId;
                napoStudentGeneralRequest.nameArabic = EnrollStudentsIPHEIModel.NameArabic;
                napoStudentGeneralRequest.nameEnglish = EnrollStudentsIPHEIModel.NameEnglish;
                // Convert.ToDateTime gives DateTime.MinValue for a null value instead of throwing,
                // so a missing date goes out as that minimum date; a non-null text that is not a
                // date throws FormatException.
                napoStudentGeneralRequest.dateOfBirth = Convert.ToDateTime(EnrollStudentsIPHEIModel.DateofBirth);
                napoStudentGeneralRequest.genderId = EnrollStudentsIPHEIModel.GenderId;
                napoStudentGeneralRequest.maritalStatusId = EnrollStudentsIPHEIModel.MaritalStatusId;
                napoStudentGeneralRequest.nationalityId = EnrollStudentsIPHEIModel.StudentNationalityId;
                napoStudentGeneralRequest.emirateId = EnrollStudentsIPHEIModel.StudentEmirateID;
                napoStudentGeneralRequest.emirateIdExpiryDate = Convert.ToDateTime(EnrollStudentsIPHEIModel.EmirateIDExpiryDate);
                // These optional numeric fields map null to 0 before Int32.Parse. An empty string
                // is not null, so it still reaches Int32.Parse and throws FormatException, ending
                // the submission in the catch.
                napoStudentGeneralRequest.familyBookNo = EnrollStudentsIPHEIModel.StudentFamilyBookID == null ? 0 : Int32.Parse(EnrollStudentsIPHEIModel.StudentFamilyBookID);
                napoStudentGeneralRequest.familyId = EnrollStudentsIPHEIModel.FamilyID == null ? 0 : Int32.Parse(EnrollStudentsIPHEIModel.FamilyID);
                napoStudentGeneralRequest.townId = EnrollStudentsIPHEIModel.TownID == null ? 0 : Int32.Parse(EnrollStudentsIPHEIModel.TownID);
                napoStudentGeneralRequest.alEdhbara = EnrollStudentsIPHEIModel.ALEthbara == null ? 0 : Int32.Parse(EnrollStudentsIPHEIModel.ALEthbara);
                napoStudentGeneralRequest.passportNo = EnrollStudentsIPHEIModel.StudentPassportNo;
                napoStudentGeneralRequest.passportTypeId = EnrollStudentsIPHEIModel.PassportTypeId;
                napoStudentGeneralRequest.unifiedNo = EnrollStudentsIPHEIModel.StudentPassportUnifiedNo == null ? 0 : Int32.Parse(EnrollStudentsIPHEIModel.StudentPassportUnifiedNo);
                napoStudentGeneralRequest.passportPlaceOfIssue = EnrollStudentsIPHEIModel.PassportPlaceOfIssueId;
                napoStudentGeneralRequest.passportDateOfIssue = Convert.ToDateTime(EnrollStudentsIPHEIModel.PassportDateofIssue);
                napoStudentGeneralRequest.passportDateOfExpiry = Convert.ToDateTime(EnrollStudentsIPHEIModel.StudentPassportDateofExpiry);
                napoStudentGeneralRequest.placeOfBirth = EnrollStudentsIPHEIModel.PlaceOfBirth;
                napoStudentGeneralRequest.motherNameEnglish = EnrollStudentsIPHEIModel.MotherNameAsPassport;
                napoStudentGeneralRequest.motherNameArabic = EnrollStudentsIPHEIModel.MotherNameArabic;
                napoStudentGeneralRequest.motherNationalityId = EnrollStudentsIPHEIModel.MotherNationalityId;
                napoStudentGeneralRequest.motherEmirateId = EnrollStudentsIPHEIModel.MotherEmirateID;
                // For this field a null value becomes 11, not the 0 used for the student's family
                // book number above.
                napoStudentGeneralRequest.motherFamilyBookNo = EnrollStudentsIPHEIModel.MotherFamilyBookID == null ? 11 : Int32.Parse(EnrollStudentsIPHEIModel.MotherFamilyBookID);
                napoStudentGeneralRequest.motherPassportNo = EnrollStudentsIPHEIModel.MotherPassportNo;
                napoStudentGeneralRequest.motherPassportDateOfExpiry = Convert.ToDateTime(EnrollStudentsIPHEIModel.MotherPassportDateExpiry);


                napoStudentAddressRequest.mobileCode = EnrollStudentsIPHEIModel.MobileCode;
                // The phone numbers are parsed with no null check: null throws
                // ArgumentNullException, and a value above 2,147,483,647, such as a 13-digit
                // international number, throws OverflowException; both end in the catch.
                napoStudentAddressRequest.mobileNo = Int32.Parse(EnrollStudentsIPHEIModel.MobileNumber);
                napoStudentAddressRequest.mobileCode2 = EnrollStudentsIPHEIModel.MobileCode2;
                napoStudentAddressRequest.mobileNo2 = Int32.Parse(EnrollStudentsIPHEIModel.MobileNumber2);
                napoStudentAddressRequest.email = EnrollStudentsIPHEIModel.Email;
                napoStudentAddressRequest.residenceEmirateId = EnrollStudentsIPHEIModel?.EmirateID;
                napoStudentAddressRequest.residenceAreaId = EnrollStudentsIPHEIModel?.AreaOfResidence;
                napoStudentAddressRequest.residencePhoneCode = EnrollStudentsIPHEIModel?.ResidencePhoneCode;
                napoStudentAddressRequest.residencePhone = Int32.Parse(EnrollStudentsIPHEIModel.ResidencePhone);
                napoStudentAddressRequest.legalGuardianName = EnrollStudentsIPHEIModel.LegalGuardianName;
                // The guardian relation, education and job ids arrive as strings and are parsed to
                // int; the ?. on the model gives no protection here, since Int32.Parse(null)
                // throws.
                napoStudentAddressRequest.legalGuardianRelationId = Int32.Parse(EnrollStudentsIPHEIModel?.GuardianRelationShips);
                napoStudentAddressRequest.legalGuardianEducationId = Int32.Parse(EnrollStudentsIPHEIModel?.GuardianEducations);
                napoStudentAddressRequest.legalGuardianJobId = Int32.Parse(EnrollStudentsIPHEIModel?.GuardianOccupation);
                napoStudentAddressRequest.legalGuardianPhoneCode = EnrollStudentsIPHEIModel?.GuardianPhoneNoCode;
                napoStudentAddressRequest.legalGuardianPhoneNo = Int32.Parse(EnrollStudentsIPHEIModel.GuardianPhoneNo);
                napoStudentAddressRequest.legalGuardianEmail = EnrollStudentsIPHEIModel.GuardianEmail;

                // Study level is sent as the fixed value 11 and does not come from the form.
                napoStudentSchoolRequest.studyLevel = 11;
                napoStudentSchoolRequest.schoolTypeId = EnrollStudentsIPHEIModel.SchoolTypeId;
                napoStudentSchoolRequest.schoolZoneId = EnrollStudentsIPHEIModel.SchoolJoneId;
                // School id and study type id are parsed without a null check, so both must be set
                // by the school step before submission.
                napoStudentSchoolRequest.schoolId = Int32.Parse(EnrollStudentsIPHEIModel.SchoolId);
                napoStudentSchoolRequest.studyCertificate = EnrollStudentsIPHEIModel.StudyCertificateId;
                napoStudentSchoolRequest.studyTypeId = Int32.Parse(EnrollStudentsIPHEIModel.StudyTypeId);

                // isDisableId is required; the category and subcategory become null when not
                // chosen and are only parsed when present.
                napoStudentHealthRequest.isDisableId = Int32.Parse(EnrollStudentsIPHEIModel.HaveAnyDisability);
                napoStudentHealthRequest.disabilityCategoryId = EnrollStudentsIPHEIModel.DisabilityCategory != null ? (Int32?)Int32.Parse(EnrollStudentsIPHEIModel.DisabilityCategory) : null;
                napoStudentHealthRequest.disabilitySubcategoryId = EnrollStudentsIPHEIModel.DisabilitySubCategory != null ? (Int32?)Int32.Parse(EnrollStudentsIPHEIModel.DisabilitySubCategory) : null;
                napoStudentHealthRequest.disabilityDescription = EnrollStudentsIPHEIModel.Describespecificdisability;

                // Preference 1 and the program, faculty and housing ids below treat only null as
                // "no choice". Preferences 2 and 3 also treat an empty string as no choice: for
                // example Preference2 = "" gives null, while Preference1 = "" throws
                // FormatException.
                napoStudentPreferenceRequest.preference1Id = EnrollStudentsIPHEIModel.Preference1 != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.Preference1) : null;
                napoStudentPreferenceRequest.preference2Id = !string.IsNullOrEmpty(EnrollStudentsIPHEIModel.Preference2) ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.Preference2) : null;
                napoStudentPreferenceRequest.preference3Id = !string.IsNullOrEmpty(EnrollStudentsIPHEIModel.Preference3) ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.Preference3) : null;
                napoStudentPreferenceRequest.uaeuFaculty1Id = EnrollStudentsIPHEIModel.UAEUChoice1;
                napoStudentPreferenceRequest.uaeuFacultyProgram1Id = EnrollStudentsIPHEIModel.UAEUProgram1 != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.UAEUProgram1) : null;
                napoStudentPreferenceRequest.uaeuFaculty2Id = EnrollStudentsIPHEIModel.UAEUChoice2;
                napoStudentPreferenceRequest.uaeuFacultyProgram2Id = EnrollStudentsIPHEIModel.UAEUProgram2 != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.UAEUProgram2) : null;
                napoStudentPreferenceRequest.uaeuFaculty3Id = EnrollStudentsIPHEIModel.UAEUChoice3;
                napoStudentPreferenceRequest.uaeuFacultyProgram3Id = EnrollStudentsIPHEIModel.UAEUProgram3 != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.UAEUProgram3) : null;
                napoStudentPreferenceRequest.uaeuHousingId = EnrollStudentsIPHEIModel.UAEUNeedHouse != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.UAEUNeedHouse) : null;

                // The remaining institution choices are copied as they are, with no parsing, so
                // their types already match the request fields.
                napoStudentPreferenceRequest.hctCollegeId = EnrollStudentsIPHEIModel.HCTCollege;
                napoStudentPreferenceRequest.hctStream1Id = EnrollStudentsIPHEIModel.HCTDivision1;
                napoStudentPreferenceRequest.hctStreamPrograme1Id = EnrollStudentsIPHEIModel.HCTMajor1 != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.HCTMajor1) : null;
                napoStudentPreferenceRequest.hctStream2Id = EnrollStudentsIPHEIModel.HCTDivision2;
                napoStudentPreferenceRequest.hctStreamPrograme2Id = EnrollStudentsIPHEIModel.HCTMajor2 != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.HCTMajor2) : null;
                napoStudentPreferenceRequest.hctStream3Id = EnrollStudentsIPHEIModel.HCTDivision3;
                napoStudentPreferenceRequest.hctStreamPrograme3Id = EnrollStudentsIPHEIModel.HCTMajor3 != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.HCTMajor3) : null;
                napoStudentPreferenceRequest.zuCampusId = EnrollStudentsIPHEIModel.ZUCampus;
                napoStudentPreferenceRequest.zuFacultyId = EnrollStudentsIPHEIModel.ZUFaculty != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.ZUFaculty) : null;
                napoStudentPreferenceRequest.zuProgrameId = EnrollStudentsIPHEIModel.ZUProgram;
                napoStudentPreferenceRequest.zuFaculty2Id = EnrollStudentsIPHEIModel.ZUFaculty2 != null ? (int?)Int32.Parse(EnrollStudentsIPHEIModel.ZUFaculty2) : null;
                napoStudentPreferenceRequest.zuPrograme2Id = EnrollStudentsIPHEIModel.ZUProgram2;
                napoStudentPreferenceRequest.adpolyCampusId = EnrollStudentsIPHEIModel.ADPOLYCampus;
                napoStudentPreferenceRequest.adpolyProgrameId = EnrollStudentsIPHEIModel.ADPOLYProgram;
                napoStudentPreferenceRequest.advetiCampusId = EnrollStudentsIPHEIModel.ADVETICampus;
                napoStudentPreferenceRequest.advetiProgrameId = EnrollStudentsIPHEIModel.ADVETIProgram;
                napoStudentPreferenceRequest.kuCampusId = EnrollStudentsIPHEIModel.KUCampus;
                napoStudentPreferenceRequest.kuFacultyId = EnrollStudentsIPHEIModel.KUFaculty;
                napoStudentPreferenceRequest.kuHousingId = EnrollStudentsIPHEIModel.KUNeedHouse;
                napoStudentPreferenceRequest.kuTransportationId = EnrollStudentsIPHEIModel.KUNeedTransport;
                napoStudentPreferenceRequest.mbzCampusId = EnrollStudentsIPHEIModel.MBZCampus;
                napoStudentPreferenceRequest.mbzFacultyId = EnrollStudentsIPHEIModel.MBZFaculty;
                napoStudentPreferenceRequest.suCampusId = EnrollStudentsIPHEIModel.SUCampus;
                napoStudentPreferenceRequest.suProgrameId = EnrollStudentsIPHEIModel.SUProgram1;
                napoStudentPreferenceRequest.suProgrameSecondId = EnrollStudentsIPHEIModel.SUProgram2;
                napoStudentPreferenceRequest.suHousingId = EnrollStudentsIPHEIModel.SUNeedHouse;
                napoStudentPreferenceRequest.ritCampusId = EnrollStudentsIPHEIModel.RITCampus;
                napoStudentPreferenceRequest.ritProgramId = EnrollStudentsIPHEIModel.RITProgram;
                napoStudentPreferenceRequest.ritHousingId = EnrollStudentsIPHEIModel.RITNeedHouse;
                napoStudentPreferenceRequest.ritTransportationId = EnrollStudentsIPHEIModel.RITNeedTransport;
                napoStudentPreferenceRequest.aurakCampusId = EnrollStudentsIPHEIModel.AURAKCampus;
                napoStudentPreferenceRequest.aurakMajorId = EnrollStudentsIPHEIModel.AURAKMajor;
                napoStudentPreferenceRequest.auarkProgramId = EnrollStudentsIPHEIModel.AURAKProgram;
                napoStudentPreferenceRequest.aurakHousingId = EnrollStudentsIPHEIModel.AURAKNeedHouse;
                napoStudentPreferenceRequest.aurakTransportationId = EnrollStudentsIPHEIModel.AURAKNeedTransport;
                napoStudentPreferenceRequest.scholarshipMajor1Id = EnrollStudentsIPHEIModel.ScholarshipMajorChoice1;
                napoStudentPreferenceRequest.scholarshipSubMajor1Id = EnrollStudentsIPHEIModel.ScholarshipProgramChoice1;
                napoStudentPreferenceRequest.scholarshipCountry1Id = EnrollStudentsIPHEIModel.ScholarshipCountryChoice1;
                napoStudentPreferenceRequest.fchsCampusId = EnrollStudentsIPHEIModel.FCHSCampus;
                napoStudentPreferenceRequest.fchsProgrameId = EnrollStudentsIPHEIModel.FCHSProgram;

                // The loader is shown only around the network call; the catch below also hides it,
                // so a failure never leaves it visible.
                CallApi.Show(ApplicationResource.Loading);
                // All parts go out in one request, tagged with the CRM application id from the
                // model and a source channel value of 2.
                var submitResponse = await EnrollStudentsInPublicHEIController.SubmitRegistration(new NapoCurrentStudentSubmitModel
                {
                    crmApplicationId = EnrollStudentsIPHEIModel.CRMApplicationId, sourceChannel = 2, napoStudentGeneralSSORequest = napoStudentGeneralSSORequest,
                    napoStudentGeneralRequest = napoStudentGeneralRequest, napoStudentAddressRequest = napoStudentAddressRequest, napoStudentHealthRequest = napoStudentHealthRequest,
                    napoStudentSchoolRequest = napoStudentSchoolRequest, napoStudentPreferenceRequest = napoStudentPreferenceRequest, documents = napoStudentDocument
                });
                CallApi.Hide();
                // A null response or a response without an application id counts as failure: the
                // server's reason is shown when there is one, otherwise the generic server error,
                // and the user stays on the form so they can retry.
                if (submitResponse?.applicationId == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, submitResponse?.reason ?? ApplicationResource.servererror, ApplicationResource.TryAgain);
                    return;
                }
                // On success the happiness meter opens modally with the service id, the new
                // application id and the CRM application id; the two false flags and the trailing
                // 4 are passed through unchanged.
                await Navigation.PushModalAsync(new HappinessMeterView(ServiceId, submitResponse.applicationId, false, false, EnrollStudentsIPHEIModel.CRMApplicationId, 4));
            }
            catch (Exception ex)
            {
                // Hide runs even when the exception came before CallApi.Show, so it must be
                // harmless when no loader is visible. The exception is reported, written to the
                // console, then its message is shown in the alert.
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                Console.WriteLine(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                          ex.Message ?? ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }

        /// <summary>
        /// Validation with the flag set to false for steps one to three and true for step four;
        /// "GoToStepSix" matches but does nothing here, so no submission starts from this path.
        /// </summary>
        private async void ValidateStep(object step) {
            try
            {
                // step.Equals compares the command parameter with each name in order, and the
                // first match wins. A string parameter compares by content; a parameter of any
                // other type matches none and nothing happens; a null parameter throws
                // NullReferenceException, which the catch turns into the server-error dialog.
                if (step.Equals("GoToStepTwo")) Step1Validation(false);
                else if (step.Equals("GoToStepThree")) Step2Validation(false);
                else if (step.Equals("GoToStepFour")) Step3Validation(false);
                else if(step.Equals("GoToStepFive")) Step4Validation(true);
                else if (step.Equals("GoToStepSix")) { }
            }
            catch (Exception) {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// Same step dispatch as ValidateStep but passes true to every step validation and, for
        /// "GoToStepSix", awaits the full submission. Because the submission has its own catch,
        /// this outer catch mostly handles a null step or an exception thrown by a step validation.
        /// </summary>
        private async void ValidateFinalStep(object step) {
            try
            {
                if (step.Equals("GoToStepTwo")) Step1Validation(true);
                else if (step.Equals("GoToStepThree")) Step2Validation(true);
                else if (step.Equals("GoToStepFour")) Step3Validation(true);
                else if(step.Equals("GoToStepFive")) Step4Validation(true);
                else if (step.Equals("GoToStepSix")) await GetInilializeSubmitModel();
            }
            catch (Exception) {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// Navigation entry point that always goes through ValidateFinalStep. ValidateFinalStep is
        /// async void, so this returns before any validation or submission finishes, and callers
        /// cannot observe the outcome.
        /// </summary>
        private void NavigateToSteps(object step)
        {
            ValidateFinalStep(step);
        }

       /// <summary>
       /// These lookup selections are static, so one value is shared by every instance of this view
       /// model and persists after a page is closed, until something assigns a new value.
       /// </summary>
       private static LookupsUiModel SchoolType = null;
        private static LookUpData SchoolJone = null;
        private static LookUpData School = null;
        private static LookUpData StudyCertificate = null;
        private static LookUpData StudyType = null;
        private static LookupsUiModel DisabilityCategorys = null;
    }
}
