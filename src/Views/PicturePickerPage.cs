/*
 * Lets the user choose an existing photo or take a new one and hands it to other code. The
 * constructor adds two buttons to the XAML layout. Each click handler checks the matching
 * permission and requests it if needed, then opens the picker or camera. On success it stores the
 * photo in the public img field and sends an "image" message from the page; listeners read img,
 * since the message carries no data.
 */
using System;
using System.IO;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PicturePickerPage : ContentPage
    {
        /// <summary>
        /// Holds the latest picked or captured photo and is replaced on each success.
        /// </summary>
        public Image img;

        public PicturePickerPage()
        {
            // Must run first because it builds the XAML layout that provides stack.
            InitializeComponent();

            Button pickPictureButton = new Button()
            {
                Text = "Pick Photo",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            stack.Children.Add(pickPictureButton);

            Button takePictureButton = new Button()
            {
                Text = "Take Photo",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            stack.Children.Add(takePictureButton);


            pickPictureButton.Clicked += async (sender, e) =>
            {
                // Stays disabled across the awaits so a second tap cannot start another request or
                // picker.
                pickPictureButton.IsEnabled = false;

                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
                if (status != PermissionStatus.Granted)
                {
                    // Asks only when not already granted, then reads the outcome by the same
                    // permission key.
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                    status = results[Permission.Photos];
                }

                if (status == PermissionStatus.Granted)
                {
                    var m = await CrossMedia.Current.PickPhotoAsync();
                    // A null result means the user cancelled, so nothing changes and no message is
                    // sent.
                    if (m != null)
                    {
                        // The stream factory runs when the image loads, so the file's stream is
                        // opened then.
                        img = new Image() { Source = ImageSource.FromStream(() => { return m.GetStream(); }) };
                        MessagingCenter.Send(this, "image");
                    }

                }
                else
                {
                    // Any non-granted status shows an alert, waits for it, then opens app settings
                    // so the user can grant it.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, "Permissions Denied", "Unable to pick photos.", ApplicationResource.OK);
                    CrossPermissions.Current.OpenAppSettings();
                }
                pickPictureButton.IsEnabled = true;

            };

            // Same flow as picking, but this button stays enabled and the photo is saved under a
            // fixed directory and name.
            takePictureButton.Clicked += async (object sender, EventArgs args) =>
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                status = results[Permission.Camera];
            }

            if (status == PermissionStatus.Granted)
            {
                var m = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = "ELLATEC", Name = "test.jpg" });
                if (m != null)
                {
                    img = new Image() { Source = ImageSource.FromStream(() => { return m.GetStream(); }) };
                    MessagingCenter.Send(this, "image");
                }

            }
            else
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, "Permissions Denied", "Unable to take photos.", ApplicationResource.OK);
                CrossPermissions.Current.OpenAppSettings();
            }
        };
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Both lifecycle hooks stop any speech from the text-to-speech service.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
