/*
 * Declares no members, so an instance carries no data.
 */
namespace JaldeZo.Model.JsonModels
{
    public class ComplainJsonmodel
    {
    }
}
