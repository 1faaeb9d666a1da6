/*
 * Holds the home screen's data shapes: news items, service catalogue entries and levels, a user's
 * service requests in display form, and a user count with a link. Three of the types have no
 * members.
 */
using System;

namespace JaldeZo.Model
{
    public class NewsModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string details { get; set; }
        public DateTime publishDate { get; set; }
        public string mobileRollupImage { get; set; }
        public string serverRelativeUrl { get; set; }
    }

    public class ServicesCatalogModel
    {
        public int ID { get; set; }
        public string Content { get; set; }
    }

    public class ServiceCatalogModel
    {
    }

    public class ServiceLevelModel
    {
        public string Title { get; set; }
    }

    public class ServicessLevelModel
    {
        public int id { get; set; }
        public string englishName { get; set; }
        /// <summary>
        /// Keeps both English and Arabic names, unlike ServiceLevelModel's single Title.
        /// </summary>
        public string arabicName { get; set; }
    }

    /// <summary>
    /// A single-text counterpart of SearchServiceCatalogDto's English and Arabic pairs.
    /// </summary>
    public class ServiceCatalog
    {
        public int Value { get; set; }
        public string Text { get; set; }
        public string ServiceKeywords { get; set; }
        public string ServiceGroup { get; set; }
    }

    /// <summary>
    /// A flat, single-language counterpart of ServiceDto. RequestId is a string here, while
    /// ServiceDto's requestId is an int.
    /// </summary>
    public class ServiceModel
    {
        public string RequestId { get; set; }
        public int ServiceId { get; set; }
        public int dashboardStatusId { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public string Action { get; set; }
        public string RequestDate { get; set; }
    }

    public class NumberOfUserModel
    {
        public int numberOfUsers { get; set; }
        public string url { get; set; }
    }

    public class SearchKeyWordJsonModel
    {
    }

    public class ServiceKeywordsModel
    {
    }
}
