/*
 * Service type codes; the one member carries a fixed numeric code.
 */
namespace JaldeZo.Enums
{
    public enum ServieTypes
    {
        WhometoConcern = 7582
    }
}
