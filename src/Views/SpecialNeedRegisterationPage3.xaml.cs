/*
 * Lets the user add photo attachments to a special-needs registration held in a shared view model,
 * either by taking a picture with the camera or by picking one from the gallery. Each chosen image
 * is size-checked, read fully into memory, Base64-encoded and appended to the view model's
 * Attachments list, after which the list height grows to fit the new entry. The view model's busy
 * state is raised while media work runs and lowered again on each branch's exit. A scroll handler
 * passes the scroll offset to the header, and text-to-speech is stopped whenever the page
 * disappears.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Interfaces;
using JaldeZo.Model.JsonModels;
using JaldeZo.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using JaldeZo.Enums;
using JaldeZo.Views;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialNeedRegisterationPage3 : BaseView
    {
        /// <summary>
        /// The page reads this view model's Attachments list, adds to it, and toggles its busy
        /// state.
        /// </summary>
        SpecialNeedRegisterationViewModel _vm;
        public SpecialNeedRegisterationPage3(SpecialNeedRegisterationViewModel vm) : this()
        {
            // A saved language of "ar" turns the whole page right-to-left; any other value keeps
            // it left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            ViewModels.newBaseViewModel.WireViewModel(this, vm);
            _vm = vm;
        }

        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is started but not awaited, so the value logged is whether the returned task
            // had faulted at the moment it was checked.
            Console.WriteLine(this.Navigation.PopModalAsync().IsFaulted);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech that is still playing so it does not continue after the page is
            // gone.
            DependencyService.Get<ITextToSpeech>().Stop();

        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The vertical offset is passed as a float, so scrolling 120.5 units down sends
                // 120.5f.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the header throws, it is called again with offset 0 and the error message is
                // logged.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);

            }
        }

        private void Attachphoto_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                // When Attachments is null, the lifted comparison is false and nothing opens.
                // Counts from 0 through 12 proceed, so a list that already holds 12 items can
                // still take a 13th.
                if (_vm.Attachments?.Count() <= 12)
                {
                    getPhotoAsync();
                }
            });
        }
        /// <summary>
        /// Repeats the count check and, unlike the tap handler, shows an error alert when the list
        /// holds more than 12 items.
        /// </summary>
        private async void getPhotoAsync()
        {
            if (_vm.Attachments.Count <= 12)
            {
            string[] items = { ApplicationResource.ScanDocument, "Upload Photo" };
            var result = await DisplayActionSheet("", ApplicationResource.OK, ApplicationResource.Cancel, items);
            // A null result means the sheet was dismissed without a choice.
            if (result == null)
                {
                    return;
                }
                else if (result == ApplicationResource.Cancel)
                {
                    return;
                }
                else if(result == ApplicationResource.ScanDocument)
                {
                    try
                    {
                        _vm.ChangeBusyStatus(true, ApplicationResource.Loading);
                        await CrossMedia.Current.Initialize();
                        var options = new StoreCameraMediaOptions
                        {
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                            Name = "PickedImage.jpg",
                            SaveToAlbum = true
                        };
                        var photo = await CrossMedia.Current.TakePhotoAsync(options);

                        if (photo != null)
                        {
                            var stream = photo.GetStream();
                            // Camera photos over 1 MiB (1,048,576 bytes) are rejected. The busy
                            // state is cleared before the alert is shown.
                            if (stream.Length > (1 * 1024 * 1024))
                            {
                                _vm.ChangeBusyStatus(false, null);
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK, null);
                                return;
                            }

                            // The whole image is read into a single buffer sized to the stream.
                            // The size limit keeps the int cast in range.
                            byte[] bytes = new byte[stream.Length];
                            await stream.ReadAsync(bytes, 0, (int)stream.Length);
                            // Base64 output is about four thirds the input size, so a 1 MiB photo
                            // becomes roughly 1.4 million characters.
                            String base64 = Convert.ToBase64String(bytes);

                            Device.BeginInvokeOnMainThread(() => {
                                fileContent.Text = base64;
                                // This label shows the fixed option name, while ImageName and the
                                // stored attachment use the real file name taken from the photo
                                // path.
                                fileName.Text = options.Name;
                                ImageName.Text = Path.GetFileName(photo.Path);
                                _vm.Attachments.Add(new AttachmentJsonModel() { fileContent = base64, fileName = ImageName.Text });
                                double currentHeight = ListLayout.HeightRequest;
                                // The new height is the layout's current request plus 150. For
                                // example, a request of 300 makes ListHeight 450.
                                _vm.ListHeight = currentHeight + 150;
                            });



                            _vm.ChangeBusyStatus(false, null);
                        }
                        else
                        {
                            _vm.ChangeBusyStatus(false, null);
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        _vm.ChangeBusyStatus(false, null);

                    }
                    // Also runs after the catch block, so the busy state is cleared a second time
                    // on those paths.
                    _vm.ChangeBusyStatus(false, null);
                }else
                {
                    try
                    {
                        _vm.ChangeBusyStatus(true, ApplicationResource.Loading);
                        await CrossMedia.Current.Initialize();                        
                        var photo = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                        {
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                        });
                        if (photo != null)
                        {
                            var stream = photo.GetStream();
                            // Gallery images may be up to 2 MiB (2,097,152 bytes), twice the
                            // camera limit.
                            if (stream.Length > (2 * 1024 * 1024))
                            {                                
                                _vm.ChangeBusyStatus(false, null);
                                await JaldeZo.Helpers.CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK, null);
                                return;
                            }
                            byte[] bytes = new byte[stream.Length];
                            await stream.ReadAsync(bytes, 0, (int)stream.Length);
                            String base64 = Convert.ToBase64String(bytes);                            
                            Device.BeginInvokeOnMainThread(() => {
                                fileContent.Text = base64;
                                // Unlike the camera branch, this branch leaves the fileName label
                                // unchanged.
                                ImageName.Text = Path.GetFileName(photo.Path);
                                _vm.Attachments.Add(new AttachmentJsonModel() { fileContent = base64, fileName = ImageName.Text });
                                double currentHeight = ListLayout.HeightRequest;
                                _vm.ListHeight = currentHeight + 150;
                            });



                            _vm.ChangeBusyStatus(false, null);
                        }
                        else
                        {
                            _vm.ChangeBusyStatus(false, null);
                        }
                    }
                    catch (Exception)
                    {
                        // A failure here only clears the busy state; no alert is shown.
                        _vm.ChangeBusyStatus(false, null);
                    }
                }
            }
            else
            {
                await Helpers.CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.AttachmentValidationNumber, ApplicationResource.OK, null);
            }
        }
    }
}
