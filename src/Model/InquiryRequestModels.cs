/*
 * Declares four model classes, none with members.
 */
namespace JaldeZo.Model
{
    public class InquireEducationalInstitutesRequest
    {
    }

    public class InquiryRequestDetails
    {
    }

    public class graduateAttestation
    {
    }

    public class AttestationrequestModel
    {
    }
}
