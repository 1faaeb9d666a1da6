/*
 * Builds an attachment-configuration key from an application's answers and uses such a key to load
 * the document list for a service application. GetAttachmentConfiguration produces the key, which
 * a caller passes as attachmentConfig to GetAttachmentConfig. That method fetches the
 * configuration from the service catalog, then loads either returned or regular documents for it.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Model.UiModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace JaldeZo.ViewModels.CertificateEquivalencyHigherEducation
{
    public class EquivalencyHEHelper
    {
        #region General Methods

        /// <summary>
        /// Returns an empty collection when the configuration or documents are null or empty, or
        /// when any call throws; Hide sits in finally so it runs even if an await fails.
        /// </summary>
        public static async Task<ObservableCollection<DocumentUIModel>> GetAttachmentConfig(string serviceId, string crmApplicationId
            , ServiceStatusEnum serviceStatus, string attachmentConfig)
        {
            ObservableCollection<DocumentUIModel> attachmentList = new ObservableCollection<DocumentUIModel>();
            CallApi.Show();
            try
            {
                var attachmentConfiguration = await ServiceCatalogController.GetAttachmentsConfig(serviceId, crmApplicationId, attachmentConfig);

                if (attachmentConfiguration != null && attachmentConfiguration.Any())
                {

					// Returned applications use the returned-documents call; every other status
					// uses the regular one, both with the same configuration.
					var documents = serviceStatus == ServiceStatusEnum.Returned ?
						await DocumentController.GetReturnedDocuments(crmApplicationId, attachmentConfiguration) :
						await DocumentController.GetDocuments(crmApplicationId, attachmentConfiguration);

					if (documents != null && documents.Any())
                    {
                        attachmentList = new ObservableCollection<DocumentUIModel>(documents);
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                CallApi.Hide();
            }
            return attachmentList;
        }

        /// <summary>
        /// Example: category 3, any language id other than 116020002, residency "1", graduated
        /// within ten years, study level 1 gives "3-englisharabic-resident-graduation10years-phd";
        /// categories outside 1 to 4 yield an empty string.
        /// </summary>
        public static string GetAttachmentConfiguration(int categoryStatus, string selectedCertificateLanguageId, string selectResidencyStatusId, int graduationYear, int studyLevelId)
        {
            string attachmentConfig = string.Empty;

            string certificateLanguageName = selectedCertificateLanguageId == "116020002" ? "notenglisharabic"
                : "englisharabic";

            // int.Parse throws on a null or non-numeric id.
            string residencyStatusName = int.Parse(selectResidencyStatusId) == 1 ? "resident" : "notresident";

            // Compares against the current year, so the same graduation year can change bucket
            // over time.
            string categoryStatusName = DateTime.Now.Year - graduationYear <= 10 ? "graduation10years" : "notgraduation10years";

            string typeName = studyLevelId == 1 ? "phd" : "notphd";

            if (categoryStatus == 1 || categoryStatus == 2)
            {
                attachmentConfig = $"{categoryStatus}-{certificateLanguageName}-{residencyStatusName}";
            }


            if (categoryStatus == 3 || categoryStatus == 4)
            {
                attachmentConfig = $"{categoryStatus}-{certificateLanguageName}-{residencyStatusName}-{categoryStatusName}-{typeName}";
            }

            return attachmentConfig;
        }
        #endregion
    }
}
