/*
 * Loads the user's payment history, keeps only successful transactions for display, and opens a
 * receipt as a PDF modal on request. The constructor starts loading on a background task, and the
 * command can run it again; both routes set PageIsBusy and report failures with an error alert.
 * Fetching a receipt shows the CallApi indicator around the download and hides it afterwards.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.Payment;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class FinancialTransactionsViewModel : newBaseViewModel
    {
        private bool noItemsToDisplay;
        private List<PaymentTransactionDetails> transactionHistory;

        public bool NoItemsToDisplay
        {
            get => noItemsToDisplay;
            set => SetProperty(ref noItemsToDisplay, value);
        }
        public List<PaymentTransactionDetails> TransactionHistory
        {
            get => transactionHistory;
            set => SetProperty(ref transactionHistory, value);
        }

        /// <summary>
        /// Expression-bodied, so each read of this property builds a new Command instance; the same
        /// holds for GetReceiptCommand.
        /// </summary>
        public ICommand LoadTransactionsCommand => new Command(async () => await LoadTransactionHistory());

        public ICommand GetReceiptCommand => new Command<string>(async (documentId) => await GetReceipt(documentId));

        public FinancialTransactionsViewModel()
        {
            Task.Run(async () =>
            {
                await LoadTransactionHistory();
            });
        }

        /// <summary>
        /// Keeps only TransactionStatus.Success, so three returned items with one success leave a
        /// one-item list. A null or empty response leaves TransactionHistory unchanged, so
        /// NoItemsToDisplay then reflects the earlier list, which is true on the first load.
        /// </summary>
        async Task LoadTransactionHistory()
        {
            try
            {
                PageIsBusy = true;

                var Transactions = await PaymentController.GetPaymentHistory();

                if (Transactions != null && Transactions.Any())
                {
                    TransactionHistory = Transactions.Where(x => x.TransactionStatus == TransactionStatus.Success).ToList();
                }
                NoItemsToDisplay = (TransactionHistory is null || !TransactionHistory.Any());
            }
            catch (Exception ex)
            {
                PageIsBusy = false;
                CommonUtils.ReportException(ex);
                Console.WriteLine(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }
            finally
            {
                PageIsBusy = false;
            }
        }

        async Task GetReceipt(string documentId)
        {
            // A null or empty id returns before the indicator is shown.
            if (string.IsNullOrEmpty(documentId))
            {
                return;
            }

            try
            {
                CallApi.Show();

                var response = await DocumentController.GetDocumentContent(documentId);

                // Returning here still runs the finally block, so the indicator is hidden and no
                // viewer opens.
                if (response == null || response?.Content == null)
                {
                    return;
                }

                // The PDF viewer is pushed onto the main page's modal stack and receives the file
                // name, the content and the file kind.
                await Application.Current.MainPage.Navigation.PushModalAsync(new PDFViewAndDownload(response.FileName, response.Content, ServiceFileType.file));

            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                Console.WriteLine(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }
            finally
            {
                CallApi.Hide();
            }
        }
    }
}
