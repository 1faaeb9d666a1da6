/*
 * Presents a certificate verification result as bindable properties, mapped from the verification
 * JSON model one object or one list at a time. The list mapper hands each element to the
 * single-object mapper. That mapper reads every source field through null-conditional access.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using System.Collections.Generic;

namespace JaldeZo.Model.UiModels
{
   public class CertificateVerificationDetailUIModel: NotifyPropertyChange
    {

        private string _name;
        private string _nationality;
        private string _number;
        private string _date;
        private string _certificateName;
        private string _donorInstitution;
        private string _studyCountry;
        private string _decisionContent;
        /// <summary>
        /// Keeps the nested certificate JSON object as is, exposed through the lowercase
        /// certificate property.
        /// </summary>
        private CertificateJsonModel _certificate;


        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public string Nationality { get => _nationality; set => SetProperty(ref _nationality, value); }
        public string Number { get => _number; set => SetProperty(ref _number, value); }
        public string Date { get => _date; set => SetProperty(ref _date, value); }
        public string CertificateName { get => _certificateName; set => SetProperty(ref _certificateName, value); }
        public string DonorInstitution { get => _donorInstitution; set => SetProperty(ref _donorInstitution, value); }
        public string StudyCountry { get => _studyCountry; set => SetProperty(ref _studyCountry, value); }
        public string DecisionContent { get => _decisionContent; set => SetProperty(ref _decisionContent, value); }
        public CertificateJsonModel certificate { get => _certificate; set => SetProperty(ref _certificate, value); }



        /// <summary>
        /// Every read uses ?., so a null jsonModel produces an instance whose properties are all
        /// null instead of throwing. Several names differ from their sources: for example, Number
        /// comes from certificateNo and DonorInstitution from certificateIssueInstitue.
        /// </summary>
        public static CertificateVerificationDetailUIModel GetUiFromJsonModel(CertificateVerificationDetailJsonModel jsonModel)
        {
            return new CertificateVerificationDetailUIModel
            {
                Name = jsonModel?.studentName,
                Nationality = jsonModel?.nationalityName,
                Number = jsonModel?.certificateNo,
                Date = jsonModel?.certificateDate,
                CertificateName = jsonModel?.certificateName,
                DonorInstitution = jsonModel?.certificateIssueInstitue,
                StudyCountry = jsonModel?.studyCountryName,
                DecisionContent = jsonModel?.decisionText,
                certificate = jsonModel?.certificate
            };
        }


        /// <summary>
        /// Keeps input order and count. Null elements become all-null models through the mapper,
        /// but a null jsonList itself throws when enumeration begins.
        /// </summary>
        public static List<CertificateVerificationDetailUIModel> GetUiFromJsonList(List<CertificateVerificationDetailJsonModel> jsonList)
        {
            var result = new List<CertificateVerificationDetailUIModel>();
            foreach (var item in jsonList)
            {
                result.Add(GetUiFromJsonModel(item));
            }
            return result;
        }

    }
}
