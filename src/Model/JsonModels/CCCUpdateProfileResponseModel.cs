/*
 * Holds a response's message, status, status identifier and reason, all as plain strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CCCUpdateProfileResponseModel
    {
        public string Message { get; set; }
        public string Status { get; set; }
        public string Status_id { get; set; }
        public string Reason { get; set; }
    }
}
