/*
 * Registers the bindable properties of a Xamarin.Forms ContentView. It has two kinds: string
 * properties that each run a named static change callback, and ICommand properties plus one TapId
 * string that only hold values. Every property defaults to null and binds two-way by default, so
 * bindings from a page also write changes made on the control back to their source. The static
 * readonly fields are set in textual order when the type is first used. Each callback named here
 * must be a static method accepting (BindableObject, object, object) for the method group to
 * convert.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Controls
{
    public partial class ActiveServiceGrid : ContentView
    {
        /// <summary>
        /// Each string property uses the same pattern. The registered name must equal the field
        /// name minus the "Property" suffix, because XAML and SetBinding locate the field through
        /// that name. Xamarin.Forms calls the change callback with the old and new values only when
        /// the stored value actually changes. Assigning an equal value therefore triggers nothing.
        /// </summary>
        public static readonly BindableProperty DescriptionRequestNoTextProperty =
          BindableProperty.Create("DescriptionRequestNoText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: DescriptionRequestNoTextChanged);
        public static readonly BindableProperty TitleRequestNoTextProperty =
        BindableProperty.Create("TitleRequestNoText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: TitleRequestNoTextChanged);
        public static readonly BindableProperty TitleDateTextProperty =
        BindableProperty.Create("TitleDateText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: TitleDateTextChanged);
        public static readonly BindableProperty DescriptionDateTextProperty =
        BindableProperty.Create("DescriptionDateText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: DescriptionDateTextChanged);
        public static readonly BindableProperty TitleRequestTextProperty =
        BindableProperty.Create("TitleRequestText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: TitleRequestTextChanged);
        public static readonly BindableProperty DescriptionRequestTextProperty =
        BindableProperty.Create("DescriptionRequestText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: DescriptionRequestTextChanged);
        public static readonly BindableProperty TitleStatusTextProperty =
        BindableProperty.Create("TitleStatusText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: TitleStatusTextChanged);
        public static readonly BindableProperty DescriptionStatusTextProperty =
        BindableProperty.Create("DescriptionStatusText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: DescriptionStatusTextChanged);
        public static readonly BindableProperty TitleActionTextProperty =
        BindableProperty.Create("TitleActionText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: TitleActionTextChanged);
        public static readonly BindableProperty DescriptionActionTextProperty =
        BindableProperty.Create("DescriptionActionText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: DescriptionActionTextChanged);

        /// <summary>
        /// ServiceNoText follows the same registration pattern as the title and description pairs
        /// above. It has its own change callback, which fires the first time the value moves away
        /// from the null default.
        /// </summary>
        public static readonly BindableProperty ServiceNoTextProperty =
           BindableProperty.Create("ServiceNoText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: ServiceNoTextChanged);


        /// <summary>
        /// These caption properties pass the ActiveServiceGrid instance to their callbacks as the
        /// BindableObject argument. A callback must cast that argument back to the control before
        /// it can reach instance members.
        /// </summary>
        public static readonly BindableProperty ViewIdTextProperty =
            BindableProperty.Create("ViewIdText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: ViewIdTextChanged);
        public static readonly BindableProperty EditIdTextProperty =
            BindableProperty.Create("EditIdText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: EditIdTextChanged);
        public static readonly BindableProperty CancelIdTextProperty =
            BindableProperty.Create("CancelIdText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: CancelIdTextChanged);
        public static readonly BindableProperty PrintIdTextProperty =
            BindableProperty.Create("PrintIdText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: PrintIdTextChanged);
        public static readonly BindableProperty UploadTextProperty =
            BindableProperty.Create("UploadText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: UploadTextChanged);
        /// <summary>
        /// The lowercase registered name and field name match each other, so lookup by name still
        /// works. Renaming only one of them would break XAML bindings to this property.
        /// </summary>
        public static readonly BindableProperty downloadedTextProperty =
            BindableProperty.Create("downloadedText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: downloadedTextChanged);
        public static readonly BindableProperty AddCertificateTextProperty =
            BindableProperty.Create("AddCertificateText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: AddCertificateTextChanged);
        public static readonly BindableProperty ReconsiderTextProperty =
            BindableProperty.Create("ReconsiderText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: ReconsiderTextChanged);
        public static readonly BindableProperty ActionTextProperty =
            BindableProperty.Create("ActionText", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay, propertyChanged: ActionTextChanged);
        /// <summary>
        /// None of the command properties has a change callback. Setting one has no immediate
        /// effect, and the value is only used when something reads it. Because the default mode is
        /// TwoWay, a command assigned from inside the control would also flow back to a bound
        /// source property.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(ActiveServiceGrid), null, BindingMode.TwoWay);

        /// <summary>
        /// TapId is a plain string slot without a callback. It stays null until a binding or
        /// SetValue supplies a value.
        /// </summary>
        public static readonly BindableProperty TapIdProperty =
            BindableProperty.Create("TapId", typeof(string), typeof(ActiveServiceGrid), null, BindingMode.TwoWay);

        /// <summary>
        /// Each action has its own ICommand slot so that a page can bind a separate handler to each
        /// one. Any slot left unbound stays null.
        /// </summary>
        public static readonly BindableProperty EditCommandProperty =
            BindableProperty.Create("EditCommand", typeof(ICommand), typeof(ActiveServiceGrid), null, BindingMode.TwoWay);

        public static readonly BindableProperty CancelCommandProperty =
            BindableProperty.Create("CancelCommand", typeof(ICommand), typeof(ActiveServiceGrid), null, BindingMode.TwoWay);

        public static readonly BindableProperty UploadCommandProperty =
            BindableProperty.Create("UploadCommand", typeof(ICommand), typeof(ActiveServiceGrid), null, BindingMode.TwoWay);

        public static readonly BindableProperty downloadedCommandProperty =
            BindableProperty.Create("downloadedCommand", typeof(ICommand), typeof(ActiveServiceGrid), null, BindingMode.TwoWay);

        public static readonly BindableProperty AddCertificateCommandProperty =
            BindableProperty.Create("AddCertificateCommand", typeof(ICommand), typeof(ActiveServiceGrid), null, BindingMode.TwoWay);
        public static readonly BindableProperty ReconsiderCommandProperty =
            BindableProperty.Create("ReconsiderCommand", typeof(ICommand), typeof(ActiveServiceGrid), null, BindingMode.TwoWay);

        /// <summary>
        /// ActionCommand is registered last. A new property added to this list needs the same name,
        /// type, owner, default and mode arguments, plus a callback if changes must be handled.
        /// </summary>
        public static readonly BindableProperty ActionCommandProperty =
            BindableProperty.Create("ActionCommand", typeof(ICommand), typeof(ActiveServiceGrid), null, BindingMode.TwoWay);
    }
}
