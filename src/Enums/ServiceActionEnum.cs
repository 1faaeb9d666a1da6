/*
 * Service actions NEW, EDIT and VIEW, numbered 0 to 2.
 */
namespace JaldeZo.Enums
{
    public enum ServiceActionEnum
    {
        NEW,
        EDIT,
        VIEW
    }
}
