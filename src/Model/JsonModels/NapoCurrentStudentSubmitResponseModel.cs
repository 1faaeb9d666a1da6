/*
 * Result of a submission: the application id and two int status codes, with reason text and a
 * BadRequestJsonResponse that can carry the error details.
 */
namespace JaldeZo.Model.JsonModels
{
    public class NapoCurrentStudentSubmitResponseModel
    {
        public string applicationId { get; set; }
        public int status { get; set; }
        public int status_id { get; set; }
        public string reason { get; set; }
        public BadRequestJsonResponse bad_response { get; set; }
    }
}
