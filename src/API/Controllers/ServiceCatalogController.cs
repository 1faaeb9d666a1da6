/*
 * Wraps the REST endpoints for services and application drafts, all sent through one shared
 * RestClient. Draft calls (SaveDraft, UpdateDraft, GetDraft) create, replace and read an
 * application record. The catalog calls turn server models into UI models in the saved language
 * and cache the service list through DataManager. GetServiceByCardId and GetAttachmentsConfig
 * build on the same service endpoints. On a 401, each call hands a repeat of itself to
 * AccountController.Run and returns what that repeat produced. Calls that check connectivity
 * return null when offline rather than throwing.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using Plugin.Connectivity;
using RestSharp;

#endregion

namespace JaldeZo.API.Controllers
{
    public class ServiceCatalogController
    {
        /// <summary>
        /// Taken once from ApiClient.Instance when the class is first used, so every call here
        /// shares that client's base URL and authenticator.
        /// </summary>
        static RestClient client = ApiClient.Instance.Client;

        /// <summary>
        /// DRAFT matches the default status of 1 used by SaveDraft and UpdateDraft.
        /// </summary>
        public enum CRMApplicationStatus { DRAFT = 1, PENDING_PAYMENT = 116020005 }

        /// <summary>
        /// Posts a new application with its draft payload and returns the server's parsed reply.
        /// Unlike the read methods, it does not check connectivity first, so an offline call
        /// reaches RestSharp and comes back as a transport error.
        /// </summary>
        public static async Task<ServiceDraftResponse> SaveDraft(string serviceId, object draftJSON, int status = 1)
        {
            // The anonymous object is serialized by property name, so these names are the JSON
            // keys; source is fixed at 2 for every request this class sends.
            var request = new RestRequest("/Application")
                .AddJsonBody(
                    new
                    {
                        serviceId = serviceId,
                        status = status,
                        draftJSON = draftJSON,
                        source = 2
                    });

            var response = await client.ExecutePostAsync<ServiceDraftResponse>(request);

            // The lambda writes into retried and Run is awaited before returning it. If Run never
            // invokes the lambda, the caller receives null rather than an exception.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ServiceDraftResponse retried = null;
                await AccountController.Run(async () => retried = await SaveDraft(serviceId, draftJSON, status));
                return retried;
            }

            // A transport failure (no response at all) is raised as ConnectionErrorException so
            // callers can tell it apart from an HTTP error, which is thrown below with the
            // response body as its message.
            if (response.ResponseStatus == ResponseStatus.Error)
            {
                throw new ConnectionErrorException();
            }

            if (!response.IsSuccessful)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }

            return response.Data;
        }

        /// <summary>
        /// Replaces an existing application, identified by crmId, through a PUT to the same
        /// /Application path that SaveDraft posts to. draftJSON is a string here, so it is
        /// serialized as a JSON string value rather than as a nested object.
        /// </summary>
        public static async Task<ServiceDraftResponse> UpdateDraft(string crmId, string serviceId, string orderNumber, string draftJSON, int status = 1)
        {
            var request = new RestRequest("/Application", Method.PUT)
                .AddJsonBody(
                    new
                    {
                        crmId = crmId,
                        serviceId = serviceId,
                        status = status,
                        orderNumber = orderNumber,
                        draftJSON = draftJSON,
                        source = 2
                    });

            // ExecuteAsync is used because the method is carried on the request as PUT; the error
            // handling that follows matches SaveDraft.
            var response = await client.ExecuteAsync<ServiceDraftResponse>(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ServiceDraftResponse retried = null;
                await AccountController.Run(async () => retried = await UpdateDraft(crmId, serviceId, orderNumber, draftJSON, status));
                return retried;
            }

            if (response.ResponseStatus == ResponseStatus.Error)
            {
                throw new ConnectionErrorException();
            }

            if (!response.IsSuccessful)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }

            return response.Data;
        }

        /// <summary>
        /// Fetches every service, keeps those flagged MobileApplicable, maps them to UI models in
        /// the saved language and returns them sorted by ServiceName. It returns null when offline
        /// and an empty list when the server sends none.
        /// </summary>
        public static async Task<List<NewServiceUIModel>> GetServices(bool isPopular = false)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("/Services");

                var response = await client.ExecuteGetAsync<List<NewServiceModel>>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    List<NewServiceUIModel> retried = null;
                    await AccountController.Run(async () => retried = await GetServices(isPopular));
                    return retried;
                }

                // There is no separate ResponseStatus check here, so a transport failure also
                // lands in this branch and is thrown as a plain Exception.
                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                var serviceList = new List<NewServiceUIModel>();

                if (response.Data == null || !response.Data.Any())
                {
                    return serviceList;
                }

                // Decides once which language fields are shown. Any saved value other than "ar"
                // selects the English fields.
                var isArabic = Settings.SavedLanguage == "ar";
                response.Data.Where(x => x.MobileApplicable).ToList().ForEach(x =>
                {
                    // The _Search fields take the opposite language from the displayed ones, so a
                    // search can match either name. LocalImage is chosen from the English group
                    // name: "Higher" selects the higher education image, otherwise "General"
                    // selects the general one, and anything else gets the certifications image.
                    serviceList.Add(
                    new NewServiceUIModel
                    {
                        Id = x.Id,
                        CustomerDescription = isArabic ? x.CustomerDescriptionArabic : x.CustomerDescriptionEnglish,
                        Department = isArabic ? x.DepartmentAr : x.DepartmentEn,
                        DoNotShowInPortal = x.DoNotShowInPortal,
                        AvailableActions = x.AvailableActions,
                        DurationDays = x.DurationDays,
                        HmServiceSubCode = x.HmServiceSubCode,
                        IsActive = x.IsActive,
                        MobileApplicable = x.MobileApplicable,
                        IsCorporate = x.IsCorporate,
                        IsIndividual = x.IsIndividual,
                        IsPopular = x.IsPopular,
                        IsPriceCalculated = x.IsPriceCalculated,
                        Price = x.Price,
                        ProductDescription = x.ProductDescription,
                        ProductNumber = x.ProductNumber,
                        ServiceGroupName = isArabic ? x.ServiceGroupAr : x.ServiceGroupEn,
                        ServiceCardId = x.ServiceCardId,
                        ServiceCardUrl = isArabic ? x.ServiceCardUrlar : x.ServiceCardUrlen,
                        ServiceName = isArabic ? x.ServiceNameAr : x.ServiceNameEn,
                        ServiceSubCode = x.ServiceSubCode,
                        SkipPayment = x.SkipPayment,
                        LocalImage = x.ServiceGroupEn.Contains("Higher") ? $"HigherEducation_Inactive" : x.ServiceGroupEn.Contains("General") ? $"GeneralEducation_Inactive" : $"Certifications_Inactive",
                        Department_Search = isArabic ? x.DepartmentEn : x.DepartmentAr,
                        ServiceGroupName_Search = isArabic ? x.ServiceGroupEn : x.ServiceGroupAr,
                        ServiceName_Search = isArabic ? x.ServiceNameEn : x.ServiceNameAr
                    });
                });

                // The popular filter is applied before caching, so with isPopular set, only
                // popular services are passed to DataManager.
                if (isPopular)
                {
                    serviceList = serviceList.Where(x => x.IsPopular).ToList();
                }

                // A failure while caching is reported and swallowed, so the caller still gets the
                // list even when the local store cannot be written.
                try
                {
                    DataManager<NewServiceUIModel>.Instance.Insert(serviceList.OrderBy(x => x.ServiceName).ToList());
                }
                catch (Exception ex) 
                { 
                    CommonUtils.ReportException(ex);
                }

                return serviceList.OrderBy(x => x.ServiceName).ToList();
            }

            return null;
        }

        /// <summary>
        /// Reads the details model of one service, with the same 401 retry and error handling as
        /// SaveDraft; it returns null when offline.
        /// </summary>
        public static async Task<ServiceDetailsModel> GetServiceDetails(string serviceId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest($"/Services/{serviceId}/Details");

                var response = await client.ExecuteGetAsync<ServiceDetailsModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    ServiceDetailsModel retried = null;
                    await AccountController.Run(async () => retried = await GetServiceDetails(serviceId));
                    return retried;
                }

                if (response.ResponseStatus == ResponseStatus.Error)
                {
                    throw new ConnectionErrorException();
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                return response.Data;
            }

            return null;
        }

        /// <summary>
        /// Loads the service details and turns the attachments of one document configuration into
        /// DocumentUIModel items tied to applicationId. It returns an empty list when no
        /// configuration or attachment list is found and null when offline.
        /// </summary>
        public static async Task<List<DocumentUIModel>> GetAttachmentsConfig(string serviceId, string applicationId, string selectedConfig = null, bool order = true, bool isEditWithoutSave = false)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest($"/Services/{serviceId}/Details");

                var response = await client.ExecuteGetAsync<ServiceDetailsModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    List<DocumentUIModel> retried = null;
                    // selectedConfig is lowercased for the repeat, which is harmless because the
                    // match below lowercases both sides.
                    await AccountController.Run(async () => retried = await GetAttachmentsConfig(serviceId, applicationId, selectedConfig?.ToLower(), order, isEditWithoutSave));
                    return retried;
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                var list = new List<DocumentUIModel>();

                if (response.Data == null || response.Data.DocumentServiceConfigurations == null ||
                    !response.Data.DocumentServiceConfigurations.Any())
                {
                    return list;
                }

                Attachment[] attachments = new Attachment[] { };

                // With no name given, the first configuration is used; the emptiness check above
                // guarantees that one exists.
                if (selectedConfig == null)
                {
                    attachments = response.Data.DocumentServiceConfigurations.FirstOrDefault().Attachments;
                }
                else
                {
                    // Matches on NameEn regardless of case, so "Basic" and "BASIC" select the same
                    // configuration. With no match, the null-conditional gives null attachments
                    // and the method returns an empty list.
                    attachments = response.Data.DocumentServiceConfigurations.FirstOrDefault(x => x.NameEn.ToLower().Equals(selectedConfig.ToLower()))?.Attachments;
                }

                if (attachments == null)
                {
                    return list;
                }

                // A configuration with a single attachment of this document type is expanded to
                // three copies of that one attachment, so three items with the same ParentId are
                // produced.
                if (attachments.Count() == 1 && attachments.FirstOrDefault().DocumentType == 116020014)
                {
                    var attachment = attachments.FirstOrDefault();
                    attachments = new Attachment[] { attachment, attachment, attachment };
                }

                foreach (var attachment in attachments)
                {
                    // A missing or zero AllowedSize falls back to 5; for example, null or 0
                    // becomes 5, while 10 stays 10.
                    var item = new DocumentUIModel
                    {
                        ParentId = attachment.Id.ToString(),
                        ApplicationId = applicationId,
                        Name = Settings.SavedLanguage == "ar"
                        ? attachment.NameAr
                        : attachment.NameEn,
                        AttachmentConfigurationId = attachment.AttachmentConfigurationId,
                        Content = attachment.Content,
                        DocumentType = attachment.DocumentType,
                        FileName = attachment.FileName,
                        Metadata = attachment.Metadata,
                        Requirement = (AttachmentRequirementEnum)attachment.Requirement,
                        ServiceId = attachment.ServiceId,
                        Template = attachment.Template,
                        TemplateJson = attachment.TemplateJson,
                        AllowedSize = attachment.AllowedSize == 0 || attachment.AllowedSize == null ? 5 : attachment.AllowedSize,
                        AllowedExtensions = attachment.AllowedExtensions,
                        AllowedExtensionsList = attachment.AllowedExtensionsList
                    };

                    // The display string and the list of extensions are defaulted separately, so
                    // an attachment can end up with a server string but the default list, or the
                    // reverse.
                    if (string.IsNullOrWhiteSpace(item.AllowedExtensions))
                    {
                        item.AllowedExtensions = $".pdf, .docx. .doc, .xls , .xlsx, .jpg, .png";
                    }
                    if(item.AllowedExtensionsList == null || !item.AllowedExtensionsList.Any())
                    {
                        item.AllowedExtensionsList = new List<string> { ".pdf", ".docx", ".doc", ".xls", ".xlsx", ".jpg", ".png" };
                    }

                    list.Add(item);
                }

                // Sorting follows the numeric order of AttachmentRequirementEnum. OrderBy is
                // stable, so items with equal requirements keep their server order.
                return order ? list.OrderBy(x => x.Requirement).ToList() : list;
            }

            return null;
        }

        /// <summary>
        /// Reads an application and its draft by id. Unlike SaveDraft, it does not separate
        /// transport errors from HTTP errors; both throw a plain Exception.
        /// </summary>
        public static async Task<ServiceDraftResponse> GetDraft(string applicationId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest($"/Application/{applicationId}");

                var response = await client.ExecuteGetAsync<ServiceDraftResponse>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    ServiceDraftResponse retried = null;
                    await AccountController.Run(async () => retried = await GetDraft(applicationId));
                    return retried;
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                return response.Data;
            }

            return null;
        }

        /// <summary>
        /// Looks up a service by its card id by fetching the full catalog through GetServices. That
        /// call also refreshes the DataManager cache as a side effect.
        /// </summary>
        public static async Task<NewServiceUIModel> GetServiceByCardId(int serviceCardId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var services = await GetServices();

                if (services != null && services.Any())
                {
                    // Returns null when no service has that card id, the same result as being
                    // offline.
                    return services.FirstOrDefault(x => x.ServiceCardId == serviceCardId);
                }

                return null;
            }

            return null;
        }
    }
}
