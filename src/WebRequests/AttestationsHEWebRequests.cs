/*
 * Three thin request wrappers for higher-education attestations and the to-whom-it-may-concern
 * certificate. Each is exposed through one static Instance. Each sends its model through the base
 * class's Post to a service base URL plus a fixed path and reads the reply as ReceiveJsonModel.
 * The two attestation calls share Constants.AttestationsHEUrl and differ only in the
 * ContinuousStudent or TeachingStaff suffix.
 */
using System.Threading.Tasks;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.WebRequests
{
    public class AttestationsContinousStudentHEWebRequest : WebRequestBase, IAttestationsContinousStudentHEWebRequest
    {
        public static AttestationsContinousStudentHEWebRequest Instance { get; } = new AttestationsContinousStudentHEWebRequest();

        public Task<ReceiveJsonModel> PostAttestationsContinousStudentHE(AttestationsContinousStudentHEJsonModel model)
            => Post<ReceiveJsonModel>(Constants.AttestationsHEUrl + "ContinuousStudent", model);
    }

    public class AttestationsTeachingStaffHEWebRequest : WebRequestBase, IAttestationsTeachingStaffHEWebRequest
    {
        public static AttestationsTeachingStaffHEWebRequest Instance { get; } = new AttestationsTeachingStaffHEWebRequest();

        public Task<ReceiveJsonModel> PostAttestationsTeachingStaffHE(AttestationsTeachingStaffHEJsonModel model)
            => Post<ReceiveJsonModel>(Constants.AttestationsHEUrl + "TeachingStaff", model);
    }

    public class WhomtoConcernWebRequest : WebRequestBase, IWhomtoConcernWebRequest
    {
        public static WhomtoConcernWebRequest Instance { get; } = new WhomtoConcernWebRequest();

        /// <summary>
        /// The path is appended directly with no separator, so WhomtoConcernUrl must end with the
        /// slash the path needs.
        /// </summary>
        public Task<ReceiveJsonModel> PoatWhomeTosubmit(WhomtoConcernJsonModel model)
            => Post<ReceiveJsonModel>(Constants.WhomtoConcernUrl + "CertificateWhomConcern", model);
    }
}
