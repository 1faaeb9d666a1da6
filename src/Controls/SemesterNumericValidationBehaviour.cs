/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace JaldeZo.Controls
{
    internal class SemesterNumericValidationBehavior
    {
        public SemesterNumericValidationBehavior()
        {
        }
    }
}
