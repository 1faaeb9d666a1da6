/*
 * Describes one document attachment slot for an application, with its upload limits, file content
 * and status. Only Name, FileName and EnableUpload store their values through SetProperty; the
 * other members are plain auto-properties or a field.
 */
using JaldeZo.Helpers;
using System;
using System.Collections.Generic;
using System.Text;

namespace JaldeZo.Model.UiModels
{
    public class DocumentUIModel : BaseModel
    {
        public string ParentId { get; set; }
        public string ServiceId { get; set; }
        private string name;
        public string Name { get => name; set => SetProperty(ref name, value); }
        public Enums.AttachmentRequirementEnum Requirement { get; set; }
        public long DocumentType { get; set; }
        public string Metadata { get; set; }
        public string TemplateJson { get; set; }
        public object Template { get; set; }
        public string ApplicationId { get; set; }
        public byte[] File { get; set; }
        public string AttachmentConfigurationId { get; set; }
        public string Content { get; set; }
        private string fileName;

        public string FileName { get => fileName; set => SetProperty(ref fileName, value); }
        public string DocumentId { get; set; }
        public int? AllowedSize { get; set; }
        public string AllowedExtensions { get; set; }
        public List<string> AllowedExtensionsList { get; set; }
        public bool IsReturned { get; set; }

        public bool IsReturnedDocumentChanged;

        /// <summary>
        /// Starts as true, so uploading is enabled for a new instance until something sets it to
        /// false.
        /// </summary>
        private bool enableUpload = true;
        public bool EnableUpload { get => enableUpload; set => SetProperty(ref enableUpload, value); }

        public Enums.AttachmentStatusEnum StatusCode { get; set; }
        /// <summary>
        /// Recomputed on every read: the name of the StatusCode enum member is the resource key,
        /// looked up in a culture built from Settings.SavedLanguage. A key missing from the
        /// resources yields null.
        /// </summary>
        public string Status => Resources.ApplicationResource.ResourceManager.GetString(StatusCode.ToString(), new System.Globalization.CultureInfo(Settings.SavedLanguage));

    }
}
