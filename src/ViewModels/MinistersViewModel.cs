/*
 * Declares an internal view model class that has no members.
 */
namespace JaldeZo.ViewModels
{
    class MinistersViewModel
    {
    }
}
