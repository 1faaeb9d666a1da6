/*
 * Plain data shape for one exam lookup entry: an integer id and two name strings.
 */
using Newtonsoft.Json;

namespace JaldeZo.API.Controllers
{
    public class EmsatExamLookupResponse
    {
        public int id { get; set; }
        public string NameEN { get; set; }
        public string NameAR { get; set; }
    }
}
