/*
 * Turns base64 file content into a file on the device and exposes the saved file's path for
 * binding, after first making sure storage permission is in place. ShowFile awaits CheckPerimsions
 * and only decodes and saves when it returns true. The platform IViewPDF service writes the bytes
 * and returns a path, which is stored in FileBytes. The remaining properties carry progress,
 * opacity and background state for the view, and each one raises change notification when set.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using Plugin.Permissions;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.ViewModels.MyApplication
{
    public class FileManagerViewModel : newBaseViewModel
    {

        private string _FileBytes;
        private bool _IsReadOnly;
        public string FileBytes { get => _FileBytes; set => SetProperty(ref _FileBytes, value); }
        public bool IsReadOnly {
            get => _IsReadOnly;
            set => SetProperty(ref _IsReadOnly, value);
        }
        private string content;
        private double _BodyOpacity = 1;
        private bool _EnableBackground = true;
        private string _LabelPrecentage;
        private double _ProgressBar;
        private bool _ShowProgressBar;

        public FileManagerViewModel()
        {
          
        }
        /// <summary>
        /// Because the method is async void, callers cannot await it or observe its errors. Any
        /// failure, including a FormatException from content that is not valid base64, is reported
        /// here and leaves FileBytes unchanged.
        /// </summary>
        public async void ShowFile(ServiceFileType type, string fileName,string content)
        {
            try
            {
                if (await CheckPerimsions())
                {
                    var extension = Path.GetExtension(fileName);
                    // The name is a fixed prefix followed by the current minute and then the
                    // current second, so at 10:05:07 the suffix is 57. The extension taken from
                    // fileName is passed separately to the save service.
                    string uniqueName = "ELLATECFile" + DateTime.Now.Minute + DateTime.Now.Second;
                    byte[] bytes = Convert.FromBase64String(content);
                    string path = DependencyService.Get<IViewPDF>().SaveViewFile(bytes, type, uniqueName, extension);
                    // FileBytes receives the path returned by the save service, not the decoded
                    // bytes.
                    FileBytes = path;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Returns true when storage access is already granted or when the request made here grants
        /// it. Returns false when a rationale is needed (after showing the StorageNeeded alert),
        /// when the user refuses the request, or when any step throws.
        /// </summary>
        public async Task<bool> CheckPerimsions()
        {
            try
            {
                // Storage Read Check
                var StorageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                if (StorageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    // When the platform says a rationale should be shown, the user is told why
                    // storage is needed, and no permission request is made on this call.
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Storage))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.StorageNeeded, ApplicationResource.OK);
                        return false;
                    }
                    if (await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>() != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        return false;
                }
                else
                {
                    if (StorageStatus == Plugin.Permissions.Abstractions.PermissionStatus.Denied)
                    {
                        await Navigation.PopModalAsync();
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.StorageDenied, ApplicationResource.OK);
                        CrossPermissions.Current.OpenAppSettings();
                        return false;
                    }
                }                
                return true;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return false;
            }
        }

        public string LabelPrecentage
        {
            get { return _LabelPrecentage; }
            set
            {
                _LabelPrecentage = value;
                NotifyPropertyChanged("LabelPrecentage");
            }
        }

        public double ProgressBar
        {
            get { return _ProgressBar; }
            set
            {
                _ProgressBar = value;
                NotifyPropertyChanged("ProgressBar");
            }
        }
		
        public double BodyOpacity
        {
            get { return _BodyOpacity; }
            set
            {
                _BodyOpacity = value;
                NotifyPropertyChanged("BodyOpacity");
            }
        }
        public bool EnableBackground
        {
            get { return _EnableBackground; }
            set
            {
                _EnableBackground = value;
                NotifyPropertyChanged("EnableBackground");
            }
        }
        public bool ShowProgressBar
        {
            get { return _ShowProgressBar; }
            set
            {
                _ShowProgressBar = value;
                NotifyPropertyChanged("ShowProgressBar");
            }
        }
    }
}
