/*
 * Upload response: the payload, a success flag, a numeric status code and error fields typed
 * object, so any JSON error shape is accepted.
 */
namespace JaldeZo.API.Model
{
    public class UploadAttachmentResponseModel
    {
        public Result Result { get; set; }
        public bool CompletedWithSuccess { get; set; }
        public long StatusCode { get; set; }

        public object ErrorMessage { get; set; }
        public object ErrorCode { get; set; }
        public object CrmApiResponseError { get; set; }

    }
}
