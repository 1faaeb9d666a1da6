/*
 * Builds part of the certificate-equivalency form: the step-4 country picker row and delete
 * button, confirmation handlers that clear optional certificate entries 6 to 10, the step-4 and
 * step-5 submit flows, and loaders for an existing request. Step4Validation checks the required
 * fields and then hands off to UpdateMethodStep4 or SubmitMethodStep4, chosen by _iseditmode. Each
 * of those builds a PreviouscertificatesJsonModel, posts it, and then opens page 5 or confirms a
 * saved draft. For step 5, Step5Validation requires IsMarked before page 6 opens, and SubmitMethod
 * leads to SubmitMethodStep5, which uploads the attachments and navigates according to the mode.
 * When CheckValidation is false, these flows skip checks and requests and simply move on. All of
 * them share CertificateEquivalencyHigherEducationUi, SelectStudyLevel, SelectCountry4 and
 * _Requestid.
 */
using DLToolkit.Forms.Controls;
using Microcharts;
using Microsoft.AppCenter.Crashes;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Map = Xamarin.Forms.Maps.Map;
using Style = Xamarin.Forms.Style;

namespace JaldeZo.ViewModels
{
    public partial class CertificateEquivalencyHigherEducationVM : newBaseViewModel
    {
        /// <summary>
        /// Returns a one-row grid that holds a vertical stack: the Country label, then a horizontal
        /// row (picker, dropdown image, red asterisk), then a 1-unit grey line. Choosing a country
        /// writes SelectCountry4 through a two-way binding, and Step4Validation and both step-4
        /// JSON builders read that value. ItemsSource is assigned once from CountryList, so if the
        /// property is later replaced with a new collection, this picker keeps the old one.
        /// </summary>
        private Grid DrawCountryPickerStep4()
        {
            try
            {
                // The value stays 0 on iOS and any other platform and is 3 only on Android; it
                // becomes the left margin of the Country label.
                Double leftPaddding = 0;
                Grid grid = new Grid();
                StackLayout stackLayout = new StackLayout();
                StackLayout lineStack = new StackLayout();

                // Only Android and iOS get margins here; any other platform keeps the default
                // margins. The negative vertical margins on stackLayout pull the picker row closer
                // to the label.
                switch (Device.RuntimePlatform)
                {

                    case Device.Android:

                        leftPaddding = 3d;

                        grid.Margin = new Thickness(0);
                        stackLayout.Margin = new Thickness(0, -12);
                        lineStack.Margin = new Thickness(4, 0);
                        break;
                    case Device.iOS:

                        grid.Margin = new Thickness(0, 5);
                        stackLayout.Margin = new Thickness(0, -17, 0, 0);
                        lineStack.Margin = new Thickness(0);
                        break;
                }

                grid.FlowDirection = FlowDirection.MatchParent;
                // The 'as' cast yields null when the resource is not a Style, and the grid then
                // keeps its default look.
                grid.Style = GetResourceValue("EnrtyGrid") as Style;
                // The grid has a single auto-height row, and its only child is layoutstack.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                //LeftLabel
                StackLayout layoutstack = new StackLayout
                {
                    Children =
                {
                    new Label
                    {
                        Text = ApplicationResource.Country,
                        Style= GetResourceValue("lblEntry") as Style,
                        Margin = new Thickness(leftPaddding, 0d, 0d, 0d),

                    }
                }
                };

                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackLayout.Orientation = StackOrientation.Horizontal;
                stackLayout.VerticalOptions = LayoutOptions.StartAndExpand;
                var countryPicker = new ResizablePicker
                {
                    Title = ApplicationResource.Country,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Style = GetResourceValue("ResizablePickerServices") as Style,
                    ItemDisplayBinding = new Binding("Name"),
                    ItemsSource = CountryList
                };
                // The binding source is set to this view model explicitly, so the picker does not
                // depend on the grid's BindingContext.
                countryPicker.SetBinding(Picker.SelectedItemProperty, new Binding(nameof(SelectCountry4), BindingMode.TwoWay, source: this));
                stackLayout.Children.Add(countryPicker);
                stackLayout.Children.Add(new Image
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    HorizontalOptions = LayoutOptions.End,
                    Source = "dropdownnew",
                    VerticalOptions = LayoutOptions.Center,
                });

                // The asterisk marks the country as required, which matches the country check in
                // Step4Validation.
                stackLayout.Children.Add(new Label
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "*",
                    TextColor = Color.FromHex("{x:DynamicResource themeWithRedColor}"),
                    VerticalOptions = LayoutOptions.Fill,
                    VerticalTextAlignment = TextAlignment.Center
                });


