/*
 * Runs a three-step license application form. It fills a shared ApplicationofLicenseUiModel from
 * the user's profile, checks the fields each step requires before moving on, and posts the
 * collected data on the last step. ContinueCommand gets the step as the string "1", "2" or "3".
 * Steps 1 and 2 push the next page modally and pass this same instance, so every page binds to one
 * model. The relationship toggle sets the flags that decide whether RelationshipDetails is
 * required at step 3. OnViewAppearing loads the profile whenever it is still missing.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static JaldeZo.Resources.ApplicationResource;
using JaldeZo.Model.JsonModels;
using JaldeZo.WebRequests;
using JaldeZo.Abstractions.WebRequestAbstractions;


namespace JaldeZo.ViewModels
{
    public class ApplicationofLicenseViewModel : newBaseViewModel
    {
        /// <summary>
        /// Bound with a step string parameter and handled by ApplicationofLicenseCommandExcute.
        /// </summary>
        public ICommand ContinueCommand { get; set; }
        /// <summary>
        /// Asks for confirmation, then leaves the form for the dashboard.
        /// </summary>
        public ICommand CloseService { get; set; }
        /// <summary>
        /// Takes "1" for "has a relationship"; any other value, including null or a non-string,
        /// means no.
        /// </summary>
        public ICommand RelationshipCommand { get; set; }
        public UserProfileDetailsUiModel UserProfileData
        {
            get { return _userProfileData; }
            set { _userProfileData = value; NotifyPropertyChanged(nameof(UserProfileData)); }
        }

        public ApplicationofLicenseUiModel ApplicationofLicenseUi
        {
            get { return _applicationofLicenseUiModel; }
            set { _applicationofLicenseUiModel = value; NotifyPropertyChanged(nameof(ApplicationofLicenseUi)); }
        }
        /// <summary>
        /// Always set to the same value as HasRelationShip by RelationshipCommandExcute.
        /// </summary>
        bool _astericimage;
        public bool astericimage
        {
            get { return _astericimage; }
            set { _astericimage = value; NotifyPropertyChanged(nameof(astericimage)); }
        }

        /// <summary>
        /// Decides at step 3 whether RelationshipDetails joins the required fields.
        /// </summary>
        bool _hasrelationship;
        public bool HasRelationShip
        {
            get { return _hasrelationship; }
            set { _hasrelationship = value; NotifyPropertyChanged("HasRelationShip"); }
        }
        string _fullbase64;
        public string Fullbase64
        {
            get { return _fullbase64; }
            set { _fullbase64 = value; NotifyPropertyChanged(nameof(Fullbase64)); }
        }

        string _ImageFileName;
        public string ImageFileName
        {
            get { return _ImageFileName; }
            set { _ImageFileName = value; NotifyPropertyChanged(nameof(ImageFileName)); }
        }

        IApplicationofLicenseWebRequest _applicationofLicenseWebRequest;

        private UserProfileDetailsUiModel _userProfileData =
    new UserProfileDetailsUiModel();

        private ApplicationofLicenseUiModel _applicationofLicenseUiModel =
    new ApplicationofLicenseUiModel();

        private readonly ILookupsWebRequests _lookupsWebRequests;
        /// <summary>
        /// A null argument falls back to the shared Instance of that web request class.
        /// </summary>
        public ApplicationofLicenseViewModel(
    string title
    , IApplicationofLicenseWebRequest applicationofLicenseWebRequest = null,
    ILookupsWebRequests lookupsWebRequests = null)
        {
            _applicationofLicenseWebRequest = applicationofLicenseWebRequest ?? ApplicationofLicenseWebRequest.Instance;
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            Title = title;

            // Commands must exist before a page binds to them, so they are created in the
            // constructor.
            SetupCommands();
        }

        void SetupCommands()
        {
            ContinueCommand = new Command<object>(ApplicationofLicenseCommandExcute);
            RelationshipCommand = new Command<object>(RelationshipCommandExcute);
            CloseService = new Command(CloseServiceMethod);
        }




        void CloseServiceMethod(object obj)
        {
            // The alert is UI work, so it is marshalled to the main thread; the command returns
            // before the user answers.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, AlertError, exitmessage, Yes, No))
                {
                    // An absolute Prism URI rebuilds the navigation stack, so the modal form pages
                    // are not kept behind the dashboard.
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>()
                   .NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }
            });

        }




        void RelationshipCommandExcute(object obj)
        {
            // The three flags are set together so the model, the validation choice and the
            // required-field marker stay in step.
            if ((obj as string) == "1")
            {
                ApplicationofLicenseUi.IsHasRelationship = true;
                astericimage = true;
                HasRelationShip = true;
            }
            else
            {
                ApplicationofLicenseUi.IsHasRelationship = false;
                HasRelationShip = false;
                astericimage = false;
            }
        }

        /// <summary>
        /// Checks, by reflection, that every property of the model named in validationscope has a
        /// value. A value counts as empty when it is null or its ToString is whitespace. Names with
        /// no matching property are ignored, and an empty scope counts as valid. Returns the
        /// overall result and the localized label for the first empty property. Example: with scope
        /// {ApplicantName, Email} and Email = " ", it returns (false, resource text for key
        /// "Email"). When everything is filled, the label is an empty string.
        /// </summary>
        public Tuple<bool, string> ScopeValidation(ApplicationofLicenseUiModel _applicationlicense, List<string> validationscope)
        {
            bool itemsvalid = _applicationlicense.GetType().GetProperties().Where(x => validationscope.Contains(x.Name)).Select(c =>
                 !string.IsNullOrWhiteSpace(c?.GetValue(_applicationlicense)?.ToString()))
                                                                 .ToList().All(p => p == true);
            var item = _applicationlicense.GetType()
                .GetProperties().Where(x => string.IsNullOrWhiteSpace(x?.GetValue(_applicationlicense)?.ToString()) && validationscope.Contains(x.Name)).Select(c => c.Name).ToList();
            // The empty property's name is used directly as the resource key; ResourceManager
            // returns null when no such key exists.
            string parameter = item != null && item.Any() ? ApplicationResource.ResourceManager?.GetString(item?.FirstOrDefault(), ApplicationResource.Culture) : string.Empty;

            return Tuple.Create(itemsvalid, parameter);
        }

        /// <summary>
        /// Marked async void because it is a command handler, so the catch below is the only place
        /// its exceptions are handled. The three step checks are separate ifs, but a given
        /// parameter matches only one of them.
        /// </summary>
        private async void ApplicationofLicenseCommandExcute(object decisive)
        {
            try
            {
                List<string> validationscope = new List<string>();

                // Step 1 requires only the institution name and address.
                if (string.Equals(decisive as string, "1", StringComparison.OrdinalIgnoreCase))
                {
                    validationscope = new List<string>()
                               { nameof(ApplicationofLicenseUi.EducationalInstitutionName),  nameof(ApplicationofLicenseUi.EducationalInstitutionAddress)
                               };
                    (bool itemsvalid, string parameter) = ScopeValidation(ApplicationofLicenseUi, validationscope);
                    if (itemsvalid)
                    {
                        // Passing this keeps the entered data and commands shared with the next
                        // page.
                        await Navigation.PushModalAsync(new ApplicationofLicensePage2(this));
                    }
                    else
                    {
                        // The message is the general text followed by the label of the first
                        // missing field.
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, AlertInfo, GmMessage + " " + parameter, OK, null);
                    }
                }
                // Step 2 checks the applicant's contact details, which GetUserProfileData usually
                // prefills.
                if (string.Equals(decisive as string, "2", StringComparison.OrdinalIgnoreCase))
                {
                    validationscope = new List<string>()
                               { nameof(ApplicationofLicenseUi.ApplicantName),  nameof(ApplicationofLicenseUi.Email),  nameof(ApplicationofLicenseUi.ApplicantJob),
                             nameof(ApplicationofLicenseUi.PhoneNumber)
                               };
                    (bool itemsvalid, string parameter) = ScopeValidation(ApplicationofLicenseUi, validationscope);
                    if (itemsvalid)
                    {
                        await Navigation.PushModalAsync(new ApplicationofLicensePage3(this));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, AlertInfo, GmMessage + " " + parameter, OK, null);

                    }
                }
                // Step 3 re-checks the applicant fields and requires RelationshipDetails only when
                // a relationship was chosen.
                if (string.Equals(decisive as string, "3", StringComparison.OrdinalIgnoreCase))
                {
                    if (HasRelationShip)
                    {
                        validationscope = new List<string>()
                               {nameof(ApplicationofLicenseUi.ApplicantName),
                                  nameof(ApplicationofLicenseUi.ApplicantJob),nameof(ApplicationofLicenseUi.PhoneNumber),
                             nameof(ApplicationofLicenseUi.IsHasRelationship),
                             nameof(ApplicationofLicenseUi.RelationshipDetails)
                               };
                    }
                    else
                    {
                        validationscope = new List<string>()
                               {nameof(ApplicationofLicenseUi.ApplicantName),
                                  nameof(ApplicationofLicenseUi.ApplicantJob),nameof(ApplicationofLicenseUi.PhoneNumber),
                             nameof(ApplicationofLicenseUi.IsHasRelationship)
                               };
                    }
                    (bool itemsvalid, string parameter) = ScopeValidation(ApplicationofLicenseUi, validationscope);
                    if (itemsvalid)
                    {
                        // Ignores repeated taps while a request is already running.
                        if (PageIsBusy)
                        {
                            //this stop accidental navigation
                            return;
                        }

                        var jsonmodel = GetCreateJsonModel();
                        if (jsonmodel == null)
                        {
                            return;
                        }

                        _applicationofLicenseWebRequest = ApplicationofLicenseWebRequest.Instance;
                        // Item1 of the result reports success and Item2 carries the response body.
                        var result = await HandleWebRequest(_applicationofLicenseWebRequest.PostApplicationLicense(jsonmodel), true
                                                           , Loading);
                        if (result.Item1)
                        {
                            // On success, the application id from the response is handed to the
                            // feedback view.
                            await Navigation.PushModalAsync(new HappinessMeterView(templateId: 7475.ToString()
                                                            , decisiveId: result.Item2.applicationId));
                        }
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, AlertInfo, GmMessage + " " + parameter, OK, null);

                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, including one from the web request, is only written to the console,
                // so the user sees no alert from here.
                System.Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Copies the entered fields into the request body that is posted at step 3.
        /// </summary>
        ApplicationofLicenseJsonModel GetCreateJsonModel()
        {
            return new ApplicationofLicenseJsonModel()
            {
                applicantName = ApplicationofLicenseUi.ApplicantName,
                applicantJob = ApplicationofLicenseUi.ApplicantJob,
                educationalInstitutionAddress = ApplicationofLicenseUi.EducationalInstitutionAddress,
                educationalInstitutionName = ApplicationofLicenseUi.EducationalInstitutionName,
                isHasRelationship = ApplicationofLicenseUi.IsHasRelationship,
                licenseExpirationDate = ApplicationofLicenseUi.LicenseExpirationDate,
                phoneNumber = ApplicationofLicenseUi.PhoneNumber,
                relationshipDetails = ApplicationofLicenseUi.RelationshipDetails
            };
        }
        /// <summary>
        /// On success, replaces ApplicationofLicenseUi with a new model, which discards anything
        /// typed before. Name parts are joined with single spaces, so an empty middle name gives
        /// "First  Last" with two spaces. Area code and number are joined with no separator, e.g.
        /// "50" + "1234567" gives "501234567".
        /// </summary>
        public async Task GetUserProfileData()
        {
            var result = await HandleWebRequest(_lookupsWebRequests.GetUserProfile(), true, Loading);
            if (result.Item1)
            {
                UserProfileData = UserProfileDetailsUiModel.GetUiFromJsonModel(result.Item2);

                ApplicationofLicenseUi = new ApplicationofLicenseUiModel();
                ApplicationofLicenseUi.Email = UserProfileData.profile.Email;
                ApplicationofLicenseUi.ApplicantName = UserProfileData.profile.firstName + " " + UserProfileData.profile.middleName + " " + UserProfileData.profile.lastName;
                ApplicationofLicenseUi.PhoneNumber = UserProfileData.profile.MobileAreaCode + UserProfileData.profile.mobileNumber;
            }
            else
            {
                // On failure, the current model is kept and only the email is filled, from the
                // stored settings.
                ApplicationofLicenseUi.Email = Settings.email;
            }
        }

        /// <summary>
        /// The base handler runs first.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();

            // Because the check is on profile being null, a failed load is retried the next time
            // the view appears.
            if (UserProfileData.profile == null)
            {
                await GetUserProfileData();
            }
        }
    }
}
