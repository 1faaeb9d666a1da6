/*
 * Holds a reply status, the ids a request may return, and a list of errors.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class ApiResult
    {
        public string status { get; set; }
        public string applicationId { get; set; }
        public string certificateId { get; set; }
        public string reconsiderationRefId { get; set; }
        public List<Error> errors { get; set; }
    }
}
