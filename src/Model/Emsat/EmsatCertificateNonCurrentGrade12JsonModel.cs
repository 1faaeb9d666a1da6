namespace JaldeZo.Model.Emsat
{
    // The submit/update body of the EMSAT certificate for a non-current grade-12 student (also the draft JSON).
    public class EmsatCertificateNonCurrentGrade12JsonModel
    {
        public string applicationId { get; set; }
        public string email { get; set; }
        public string schoolName { get; set; }
        public string sisId { get; set; }
        public int? educationalZoneId { get; set; }
        public int? gradeId { get; set; }
        public int? academicYearId { get; set; }
        public string crmApplicationId { get; set; }
        public string backendRequestId { get; set; }
        public int sourceChannel { get; set; }
    }
}
