/*
 * One service catalogue entry: ids, product number, names, group and department in both languages,
 * card links as Uri values, duration, an optional price, and flags for activity, payment,
 * audiences, portal and mobile use and popularity.
 */
using System;

namespace JaldeZo.API.Model
{
    public class NewServiceModel
    {
        public string Id { get; set; }
        public int ServiceCardId { get; set; }
        public string ProductNumber { get; set; }
        public string ProductDescription { get; set; }
        public string ServiceNameEn { get; set; }
        public string ServiceNameAr { get; set; }
        public string ServiceGroupEn { get; set; }
        public string ServiceGroupAr { get; set; }
        public string DepartmentEn { get; set; }
        public string DepartmentAr { get; set; }
        public string CustomerDescriptionEnglish { get; set; }
        public string CustomerDescriptionArabic { get; set; }
        /// <summary>
        /// Typed as Uri, so the JSON text is parsed into a Uri while deserializing.
        /// </summary>
        public Uri ServiceCardUrlen { get; set; }
        public Uri ServiceCardUrlar { get; set; }
        public string DurationDays { get; set; }
        /// <summary>
        /// Nullable long; a service with no price gives null, and IsPriceCalculated sits beside it.
        /// </summary>
        public long? Price { get; set; }
        public bool IsPriceCalculated { get; set; }
        public bool SkipPayment { get; set; }
        public bool IsActive { get; set; }
        public bool MobileApplicable { get; set; }
        public bool DoNotShowInPortal { get; set; }
        public bool IsIndividual { get; set; }
        public bool IsCorporate { get; set; }
        public bool IsPopular { get; set; }
        public string ServiceSubCode { get; set; }
        public string HmServiceSubCode { get; set; }
        public AvailableAction[] AvailableActions { get; set; }
    }

    /// <summary>
    /// Declares no members, so each AvailableActions entry deserializes to an empty object.
    /// </summary>
    public class AvailableAction
    {
    }
}
