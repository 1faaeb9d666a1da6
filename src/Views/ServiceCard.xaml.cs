/*
 * Shows a service's introduction card in English or Arabic, with step labels and icons picked by a
 * numeric service level, then loads that service's user count and catalog details to set the
 * title, fee row and user guide link. The constructor fixes layout, language, the static
 * serviceLevel and the step texts. Each appearance calls SetData, which initialises the view model
 * only while catalog data or the service UI model is missing, and then calls LoadServicedata.
 * LoadServicedata picks a user-count endpoint by serviceLevel, fetches the catalog entry and, when
 * present, lets the service UI model override the fee row and title.
 */
#region << UsingDirectives >>
using System;
using System.Threading.Tasks;
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model;
using JaldeZo.Model.UiModels;
using JaldeZo.Models;
using JaldeZo.API.Model;
using JaldeZo.ViewModels;
using Plugin.Settings;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Enums;
using System.Linq;
using JaldeZo.Resources;
#endregion

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceCard : ContentPage
    {
        #region << PrivateFields >>
        /// <summary>
        /// Resolved from the container in the constructor and used as BindingContext; its
        /// IsBusyTitle flag is set there and cleared only in LoadServicedata's finally block.
        /// </summary>
        private ServiceCardViewModel vm;
        /// <summary>
        /// Stays null until GeAServiceCatalogAsync returns an entry; once set, LoadServicedata
        /// returns at once, and SetData skips everything if newServiceUIModel is also set.
        /// </summary>
        private SubServiceDetails Servicemodel;
        /// <summary>
        /// Filled from the service UI model or the catalog name; SetData only falls back to
        /// vm.newServiceUI.ServiceName while this is null or empty.
        /// </summary>
        private string ServiceTitel = null;
        /// <summary>
        /// Assigned only when serviceLevel matches one of the listed branches in LoadServicedata;
        /// any other level leaves its earlier value, which is null on first load.
        /// </summary>
        private NumberOfUserModel numberOfUserModel;
        private ServiceCatalogBL ServiceCatalog_BL;
        /// <summary>
        /// Set only when the constructor receives a non-null requestid; otherwise it stays null.
        /// </summary>
        string _requestid;
        /// <summary>
        /// Comes from the constructor, or from vm.newServiceUI when SetData finds it null.
        /// </summary>
        NewServiceUIModel newServiceUIModel;
        #endregion

        #region << Properties >>
        protected INavigationService NavigationService { get; set; }
        /// <summary>
        /// Static, so it is shared by every instance: constructing another ServiceCard replaces the
        /// value that every existing card reads in SetData and LoadServicedata.
        /// </summary>
        public static int serviceLevel { get; set; }
        #endregion

        #region << ConstructorsRegion >>
        /// <summary>
        /// serviceLevel takes newService's ServiceCardId whenever that gives a value, and falls
        /// back to service, for example newService null with service 6605 gives 6605.
        /// </summary>
        public ServiceCard(int service, string requestid = null, NewServiceUIModel newService = null)
        {
            ServiceCatalog_BL = new ServiceCatalogBL();
            InitializeComponent();

            // The title shown here is provisional; LoadServicedata can replace it with the catalog
            // name and then sets it again from newServiceUIModel.
            if (newService != null)
            {
                newServiceUIModel = newService;

                ServiceTitel = newServiceUIModel.ServiceName;

                title.Text = ServiceTitel;


            }
            // Both dimensions must reach the threshold: 1080x1920 gets a top margin of 55, while
            // 1080x1800 gets 50.
            Size size = Device.Info.PixelScreenSize;
            if (size.Width >= 1080 && size.Height >= 1920)
            {
                scroll_view.Margin = new Thickness(0, 55, 0, 0);
            }
            else
            {
                scroll_view.Margin = new Thickness(0, 50, 0, 0);
            }
            vm = AppClient.CurrentContainer.Resolve<ServiceCardViewModel>();
            BindingContext = vm;
            // If vm.Init throws in SetData, LoadServicedata is never reached and this flag stays
            // true.
            vm.IsBusyTitle = true;
            // Only the saved value "ar" gives right-to-left; any other value, null included, gives
            // left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // Two parallel layouts exist with en_ and ar_ controls and exactly one is visible,
            // which is why each branch below sets the same values on both.
            arabicLayout.IsVisible = Settings.SavedLanguage == "ar" ? true : false;
            englishLayout.IsVisible = !arabicLayout.IsVisible;
            serviceLevel = newService?.ServiceCardId ?? service;
            if (requestid != null)
            {
                _requestid = requestid;
            }
            // Default fee row content, set before the branches so that only the equivalency branch
            // needs to override it.
            en_ic_fees.Source = ImageSource.FromFile("ic_fees");
            en_lbl_fees.Text = ApplicationResource.Fees;
            ar_ic_fees.Source = ImageSource.FromFile("ic_fees");
            ar_lbl_fees.Text = ApplicationResource.Fees;
            // Level 99004 hides the review step and its arrow, leaving two steps labelled for
            // institute selection and permit; the review text is not set because it is hidden.
            if (serviceLevel == 99004)
            {
                en_stcReview.IsVisible = false;
                en_stcReviewArrow.IsVisible = false;
                ar_stcReview.IsVisible = false;
                ar_stcReviewArrow.IsVisible = false;
                en_TxtFilling.Text = ApplicationResource.Selectinstitutes;
                en_TxtReceive.Text = ApplicationResource.Permit;
                en_imgfilling.Source = ImageSource.FromFile("filling");
                en_imgreview.Source = ImageSource.FromFile("review");
                en_imgrecieve.Source = ImageSource.FromFile("recieve");
                ar_TxtFilling.Text = ApplicationResource.Selectinstitutes;
                ar_TxtReceive.Text = ApplicationResource.Permit;
                ar_imgfilling.Source = ImageSource.FromFile("filling");
                ar_imgreview.Source = ImageSource.FromFile("review");
                ar_imgrecieve.Source = ImageSource.FromFile("recieve");
            }
            else if (serviceLevel == 99003)
            {
                // Level 99003 turns the three steps into certificate view, download and QR share
                // actions, with matching icons.
                en_TxtFilling.Text = ApplicationResource.ViewCertificate;
                en_TxtReview.Text = ApplicationResource.DownloadCertificate;
                en_TxtReceive.Text = ApplicationResource.ShareQRCode;
                en_stcReview.IsVisible = true;
                en_stcReviewArrow.IsVisible = true;
                en_imgfilling.Source = ImageSource.FromFile("iconviewcard");
                en_imgreview.Source = ImageSource.FromFile("icondownloadecard");
                en_imgrecieve.Source = ImageSource.FromFile("iconsharecard");
                ar_TxtFilling.Text = ApplicationResource.ViewCertificate;
                ar_TxtReview.Text = ApplicationResource.DownloadCertificate;
                ar_TxtReceive.Text = ApplicationResource.ShareQRCode;
                ar_stcReview.IsVisible = true;
                ar_stcReviewArrow.IsVisible = true;
                ar_imgfilling.Source = ImageSource.FromFile("iconviewcard");
                ar_imgreview.Source = ImageSource.FromFile("icondownloadecard");
                ar_imgrecieve.Source = ImageSource.FromFile("iconsharecard");
            }
            else if (
                  ProductNumberConstants.EquivalencyProductNumbers.Contains(newService?.ProductNumber)
                )
            {
                // For equivalency products the fee row and the middle step swap roles: the fee row
                // shows Review with the review icon and the middle step shows Fees with the fee
                // icon; 99004 and 99003 are tested first, so they never reach this branch.
                en_TxtFilling.Text = ApplicationResource.Filling;
                en_lbl_fees.Text = ApplicationResource.Review;
                en_TxtReview.Text = ApplicationResource.Fees;
                en_TxtReceive.Text = ApplicationResource.Receive;
                en_stcReview.IsVisible = true;
                en_stcReviewArrow.IsVisible = true;
                en_imgfilling.Source = ImageSource.FromFile("filling");
                en_ic_fees.Source = ImageSource.FromFile("review");
                en_imgreview.Source = ImageSource.FromFile("ic_fees");
                en_imgrecieve.Source = ImageSource.FromFile("recieve");
                ar_TxtFilling.Text = ApplicationResource.Filling;
                ar_lbl_fees.Text = ApplicationResource.Review;
                ar_TxtReview.Text = ApplicationResource.Fees;
                ar_TxtReceive.Text = ApplicationResource.Receive;
                ar_stcReview.IsVisible = true;
                ar_stcReviewArrow.IsVisible = true;
                ar_imgfilling.Source = ImageSource.FromFile("filling");
                ar_ic_fees.Source = ImageSource.FromFile("review");
                ar_imgreview.Source = ImageSource.FromFile("ic_fees");
                ar_imgrecieve.Source = ImageSource.FromFile("recieve");
            }
            else
            {
                // Every other service gets the standard filling, review and receive steps.
                en_TxtFilling.Text = ApplicationResource.Filling;
                en_TxtReview.Text = ApplicationResource.Review;
                en_TxtReceive.Text = ApplicationResource.Receive;
                en_stcReview.IsVisible = true;
                en_stcReviewArrow.IsVisible = true;
                en_imgfilling.Source = ImageSource.FromFile("filling");
                en_imgreview.Source = ImageSource.FromFile("review");
                en_imgrecieve.Source = ImageSource.FromFile("recieve");
                ar_TxtFilling.Text = ApplicationResource.Filling;
                ar_TxtReview.Text = ApplicationResource.Review;
                ar_TxtReceive.Text = ApplicationResource.Receive;
                ar_stcReview.IsVisible = true;
                ar_stcReviewArrow.IsVisible = true;
                ar_imgfilling.Source = ImageSource.FromFile("filling");
                ar_imgreview.Source = ImageSource.FromFile("review");
                ar_imgrecieve.Source = ImageSource.FromFile("recieve");
            }
        }
        #endregion

        #region << Methods >>


        /// <summary>
        /// Closes the page from the modal stack; being async void, no caller can observe a failure,
        /// so any exception is reported and swallowed here.
        /// </summary>
        async void goback(System.Object sender, System.EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {

                CommonUtils.ReportException(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops speech output when the page leaves the screen; OnAppearing does the same on
            // entry.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        /// <summary>
        /// Called without await from SetData, so SetData returns before this finishes; the early
        /// return sits outside the try, so that path leaves IsBusyTitle untouched.
        /// </summary>
        private async void LoadServicedata()
        {
            if (Servicemodel != null)
            {
                return;
            }
            try
            {

                // serviceLevel chooses the user-count endpoint: 1 maps like 6905, 0 like 6589,
                // 7476 builds its URL by appending a path, and many levels share one endpoint; an
                // unlisted level skips the call.
                if (serviceLevel == 6905 || serviceLevel == 1)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.inquiry);
                }
                else if (serviceLevel == 6589 || serviceLevel == 0)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.attestation);
                }
                else if (serviceLevel == 6605)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateEquivalency);
                }

                else if (serviceLevel == 7568)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateEquivalency);
                }
                else if (serviceLevel == 7507)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.TWIMCSequence);
                }
                else if (serviceLevel == 6583)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.SpecialNeed);
                }
                else if (serviceLevel == 7475)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.LicensureHigherEducationInstitute);
                }
                else if (serviceLevel == 7582)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 7577)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 88001)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 7476)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.RenewApplocationOfLicenseUrl + "RenewalLicense/numberOfUsers");
                }
                else if (serviceLevel == 7472)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }

                else if (serviceLevel == 7474)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 99003)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 99004)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 88000)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 5035)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 7508)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 8515)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 7516)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                else if (serviceLevel == 7547)
                {
                    numberOfUserModel = await ServiceCatalog_BL.GetNumberOfUserAsync(Constants.CertificateWhomConcernhighereducation);
                }
                // The catalog entry is fetched for every level, whether or not a user-count branch
                // matched.
                Servicemodel = await ServiceCatalog_BL.GeAServiceCatalogAsync(serviceLevel);

                if (Servicemodel != null)
                {
                    // Only "ar" selects the Arabic name. A null details throws here, and the catch
                    // reports it, skipping the remaining steps including the newServiceUIModel
                    // block.
                    ServiceTitel = Settings.SavedLanguage == "ar" ? Servicemodel.details.subServiceNameArabic : Servicemodel.details.subServiceNameEnglish;
                    title.Text = ServiceTitel;

                    // The fee row is changed only when payment is exactly "Yes"; levels 99004,
                    // 99003 and 88001 still hide it, and any other payment value leaves the row as
                    // it was.
                    if (Servicemodel?.additionalFieldsEnglish?.payment == "Yes")
                    {
                        if (serviceLevel == 99004 || serviceLevel == 99003 || serviceLevel == 88001)
                        {
                            en_lbl_fees.IsVisible = false;
                            en_ic_fees.IsVisible = false;
                            en_ic_arrow.IsVisible = false;
                            ar_lbl_fees.IsVisible = false;
                            ar_ic_fees.IsVisible = false;
                            ar_ic_arrow.IsVisible = false;
                        }
                        else
                        {
                            en_lbl_fees.IsVisible = true;
                            en_ic_fees.IsVisible = true;
                            en_ic_arrow.IsVisible = true;
                            ar_lbl_fees.IsVisible = true;
                            ar_ic_fees.IsVisible = true;
                            ar_ic_arrow.IsVisible = true;
                        }
                    }

                    if (Servicemodel != null)
                    {
                        // This test is for "en", so any language other than "en" gets the Arabic
                        // guide file, while the title above uses English for anything other than
                        // "ar".
                        lbllink.Text = Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.userGuideFile : Servicemodel?.additionalFieldsArabic?.userGuideFile;
                    }

                }
                // Runs after the catalog step, so its rules win. When SkipPayment is false the fee
                // row is set again by the same three-level rule, and the title is always replaced
                // by the UI model's service name.
                if (newServiceUIModel != null)
                {
                    GetStaticServiceModelForEmsatPrintingService();
                    if (!newServiceUIModel.SkipPayment)
                    {
                        if (serviceLevel == 99004 || serviceLevel == 99003 || serviceLevel == 88001)
                        {
                            en_lbl_fees.IsVisible = false;
                            en_ic_fees.IsVisible = false;
                            en_ic_arrow.IsVisible = false;
                            ar_lbl_fees.IsVisible = false;
                            ar_ic_fees.IsVisible = false;
                            ar_ic_arrow.IsVisible = false;
                        }
                        else
                        {
                            en_lbl_fees.IsVisible = true;
                            en_ic_fees.IsVisible = true;
                            en_ic_arrow.IsVisible = true;
                            ar_lbl_fees.IsVisible = true;
                            ar_ic_fees.IsVisible = true;
                            ar_ic_arrow.IsVisible = true;
                        }
                    }
                    ServiceTitel = newServiceUIModel.ServiceName;


                    title.Text = newServiceUIModel.ServiceName;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            finally
            {
                // Clears the busy flag whether the loading succeeded or threw.
                vm.IsBusyTitle = false;
            }
        }
        /// <summary>
        /// Runs on every appearance: it resets busy state, re-enables the start button and calls
        /// SetData without awaiting it, relying on SetData to report its own exceptions.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            DependencyService.Get<ITextToSpeech>().Stop();
            vm.IsBusy = false;
            btn_startservice.IsEnabled = true;
            SetData();
        }
        /// <summary>
        /// Example: a card built with service 6605 and no UI model first runs Init(6605, null),
        /// takes its title and UI model from vm.newServiceUI, then loads data. If vm.newServiceUI
        /// is null, later appearances repeat Init, while LoadServicedata returns early once
        /// Servicemodel is set.
        /// </summary>
        private async Task SetData()
        {
            try
            {
                    if (Servicemodel == null || newServiceUIModel == null)
                    {
                        await vm.Init(serviceLevel, newServiceUIModel);

                        // Applies only when no name came from the constructor, or that name was
                        // empty.
                        if (string.IsNullOrEmpty(ServiceTitel) && vm.newServiceUI != null)
                        {
                            title.Text = vm.newServiceUI.ServiceName;
                        }

                        // Kept when already set, so a UI model passed to the constructor is never
                        // replaced by the view model's one.
                        if (newServiceUIModel == null)
                        {
                            newServiceUIModel = vm.newServiceUI;
                        }

                        LoadServicedata();
                    }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
        #endregion
    }
}
