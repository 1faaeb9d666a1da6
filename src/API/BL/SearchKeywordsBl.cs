/*
 * Declares an empty public class with no members or state.
 */
namespace JaldeZo.API.BL
{
    public class SearchKeywordsBl
    {
    }
}
