/*
 * A one-field shape that holds an error message as plain text.
 */
namespace JaldeZo.API.Model
{
    public class FailureResponse
    {
        public string ErrorMessage { get; set; }
    }
}
