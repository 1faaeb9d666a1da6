/*
 * Fetches the certificate either as a PDF or as a QR image, saves it to device storage through a
 * platform service, and can open a viewer page that shares this view model. The constructor starts
 * a storage-permission check and wires the commands. The web-request dependency can be injected
 * and otherwise falls back to a shared instance. The PDF and QR commands each call a fetch method
 * that decodes the base64 content, saves it, waits three seconds, shows an alert, and pushes the
 * matching viewer page only for the parameter "False". The progress-related properties are bound
 * state for a streamed download that shows a percentage and dims the page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.JsonModels;
using JaldeZo.Resources;
using JaldeZo.WebRequests;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using System.IO;
using Device = Xamarin.Forms.Device;
using JaldeZo.Controls;
using Prism.Ioc;
using Prism.Navigation;
using JaldeZo.Views;

namespace JaldeZo.ViewModels
{
    public class ViewEMSATCertificateVM : newBaseViewModel
    {

        public ViewEMSATCertificateVM(string title, IScheduleExamWebRequest ischeduleExamWebRequest = null)
        {
            // An injected request object takes precedence; null selects
            // ScheduleExamWebRequest.Instance.
            _ischeduleExamWebRequest = ischeduleExamWebRequest ?? ScheduleExamWebRequest.Instance;
            Title = title;
            // CheckPerimsions is async void, so the constructor carries on to SetupCommands before
            // the permission result is known.
            CheckPerimsions();
            SetupCommands();
        }

        public ICommand OpenQRCodeCommand { get; set; }
        public ICommand OpenPdfCommand { get; set; }
        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand DownloadPDF { get; set; }
        public ICommand DownloadQRCode { get; set; }

        public string BasePDF
        {
            set
            {
                _basePDF = value;
                NotifyPropertyChanged("BasePDF");
            }

            get
            {
                return _basePDF;
            }
        }

        /// <summary>
        /// Set by the QR fetch from the decoded base64 content, and read by the QR viewer page,
        /// which receives this view model.
        /// </summary>
        public ImageSource BaseQR
        {
            set
            {
                _baseQR = value;
                NotifyPropertyChanged("BaseQR");
            }

            get
            {
                return _baseQR;
            }
        }

        /// <summary>
        /// Holds whatever string the platform save call returns for the PDF.
        /// </summary>
        public string FileBytes
        {
            set
            {
                _FileBytes = value;
                NotifyPropertyChanged("FileBytes");
            }

            get
            {
                return _FileBytes;
            }
        }
        public Image imageBytes { get; set; }

        private string _LabelPrecentage;
        private double _ProgressBar;
        /// <summary>
        /// Opacity starts at 1 and the background starts enabled, so the page is fully usable until
        /// a download dims it.
        /// </summary>
        private double _BodyOpacity = 1;
        private bool _EnableBackground = true;

        public string LabelPrecentage
        {
            set
            {
                _LabelPrecentage = value;
                NotifyPropertyChanged("LabelPrecentage");
            }

            get
            {
                return _LabelPrecentage;
            }
        }

        public double ProgressBar
        {
            set
            {
                _ProgressBar = value;
                NotifyPropertyChanged("ProgressBar");
            }

            get
            {
                return _ProgressBar;
            }
        }

        public double BodyOpacity
        {
            set
            {
                _BodyOpacity = value;
                NotifyPropertyChanged("BodyOpacity");
            }

            get
            {
                return _BodyOpacity;
            }
        }

        public bool EnableBackground
        {
            set
            {
                _EnableBackground = value;
                NotifyPropertyChanged("EnableBackground");
            }

            get
            {
                return _EnableBackground;
            }
        }

        private bool _ShowProgressBar;

        public bool ShowProgressBar
        {
            set
            {
                _ShowProgressBar = value;
                NotifyPropertyChanged("ShowProgressBar");
            }

            get
            {
                return _ShowProgressBar;
            }
        }

        /// <summary>
        /// Streams the URL in reads of up to 4096 bytes and updates ProgressBar with the fraction
        /// received out of totalBytes, which the caller must supply. For example, with totalBytes
        /// 16384, a first read of 4096 bytes gives progress 0.25 and the label "25 %".
        /// </summary>
        private async Task<long> FileProgressBar(string url, long totalBytes)
        {
            try
            {
                // Disables the background and dims the body while the download runs.
                this.EnableBackground = false;
                this.BodyOpacity = 0.3;

                ShowProgressBar = true;
                long receivedBytes = 0;
                var client = new System.Net.Http.HttpClient();

                using (var stream = await client.GetStreamAsync(url))
                {

                    var buffer = new byte[4096];

                    while (true)
                    {
                        var bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length);
                        // A read of zero bytes means the stream has ended.
                        if (bytesRead == 0)
                        {
                            await Task.Yield();
                            break;
                        }

                        receivedBytes += bytesRead;
                        var receivedCount = (int)receivedBytes;
                        var totalCount = (int)totalBytes;
                        double progress = (float)receivedCount / (float)totalCount;
                        // The percentage is truncated, not rounded: progress 0.999 shows "99 %".
                        LabelPrecentage = ((int)(progress * 100)).ToString() + " %";
                        ProgressBar = progress;
                    }
                }
                // After the loop, full opacity is restored, the bar is hidden and the label and
                // value are reset to empty and 0.
                this.EnableBackground = true;
                this.BodyOpacity = 1;

                ShowProgressBar = false;
                LabelPrecentage = "";
                ProgressBar = 0;

                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.downloadedSuccessfully, ApplicationResource.OK);

                return receivedBytes;

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
                // Any exception shows the server error and reports 0 bytes received.
                return 0;
            }

        }

        private void SetupCommands()
        {
            // The Open and Download commands share a handler; the command parameter decides
            // whether a viewer page follows the save.
            OpenPdfCommand = new Command<object>(NavigateToPdf);
            DownloadPDF = new Command<object>(NavigateToPdf);
            OpenQRCodeCommand = new Command<object>(NavigateToQRCode);
            DownloadQRCode = new Command<object>(NavigateToQRCode);
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
        }

        private async Task GetViewCertificatePDF(object obj)
        {
            try
            {
                var getViewCertificateJsonAsyncTask = _ischeduleExamWebRequest.GetViewCertificate();


                // HandleWebRequest awaits the started request task and returns a success flag
                // along with the parsed result.
                var (isSuccess, result) = await HandleWebRequest(getViewCertificateJsonAsyncTask);

                if (isSuccess)
                {
                    DependencyService.Get<IMessage>().ShortAlert(ApplicationResource.StartDownload);

                    // fileContent must be valid base64. A FormatException here lands in the catch
                    // and shows the server error.
                    var imageParse = System.Convert.FromBase64String(result.fileContent);

                    // Saved as a file named "EMSATCertificate" with a ".pdf" extension.
                    FileBytes = DependencyService.Get<IViewPDF>().SaveViewFile(imageParse, ServiceFileType.file, "EMSATCertificate", ".pdf");
                    await Task.Delay(3000);

                    await JaldeZo.Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.downloadedSuccessfully, ApplicationResource.OK);
                    // Only the exact string "False" opens the PDF viewer. Any other string, or a
                    // parameter that is not a string, only saves the file.
                    if (obj is string s && s == "False")
                        await Navigation.PushModalAsync(new ViewEMSATCertificatePDFCode(this));
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// Check and request storage permission
        /// </summary>
        public async void CheckPerimsions()
        {
            try
            {
                // If storage access is not granted, a rationale alert may be shown first, and then
                // the result of the permission request replaces status.
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                if (status != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.StorageNeeded, ApplicationResource.OK);
                    }
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                    status = results[Permission.Storage];
                }
                // Only Denied triggers the pop, the alert and opening app settings; any other
                // status that is not granted falls through with no action.
                if (status == PermissionStatus.Denied)
                {
                    await Navigation.PopModalAsync();
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.StorageDenied, ApplicationResource.OK);
                    CrossPermissions.Current.OpenAppSettings();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        private async void GoToPreviousPage(object step)
        {

            try
            {
                await Navigation.PopModalAsync();

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        private void CloseServiceMethod()
        {
            try
            {
                // The prompt runs on the main thread. BeginInvokeOnMainThread returns right away,
                // so this try block covers scheduling only, not the awaited work inside the
                // lambda.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var actionSelected =
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                            ApplicationResource.exitmessage,
                            ApplicationResource.Yes, ApplicationResource.No);

                    // Yes navigates with an absolute path, which resets the Prism navigation stack
                    // to the dashboard; No does nothing.
                    if (actionSelected)
                        await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync("/DashboardPage");

                });
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// This async void wrapper lets Command&lt;object&gt; call the Task-returning fetch method.
        /// </summary>
        private async void NavigateToQRCode(object obj)
        {
            await GetViewCertificateQR(obj);
        }


        private async void NavigateToPdf(object obj)
        {
            await GetViewCertificatePDF(obj);
        }

        ImageSource _baseQR;
        private string _basePDF;
        private IScheduleExamWebRequest _ischeduleExamWebRequest;
        private string _FileBytes;

        private async Task GetViewCertificateQR(object obj)
        {
            try
            {

                var getViewCertificateJsonAsyncTask = _ischeduleExamWebRequest.GetQRViewCertificate();

                var (isSuccess, result) = await HandleWebRequest(getViewCertificateJsonAsyncTask);


                if (isSuccess)
                {
                    DependencyService.Get<IMessage>().ShortAlert(ApplicationResource.StartDownload);

                    var imageParse = System.Convert.FromBase64String(result.fileContent);
                    // The stream factory decodes fileContent again each time it runs, separately
                    // from the bytes decoded above for saving.
                    BaseQR = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(result.fileContent)));
                    // Saved as an image file with a ".png" extension; the value the save call
                    // returns is not kept.
                    var value = DependencyService.Get<IViewPDF>().SaveViewFile(imageParse, ServiceFileType.image, "EMSATCertificate", ".png");
                    await Task.Delay(3000);
                    await JaldeZo.Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.downloadedSuccessfully, ApplicationResource.OK);
                    if (obj is string s && s == "False")
                        await Navigation.PushModalAsync(new ViewEMSATCertificateQRCode(this));
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
        }
    }
}
