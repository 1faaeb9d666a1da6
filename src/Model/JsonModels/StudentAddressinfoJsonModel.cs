/*
 * The address section as flat strings. Here emirate is one string, where StudentAddress uses an
 * Emirate object, and each phone stays split into code and number fields. It has no application
 * keys, audit fields or email field.
 */
namespace JaldeZo.Model.JsonModels
{
    public class StudentAddressinfoJsonModel
    {
        public string poBox { set; get; }
        public string address { set; get; }
        public string emirate { set; get; }
        public string mobileCode { set; get; }
        public string mobileNo { set; get; }
        public string mobileCode2 { set; get; }
        public string mobileNo2 { set; get; }
        public string residencePhoneCode { set; get; }
        public string residencePhoneNo { set; get; }
        public string legalGuardianName { set; get; }
        public string legalGuardianPhoneCode { set; get; }
        public string legalGuardianPhoneNo { set; get; }
        public string legalGuardianEmail { set; get; }
    }
}
