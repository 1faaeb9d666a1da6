namespace JaldeZo.API.Model
{
    public class SubServiceDetails
    {
        public Details details { get; set; }
        public object additionalFieldsArabic { get; set; }
        public object additionalFieldsEnglish { get; set; }
    }
}
