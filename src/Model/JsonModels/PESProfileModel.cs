/*
 * PESProfileModel reuses every field of PESProfileJsonModel, and PESProfileApiResult pairs it with
 * a status string.
 */
namespace JaldeZo.Model.JsonModels
{
    public class PESProfileModel : PESProfileJsonModel
    {
    }

    public class PESProfileApiResult
    {
        public PESProfileModel profile { get; set; }
        public string status { get; set; }
    }
}
