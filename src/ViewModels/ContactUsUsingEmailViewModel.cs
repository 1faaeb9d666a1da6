/*
 * Backs a contact form that sends a message either to a minister or to the ministry. The
 * constructor fills a one-entry minister list chosen by the saved language, and copies name, phone
 * and email from a saved user profile into contactModel. Each send command first checks for a
 * network connection. It then runs ValidateData over contactModel, stamps the language and a
 * minister type onto it, and posts it through GeneralController. A success alert is followed by
 * navigating back, while failures and validation messages are shown in alerts and leave the user
 * on the page.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Prism.Unity;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Plugin.Connectivity;
namespace JaldeZo.ViewModels
{
    public class ContactUsUsingEmailViewModel:ViewModelBase
    {
        PageNavigationService _navigationService;
        IPageDialogService _pageDialogService;

        #region Command objects
        DelegateCommand _back_tap;
        DelegateCommand _send_tap;
        DelegateCommand _send_tapMinistry;

        #endregion

        #region Properties
        string _txttype;
        string _enFirstName;
        string _familyName;
        string _enPhone;
        string _enEmail;
        string _enSubject;
        string _enMessage;
        bool _checkBox = false;
        string _errorLabel;
        /// <summary>
        /// These alert texts are read from the resources once, when the instance is created.
        /// </summary>
        string successMsg = Resources.ApplicationResource.SuccessMsg;
        string failedMsg = Resources.ApplicationResource.FailedMsg;
        string errorMsg = Resources.ApplicationResource.EnterRequiredFields;
        private ObservableCollection<MinisterModel> _ministerList = new ObservableCollection<MinisterModel>();
        private MinisterModel _selectedMinister = new MinisterModel();
        /// <summary>
        /// Starts as an empty model, so the profile prefill in the constructor can write into it
        /// without creating one first.
        /// </summary>
        private ContactUsEmailModel _contactModel = new ContactUsEmailModel();

        public ContactUsUsingEmailViewModel(PageNavigationService navigationService, IPageDialogService pageDialogService) : base(null)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            // Any saved language other than exactly "en" takes the second branch, so the list
            // always holds one entry with id 1. Only that second branch also selects the entry;
            // under "en", SelectedMinister keeps the empty model from its field initializer.
            if (Helpers.Settings.SavedLanguage == "en")
            {
                MinisterList = new ObservableCollection<MinisterModel>();
                MinisterList.Add(new MinisterModel { id = 1, Name = "H.E. Sample Minister" });

            }
            else
            {
                MinisterList = new ObservableCollection<MinisterModel>();
                MinisterList.Add(new MinisterModel { id = 1, Name = "معالي الوزير النموذجي" });
                SelectedMinister = MinisterList?.FirstOrDefault();
            }
            // Prefill runs only when a profile is saved, and it covers only the four identity
            // fields; subject and message are never prefilled.
            if (Helpers.Settings.UserProfile != null)
            {
                contactModel.firstName = Settings.UserProfile.FirstName;
                contactModel.familyName = Settings.UserProfile.LastName;
                contactModel.phone = Settings.UserProfile.MobileNumber;
                contactModel.email = Settings.UserProfile.Email;
            }
        }

        /// <summary>
        /// The navigation task is not awaited, so the command returns before the page has been
        /// popped.
        /// </summary>
        public DelegateCommand Back_tap => _back_tap ?? (_back_tap = new DelegateCommand(BackCommand));
        void BackCommand()
        {
            _navigationService.GoBackAsync();
        }
        /// <summary>
        /// Both commands are created on first read and then cached, so the view always binds to the
        /// same instance. Send_tap posts to the minister endpoint and Send_tapMinistry to the
        /// ministry endpoint.
        /// </summary>
        public DelegateCommand Send_tap => _send_tap ?? (_send_tap = new DelegateCommand(SendCommand));
        public DelegateCommand Send_tapMinistry => _send_tapMinistry ?? (_send_tapMinistry = new DelegateCommand(SendMinistryCommand));

        public ObservableCollection<MinisterModel> MinisterList
        {
            get => _ministerList;
            set => SetProperty(ref _ministerList, value);
        }
        public MinisterModel SelectedMinister
        {
            get => _selectedMinister;
            set => SetProperty(ref _selectedMinister, value);
        }
        /// <summary>
        /// Holds every value that ValidateData checks and that the send commands post. Only
        /// replacing the whole object raises a change notification from this view model.
        /// </summary>
        public ContactUsEmailModel contactModel
        {
            get => _contactModel;
            set => SetProperty(ref _contactModel, value);

        }
        /// <summary>
        /// A value of exactly "0" turns on the minister-name check in ValidateData; any other
        /// value, including null, skips it.
        /// </summary>
        public string txttype
        {
            get
            {
                return _txttype;
            }
            set
            {
                SetProperty(ref _txttype, value);
            }
        }
        public string enFirstName
        {
            get
            {
                return _enFirstName;
            }
            set
            {
                SetProperty(ref _enFirstName, value);
            }
        }
        public string familyName
        {
            get
            {
                return _familyName;
            }
            set
            {
                SetProperty(ref _familyName, value);
            }
        }
        public string enPhone
        {
            get
            {
                return _enPhone;
            }
            set
            {
                SetProperty(ref _enPhone, value);
            }
        }

        public string enEmail
        {
            get
            {
                return _enEmail;
            }
            set
            {
                SetProperty(ref _enEmail, value);
            }
        }
        public string enSubject
        {
            get
            {
                return _enSubject;
            }
            set
            {
                SetProperty(ref _enSubject, value);
            }
        }
        public string enMessage
        {
            get
            {
                return _enMessage;
            }
            set
            {
                SetProperty(ref _enMessage, value);
            }
        }
        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure, returning false with
        /// Message set for that field. Message stays empty when all checks pass, and also when the
        /// minister check fails on a non-empty name.
        /// </summary>
        private bool ValidateData(out string Message)
        {
            bool valid = true;
            Message = "";
            if (txttype == "0")
            {
                // Example: with txttype "0" and no minister chosen, Name is null, so isValidName
                // fails and Message becomes Validation_Minister. A non-empty name that fails
                // isValidName returns false with Message still empty.
                if (!ValidationUtils.isValidName(SelectedMinister?.Name))
                {
                    if (string.IsNullOrEmpty(SelectedMinister?.Name))
                    {
                        Message = Resources.ApplicationResource.Validation_Minister;
                    }
                    valid = false;
                    return valid;
                }
            }

            // Each name check splits its message two ways. An empty value gets the required-field
            // text, and a non-empty value rejected by isValidName gets the correction text; for
            // example, firstName "" yields Validation_FirstName.
            if (!ValidationUtils.isValidName(contactModel?.firstName))
            {
                if (string.IsNullOrEmpty(contactModel?.firstName))
                {
                    Message = Resources.ApplicationResource.Validation_FirstName;
                }
                else
                {
                    Message = Resources.ApplicationResource.Validation_correctFirstName;
                }
                valid = false;
                return valid;
            }
            if (!ValidationUtils.isValidName(contactModel?.familyName))
            {
                if (string.IsNullOrEmpty(contactModel?.familyName))
                {
                    Message = Resources.ApplicationResource.Validation_FamilyName;
                }
                else
                {
                    Message = Resources.ApplicationResource.Validation_correctFirstName;
                }
                valid = false;
                return valid;
            }
            // Phone is only checked for being empty; its format is not validated here.
            if (string.IsNullOrEmpty(contactModel?.phone))
            {
                Message = Resources.ApplicationResource.Validation_phoneNumber;
                valid = false;
                return valid;
            }
            // Email uses isEmail rather than isValidName, with the same split between the empty
            // message and the malformed message.
            if (!ValidationUtils.isEmail(contactModel?.email))
            {
                if (string.IsNullOrEmpty(contactModel?.email))
                {
                    Message = Resources.ApplicationResource.Validation_email;
                }
                else
                {
                    Message = Resources.ApplicationResource.Validation_correctEmail;
                }
                valid = false;
                return valid;
            }
            // Subject and message are checked last, so they are reported only after every identity
            // field has passed.
            if (string.IsNullOrEmpty(contactModel?.subject))
            {
                Message = Resources.ApplicationResource.Validation_Subjct;
                valid = false;
                return valid;
            }
            if (string.IsNullOrEmpty(contactModel?.message))
            {
                Message = Resources.ApplicationResource.Validation_Message;
                valid = false;
                return valid;
            }
            return valid;
        }
        public bool checkBox
        {
            get
            {
                return _checkBox;
            }
            set
            {
                SetProperty(ref _checkBox, value);
            }
        }
        public string errorLabel
        {
            get
            {
                return _errorLabel;
            }
            set
            {
                SetProperty(ref _errorLabel, value);
            }
        }


        /// <summary>
        /// Connectivity is checked before validation, so an offline user sees the connection alert
        /// even when the form is incomplete. Nothing is posted until ValidateData passes.
        /// </summary>
        async void SendCommand()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            Resources.ApplicationResource.ErrorTitle,
                            Resources.ApplicationResource.NoConnectionMessage,
                            Resources.ApplicationResource.OK);
                return;
            }

            if (ValidateData(out string Message))
            {
                // Language and minister type are written onto contactModel just before posting,
                // overwriting whatever the model held. ministerTypeId is set to 1 in both send
                // commands.
                contactModel.language = Helpers.Settings.SavedLanguage;
                contactModel.ministerTypeId = 1;

                // Only status 200 counts as sent. A null result and any other status both show
                // servererror.
                var result = await GeneralController.ContantToMinsterAsync(contactModel);
                if (result != null)
                {
                    if (result.status == 200)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                               Resources.ApplicationResource.AlertError,
                                               $"{successMsg} ",
                                               Resources.ApplicationResource.OK);
                        // Runs only after the awaited success alert task completes.
                        await _navigationService.GoBackAsync();

                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                          Resources.ApplicationResource.AlertError,
                                          Resources.ApplicationResource.servererror,
                                         Resources.ApplicationResource.OK);

                    }
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                        Resources.ApplicationResource.AlertError,
                                        Resources.ApplicationResource.servererror,
                                       Resources.ApplicationResource.OK);

                }

            }
            else
            {
                // The trailing space keeps errorLabel non-empty whatever Message holds. The
                // whitespace test below is therefore what suppresses the alert when ValidateData
                // returned false with an empty Message.
                errorLabel = $"{Message} ";
                if (!string.IsNullOrWhiteSpace(errorLabel))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                               Resources.ApplicationResource.AlertError,
                               errorLabel,
                               Resources.ApplicationResource.OK);
                }
            }
        }
        /// <summary>
        /// Follows the same flow as SendCommand but posts through ContactToMinistryAsync. A non-200
        /// status shows failedMsg instead of servererror, while a null result still shows
        /// servererror.
        /// </summary>
        async void SendMinistryCommand()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            Resources.ApplicationResource.ErrorTitle,
                            Resources.ApplicationResource.NoConnectionMessage,
                            Resources.ApplicationResource.OK);
                return;
            }


            if (ValidateData(out string Message))
            {
                contactModel.language = Helpers.Settings.SavedLanguage;
                contactModel.ministerTypeId = 1;
                var result = await GeneralController.ContactToMinistryAsync(contactModel);
                if (result != null)
                {
                    if (result.status == 200)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                      Resources.ApplicationResource.AlertError,
                                      $"{successMsg} ",
                                      Resources.ApplicationResource.OK);
                        await _navigationService.GoBackAsync();
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                      Resources.ApplicationResource.AlertError,
                                      $"{failedMsg} ",
                                      Resources.ApplicationResource.OK);
                    }


                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    Resources.ApplicationResource.AlertError,
                    Resources.ApplicationResource.servererror,
                   Resources.ApplicationResource.OK);
                }


            }
            else
            {
                errorLabel = $"{Message} ";
                if (!string.IsNullOrWhiteSpace(errorLabel))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                      Resources.ApplicationResource.AlertError,
                      errorLabel,
                      Resources.ApplicationResource.OK);
                }

            }
        }


        #endregion
    }
}
