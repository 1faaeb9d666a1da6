/*
 * Sends application documents to a remote REST service and merges the stored documents back into
 * local DocumentUIModel slots. Every method first checks connectivity. When offline, the string
 * and list methods return null and the bool methods return false. GetDocuments and
 * GetReturnedDocuments fill ParentId and DocumentId from the server. UploadDecuments then uses
 * DocumentId to choose between UploadDecument (POST) and UpdateDecument (PUT), which both send the
 * same multipart form. All requests go through one static RestClient taken from
 * ApiClient.Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Model.UiModels;
using Plugin.Connectivity;
using RestSharp;
using Xamarin.Forms.Internals;

namespace JaldeZo.API.Controllers
{
    public class DocumentController
    {
        /// <summary>
        /// Read once, when the class is first used, and shared by every request in this class.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;

        /// <summary>
        /// Returns the id of the new document on success, an empty string when the call fails or
        /// the reply has no id, and null when offline. UploadDecuments treats both empty and null
        /// as failure.
        /// </summary>
        public static async Task<string> UploadDecument(string applicationId, byte[] file, string fileName, long documentType, string attachmentConfigurationId,bool returned =false,AttachmentStatusEnum status= AttachmentStatusEnum.Approved)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("/Documents")
                    .AddHeader("Content-Type", "multipart/form-data")
                    .AddParameter("applicationId", applicationId)
                    .AddParameter("documentType", documentType)
                    .AddParameter("attachmentConfigurationId", attachmentConfigurationId)
                    .AddParameter("returned", returned)
                    .AddParameter("status", (int)status)
                    .AddParameter("channel", 2)
                    .AddFile("file", file, fileName);

                var response = await client.ExecutePostAsync<UploadAttachmentResponseModel>(request);

                // A successful HTTP status alone is not enough; the reply must also carry a
                // non-empty Result.Id.
                if (response.IsSuccessful && response.Data != null && response.Data.Result != null && !string.IsNullOrEmpty(response.Data.Result.Id))
                {
                    return response.Data.Result.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the document identified by parentDocumentID using the same form fields as
        /// UploadDecument plus "Id". On success it returns parentDocumentID itself, because the
        /// reply body is not read for an id.
        /// </summary>
        public static async Task<string> UpdateDecument(string parentDocumentID,string applicationId, byte[] file, string fileName, long documentType, string attachmentConfigurationId, bool returned = false, AttachmentStatusEnum status = AttachmentStatusEnum.Approved)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("/Documents", Method.PUT)
                    .AddHeader("Content-Type", "multipart/form-data")
                    .AddParameter("applicationId", applicationId)
                    .AddParameter("documentType", documentType)
                    .AddParameter("attachmentConfigurationId", attachmentConfigurationId)
                    .AddParameter("Id", parentDocumentID)
                     .AddParameter("returned", returned)
                    .AddParameter("status", (int)status)
                    .AddParameter("channel", 2)
                    .AddFile("file", file, fileName);

                // Uses the request's PUT method.
                var response = await client.ExecuteAsync<UploadAttachmentResponseModel>(request);

                return response.IsSuccessful ? parentDocumentID : string.Empty;
            }
            return null;
        }

        /// <summary>
        /// Returns false both when offline and when the server rejects the delete, so callers
        /// cannot tell the two cases apart.
        /// </summary>
        public static async Task<bool> DeleteDocument(string parentDocumnetId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest($"/Documents/{parentDocumnetId}", Method.DELETE);

                var response = await client.ExecuteAsync(request);

                return response.IsSuccessful;
            }
            return false;
        }

        /// <summary>
        /// Mutates the passed DocumentUIModel objects in place and returns the same objects. The
        /// result is sorted by Requirement when order is true, and is the original sequence
        /// otherwise.
        /// </summary>
        public static async Task<IEnumerable<DocumentUIModel>> GetDocuments(string applicationId, IEnumerable<DocumentUIModel> documents, bool order = true, bool isEditWithoutSave = false)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // An empty or null list is returned as is, without calling the server.
                if (documents == null || !documents.Any())
                {
                    return documents;
                }

                var request = new RestRequest($"/Documents/Application/{applicationId}");

                var response = await client.ExecuteGetAsync<AttachmentDraftModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await AccountController.Run(async () => await GetDocuments(applicationId, documents), 1, TimeSpan.FromSeconds(5));
                }

                if (!response.IsSuccessful)
                {
                    return documents;
                }

                if (response.Data == null || response.Data.Result == null || !response.Data.Result.Any())
                {
                    return documents;
                }

                // Each server entry fills the first local slot with the same
                // AttachmentConfigurationId that has no FileName and no DocumentId. For example,
                // two local slots for configuration "A" and two server entries for "A" fill slot 1
                // and then slot 2. The first filled slot now has a FileName, so the second entry
                // skips it.
                foreach (var item in response.Data.Result)
                {
                    var document = documents.FirstOrDefault(x => x.AttachmentConfigurationId == item.AttachmentConfigurationId && string.IsNullOrEmpty(x.FileName) && string.IsNullOrEmpty(x.DocumentId));

                    if (document != null)
                    {
                        document.ParentId = item.Id;
                        document.FileName = item.DocumentNameEn;
                        // When the annotation list is empty, DocumentId stays null.
                        // UploadDecuments will then POST this slot again rather than PUT it.
                        document.DocumentId = item.Annotation.FirstOrDefault()?.Id.ToString();
                        // Marks every matched slot _New, whatever status the server holds.
                        // GetReturnedDocuments copies the server status instead.
                        document.StatusCode = AttachmentStatusEnum._New;
                        document.IsReturned = item.Returned;
                    }
                }

                return order ? documents.OrderBy(x => x.Requirement).ToList() : documents;
            }
            return null;
        }

        /// <summary>
        /// Fetches one annotation by id and wraps its id, file name and content in a new
        /// DocumentUIModel. It returns null when offline, when the call fails or when the reply has
        /// no body.
        /// </summary>
        public static async Task<DocumentUIModel> GetDocumentContent(string decumentId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest($"/Documents/annotations/{decumentId}");

                var response = await client.ExecuteGetAsync<Attachment>(request);

                if (!response.IsSuccessful || response.Data == null)
                {
                    return null;
                }

                return new DocumentUIModel
                {
                    DocumentId = response.Data.Id,
                    FileName = response.Data.FileName,
                    Content = response.Data.Content
                };
            }
            return null;
        }

        /// <summary>
        /// Same fetch and slot matching as GetDocuments. It differs in three ways: it keeps the
        /// server status, it returns the retried result after an Unauthorized reply, and it always
        /// sorts by Requirement.
        /// </summary>
        public static async Task<IEnumerable<DocumentUIModel>> GetReturnedDocuments(string applicationId, IEnumerable<DocumentUIModel> documents)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (documents == null || !documents.Any())
                {
                    return documents;
                }

                var request = new RestRequest($"/Documents/Application/{applicationId}");

                var response = await client.ExecuteGetAsync<AttachmentDraftModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    IEnumerable<DocumentUIModel> retried = null;
                    // The retry writes its result into the captured local. If that local is still
                    // null afterwards, the caller gets its own list back unchanged.
                    await AccountController.Run(async () => retried = await GetReturnedDocuments(applicationId, documents), 1 ,TimeSpan.FromSeconds(5));
                    return retried ?? documents;
                }

                if (!response.IsSuccessful)
                {
                    return documents;
                }


                if (response.Data == null || response.Data.Result == null || !response.Data.Result.Any())
                {
                    return documents;
                }

                foreach (var item in response.Data.Result)
                {
                    var document = documents.FirstOrDefault(x => x.AttachmentConfigurationId == item.AttachmentConfigurationId && string.IsNullOrEmpty(x.FileName) && string.IsNullOrEmpty(x.DocumentId));

                    if (document != null)
                    {
                        document.ParentId = item.Id;
                        document.FileName = item.DocumentNameEn;
                        document.DocumentId = item.Annotation.FirstOrDefault()?.Id.ToString();
                        document.StatusCode =(AttachmentStatusEnum) item.Status;
                        // IsReturned is true only when the server status equals 116020001.
                        document.IsReturned = item.Status == 116020001;
                    }
                }

                // The chained assignment gives IsReturned and EnableUpload the same value. A
                // rejected document with a file name becomes true. An approved, not-returned
                // document with a file name becomes false. Any slot still lacking a FileName
                // becomes true, so it stays uploadable.
                documents.ForEach(x =>
                {
                    x.IsReturned = x.EnableUpload = x.IsReturned || x.StatusCode == AttachmentStatusEnum.Rejected || string.IsNullOrEmpty(x.FileName);
                });

                return documents.OrderBy(x => x.Requirement).ToList();
            }
            return null;
        }

        /// <summary>
        /// Processes items in order and stops at the first failure. Items before it have already
        /// been sent, so a false result can mean a partial upload.
        /// </summary>
        public static async Task<bool> UploadDecuments(IEnumerable<DocumentUIModel> list)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                foreach (var item in list)
                {
                    string documentId = null;
                    // A slot with no DocumentId has never been stored and is created. Otherwise
                    // the existing document, found by ParentId, is replaced.
                    if (string.IsNullOrEmpty(item.DocumentId))
                    {
                        documentId = await DocumentController.UploadDecument(item.ApplicationId, item.File, item.FileName, item.DocumentType, item.AttachmentConfigurationId, item.IsReturned, item.StatusCode);
                    }
                    else
                    {
                        documentId = await DocumentController.UpdateDecument(item.ParentId, item.ApplicationId, item.File, item.FileName, item.DocumentType, item.AttachmentConfigurationId, item.IsReturned, item.StatusCode);
                    }


                    // Covers both the empty string for a failed call and null for lost
                    // connectivity.
                    if (string.IsNullOrEmpty(documentId))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the raw server entries, or null when offline, on failure, on an empty result, or
        /// when the retry yields nothing.
        /// </summary>
        public static async Task<List<Result>> GetDocuments(string applicationId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest($"/Documents/Application/{applicationId}");

                var response = await client.ExecuteGetAsync<AttachmentDraftModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    List<Result> retried = null;
                    await AccountController.Run(async () => retried = await GetDocuments(applicationId), 1, TimeSpan.FromSeconds(5));
                    return retried;
                }

                if (!response.IsSuccessful)
                {
                    return null;
                }

                if (response.Data == null || response.Data.Result == null || !response.Data.Result.Any())
                {
                    return null;
                }

                // Keeps only entries whose Direction is false.
                return response.Data.Result.Where(x => !x.Direction).ToList();
            }
            return null;
        }
    }
}
