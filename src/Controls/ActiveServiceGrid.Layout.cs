/*
 * Builds the request card's content in code: five labels and a button stacked vertically, which
 * Refresh fills from pairs of bindable title and description properties. Each display property's
 * change callback sends the card through Changed to Refresh, which rebuilds every row at once, so
 * setting properties in any order ends in the same view. The button reads ActionCommand and TapId
 * only when clicked, so rebinding either one after construction takes effect on the next tap.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    // The request card: title / value rows for number, date, request, status and action, and an action button that runs
    // ActionCommand with TapId.
    public partial class ActiveServiceGrid
    {
        readonly Label _number = new Label(), _date = new Label(), _request = new Label(), _status = new Label(), _action = new Label();
        readonly Button _actionButton = new Button();

        public ActiveServiceGrid()
        {
            _actionButton.Clicked += (s, e) =>
            {
                var command = (System.Windows.Input.ICommand)GetValue(ActionCommandProperty);
                var id = (string)GetValue(TapIdProperty);
                // The command runs only when it exists and CanExecute(id) is true; with a null
                // command the tap does nothing.
                if (command?.CanExecute(id) == true)
                {
                    command.Execute(id);
                }
            };
            // Request comes first, above number and date, whatever order the fields are declared
            // in.
            Content = new StackLayout { Children = { _request, _number, _date, _status, _action, _actionButton } };
            // Needed because Xamarin.Forms raises no property-changed callback for default values,
            // so without this call the rows stay blank until a property changes.
            Refresh();
        }

        static string Row(BindableObject b, BindableProperty title, BindableProperty value)
        {
            var t = (string)b.GetValue(title);
            var v = (string)b.GetValue(value);
            // An empty or null title shows the value alone; otherwise the row reads "Title:
            // value", so "Status" and "Open" give "Status: Open".
            return string.IsNullOrEmpty(t) ? v : t + ": " + v;
        }

        void Refresh()
        {
            _number.Text = Row(this, TitleRequestNoTextProperty, DescriptionRequestNoTextProperty);
            _date.Text = Row(this, TitleDateTextProperty, DescriptionDateTextProperty);
            _request.Text = Row(this, TitleRequestTextProperty, DescriptionRequestTextProperty);
            _status.Text = Row(this, TitleStatusTextProperty, DescriptionStatusTextProperty);
            _action.Text = Row(this, TitleActionTextProperty, DescriptionActionTextProperty);
            _actionButton.Text = (string)GetValue(ActionTextProperty);
            // Hidden whenever ActionText is null or empty, so a card with no action shows no blank
            // button.
            _actionButton.IsVisible = !string.IsNullOrEmpty(_actionButton.Text);
        }

        static void Changed(BindableObject b, object o, object n) => ((ActiveServiceGrid)b).Refresh();
        static void DescriptionRequestNoTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void TitleRequestNoTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void TitleDateTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void DescriptionDateTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void TitleRequestTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void DescriptionRequestTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void TitleStatusTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void DescriptionStatusTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void TitleActionTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void DescriptionActionTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        static void ActionTextChanged(BindableObject b, object o, object n) => Changed(b, o, n);
        /// <summary>
        /// These properties feed no row, so changing them leaves the card as it is.
        /// </summary>
        static void ServiceNoTextChanged(BindableObject b, object o, object n) { }
        static void ViewIdTextChanged(BindableObject b, object o, object n) { }
        static void EditIdTextChanged(BindableObject b, object o, object n) { }
        static void CancelIdTextChanged(BindableObject b, object o, object n) { }
        static void PrintIdTextChanged(BindableObject b, object o, object n) { }
        static void UploadTextChanged(BindableObject b, object o, object n) { }
        static void downloadedTextChanged(BindableObject b, object o, object n) { }
        static void AddCertificateTextChanged(BindableObject b, object o, object n) { }
        static void ReconsiderTextChanged(BindableObject b, object o, object n) { }
    }
}
