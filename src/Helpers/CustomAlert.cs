/*
 * Shows a popup alert and lets the caller await the button that was pressed. DisplayAlert pushes a
 * CustomAlertView and returns a task that completes from its Confirmed or Canceled event, where
 * ManageStackNavigation clears the popup stack and sets the result once. It returns false when
 * PopupNavigation.Instance is null or any step throws.
 */
namespace JaldeZo.Helpers
{
	using JaldeZo.Controls;
	using JaldeZo.Enums;
	using Rg.Plugins.Popup.Services;
	using System;
	using System.Threading.Tasks;
	using Xamarin.CommunityToolkit.Helpers;

	public class CustomAlert
	{


		public static async Task<bool> DisplayAlert(AlertTypeEnum alertTypeEnum, string tittle, string body, string confirmeButton=null, string cancelButton =null )
        {
			try
			{
				try
				{
					CallApi.Hide();
				}
				catch (Exception ex)
				{
					CommonUtils.ReportException(ex);
				}

				if (PopupNavigation.Instance !=null)
                {
					var dialogCompletion = new TaskCompletionSource<bool>();
					var popup = new CustomAlertView(alertTypeEnum, tittle, body, confirmeButton, cancelButton);
					// Canceled is wired up only when a cancel button label is supplied.
					if (!string.IsNullOrEmpty(cancelButton))
					{
						popup.Canceled += (sender, result) =>
						{
							ManageStackNavigation(ref dialogCompletion, ref result);
						};
					}
					popup.Confirmed += (sender, result) =>
					{
						ManageStackNavigation(ref dialogCompletion, ref result);
					};
					await PopupNavigation.Instance.PushAsync(popup);
					return await dialogCompletion.Task;
				}
			

			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex.Message);
				CommonUtils.ReportException(ex);
			}
			return false;
		}
		/// <summary>
		/// Both handlers capture the same dialogCompletion variable and pass it by ref. Nulling it
		/// after the first SetResult therefore makes any later event skip it.
		/// </summary>
		private static void ManageStackNavigation<T>(ref TaskCompletionSource<T> dialogCompletion, ref T result)
		{
			try
			{
				// closure to avoid calling SetResult on null dialogCompletion instance.
				EmptyPopupStack();
				if (dialogCompletion != null)
				{
					dialogCompletion?.SetResult(result);
					dialogCompletion = null;
				}
			}
			catch (Exception ex)
			{
				CommonUtils.ReportException(ex);
			}
		}
		private static void EmptyPopupStack()
		{
			try
			{
				if (PopupNavigation.Instance != null)
				{
					if (PopupNavigation.Instance?.PopupStack?.Count > 0)
					{
						// Not awaited, so the result is set without waiting for the animated pop
						// to finish.
						PopupNavigation.Instance?.PopAllAsync(true);
					}
				}
			}
			catch (Exception ex)
			{
				CommonUtils.ReportException(ex);
			}
		}

	}
}
