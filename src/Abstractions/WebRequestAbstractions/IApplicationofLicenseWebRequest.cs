/*
 * Declares license application and renewal submissions. Both take ApplicationofLicenseJsonModel
 * and return a ReceiveJsonModel.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IApplicationofLicenseWebRequest
    {
        Task<ReceiveJsonModel> PostApplicationLicense(ApplicationofLicenseJsonModel model);
        Task<ReceiveJsonModel> PostRenewApplicationLicense(ApplicationofLicenseJsonModel model);
    }
}
