/*
 * Dashboard kinds: All, active and Complete, numbered 0 to 2.
 */
namespace JaldeZo.Enums
{
    public enum DashbordType
    {
        All,
        active,
        Complete,
    }
}
