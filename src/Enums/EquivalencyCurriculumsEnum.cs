/*
 * Curriculum options for equivalency, numbered 1 to 4 with Other last.
 */
namespace JaldeZo.Enums
{
    public enum EquivalencyCurriculumsEnum
    {

        Arabic = 1,
        American = 2,
        British = 3,
        Other = 4
    }
}
