/*
 * Holds the fields of a license application form as bindable properties and builds them from the
 * JSON model. Every setter goes through the inherited SetProperty. The two static methods turn
 * either one JSON object or a whole list into UI instances, and the list method calls the
 * single-object mapper once per element.
 */
using JaldeZo.Helpers;
using System.Collections.Generic;

namespace JaldeZo.Model.UiModels
{
    /// <summary>
    /// Inheriting NotifyPropertyChange supplies the SetProperty helper that every property below
    /// uses to store its value.
    /// </summary>
    public class ApplicationofLicenseUiModel : NotifyPropertyChange
    {
        private string _educationalInstitutionName;
        private string _educationalInstitutionAddress;
        private string _licenseExpirationDate;
        private string _applicantName;
        private string _email;
        private string _applicantJob;
        private string _phoneNumber;
        /// <summary>
        /// Stored as a bool, so it is false until set; RelationshipDetails is a separate free-text
        /// field that this class does not tie to this flag.
        /// </summary>
        private bool _isHasRelationship;
        private string _relationshipDetails;

        public string EducationalInstitutionName
        {
            get => _educationalInstitutionName;
            set => SetProperty(ref _educationalInstitutionName, value);
        }
        public string EducationalInstitutionAddress
        {
            get => _educationalInstitutionAddress;
            set => SetProperty(ref _educationalInstitutionAddress, value);
        }
        public string LicenseExpirationDate
        {
            get => _licenseExpirationDate;
            set => SetProperty(ref _licenseExpirationDate, value);
        }
        public string ApplicantName
        {
            get => _applicantName;
            set => SetProperty(ref _applicantName, value);
        }
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }
        public string ApplicantJob
        {
            get => _applicantJob;
            set => SetProperty(ref _applicantJob, value);
        }
        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }
        public bool IsHasRelationship
        {
            get => _isHasRelationship;
            set => SetProperty(ref _isHasRelationship, value);
        }
        public string RelationshipDetails
        {
            get => _relationshipDetails;
            set => SetProperty(ref _relationshipDetails, value);
        }
        /// <summary>
        /// Copies each field from the JSON model in an object initializer, so the assignments run
        /// through the property setters. jsonModel is dereferenced directly, so passing null throws
        /// NullReferenceException rather than yielding an empty model.
        /// </summary>
        public static ApplicationofLicenseUiModel GetUiFromJsonModel(JsonModels.ApplicationofLicenseJsonModel jsonModel)
        {
            return new ApplicationofLicenseUiModel
            {
                EducationalInstitutionAddress = jsonModel.educationalInstitutionAddress,
                ApplicantName = jsonModel.applicantName,
                EducationalInstitutionName = jsonModel.educationalInstitutionName,
                ApplicantJob = jsonModel.applicantJob,
                IsHasRelationship = jsonModel.isHasRelationship,
                LicenseExpirationDate = jsonModel.licenseExpirationDate,
                PhoneNumber = jsonModel.phoneNumber,
                RelationshipDetails = jsonModel.relationshipDetails
            };
        }
        /// <summary>
        /// Maps elements in order, so result[i] corresponds to jsonList[i]. An empty list gives an
        /// empty result, while a null list throws as soon as foreach starts. A null element is
        /// passed on to GetUiFromJsonModel and throws there.
        /// </summary>
        public static List<ApplicationofLicenseUiModel> GetUiFromJsonList(List<JsonModels.ApplicationofLicenseJsonModel> jsonList)
        {
            var result = new List<ApplicationofLicenseUiModel>();
            foreach (var item in jsonList)
            {
                result.Add(GetUiFromJsonModel(item));
            }
            return result;
        }
    }
}
