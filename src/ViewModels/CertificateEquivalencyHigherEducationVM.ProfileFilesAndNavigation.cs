/*
 * Part of the view model for a multi-step certificate equivalency form. It fills the form's
 * personal fields from the user profile and keeps an observable list of attachments stored as
 * base64 text, each added from the camera, the gallery or a file picker. It also routes step
 * commands to the step validation methods and handles back and close navigation. Every new
 * attachment takes its label from CertificateEquivalencyHigherEducationUi.FileDescription, which
 * is then cleared and announced with a "FileDescriptionChanged" message. IsViewMode decides
 * whether exits ask for confirmation and whether profile data is copied into the form.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class CertificateEquivalencyHigherEducationVM : newBaseViewModel
    {

        #region private methods

        /// <summary>
        /// Loads the profile through HandleWebRequest, which shows the loading text, and stores it
        /// as UserProfileData. Only in edit mode is the form touched. On iOS it just sends
        /// "ProfileChanged", while other platforms replace the whole form model with a new one
        /// built from the profile. Any exception is swallowed, so a failure leaves the form as it
        /// was.
        /// </summary>
        public async Task GetUserProfileData()
        {
            try
            {
                // Accepts an ID only if it is digits alone once dashes are removed. For example
                // "123-4567-8" becomes "12345678", which matches, while any letter makes it fail.
                Regex isValid = new Regex(@"^[0-9]+$");
                var (IsSuccess, response) = await HandleWebRequest(_lookupsWebRequests.GetUserProfile(), true, ApplicationResource.Loading);

                if (IsSuccess)
                {
                    UserProfileData = UserProfileDetailsUiModel.GetUiFromJsonModel(response);

                    if (IsViewMode == false)
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                            MessagingCenter.Send<CertificateEquivalencyHigherEducationVM>(this, "ProfileChanged");
                        else
                        {
                            CertificateEquivalencyHigherEducationUi = new CertificateEquivalencyHigherEducationUiModel();
                            // Null name parts concatenate as empty strings, so a missing middle
                            // name yields two spaces between the first and last name.
                            CertificateEquivalencyHigherEducationUi.StudentName = UserProfileData?.profile?.firstName + " " + UserProfileData?.profile?.middleName + " " + UserProfileData?.profile?.lastName;
                            try
                            {
                                // If emiratesId is null, Replace throws, and if the profile is
                                // null, IsMatch gets null and throws. Either way this inner catch
                                // leaves IDnumber unset and lets the remaining fields still be
                                // filled.
                                CertificateEquivalencyHigherEducationUi.IDnumber = isValid.IsMatch(UserProfileData?.profile?.emiratesId.Replace("-", string.Empty)) ? UserProfileData?.profile?.emiratesId.Replace("-", string.Empty) : "";
                            }
                            catch (Exception) { }
                            // Falls back to the email stored in Settings when the profile has
                            // none.
                            if (string.IsNullOrEmpty(UserProfileData?.profile?.Email))
                                CertificateEquivalencyHigherEducationUi.Email = Settings.email;
                            else
                                CertificateEquivalencyHigherEducationUi.Email = UserProfileData?.profile?.Email;
                            CertificateEquivalencyHigherEducationUi.MobileNumber = UserProfileData?.profile?.mobileNumber;
                            // phoneNumber is split by position: the first two characters become
                            // the code and the next seven the number, so "041234567" gives "04"
                            // and "1234567". A string shorter than nine characters throws. The
                            // outer catch then takes it, and the mobile code and gender selections
                            // below are skipped.
                            CertificateEquivalencyHigherEducationUi.PhoneCode = UserProfileData?.profile?.phoneNumber?.Substring(0, 2);
                            CertificateEquivalencyHigherEducationUi.PhoneNumber = UserProfileData?.profile?.phoneNumber?.Substring(2, 7); ;
                        }
                        // Both lookups give null when the lists are not loaded or no id matches
                        // the profile value.
                        SelectMobileCode = MobileCodeList?.FirstOrDefault(x => x.id == UserProfileData?.profile?.MobileAreaCode);
                        SelectedGender = GenderList?.FirstOrDefault(x => x.id == UserProfileData?.profile?.gender.ToString());
                    }

                }
                else
                {
                    // Reached when the request fails. If no form model exists yet, this throws and
                    // the outer catch ignores it.
                    CertificateEquivalencyHigherEducationUi.Email = Settings.email;
                }
            }
            catch (Exception) { }


        }

        /// <summary>
        /// Maps a step command string to its validation method, passing true. NavigateToSteps calls
        /// the same methods with false. "GoToStepSix" does nothing here, and any unknown string
        /// matches no branch.
        /// </summary>
        private void SaveServiceMethod(object step)
        {
            try
            {
                if (step.Equals("GoToStepTwo")) { Step1Validation(true); }
                else if (step.Equals("GoToStepThree")) { Step2Validation(true); }
                else if (step.Equals("GoToStepFour")) { Step3Validation(true); }
                else if (step.Equals("GoToStepFive")) { Step4Validation(true); }
                else if (step.Equals("GoToStepSix")) { }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        #endregion

        #region Delete attachment

        /// <summary>
        /// The setter only raises a change when the whole collection is replaced. Adds and removes
        /// rely on the ObservableCollection's own notifications.
        /// </summary>
        public ObservableCollection<AttachmentJsonModel> Attachments
        {
            get => _attachments;
            set
            {
                _attachments = value;
                NotifyPropertyChanged("Attachments");
            }
        }

        /// <summary>
        /// The command parameter is an attachment's file name. After the user confirms, only the
        /// first attachment with that name is removed. When none matches, Remove gets null and the
        /// list stays unchanged.
        /// </summary>
        private async void DeleteFromList(object obj)
        {
            try
            {
                if (obj != null && obj is string id)
                {
                    var Response = await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessageConfirmation, ApplicationResource.Yes, ApplicationResource.No);
                    if (Response)
                    {
                        AttachmentJsonModel itemToRemove = Attachments?.FirstOrDefault(x => x.fileName == id);
                        Attachments?.Remove(itemToRemove);
                    }
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        #endregion File Upload

        #region Pick files and camera
        /// <summary>
        /// Lets the user pick a file, checks its format through UploadMedia, and converts it to
        /// base64. An empty conversion result is reported as a file that is too large. A cancelled
        /// pick returns without any message.
        /// </summary>
        private async void PickFile()
        {
            try
            {
                FileResult fileData = await UploadMedia.PickFile();

                if (fileData == null)
                    return;

                if (UploadMedia.IsValidFormat(fileData))
                {
                    string file = await UploadMedia.Filebase64(fileData);
                    if (!string.IsNullOrEmpty(file))
                    {
                        // The attachment reads the current description before it is cleared on the
                        // main thread below.
                        Attachments.Add(new AttachmentJsonModel { fileContent = file, fileName = fileData.FileName, requiredDocuments = CertificateEquivalencyHigherEducationUi.FileDescription });
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CertificateEquivalencyHigherEducationUi.FileDescription = "";
                            MessagingCenter.Send<CertificateEquivalencyHigherEducationVM>(this, "FileDescriptionChanged");
                        });
                    }
                    else
                    {
                        // Busy state is cleared before each alert so the loading indicator does
                        // not stay over the message.
                        ChangeBusyStatus(false);
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                    }
                }
                else
                {
                    ChangeBusyStatus(false);
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Invalidformat, ApplicationResource.OK);
                }

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Adds one attachment from a source the user chooses. The count check runs before the add,
        /// so a list already holding 12 still accepts one more. A description must be entered first
        /// because each attachment stores it.
        /// </summary>
        private async void UploadFileMethod(object obj)
        {
            try
            {
                if (Attachments.Count <= 12)
                {
                    if (string.IsNullOrEmpty(CertificateEquivalencyHigherEducationUi?.FileDescription))
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Description, ApplicationResource.OK);
                        return;
                    }

                    ChangeBusyStatus(true, ApplicationResource.Loading);
                    string[] data = { ApplicationResource.ScanDocument, ApplicationResource.Gallery, ApplicationResource.Files };

                    // DisplayActionSheet takes title, cancel and destruction texts, so OK is
                    // passed as the cancel button and Cancel as the destruction button. A null
                    // answer or Cancel exits here. Tapping OK matches no branch below and only
                    // clears the busy state at the end.
                    string objResopnse = await Application.Current.MainPage.DisplayActionSheet("", ApplicationResource.OK, ApplicationResource.Cancel, data);

                    if (objResopnse == null || objResopnse == ApplicationResource.Cancel)
                    {
                        ChangeBusyStatus(false);
                        return;
                    }

                    if (objResopnse == ApplicationResource.ScanDocument)
                    {
                        ChangeBusyStatus(true, ApplicationResource.Loading);
                        await CrossMedia.Current.Initialize();

                        // Small photo size keeps camera images under the size limit more often.
                        // The photo is also saved to the device album.
                        var options = new StoreCameraMediaOptions
                        {
                            PhotoSize = PhotoSize.Small,
                            Name = "PickedImage.jpg",
                            SaveToAlbum = true
                        };

                        var photo = await CrossMedia.Current.TakePhotoAsync(options);
                        if (photo == null)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }

                        var stream = photo.GetStream();
                        // 1048576 bytes is 1 MiB, the limit for camera photos, while gallery
                        // images are allowed 2 MiB below.
                        if (stream.Length > 1048576)
                        {
                            ChangeBusyStatus(false);
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                            return;
                        }

                        var bytes = new byte[stream.Length];
                        await stream.ReadAsync(bytes, 0, (int)stream.Length);

                        string file = Convert.ToBase64String(bytes);
                        // The add is queued on the main thread and the description is cleared in a
                        // later queued call, so the attachment captures the description before it
                        // is emptied.
                        Device.BeginInvokeOnMainThread(() =>
                        {

                            Attachments.Add(new AttachmentJsonModel { fileContent = file, fileName = System.IO.Path.GetFileName(photo.Path), requiredDocuments = CertificateEquivalencyHigherEducationUi.FileDescription });

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CertificateEquivalencyHigherEducationUi.FileDescription = "";
                                MessagingCenter.Send<CertificateEquivalencyHigherEducationVM>(this, "FileDescriptionChanged");
                                return;
                            });
                        });
                        // This runs right after queuing, so busy state can clear before the
                        // attachment actually appears.
                        ChangeBusyStatus(false);
                    }
                    else if (objResopnse == ApplicationResource.Gallery)
                    {
                        // The gallery branch has its own catch, which clears busy state silently
                        // and shows no error dialog.
                        try
                        {
                            ChangeBusyStatus(true, ApplicationResource.Loading);
                            await CrossMedia.Current.Initialize();

                            var photo = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                            {
                                PhotoSize = PhotoSize.Small
                            });
                            if (photo == null)
                            {
                                ChangeBusyStatus(false);
                                return;
                            }

                            var stream = photo.GetStream();
                            // 2097152 bytes is 2 MiB, the limit for gallery images.
                            if (stream.Length > 2097152)
                            {
                                ChangeBusyStatus(false);
                                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                                return;
                            }

                            var bytes = new byte[stream.Length];
                            await stream.ReadAsync(bytes, 0, (int)stream.Length);

                            string file = Convert.ToBase64String(bytes);

                            Device.BeginInvokeOnMainThread(() =>
                            {

                                Attachments.Add(new AttachmentJsonModel { fileContent = file, fileName = System.IO.Path.GetFileName(photo.Path), requiredDocuments = CertificateEquivalencyHigherEducationUi.FileDescription });
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    CertificateEquivalencyHigherEducationUi.FileDescription = "";
                                    MessagingCenter.Send<CertificateEquivalencyHigherEducationVM>(this, "FileDescriptionChanged");
                                    return;
                                });
                            });
                            ChangeBusyStatus(false);
                        }
                        catch (Exception)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }
                    }
                    else if (objResopnse == ApplicationResource.Files)
                    {
                        // PickFile is async void and not awaited, so the busy state below is
                        // cleared while the picker is still open.
                        PickFile();
                    }
                    ChangeBusyStatus(false);
                }
                else
                {
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.AttachmentValidationNumber, ApplicationResource.OK);
                }
            }
            catch (Exception)
            {
                // Errors here only clear busy state and show no dialog.
                ChangeBusyStatus(false);
            }
        }

        #endregion

        /// <summary>
        /// "FirstStep" leaves the form: view mode closes immediately, while edit mode asks for exit
        /// confirmation first. Any other step just pops the current modal page back to the previous
        /// step.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {
                    if (IsViewMode == true)
                    {
                        await Navigation.PopModalAsync();
                        return;
                    }
                    if (await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        await Navigation.PopModalAsync();
                    }
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Goes back to the dashboard on the main thread, asking for confirmation only outside view
        /// mode. The absolute URI makes Prism reset the navigation stack to the dashboard.
        /// </summary>
        private void CloseServiceMethod()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (IsViewMode == true)
                    {
                        await AppClient.CurrentContainer.Resolve<Prism.Navigation.PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    }
                    else
                    if (await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        await AppClient.CurrentContainer.Resolve<Prism.Navigation.PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    }
                });
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Forward navigation uses the same step mapping as SaveServiceMethod but passes false.
        /// "GoToStepSix" runs Step5Validation, which takes no argument.
        /// </summary>
        private void NavigateToSteps(object step)
        {
            try
            {
                if (step.Equals("GoToStepTwo"))
                {
                    Step1Validation(false);
                }
                else if (step.Equals("GoToStepThree"))
                {
                    Step2Validation(false);
                }
                else if (step.Equals("GoToStepFour"))
                {
                    Step3Validation(false);
                }
                else if (step.Equals("GoToStepFive"))
                {
                    Step4Validation(false);
                }
                else if (step.Equals("GoToStepSix"))
                {
                    Step5Validation();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
    }
}
