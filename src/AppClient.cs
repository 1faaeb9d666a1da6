/*
 * App-wide static slots: the Prism container provider and two cached models that any code may read
 * or replace.
 */
using JaldeZo.Model;
using Prism.Ioc;

namespace JaldeZo
{
    public static class AppClient
    {
        public static IContainerProvider CurrentContainer { get; set; }

        public static AttestationsModel CashedHigherEducationModel { get; set; }

        public static InquireEducationalInstitutesModel CashedInquireModel { get; set; }
    }
}
