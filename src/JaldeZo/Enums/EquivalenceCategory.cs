namespace JaldeZo.Enums
{
    // The category EquivalenceStep1 opens in (the service card passes 12 for equivalency, 13 for attestation).
    public static class EquivalenceCategory
    {
        public const int EquivalenceSchool = 12;
        public const int AtteStationSchool = 13;
    }
}
