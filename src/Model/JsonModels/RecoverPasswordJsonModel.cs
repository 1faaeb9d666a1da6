/*
 * Password recovery request: the email plus the isMobileChecked flag.
 */
namespace JaldeZo.Model.JsonModels
{
    public class RecoverPasswordJsonModel
    {
        public string email { get; set; }
        public bool isMobileChecked { get; set; }
    }
}
