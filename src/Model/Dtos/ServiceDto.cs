/*
 * Describes a user's service request, with the service name and the status each held as a list of
 * per-language texts. It also describes a catalogue search entry with English and Arabic text,
 * keywords and group.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.Dtos
{
    public class ServiceDto
    {
        public int requestId { get; set; }
        public int serviceId { get; set; }
        public int dashboardStatusId { get; set; }
        /// <summary>
        /// Each entry pairs a language with the text in that language.
        /// </summary>
        public List<ServiceNameDto> service { get; set; }
        public List<ServiceStatusDto> status { get; set; }
        public string action { get; set; }
        /// <summary>
        /// Kept as a string, so no date parsing happens here.
        /// </summary>
        public string creationDate { get; set; }
    }

    public class ServiceNameDto
    {
        public string language { get; set; }
        public string text { get; set; }
    }

    public class ServiceStatusDto
    {
        /// <summary>
        /// Pascal-cased, unlike ServiceNameDto, though both hold a language and a text.
        /// </summary>
        public string Language { get; set; }
        public string Text { get; set; }
    }

    public class SearchServiceCatalogDto
    {
        public int value { get; set; }
        public string englishText { get; set; }
        public string arabicText { get; set; }
        public string serviceKeywordsEnglish { get; set; }
        public string serviceKeywordsArabic { get; set; }
        public string serviceGroupEnglish { get; set; }
        public string serviceGroupArabic { get; set; }
    }
}
