namespace JaldeZo.Enums
{
    // The catalogue level the guest home's tiles open (NewServiceCatalog's level ids: 1 all, 2 higher, 3 general education).
    public enum ServicesType
    {
        /// <summary>
        /// The numbers, not the names, give the level; for example, 3 is general education.
        /// </summary>
        HigherCommittee = 1,
        OtherServices = 2,
        Commercial = 3
    }
}
