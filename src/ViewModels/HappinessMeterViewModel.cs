/*
 * Fetches the details of one sub-service and exposes them as bindable strings for a happiness
 * meter page. On appearing, GetServiceDatabyid requests the service data for the stored id and
 * splits the returned full sequence code into its four dot-separated parts. It also copies the
 * English and Arabic names, then sends a "CallHappinessMeter" message so subscribers can read the
 * filled properties. The back command closes modals, popping an extra one when a page titled
 * "payment" is on the modal stack.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Controls;
using JaldeZo.Resources;
using JaldeZo.WebRequests;
using Prism.Navigation;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class HappinessMeterViewModel : newBaseViewModel
    {
        private bool _showLoader;
        /// <summary>
        /// The setter raises change notification on every assignment, even when the value is
        /// unchanged; the Data* properties below follow the same pattern.
        /// </summary>
        public bool ShowLoader
        {
            get
            {
                return _showLoader;
            }

            set
            {
                _showLoader = value;
                NotifyPropertyChanged(nameof(ShowLoader));
            }
        }

        /// <summary>
        /// Backing fields for values copied from the sub-service details; the first four come from
        /// splitting fullSequenceCode on '.'.
        /// </summary>
        string _dataentitysequenceid;
        string _datamainservicesequenceid;
        string _datasubservicesequenceid;
        string _datasubservicecomplementaryid;
        string _dataservicenameen;
        string _dataservicenamear;
        string _datafullsequencecode;

        public string Dataentitysequenceid
        {
            get
            {
                return _dataentitysequenceid;
            }

            set
            {
                _dataentitysequenceid = value;
                NotifyPropertyChanged(nameof(Dataentitysequenceid));
            }
        }
        public string Datamainservicesequenceid
        {
            get
            {
                return _datamainservicesequenceid;
            }

            set
            {
                _datamainservicesequenceid = value;
                NotifyPropertyChanged(nameof(Datamainservicesequenceid));
            }
        }

        public string Datasubservicesequenceid
        {
            get
            {
                return _datasubservicesequenceid;
            }

            set
            {
                _datasubservicesequenceid = value;
                NotifyPropertyChanged(nameof(Datasubservicesequenceid));
            }
        }

        public string Datasubservicecomplementaryid
        {
            get
            {
                return _datasubservicecomplementaryid;
            }

            set
            {
                _datasubservicecomplementaryid = value;
                NotifyPropertyChanged(nameof(Datasubservicecomplementaryid));
            }
        }

        public string Dataservicenameen
        {
            get
            {
                return _dataservicenameen;
            }

            set
            {
                _dataservicenameen = value;
                NotifyPropertyChanged(nameof(Dataservicenameen));
            }
        }

        public string Dataservicenamear
        {
            get
            {
                return _dataservicenamear;
            }

            set
            {
                _dataservicenamear = value;
                NotifyPropertyChanged(nameof(Dataservicenamear));
            }
        }

        public string Datafullsequencecode
        {
            get
            {
                return _datafullsequencecode;
            }

            set
            {
                _datafullsequencecode = value;
                NotifyPropertyChanged(nameof(Datafullsequencecode));
            }
        }
        public ICommand BackButton { get; set; }
        /// <summary>
        /// Stays null when the constructor receives "0".
        /// </summary>
        private IServiceCatalogWebRequest _iserviceCatalogWebRequest;

        string _serviceId;
        /// <summary>
        /// A ServiceId of "0" leaves both the id and the web request unset, so GetServiceDatabyid
        /// later skips the call because the id is null. Otherwise a supplied request is used, or
        /// else the shared ServiceCatalogWebRequest instance.
        /// </summary>
        public HappinessMeterViewModel(string ServiceId, IServiceCatalogWebRequest iserviceCatalogWebRequest = null)
        {
            if (ServiceId != "0")
            {
                _iserviceCatalogWebRequest = iserviceCatalogWebRequest ?? ServiceCatalogWebRequest.Instance;
                _serviceId = ServiceId;
            }
            BackButton = new Command(GoToPreviousPage);

        }

        async void GoToPreviousPage(object step)
        {
            try
            {
                // If any modal page titled "payment" is on the stack, the top modal is first
                // popped without animation and an animated pop follows. Two modals close in that
                // case and one otherwise.
                if (Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "payment"))
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync(false);
                }

                await Application.Current.MainPage.Navigation.PopModalAsync();

            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
                System.Console.WriteLine(ex.Message);
                Helpers.CommonUtils.ReportException(ex);
            }
        }
        /// <summary>
        /// Shows the exit confirmation on the main thread and closes the modal only on Yes. The
        /// surrounding catch covers only the queuing call, not the lambda that runs later.
        /// </summary>
        void CloseServiceMethod()
        {
            try
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Helpers.CustomAlert.DisplayAlert(
                Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.exitmessage, Resources.ApplicationResource.Yes, Resources.ApplicationResource.No)
                )
                    {
                        await Navigation.PopModalAsync();
                    }
                });
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
                System.Console.WriteLine(ex.Message);
            }
        }
        public async void GetServiceDatabyid()
        {
            try
            {
                ShowLoader = true;
                if (!string.IsNullOrEmpty(_serviceId))
                {
                    var server = _iserviceCatalogWebRequest.GetServiceDatabyid(_serviceId);

                    var (result, responseSData) = await this.HandleWebRequest(server, true, Resources.ApplicationResource.Loading);

                    if (result)
                    {
                        try
                        {
                            var data = responseSData?.subServiceDetails;

                            string[] arrr6 = data?.details?.fullSequenceCode?.Split('.');

                            Dataentitysequenceid = arrr6[0];
                            Datamainservicesequenceid = arrr6[1];
                            Datasubservicesequenceid = arrr6[2];
                            Datasubservicecomplementaryid = arrr6[3];
                            Dataservicenameen = data?.details?.subServiceNameEnglish;
                            Dataservicenamear = data?.details?.subServiceNameArabic;
                            Datafullsequencecode = data?.details?.fullSequenceCode;

                            // Sent last, so subscribers that read the properties find them all
                            // assigned.
                            MessagingCenter.Send<HappinessMeterViewModel>(this, "CallHappinessMeter");
                        }
                        catch (Exception ex)
                        {

                            System.Console.WriteLine(ex.Message);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                CallApi.Hide();
                ShowLoader = false;
                ShowDialog(ApplicationResource.servererror, true);
                System.Console.WriteLine(ex.Message);
            }
            finally
            {
                // Runs on success, on failure and when the id is empty, so the loader flag and the
                // CallApi indicator are cleared on every path.
                CallApi.Hide();
                ShowLoader = false;
            }
        }
        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
            // Not awaited because GetServiceDatabyid is async void, so this method returns before
            // the fetch ends and each appearance starts a new fetch.
            GetServiceDatabyid();

        }
    }
}
