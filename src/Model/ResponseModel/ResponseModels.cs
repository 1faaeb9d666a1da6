/*
 * Reply shapes: the about-us content, a registration reply with status code, message, reason and
 * token, and the contact-us reply, which carries only a status.
 */
namespace JaldeZo.Model.ResponseModel
{
    public class AboutUsApiResult
    {
        public ContentModel AboutUs { get; set; }
    }

    public class RegistrationAPIResponce
    {
        public int Status { get; set; }
        public string message { get; set; }
        public string Reason { get; set; }
        public string Token { get; set; }
    }

    public class CantactUsResponseModel
    {
        public int status { get; set; }
    }
}
