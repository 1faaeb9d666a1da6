/*
 * Plain display record for one equivalency application follow-up row; every value is a string,
 * with no change notification and no mapping.
 */
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Model.UiModels
{
    public class EquivalencyApplicationFollowUpUiModel
    {
        public string Name { get; set; }

        public string ApplicationNumber { get; set; }

        public string CertificateNo { get; set; }

        public string CertificateHead { get; set; }

        public string StudyLevel { get; set; }

        public string Status { get; set; }
    }
}
