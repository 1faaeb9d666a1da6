namespace JaldeZo.Enums
{
    // The category EquivalenceStep1 opens in (the service card passes 12 for the Bachelor's card 6605, 13 for the Master's card 7568).
    public static class EquivalenceCategory
    {
        /// <summary>
        /// These are plain int constants rather than enum members, so callers pass the raw number.
        /// </summary>
        public const int EquivalenceSchool = 12;
        public const int AtteStationSchool = 13;
    }
}
