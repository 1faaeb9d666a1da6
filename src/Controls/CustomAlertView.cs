/*
 * Builds an alert popup in code: a white stacked layout with an optional type label, a bold title,
 * a body, a confirm button and a cancel button that is added only when a cancel text is given. The
 * buttons report through Confirmed with true and Canceled with false. The popup does not close
 * itself, so whoever shows it must handle these events and dismiss it.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Resources;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>
    /// The app's alert popup: an icon line for the alert type, a title, a message and a confirm and an optional cancel button.
    /// </summary>
    public class CustomAlertView : PopupPage
    {
        public event EventHandler<bool> Confirmed;

        public event EventHandler<bool> Canceled;

        public CustomAlertView(AlertTypeEnum alertType, string title, string body, string confirmButton, string cancelButton)
        {
            var layout = new StackLayout { Padding = new Thickness(20), BackgroundColor = Color.White };
            if (alertType != AlertTypeEnum.None)
                layout.Children.Add(new Label { Text = alertType.ToString(), StyleId = "lblAlertType" });
            layout.Children.Add(new Label { Text = title, StyleId = "lblTitle", FontAttributes = FontAttributes.Bold });
            layout.Children.Add(new Label { Text = body, StyleId = "lblBody" });
            // A null or empty confirm text falls back to the resource OK.
            var confirm = new Button { Text = string.IsNullOrEmpty(confirmButton) ? ApplicationResource.OK : confirmButton, StyleId = "btnConfirm" };
            confirm.Clicked += (sender, e) => Confirmed?.Invoke(this, true);
            layout.Children.Add(confirm);
            if (!string.IsNullOrEmpty(cancelButton))
            {
                var cancel = new Button { Text = cancelButton, StyleId = "btnCancel" };
                cancel.Clicked += (sender, e) => Canceled?.Invoke(this, false);
                layout.Children.Add(cancel);
            }
            Content = layout;
        }
    }
}
