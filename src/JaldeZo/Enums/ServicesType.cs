namespace JaldeZo.Enums
{
    // The catalogue level a home tile opens (NewServiceCatalog's level ids: 1 all, then the service groups).
    public enum ServicesType
    {
        All = 1,
        HigherCommittee = 2,
        OtherServices = 3,
        Commercial = 4
    }
}
