/*
 * A document entry holds system and user names and the file as a string. Its type is a nested
 * DocumentTypeHomeTrack with an id and English and Arabic names.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class DocumentTypeHomeTrack
    {
        public String id { get; set; }
        public String englishName { get; set; }
        public String arabicName { get; set; }
    }
    public class StudentDocumentsHomeTrack
    {
        public String systemDocumentName { get; set; }
        public String userDocumentName { get; set; }
        public DocumentTypeHomeTrack documentType { get; set; }
        public String file { get; set; }
    }
}
