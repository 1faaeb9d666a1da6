/*
 * One emirate entry with an id and English and Arabic names, nested inside
 * StudentAddressHomeTrack.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class ResidenceEmirate
    {
        public String id { get; set; }
        public String englishName { get; set; }
        public String arabicName { get; set; }
    }
}
