/*
 * Shapes that a JSON deserializer fills by property name for a configuration response: lists of
 * genders, countries, areas, cities, emirates and passport issue places. Emirates and passport
 * issue places share the AssessmentSpecification shape with English and Arabic names, and genders
 * use ActionItemStatus, a plain id and name pair.
 */
using System;
using System.Collections.Generic;

namespace JaldeZo.API.Model
{
    public class ConfigurationModel
    {
        public List<ActionItemStatus> Genders { get; set; }
        public List<Country> Countries { get; set; }
        public List<UaeArea> UaeAreas { get; set; }
        public List<City> Cities { get; set; }
        public List<AssessmentSpecification> Emirates { get; set; }
        public List<AssessmentSpecification> PassportIssuePlaces { get; set; }
    }

    public class Country
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public string CountryCode { get; set; }
        public bool IsArabic { get; set; }
        public int WebsiteId { get; set; }
        /// <summary>
        /// These ids are nullable, so a missing or null JSON value stays null instead of becoming
        /// 0; WebsiteId is not nullable and defaults to 0.
        /// </summary>
        public int? AttestationId { get; set; }
        public int? EquivalencyId { get; set; }
        public int? Cccid { get; set; }
        public int? Pesid { get; set; }
        public int? NapoId { get; set; }
        public int? Emsatid { get; set; }
    }

    public class ActionItemStatus
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class AssessmentSpecification
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
    }

    public class UaeArea
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class City
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
