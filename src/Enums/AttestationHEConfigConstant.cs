/*
 * Attestation config keys and an array that lists all three. The array reads the const fields
 * declared below, and consts are compile-time values, so declaration order doesn't matter.
 */
namespace JaldeZo.Enums
{
    public class AttestationHEConfigConstant
    {


        public static string[] AttestationHEConfigs = new string[]{
            staffAttestation, regenrolledAttestation, graduateAttestation
        };

        public const string staffAttestation = "staffAttestation";
        public const string regenrolledAttestation = "regenrolledAttestation";
        public const string graduateAttestation = "graduateAttestation";
    }
}
