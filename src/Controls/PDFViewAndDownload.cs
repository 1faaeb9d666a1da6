/*
 * Builds a page that names a document and offers two buttons. The download button decodes the
 * base64 content and passes the bytes, type, base name and extension to the platform's IViewPDF
 * service. It then shows the returned path in an alert titled with the file name. The close button
 * pops the page off the modal navigation stack.
 */
using System;
using System.IO;
using JaldeZo.Enums;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>Shows a document (base64 content) by name and saves it to the device on StartDownload.</summary>
    public class PDFViewAndDownload : ContentPage
    {
        public PDFViewAndDownload(string fileName, string base64, ServiceFileType type = ServiceFileType.file)
        {
            var download = new Button { StyleId = "btnDownload", Text = ApplicationResource.StartDownload };
            download.Clicked += async (s, e) =>
            {
                try
                {
                    // A null base64 becomes an empty byte array. Path.GetExtension keeps the
                    // leading dot, so "report.pdf" passes "report" and ".pdf".
                    var path = DependencyService.Get<IViewPDF>().SaveViewFile(Convert.FromBase64String(base64 ?? ""), type,
                        Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));
                    await DisplayAlert(fileName, path, ApplicationResource.OK);
                }
                catch (Exception ex)
                {
                    // Failures such as malformed base64 are handed to ReportException, so they do
                    // not escape the click handler.
                    Helpers.CommonUtils.ReportException(ex);
                }
            };
            var close = new Button { StyleId = "btnClose", Text = ApplicationResource.Close };
            close.Clicked += async (s, e) => await Navigation.PopModalAsync();
            Title = fileName;
            Content = new StackLayout
            {
                Padding = 20,
                Children = { new Label { StyleId = "lblFileName", Text = fileName }, download, close }
            };
        }
    }
}
