/*
 * Renders one row per DocumentUIModel in DocumentSource. All rows are rebuilt from scratch when
 * the source is replaced, when it raises CollectionChanged, when IsEnabled changes, and after an
 * upload or delete. Upload picks a file and checks its format, extension and size. It stores the
 * bytes on the model and, when the model has an ApplicationId, sends the file to
 * DocumentController, creating or replacing it depending on DocumentId. Delete removes any server
 * copy, then clears the model's file fields.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>
    /// The attachments of a service step: one row per DocumentUIModel with its name, the chosen file, and upload / delete
    /// buttons; a picked file is uploaded to the application's documents (or replaces the uploaded one) at once.
    /// </summary>
    public class UploadDocumentControl : ContentView
    {
        /// <summary>
        /// The callback moves the CollectionChanged subscription from the old source to the new
        /// one. A source without INotifyCollectionChanged still renders, but only refreshes on the
        /// other triggers.
        /// </summary>
        public static readonly BindableProperty DocumentSourceProperty = BindableProperty.Create(nameof(DocumentSource), typeof(IEnumerable), typeof(UploadDocumentControl), null,
            propertyChanged: (b, o, n) => ((UploadDocumentControl)b).SourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty PickMediaOptionProperty = BindableProperty.Create(nameof(PickMediaOption), typeof(PickMediaOptionsEnum), typeof(UploadDocumentControl), PickMediaOptionsEnum.All);

        readonly StackLayout rows = new StackLayout();

        public UploadDocumentControl()
        {
            Content = rows;
            // Button states are read from IsEnabled only while rows are built, so a change needs a
            // rebuild to show.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IsEnabled))
                {
                    Build();
                }
            };
        }

        public IEnumerable DocumentSource { get => (IEnumerable)GetValue(DocumentSourceProperty); set => SetValue(DocumentSourceProperty, value); }
        public PickMediaOptionsEnum PickMediaOption { get => (PickMediaOptionsEnum)GetValue(PickMediaOptionProperty); set => SetValue(PickMediaOptionProperty, value); }

        void SourceChanged(INotifyCollectionChanged oldSource, INotifyCollectionChanged newSource)
        {
            if (oldSource != null)
            {
                oldSource.CollectionChanged -= OnCollectionChanged;
            }
            if (newSource != null)
            {
                newSource.CollectionChanged += OnCollectionChanged;
            }
            Build();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Build();
        }

        void Build()
        {
            rows.Children.Clear();
            // A null source gives no rows, and items that are not DocumentUIModel are skipped.
            // ToList takes a snapshot of the source before the loop.
            foreach (var document in DocumentSource?.OfType<DocumentUIModel>().ToList() ?? new System.Collections.Generic.List<DocumentUIModel>())
            {
                // Required attachments get a trailing " *". A missing FileName shows "-" and hides
                // the delete button.
                var name = new Label { Text = document.Name + (document.Requirement == AttachmentRequirementEnum.Required ? " *" : "") };
                var file = new Label { Text = string.IsNullOrEmpty(document.FileName) ? "-" : document.FileName };
                // Upload is enabled only when both the control and the document's EnableUpload
                // allow it.
                var upload = new Button { Text = ApplicationResource.Upload, IsEnabled = IsEnabled && document.EnableUpload };
                var delete = new Button { Text = ApplicationResource.Delete, IsVisible = IsEnabled && !string.IsNullOrEmpty(document.FileName) };
                upload.Clicked += async (s, e) => await Upload(document);
                delete.Clicked += async (s, e) => await Delete(document);
                rows.Children.Add(new StackLayout { Children = { name, file, new StackLayout { Orientation = StackOrientation.Horizontal, Children = { upload, delete } } } });
            }
        }

        async System.Threading.Tasks.Task Upload(DocumentUIModel document)
        {
            try
            {
                // A cancelled pick returns null and leaves the document unchanged.
                var picked = await UploadMedia.PickFile();
                if (picked == null)
                {
                    return;
                }
                var bytes = await UploadMedia.FileBytes(picked);
                // Normalises allowed extensions to lower case with exactly one leading dot, so
                // "PDF", ".pdf" and "..Pdf" all become ".pdf" and match GetExtension's output. A
                // null or empty list accepts any file that passes IsValidFormat.
                var allowed = document.AllowedExtensionsList?.Where(x => !string.IsNullOrEmpty(x)).Select(x => "." + x.Trim('.').ToLowerInvariant()).ToList();
                var extension = System.IO.Path.GetExtension(picked.FileName).ToLowerInvariant();
                if (!UploadMedia.IsValidFormat(picked) || allowed != null && allowed.Count > 0 && !allowed.Contains(extension))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.CCCFileTypes, ApplicationResource.OK);
                    return;
                }
                // AllowedSize is multiplied out as megabytes: 5 allows up to 5 * 1024 * 1024 =
                // 5,242,880 bytes. The long factors keep the product from overflowing int. A
                // missing or non-positive limit skips the check.
                if (document.AllowedSize.HasValue && document.AllowedSize.Value > 0 && bytes.Length > document.AllowedSize.Value * 1024L * 1024L)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                    return;
                }
                // File and Content are set before any server call, while FileName changes only
                // after that call succeeds.
                document.File = bytes;
                document.Content = Convert.ToBase64String(bytes);
                if (!string.IsNullOrEmpty(document.ApplicationId))
                {
                    // Without a DocumentId the file is uploaded as new; otherwise the document
                    // addressed by ParentId is replaced. An empty returned id is treated as
                    // failure.
                    var id = string.IsNullOrEmpty(document.DocumentId)
                        ? await DocumentController.UploadDecument(document.ApplicationId, bytes, picked.FileName, document.DocumentType, document.AttachmentConfigurationId, document.IsReturned, document.StatusCode)
                        : await DocumentController.UpdateDecument(document.ParentId, document.ApplicationId, bytes, picked.FileName, document.DocumentType, document.AttachmentConfigurationId, document.IsReturned, document.StatusCode);
                    if (string.IsNullOrEmpty(id))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.UnknownError, ApplicationResource.OK);
                        return;
                    }
                    // Both ids take the returned value, so a later update or delete addresses this
                    // copy.
                    document.ParentId = id;
                    document.DocumentId = id;
                }
                document.FileName = picked.FileName;
                document.IsReturnedDocumentChanged = document.IsReturned;
                Build();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        async System.Threading.Tasks.Task Delete(DocumentUIModel document)
        {
            try
            {
                // Only a document with a DocumentId has a server copy, and its fields are cleared
                // only if that delete succeeds. A local-only file is cleared directly.
                if (!string.IsNullOrEmpty(document.DocumentId) && !await DocumentController.DeleteDocument(document.ParentId))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.UnknownError, ApplicationResource.OK);
                    return;
                }
                document.File = null;
                document.Content = null;
                document.FileName = null;
                document.DocumentId = null;
                Build();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
    }
}
