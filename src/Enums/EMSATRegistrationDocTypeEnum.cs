/*
 * EMSAT registration document types, with explicit ids that integers must match to convert.
 */
namespace JaldeZo.Enums
{
    public enum EMSATRegistrationDocTypeEnum
    {
        PersonalPhoto = 116020002,
        MedicalReport = 116020013,
        BirthCertificate = 116020028
    }
}