                //Line

                lineStack.BackgroundColor = Color.FromHex("#D4D4D4");
                // A one-unit height combined with the background colour draws the underline under
                // the picker row.
                lineStack.HeightRequest = 1;
                lineStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                lineStack.VerticalOptions = LayoutOptions.Start;

                // Children of a vertical stack render in the order they are added, so this gives
                // label, picker row, line.
                layoutstack.Children.Add(stackLayout);

                layoutstack.Children.Add(lineStack);
                grid.Children.Add(layoutstack);
                return grid;
            }
            catch (Exception ex)
            {
                // If building fails, a generic server-error dialog appears and an empty Grid is
                // returned, so the caller still receives a non-null view.
                ShowDialog(ApplicationResource.servererror);
                return new Grid();
            }
        }

        /// <summary>
        /// Creates a Delete button whose tap runs RemovePreviousAcademicCertificates. That handler
        /// removes the button's parent, so the button has to sit directly inside the StackLayout
        /// that is a child of PreviousAcademicCertificatesStack.
        /// </summary>
        private GoldButton DrawDeleteButtonInStep4()
        {
            try
            {
                var goldButton = new GoldButton
                {
                    TitleText = ApplicationResource.Delete,
                    Margin = new Thickness(0, 15, 0, 15),
                };

                var tapGestureListener = new TapGestureRecognizer();
                // Every button gets its own recognizer, and the recognizer passes the tapped view
                // as sender, which is how the handler finds the row to remove.
                tapGestureListener.Tapped += RemovePreviousAcademicCertificates;
                goldButton.GestureRecognizers.Add(tapGestureListener);

                return goldButton;
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
                return new GoldButton();
            }
        }
        /// <summary>
        /// The command parameter is not read. The method acts only while entry set 6 is shown
        /// (Sixth). After the user answers Yes, it hides the set, sets both pickers to null and
        /// empties the four text fields. Answering No leaves everything as it was.
        /// </summary>
        private async void DelEnteries6(object obj)
        {
            try
            {
                if (Sixth)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        Sixth = false;
                        SelectStudyLevel6 = null;
                        EducationalEstablishment6 = "";
                        CertificateTitle6 = "";
                        From6 = "";
                        To6 = "";
                        SelectCountry6 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Same flow as DelEnteries6, applied to entry set 7 and its Seventh flag.
        /// </summary>
        private async void DelEnteries7(object obj)
        {
            try
            {
                if (Seventh)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        Seventh = false;
                        SelectStudyLevel7 = null;
                        EducationalEstablishment7 = "";
                        CertificateTitle7 = "";
                        From7 = "";
                        To7 = "";
                        SelectCountry7 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Same flow as DelEnteries6, applied to entry set 8 and its Eight flag.
        /// </summary>
        private async void DelEnteries8(object obj)
        {
            try
            {
                if (Eight)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        Eight = false;
                        SelectStudyLevel8 = null;
                        EducationalEstablishment8 = "";
                        CertificateTitle8 = "";
                        From8 = "";
                        To8 = "";
                        SelectCountry8 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Same flow as DelEnteries6, applied to entry set 9 and its Nine flag.
        /// </summary>
        private async void DelEnteries9(object obj)
        {
            try
            {
                if (Nine)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        Nine = false;
                        SelectStudyLevel9 = null;
                        EducationalEstablishment9 = "";
                        CertificateTitle9 = "";
                        From9 = "";
                        To9 = "";
                        SelectCountry9 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Same flow as DelEnteries6, applied to entry set 10 and its Ten flag.
        /// </summary>
        private async void DelEnteries10(object obj)
        {
            try
            {
                if (Ten)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        Ten = false;
                        SelectStudyLevel10 = null;
                        EducationalEstablishment10 = "";
                        CertificateTitle10 = "";
                        From10 = "";
                        To10 = "";
                        SelectCountry10 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// The sender must be the GoldButton built by DrawDeleteButtonInStep4. Its parent
        /// StackLayout, meaning the whole certificate row, is detached from
        /// PreviousAcademicCertificatesStack.
        /// </summary>
        private void RemovePreviousAcademicCertificates(object sender, EventArgs e)
        {
            var gold = sender as GoldButton;
            PreviousAcademicCertificatesStack.Children.Remove(gold.Parent as StackLayout);
        }
        /// <summary>
        /// When CheckValidation is on, the fields are checked in a fixed order: study level,
        /// establishment, title, country, from year, to year. The first one found empty produces a
        /// message made of GmMessage plus that field's name, and the method returns, so the user
        /// sees one message per attempt. SelectStudyLevel must already hold an item, because only
        /// its id is tested; a null item ends in the catch and shows the server-error dialog.
        /// </summary>
        private async void Step4Validation(bool IsSave, string add = "")
        {
            try
            {
                if (CheckValidation)
                {
                    if (SelectStudyLevel.id == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.StudyLevel, ApplicationResource.OK);
                        return;
                    }
                    else if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.EducationalEstablishment))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.EducationalEstablishment, ApplicationResource.OK);
                        return;
                    }
                    else if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.CertificateTitle))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.CertificateTitle, ApplicationResource.OK);
                        return;
                    }
                    else if (SelectCountry4 == null || SelectCountry4?.id == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Country, ApplicationResource.OK);
                        return;
                    }
                    else if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.FromYear))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.From, ApplicationResource.OK);
                        return;
                    }
                    else if (string.IsNullOrWhiteSpace(CertificateEquivalencyHigherEducationUi.ToYear))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.To, ApplicationResource.OK);
                        return;
                    }
                }
                // Edit mode updates the stored certificate; otherwise a new one is added. Both
                // callees are async void and are not awaited, so this method returns before the
                // request ends, and errors raised inside them are not caught by this try.
                if (_iseditmode)
                {
                    UpdateMethodStep4(IsSave);
                }
                else
                {
                    SubmitMethodStep4(IsSave);
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// With validation on, the method builds the update model and posts it through
        /// UpdatePreviouscertificates. On success, a normal step shows the success alert and then
        /// opens page 5, while a save shows the SaveDraft alert and stays on the page. With
        /// validation off, it opens page 5 without sending anything. Page 5 receives this view
        /// model, so the later steps share the same state.
        /// </summary>
        private async void UpdateMethodStep4(bool _IsSave)
        {
            if (CheckValidation)
            {
                var requestJsonModel = UpdateStep4JsonModel();
                if (requestJsonModel == null)
                    return;

                var result = await HandleWebRequest<ApiResult>(_icertificateequivalencyHigherEducationWebRequest.UpdatePreviouscertificates(requestJsonModel));
                if (result.didSucceed)
                {
                    if (!_IsSave)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage, ApplicationResource.OK);
                        await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation5(this));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SaveDraft, ApplicationResource.OK);
                    }
                }
            }
            else
            {
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation5(this));
            }
        }
        /// <summary>
        /// Works like UpdateMethodStep4 but posts through AddPreviouscertificates and opens page 5
        /// straight after success, with no alert beforehand.
        /// </summary>
        private async void SubmitMethodStep4(bool _IsSave)
        {
            if (CheckValidation)
            {
                var requestJsonModel = CreateStep4JsonModel();
                if (requestJsonModel == null)
                    return;

                var result = await HandleWebRequest<ApiResult>(_icertificateequivalencyHigherEducationWebRequest.AddPreviouscertificates(requestJsonModel));
                if (result.didSucceed)
                {
                    if (!_IsSave)
                    {
                        await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation5(this));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SaveDraft, ApplicationResource.OK);
                    }
                }
            }
            else
            {
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation5(this));
            }
        }
        #region Methods
        /// <summary>
        /// The PreviousCertificateId is copied only when it is not null, so the update addresses
        /// the record that was loaded into PreviousCerDetails, which must be non-null here. Unlike
        /// the create builder, applicationId is taken from the UI model with no fallback to
        /// _Requestid.
        /// </summary>
        private PreviouscertificatesJsonModel UpdateStep4JsonModel()
        {
            var requestJsonModel = new PreviouscertificatesJsonModel();

            if (PreviousCerDetails.PreviousCertificateId != null)
                requestJsonModel.PreviousCertificateId = PreviousCerDetails.PreviousCertificateId;

            requestJsonModel.applicationId = CertificateEquivalencyHigherEducationUi.ApplicationId;
            requestJsonModel.StudyLevelId = SelectStudyLevel.id;
            requestJsonModel.EducationalEstablishment = CertificateEquivalencyHigherEducationUi.EducationalEstablishment;
            requestJsonModel.CertificateTitle = CertificateEquivalencyHigherEducationUi.CertificateTitle;
            requestJsonModel.CountryId = SelectCountry4?.id;
            requestJsonModel.FromYear = CertificateEquivalencyHigherEducationUi.FromYear;
            requestJsonModel.ToYear = CertificateEquivalencyHigherEducationUi.ToYear;

            return requestJsonModel;
        }

        /// <summary>
        /// Builds the same fields as the update model but leaves PreviousCertificateId unset, so
        /// the server treats the request as a new certificate.
        /// </summary>
        private PreviouscertificatesJsonModel CreateStep4JsonModel()
        {
            var requestJsonModel = new PreviouscertificatesJsonModel();
            // Falls back to _Requestid when the UI model or its ApplicationId is null. For
            // example, a null ApplicationId with _Requestid "123" sends "123".
            requestJsonModel.applicationId = CertificateEquivalencyHigherEducationUi?.ApplicationId == null ? _Requestid : CertificateEquivalencyHigherEducationUi?.ApplicationId;
            requestJsonModel.StudyLevelId = SelectStudyLevel.id;
            requestJsonModel.EducationalEstablishment = CertificateEquivalencyHigherEducationUi.EducationalEstablishment;
            requestJsonModel.CertificateTitle = CertificateEquivalencyHigherEducationUi.CertificateTitle;
            requestJsonModel.CountryId = SelectCountry4?.id;
            requestJsonModel.FromYear = CertificateEquivalencyHigherEducationUi.FromYear;
            requestJsonModel.ToYear = CertificateEquivalencyHigherEducationUi.ToYear;

            return requestJsonModel;
        }

        #endregion

        /// <summary>
        /// Change notification is raised on every set, including when the value does not change.
        /// Step5Validation reads this flag before page 6 is allowed to open.
        /// </summary>
        public bool IsMarked
        {
            get => _IsMarked;
            set
            {
                _IsMarked = value;
                NotifyPropertyChanged("IsMarked");
            }
        }
        /// <summary>
        /// With validation on, page 6 opens only when IsMarked is true; otherwise the
        /// ValidateDisclaimer message appears. With validation off, page 6 opens without any check.
        /// The view model is passed along so page 6 shares its state.
        /// </summary>
        private async void Step5Validation()
        {
            try
            {
                if (CheckValidation)
                {
                    if (IsMarked == false)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.ValidateDisclaimer, ApplicationResource.OK);
                    }
                    else
                    {
                        await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation6(this));
                    }
                }
                else
                {
                    await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation6(this));
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Because the result starts as not succeeded, an empty Attachments list leaves didSucceed
        /// false and nothing after the loop runs. The loop stops at the first failed upload, and
        /// files sent before that point stay sent. After success, normal mode opens the happiness
        /// meter, upload mode only shows the request number, and any other mode shows the request
        /// number and then goes to the dashboard.
        /// </summary>
        private async void SubmitMethodStep5()
        {
            if (CheckValidation)
            {
                // Each listed attachment is sent in a request of its own (the request holds one file).
                var result = (didSucceed: false, responses: (ApiResult)null);
                foreach (var attachment in Attachments)
                {
                    result = await HandleWebRequest<ApiResult>(_icertificateequivalencyHigherEducationWebRequest.AddAttachment(CreateStep5JsonModel(attachment)));
                    if (!result.didSucceed)
                        break;
                }
                if (result.didSucceed)
                {
                    if (IsNormalMode == true)
                    {
                        try
                        {
                            // Passes the fixed code 5035 as a string, along with ApplicationId and
                            // CertificateId joined by a comma; for example, ids 12 and 7 give
                            // "12,7".
                            await Navigation.PushModalAsync(new HappinessMeterView(5035.ToString(), CertificateEquivalencyHigherEducationUi.ApplicationId + "," + CertificateEquivalencyHigherEducationUi.CertificateId, true, false, null, 4));
                        }
                        catch (Exception ex)
                        {
                            // A failure to open the meter only clears the busy indicator, and no
                            // message is shown.
                            ChangeBusyStatus(false);
                        }
                    }

                    else if (_isUploademode == true)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage + ApplicationResource.requestnumberis + _Requestid, ApplicationResource.OK);
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage + ApplicationResource.requestnumberis + _Requestid, ApplicationResource.OK);
                        // An absolute Prism URI replaces the navigation stack, so the user cannot
                        // go back into the form from the dashboard.
                        await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    }

                }
            }
            else
            {
                // With validation off, no file is uploaded and the user is taken straight to the
                // dashboard.
                await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
            }
        }

        /// <summary>
        /// Maps one attachment onto an upload request. fileContent becomes File, fileName becomes
        /// FileType and requiredDocuments becomes FileDescription. A null attachment leaves all
        /// three null, and applicationId uses the same _Requestid fallback as step 4.
        /// </summary>
        private AttachmentCertificateequivalencyJsonModel CreateStep5JsonModel(AttachmentJsonModel attachment)
        {
            var requestJsonModel = new AttachmentCertificateequivalencyJsonModel
            {
                applicationId = CertificateEquivalencyHigherEducationUi?.ApplicationId == null ? _Requestid : CertificateEquivalencyHigherEducationUi?.ApplicationId,
            };


            requestJsonModel.File = attachment?.fileContent;
            requestJsonModel.FileType = attachment?.fileName;
            requestJsonModel.FileDescription = attachment?.requiredDocuments;

            return requestJsonModel;
        }

        /// <summary>
        /// Upload is blocked only when validation is on and the list is empty. Otherwise
        /// SubmitMethodStep5 runs; it is not awaited, so its errors do not reach this catch.
        /// </summary>
        private async void SubmitMethod()
        {
            try
            {
                if (CheckValidation && Attachments.Count == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_Attached, ApplicationResource.OK);
                }
                else
                {
                    SubmitMethodStep5();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        #region Get Data
        /// <summary>
        /// Fetches the general information for _Requestid and, on success, replaces
        /// CertificateEquivalencyHigherEducationUi with a new model filled only from that response.
        /// Values set on the previous instance, such as step-4 fields, are not carried over. Email
        /// comes from Settings, not from the response.
        /// </summary>
        public async Task GetGeneralInformationMethod()
        {
            try
            {

                var result = await HandleWebRequest<FollowUpGeneralInformationJsonModel>(_icertificateequivalencyHigherEducationWebRequest.GetGeneralInformation(_Requestid));
                if (result.didSucceed)
                {
                    GeneralInformation = result.responses.GeneralInformation;
                    // The first page shows the application's general information (view and edit modes).
                    CertificateEquivalencyHigherEducationUi = new CertificateEquivalencyHigherEducationUiModel
                    {
                        StudentName = GeneralInformation?.StudentName, DateOfBirth = ParsingHelper.StringToDateTimeParse(GeneralInformation?.DateOfBirth) is DateTime t ? t.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : null, IdentCardNo = GeneralInformation?.IdentCardNo, IDnumber = GeneralInformation?.IDnumber,
                        CompanyName = GeneralInformation?.CompanyName, MobileCode = GeneralInformation?.MobileCode, MobileNumber = GeneralInformation?.MobileNumber,
                        PhoneCode = GeneralInformation?.PhoneCode, PhoneNumber = GeneralInformation?.phoneNumber, Email = Settings.email
                    };
                    // Each picker selection is matched by id against its list. FirstOrDefault
                    // yields null when no id matches or the list is null, so the lists need to be
                    // loaded before this call or the pickers end up empty.
                    SelectedGender = GenderList?.FirstOrDefault(x => x.id == GeneralInformation?.GenderId);
                    SelectNationality = NationalityList?.FirstOrDefault(x => x.id == GeneralInformation?.NationalityId);
                    SelectedEmirate = EmirateList?.FirstOrDefault(x => x.id == GeneralInformation?.EmirateId);
                    SelectedEmployer = EmployerList?.FirstOrDefault(x => x.id == GeneralInformation?.EmployerId);
                    SelectMobileCode = MobileCodeList?.FirstOrDefault(x => x.id == GeneralInformation?.MobileCode);

                    Device.BeginInvokeOnMainThread(async () =>
                    {

                    });
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// Replaces CertificateList with a new collection built from the response. A null list in a
        /// successful response makes the collection constructor throw, and the catch then shows the
        /// server-error dialog.
        /// </summary>
        public async Task GetCertificateDetailsMethod()
        {
            try
            {

                var result = await HandleWebRequest<FollowUpCertificateListJsonModel>(_icertificateequivalencyHigherEducationWebRequest.GetListCertificate(_Requestid));
                if (result.didSucceed)
                {
                    CertificateList = new ObservableCollection<CertificateDetailsJsonModel>(result.responses.CertificateList);

                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }

        }
        #endregion

    }
}
