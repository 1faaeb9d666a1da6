/*
 * Runs a three-step wizard for asking that an equivalency decision be reconsidered, with every
 * step's page bound to this same view model so all steps share its state. Step one takes an
 * application number and loads the matching reconsiderable record through the equivalency web
 * request. Step two collects an objection type, taken from a lookup list loaded when the view
 * appears, and a reason. Step three collects attachments from the camera, the gallery or the file
 * system as Base64 strings. Submit builds a post model from the accumulated state, and on success
 * opens a rating view with the returned reference id.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.WebRequests;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// View model shared by the step one page and the RequestReconsiderationDecision2 and
    /// RequestReconsiderationDecision3 pages, which receive this instance, so values entered on one
    /// page stay visible on the others.
    /// </summary>
    public class RequestReconsiderationDecisionVM : newBaseViewModel
    {
        private ILookupsWebRequests _lookupsWebRequests;
        private ICertificateequivalencyHigherEducationWebRequest _icertificateequivalencyHigherEducationWebRequest;
        /// <summary>
        /// Replaced wholesale after the step one lookup, so bindings must follow this property
        /// rather than hold on to the old instance.
        /// </summary>
        public RequestReconsiderationDecisionUiModel RequestReconsiderationDecisionUi
        {
            get => _RequestReconsiderationDecisionUi;
            set
            {
                _RequestReconsiderationDecisionUi = value;
                NotifyPropertyChanged(nameof(RequestReconsiderationDecisionUi));
            }
        }

        /// <summary>
        /// Starts as an empty LookupsUiModel whose id is null, which the step two check treats the
        /// same as no selection.
        /// </summary>
        public LookupsUiModel SelectedObjectionType
        {
            get => selectedObjectionType;
            set
            {
                selectedObjectionType = value;
                NotifyPropertyChanged(nameof(SelectedObjectionType));
            }
        }

        public List<LookupsUiModel> ObjectionTypeList
        {
            get => objectionTypeList;
            set
            {
                objectionTypeList = value;
                NotifyPropertyChanged(nameof(ObjectionTypeList));
            }
        }

        /// <summary>
        /// Attachments the user has added; its count drives both the upload limit and the rule that
        /// submitting needs at least one file.
        /// </summary>
        public ObservableCollection<AttachmentJsonModel> Attachments
        {
            get => _attachments;
            set
            {
                _attachments = value;
                NotifyPropertyChanged(nameof(Attachments));
            }
        }

        public Command SearchCommand { get; set; }
        public ICommand UploadFile { get; set; }
        public ICommand DeleteFile { private set; get; }
        public Command BackButton { get; set; }
        public Command CloseService { get; set; }


        /// <summary>
        /// These fields are created non-null so that bindings and calls such as Attachments.Count
        /// work before any data is loaded.
        /// </summary>
        RequestReconsiderationDecisionUiModel _RequestReconsiderationDecisionUi = new RequestReconsiderationDecisionUiModel();
        LookupsUiModel selectedObjectionType = new LookupsUiModel();
        List<LookupsUiModel> objectionTypeList = new List<LookupsUiModel>();
        private ObservableCollection<AttachmentJsonModel> _attachments = new ObservableCollection<AttachmentJsonModel>();

        /// <summary>
        /// Each dependency is optional; when it is null, the shared Instance of the matching web
        /// request class is used.
        /// </summary>
        public RequestReconsiderationDecisionVM(string title, string requestnumber = null,
            ILookupsWebRequests lookupsWebRequests = null,
            ICertificateequivalencyHigherEducationWebRequest
            certificateequivalencyHigherEducationWebRequest = null)
        {
            Title = title;
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            _icertificateequivalencyHigherEducationWebRequest = certificateequivalencyHigherEducationWebRequest ??
            CertificateequivalencyHigherEducationWebRequest.Instance;
            // A request number passed in is placed into the step one field, so the user can search
            // without typing it.
            if (!string.IsNullOrEmpty(requestnumber))
            {
                RequestReconsiderationDecisionUi.ApplicationNumber = requestnumber;
            }
            SetupCommands();
        }

        /// <summary>
        /// Wires the bound commands to their handlers; the constructor calls it after the
        /// dependencies are set, so no command can run without them.
        /// </summary>
        private void SetupCommands()
        {
            SearchCommand = new Command(SearchMethod);
            BackButton = new Command(GoToPreviousPage);
            UploadFile = new Command(UploadFileMethod);
            DeleteFile = new Command(DeleteFromList);
            CloseService = new Command(CloseServiceMethod);
        }

        /// <summary>
        /// The command parameter picks the action: "GoToStepTwo" validates and looks up the
        /// application, "GoToStepThree" validates the objection, and any other value is taken as
        /// the final submit, which needs at least one attachment.
        /// </summary>
        private async void SearchMethod(object step)
        {
            try
            {
                if (step.Equals("GoToStepTwo"))
                {
                    if (string.IsNullOrEmpty(RequestReconsiderationDecisionUi.ApplicationNumber))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage
                            + " " + ApplicationResource.ApplicationNumber, ApplicationResource.OK, null);
                        return;
                    }
                    await GetEquivalencyReconsiderationbyid();
                    return;
                }
                else if (step.Equals("GoToStepThree"))
                {
                    // Stops on a missing selection or a selection without an id before the reason
                    // is checked, so the user sees one alert at a time.
                    if (SelectedObjectionType?.id == null || SelectedObjectionType == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage
                            + " " + ApplicationResource.ObjectionType, ApplicationResource.OK, null);
                        return;
                    }
                    else if (string.IsNullOrEmpty(RequestReconsiderationDecisionUi.ObectionReason))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage
                            + " " + ApplicationResource.ObectionReason, ApplicationResource.OK, null);
                        return;
                    }
                    // Step three is pushed modally with this instance, so the attachments it
                    // collects land in the same Attachments collection that submit reads.
                    await Navigation.PushModalAsync(new RequestReconsiderationDecision3(this));
                    return;

                }

                // The final step refuses to submit with an empty attachment list.
                if (Attachments.Count == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_Attached, ApplicationResource.OK, null);
                    return;
                }

                SubmitMethod();

            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// Returns immediately while PageIsBusy is set, so a repeated tap does not post the same
        /// request again; a null model also stops the post.
        /// </summary>
        private async void SubmitMethod()
        {
            if (PageIsBusy)
                return;
            var req = CreateJsonModel();
            if (req == null) return;
            var apiCall = _icertificateequivalencyHigherEducationWebRequest
                .PostEquivalencyReconsideration(req);
            var response = await HandleWebRequest(apiCall);
            // Item1 carries the success flag and Item2 the response body; on failure nothing more
            // happens here.
            if (response.Item1 == true)//successful
            {
                // The rating view receives a fixed identifier string together with the
                // reconsiderationRefId returned by the post.
                await Navigation.PushModalAsync(new HappinessMeterView(7577.ToString(),
                    response.Item2.reconsiderationRefId));
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// Copies the observable attachments into a fresh list on the UI model before mapping, so
        /// the post carries the files present at submit time; certificateId comes from the record
        /// loaded in step one.
        /// </summary>
        private EquivalencyReconsiderationPostJsonModel CreateJsonModel()
        {
            RequestReconsiderationDecisionUi.Attachments = new List<AttachmentJsonModel>();
            RequestReconsiderationDecisionUi.Attachments.AddRange(Attachments);
            var request = new EquivalencyReconsiderationPostJsonModel()

            {
                applicationId = RequestReconsiderationDecisionUi?.ApplicationNumber,
                objectionType = SelectedObjectionType?.id,
                obectionReason = RequestReconsiderationDecisionUi?.ObectionReason,
                attachments = RequestReconsiderationDecisionUi?.Attachments,
                certificateId = RequestReconsiderationDecisionUi?.CertificateId
            };
            return request;
        }
        /// <summary>
        /// "FirstStep" asks for confirmation before leaving, because leaving the first page exits
        /// the wizard; any other step pops its modal page at once.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        await Navigation.PopModalAsync();
                        return;
                    }
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }

        }
        /// <summary>
        /// The confirmation runs on the main thread; navigating to the absolute "/DashboardPage"
        /// URI through Prism resets the navigation stack, so the wizard pages do not stay behind
        /// the dashboard.
        /// </summary>
        private void CloseServiceMethod()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/" + nameof(DashboardPage), UriKind.Absolute));
                        return;
                    }
                });
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// The objection types are fetched only when the list is null or empty, so coming back to
        /// the page does not reload them; a failed load leaves an empty list and the next
        /// appearance tries again.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            if (ObjectionTypeList == null || ObjectionTypeList.Count == 0)
            {
                await GetObjectionTypeListData();
            }
        }
        /// <summary>
        /// Looks up the application number entered in step one; when the response holds
        /// reconsiderable records, the one whose applicationId equals that number becomes the new
        /// UI model and step two opens.
        /// </summary>
        private async Task GetEquivalencyReconsiderationbyid()
        {
            try
            {
                var apiCall = _icertificateequivalencyHigherEducationWebRequest.GetEquivalencyReconsideration(RequestReconsiderationDecisionUi?.ApplicationNumber);
                var response = await HandleWebRequest(apiCall);
                if (response.Item1 == true)//successful
                {
                    // An empty or missing record list is shown to the user with the
                    // rejectedcertificate message instead of opening step two.
                    if (response.Item2?.reconsiderableEquivalency != null && response.Item2.reconsiderableEquivalency.Count != 0)
                    {
                        // The match is made against the number the user entered before the UI
                        // model is replaced, because the lambda reads the old instance when the
                        // lookup runs.
                        RequestReconsiderationDecisionUi = RequestReconsiderationDecisionUiModel.GetUiFromJsonModel(response.Item2.reconsiderableEquivalency.FirstOrDefault(x => x.applicationId == RequestReconsiderationDecisionUi?.ApplicationNumber));
                        await Navigation.PushModalAsync(new RequestReconsiderationDecision2(this));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.rejectedcertificate, ApplicationResource.OK, null);
                    }
                }
                else
                {
                    return;
                }

            }
            catch (Exception e)
            { }

        }
        /// <summary>
        /// Clears the list first, so a failed request leaves an empty list rather than stale items.
        /// </summary>
        private async Task GetObjectionTypeListData()
        {
            try
            {
                ObjectionTypeList = new List<LookupsUiModel>();
                var apiCall = _lookupsWebRequests.GetObjectiontypes();
                var response = await HandleWebRequest(apiCall);
                if (response.Item1 == true)//successful
                {
                    ObjectionTypeList = LookupsUiModel.GetListUiFromJsonModel(response.Item2.list);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// The parameter is the attachment's file name; after the user confirms, the first
        /// attachment with that name is removed, so with duplicate names only one goes. When no
        /// name matches, FirstOrDefault gives null and Remove finds nothing to remove. Non-string
        /// parameters are ignored.
        /// </summary>
        private async void DeleteFromList(object obj)
        {
            try
            {
                if (obj is string id)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessageConfirmation, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        var removeFile = Attachments?.FirstOrDefault(x => x.fileName == id);
                        Attachments?.Remove(removeFile);
                    }
                }
            }
            catch (Exception e)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Lets the user add an attachment from the camera, the gallery or the file picker,
        /// checking the current count first; when the count check fails, the
        /// AttachmentValidationNumber alert is shown instead.
        /// </summary>
        private async void UploadFileMethod(object obj)
        {
            try
            {
                if (Attachments.Count <= 12)
                {
                    ChangeBusyStatus(true, ApplicationResource.Loading);
                    string[] chooseType =
                   {
                        ApplicationResource.ScanDocument,
                        ApplicationResource.Gallery,
                        ApplicationResource.Files
                    };
                    // A null answer comes back when the sheet is dismissed without choosing, and
                    // it is treated the same as Cancel.
                    string answer = await Application.Current.MainPage.DisplayActionSheet("",
                        ApplicationResource.OK, ApplicationResource.Cancel, chooseType);
                    if (answer == null || answer == ApplicationResource.Cancel)
                    {
                        ChangeBusyStatus(false);
                        return;
                    }
                    byte[] bytes;
                    if (answer == ApplicationResource.ScanDocument)
                    {
                        ChangeBusyStatus(true, ApplicationResource.Loading);
                        await CrossMedia.Current.Initialize();
                        // PhotoSize.Small asks the media plugin to shrink the photo, and
                        // SaveToAlbum also keeps a copy in the device album.
                        var mediaOption = new StoreCameraMediaOptions
                        {
                            PhotoSize = PhotoSize.Small,
                            Name = "PickedImage.jpg",
                            SaveToAlbum = true,
                        };
                        var photo = await CrossMedia.Current.TakePhotoAsync(mediaOption);
                        if (photo is null)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }
                        var stream = photo.GetStream();
                        // Camera photos are limited to 1048576 bytes; for example, a 1.2 MB
                        // capture is rejected with the TooLargeFileSize alert and nothing is
                        // added.
                        if (stream.Length > 1048576)//1MB
                        {
                            ChangeBusyStatus(false);
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK, null);
                            return;
                        }
                        // The whole stream is read into one buffer sized from its length; the cast
                        // to int holds because the size check above keeps the length at most 1 MB.
                        bytes = new byte[stream.Length];
                        await stream.ReadAsync(bytes, 0, (int)stream.Length);
                        string base64 = System.Convert.ToBase64String(bytes);
                        // The add runs on the main thread because Attachments is bound to the UI
                        // and its change notices must come from that thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Attachments.Add(new AttachmentJsonModel
                            {
                                fileContent = base64,
                                fileName = System.IO.Path.GetFileName(photo.Path)
                            });
                        });
                        ChangeBusyStatus(false);
                    }
                    else if (answer == ApplicationResource.Gallery)
                    {
                        // Gallery failures are caught here, so a failed pick only clears the busy
                        // state and shows no server error dialog.
                        try
                        {
                            ChangeBusyStatus(true, ApplicationResource.Loading);
                            await CrossMedia.Current.Initialize();
                            var mediaOptions = new PickMediaOptions()
                            {
                                PhotoSize = PhotoSize.Small
                            };
                            var selectedImageFile = await CrossMedia.Current.PickPhotoAsync(mediaOptions);
                            if (selectedImageFile is null)
                            {
                                ChangeBusyStatus(false);
                                return;
                            }
                            var stream = selectedImageFile.GetStream();
                            // Gallery images have a higher limit than camera photos: 2097152
                            // bytes, or 2 MB.
                            if (stream.Length > 2097152)//2MB
                            {
                                ChangeBusyStatus(false);
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK, null);
                                return;
                            }
                            bytes = new byte[stream.Length];
                            await stream.ReadAsync(bytes, 0, (int)stream.Length);
                            string base64 = System.Convert.ToBase64String(bytes);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Attachments.Add(new AttachmentJsonModel
                                {
                                    fileContent = base64,
                                    fileName = System.IO.Path.GetFileName(selectedImageFile.Path)
                                });
                            });
                            ChangeBusyStatus(false);
                        }
                        catch (Exception e)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }
                    }
                    else if (answer == ApplicationResource.Files)
                    {
                        // File picking, format checks and size checks are handed to PickFile,
                        // which shows its own alerts.
                        PickFile();
                    }
                    ChangeBusyStatus(false);
                    return;
                }
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.AttachmentValidationNumber, ApplicationResource.OK, null);
            }
            catch (Exception e)
            {
                ChangeBusyStatus(false);
                ShowDialog(ApplicationResource.servererror);
            }


        }


        /// <summary>
        /// Picks a file through UploadMedia; a cancelled pick returns null and ends quietly. A file
        /// in a valid format is encoded to Base64 and added under its own file name.
        /// </summary>
        private async void PickFile()
        {
            try
            {
                var fileData = await UploadMedia.PickFile();
                if (fileData == null)
                    return;
                if (UploadMedia.IsValidFormat(fileData))
                {
                    string filestring = await UploadMedia.Filebase64(fileData);
                    // An empty Base64 result is reported as a file that is too large, so any empty
                    // result from UploadMedia.Filebase64 reaches the user as a size error.
                    if (!string.IsNullOrEmpty(filestring))
                    {
                        Attachments.Add(new AttachmentJsonModel
                        {
                            fileContent = filestring,
                            fileName = fileData.FileName
                        });
                    }
                    else
                    {
                        ChangeBusyStatus(false);
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK, null);
                    }
                    return;
                }
                // Reached only when the format check fails; the busy state is cleared before the
                // Invalidformat alert.
                ChangeBusyStatus(false);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Invalidformat, ApplicationResource.OK, null);
                return;
            }
            catch (Exception e)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
    }
}
