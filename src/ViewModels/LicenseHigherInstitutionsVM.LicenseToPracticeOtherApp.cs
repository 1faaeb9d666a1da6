/*
 * Binds the second step of a license-to-practice flow to a CriminalRecordCertificate entry that
 * holds the institution name, institution address and license expiration date. ContinueExecute
 * subscribes to connectivity changes, checks the connection and validates the entry. If the entry
 * differs from the Licenseclone snapshot, it records the new progress location in Settings. It
 * then copies the entry to GeneralFunction and navigates to LicenseHigherInstitutions2. Going back
 * also copies the entry before returning. On each early return and at the normal end,
 * ContinueExecute re-enables the tapped button and removes its connectivity handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using JaldeZo.Views;
using Prism.Services.Dialogs;
using JaldeZo.Models.ServiceAcquisition;
using JaldeZo.Models.LicenseToPrictice;
using Xamarin.Forms;
using JaldeZo.Helpers;
using JaldeZo.Services;
using JaldeZo.Models;
using AiForms.Dialogs.Abstractions;
using JaldeZo.Popups.Loader;
using JaldeZo.Popups;
using JaldeZo.Resources;
using JaldeZo.Services.LicenseToPrictice;

namespace JaldeZo.ViewModels
{
    public class LicenseHigherInstitutionsVM : newBaseViewModel
    {
        #region Model
        private LicenseToPracticeProfession model;

        /// <summary>
        /// Plain property with no change notification, unlike LicenseToPracticeProfession below, so
        /// bound views won't refresh if Model is replaced.
        /// </summary>
        public LicenseToPracticeProfession Model
        {
            get { return model; }
            set { model = value; }
        }
        #endregion

        #region model
        /// <summary>
        /// Snapshot that Checksamelocation compares field by field against the bound entry to
        /// decide whether the saved progress location must be updated.
        /// </summary>
        private LicenseToPracticeProfession Licenseclone;
        #endregion

        #region EquivalencyAttestationVerification

        private CriminalRecordCertificate _LicenseToPracticeProfession;
        /// <summary>
        /// Entry the page's fields bind to; SetProperty raises change notification, so replacing
        /// the whole object refreshes the view.
        /// </summary>
        public CriminalRecordCertificate LicenseToPracticeProfession
        {
            get { return _LicenseToPracticeProfession; }
            set { SetProperty(ref _LicenseToPracticeProfession, value); }
        }
        #endregion

        #region Backproperty
       

        #endregion

        #region Command
        public Command BackButton { get; private set; }

        public Command ContinueCommand { get; private set; }
        #endregion
        #region View
        #endregion

        #region L2P
        /// <summary>
        /// Starts with an empty entry, creates both commands once, then loads user and location
        /// data and sends a "StepTwo" analytics event with the step log and Settings.time3.
        /// </summary>
        public LicenseHigherInstitutionsVM(string _Title, LicenseToPracticeProfession _Model)
        {
            ServiceRepo = serviceRepo.Instance;

            LicenseToPracticeProfession = new CriminalRecordCertificate();
            Title = _Title;
            ContinueCommand=new Command(ContinueExecute);
            BackButton = new Command(BakToFirstStep);
            
            getLoginUserInfo();
            getLocation();
            getLoginUserInfo();

            string applicationlog = "ProgramID: LicenseToPracticeProfession\nStepNunmber: 2";
            int time = Settings.time3;
            _ = Settings.UserTime - DateTime.Now.Millisecond;
            Analytics.TrackEvent("StepTwo", new Dictionary<string, string> { { "ApplicationLog", applicationlog },
                        { "Time", time.ToString() },});

        }

        /// <summary>
        /// The command parameter must be the tapped Button, since it is cast directly. Disabling it
        /// blocks repeated taps while the awaited navigation runs. The entry is handed to
        /// GeneralFunction before leaving, so the earlier step can read what was typed here.
        /// </summary>
        async void BakToFirstStep(object parameter)
        {             
            ((Button)parameter).IsEnabled = false;
            UserDialogs.Instance.ShowLoading(ApplicationResource.WaitMessageTitle, MaskType.Black);
            GeneralFunction.ModelEntryToLicenseToPractice(LicenseToPracticeProfession);
            await NavigationService.GoBackAsync(App.animationIsEnable);
            ((Button)parameter).IsEnabled = true;
            UserDialogs.Instance.HideLoading();

        }


       #endregion

        #region Event

        /// <summary>
        /// Returns true when any of the three fields differs from the snapshot. Dates are compared
        /// as MM/dd/yyyy text, so only the day counts: 03/05/2025 10:00 and 03/05/2025 18:00 count
        /// as the same.
        /// </summary>
        bool Checksamelocation()
        {
            if (Licenseclone.LicenseExpirationDate.ToString("MM/dd/yyyy") != LicenseToPracticeProfession.LicenseExpirationDate.ToString("MM/dd/yyyy") |
            Licenseclone.EducationalInstitutionName != LicenseToPracticeProfession.EducationalInstitutionName |
            Licenseclone.EducationalInstitutionAddress != LicenseToPracticeProfession.EducationalInstitutionAddress)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Order: connectivity check, name present, name free of digits, address present, optional
        /// location save, hand-off, navigation.
        /// </summary>
        async void ContinueExecute(object parameter)
        {
            ((Button)parameter).IsEnabled = false;
            // Subscribing before the checks lets a connection drop during the later awaits still
            // surface the internet error.
            Connectivity.Current.ConnectivityChanged += Connectivity_ConnectivityChangedAsync;
            if (!Connectivity.Current.IsConnected)
            {
                ErrorMSG = ApplicationResource.CheckYourInternet;
                IsErrorMsg = true;
                Connectivity.Current.ConnectivityChanged -= Connectivity_ConnectivityChangedAsync;
                ((Button)parameter).IsEnabled = true;
                return;
            }
            else
            {
           
                if (string.IsNullOrEmpty(LicenseToPracticeProfession.EducationalInstitutionName))
                {
                    ErrorMSG = ApplicationResource.EnterEducationalEstablishment;
                    IsErrorMsg = true;
                    Connectivity.Current.ConnectivityChanged -= Connectivity_ConnectivityChangedAsync;
                    ((Button)parameter).IsEnabled = true;

                    return;
                }
                // A name such as "Institute 2" is rejected with the same message as an empty name.
                if (LicenseToPracticeProfession.EducationalInstitutionName.Any(char.IsDigit))
                {
                    ErrorMSG = ApplicationResource.EnterEducationalEstablishment;
                    IsErrorMsg = true;
                    Connectivity.Current.ConnectivityChanged -= Connectivity_ConnectivityChangedAsync;
                    ((Button)parameter).IsEnabled = true;

                    return;
                }


                if (string.IsNullOrEmpty(LicenseToPracticeProfession.EducationalInstitutionAddress))
                {
                    ErrorMSG = ApplicationResource.EnterInstitutionLocation;
                    IsErrorMsg = true;
                    Connectivity.Current.ConnectivityChanged -= Connectivity_ConnectivityChangedAsync;
                    ((Button)parameter).IsEnabled = true;

                    return;
                }

                // The progress location is only re-saved when the entry changed, after a
                // one-second loading pause.
                if (Checksamelocation() == true)
                {
                    //waiting message                                         
                    UserDialogs.Instance.ShowLoading();
                    await System.Threading.Tasks.Task.Delay(1000);
                    UserDialogs.Instance.HideLoading();
                    // If the current location equals Settings.LocationService2, it is persisted
                    // through Service2. Otherwise TrakingSaveLocationService computes the new
                    // location string from the current one. In both paths, CompleteFlag2 being
                    // false selects the first-time variant.
                    if (Settings.Location == Settings.LocationService2)
                    {
                        //First Time
                        if (Settings.CompleteFlag2 == false)
                        {
                            await Service2.SaveLocationFirstTime("LicenseHigherInstitutions1");
                            Settings.Location = "Service2/LicenseHigherInstitutions1";
                        }
                        else
                        {
                            await Service2.SaveLocation("LicenseHigherInstitutions1");
                            Settings.Location = "Service2/LicenseHigherInstitutions1";
                        }
                    }
                    else
                    {
                        //First Time
                        if (Settings.CompleteFlag2 == false)
                        {
                            Settings.Location = TrakingSaveLocationService.SaveLocationFirstTime(Settings.Location,"Service2/LicenseHigherInstitutions1");
                        }
                        else
                        {
                            //Not First Time
                            Settings.Location = TrakingSaveLocationService.SaveLocation(Settings.Location,"Service2/LicenseHigherInstitutions1");
                        }
                    }
                }
                // Runs whether or not a change was detected, so the next step always sees the
                // current entry.
                GeneralFunction.ModelEntryToLicenseToPractice(LicenseToPracticeProfession);
                await NavigationService.NavigateAsync(nameof(LicenseHigherInstitutions2), new NavigationParameters
                {
                    { "Title", ApplicationResource.ServicesMenuHeader}
                }, useModalNavigation: false, App.animationIsEnable);
                // Removed only after navigation completes, so the handler stays active during the
                // navigation await.
                Connectivity.Current.ConnectivityChanged -= Connectivity_ConnectivityChangedAsync;
                ((Button)parameter).IsEnabled = true;

            }
        }


        /// <summary>
        /// On loss of connection, shows the internet error and unsubscribes itself, so it reports
        /// at most once per subscription. A reconnect does nothing and leaves the error in place.
        /// </summary>
        async void Connectivity_ConnectivityChangedAsync(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            if (!Connectivity.Current.IsConnected)
            {
                ErrorMSG = ApplicationResource.CheckYourInternet;
                IsErrorMsg = true;
                Connectivity.Current.ConnectivityChanged -= Connectivity_ConnectivityChangedAsync;
            }
        }

        #endregion
    }
}
