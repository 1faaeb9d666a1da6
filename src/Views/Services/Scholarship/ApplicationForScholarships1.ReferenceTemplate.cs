/*
 * Builds the visual tree for one referee entry of the scholarship form in code: a vertical stack
 * of five titled text fields, each bound two-way to a property of the current binding context.
 * LoadDataTemplate looks up a named layout and a value converter from the parent objects in
 * parentValues. It hands both to CreateEntryGrid for every field so each title can show a
 * converted value of the item beside it. FindByName and FindResource scan parentValues in array
 * order and return the first match, and FindResource falls back to application resources.
 * parentValues has to be assigned before LoadDataTemplate is called, because both lookups
 * enumerate it.
 */
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using System;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Plugin.Permissions.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MediaFile = Plugin.Media.Abstractions.MediaFile;
using JaldeZo.Views.Services.Scholarship;

namespace JaldeZo.Views
{
    public partial class ApplicationForScholarships1 : BaseView
    {
        private sealed partial class ReferenceTemplate
        {
            /// <summary>
            /// Parent objects searched in array order by both lookup helpers; entries that are not
            /// elements are ignored.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var referencesLayout = FindByName("referencesLayout");
                // The as cast yields null when the resource is absent or not a converter, and the
                // index span then binds without conversion.
                var referenceToIndexConverter = FindResource("referenceToIndexConverter") as IValueConverter;

                var layout = new StackLayout();
                // Attaches a new, empty name scope to the template root, so this instance's tree
                // gets its own scope.
                Xamarin.Forms.Internals.NameScope.SetNameScope(layout, new Xamarin.Forms.Internals.NameScope());

                layout.Children.Add(CreateEntryGrid(ApplicationResource.RefereeName, "RefereeName", Keyboard.Text, 150, ReturnType.Next, referenceToIndexConverter, referencesLayout));
                layout.Children.Add(CreateEntryGrid(ApplicationResource.RefereePosition, "RefereePosition", Keyboard.Text, 150, ReturnType.Next, referenceToIndexConverter, referencesLayout));
                // Passing a null keyboard leaves the entry's default keyboard in place.
                layout.Children.Add(CreateEntryGrid(ApplicationResource.RefereePlaceOfWork, "PlaceOfWork", null, 150, ReturnType.Next, referenceToIndexConverter, referencesLayout));
                layout.Children.Add(CreateEntryGrid(ApplicationResource.RefereeEmail, "Email", Keyboard.Email, 150, ReturnType.Next, referenceToIndexConverter, referencesLayout));
                // Last field: the limit drops to 50 characters, and with no return type the entry
                // keeps its default return key.
                layout.Children.Add(CreateEntryGrid(ApplicationResource.RefereeMobileNumber, "MobileNumber", Keyboard.Telephone, 50, null, referenceToIndexConverter, referencesLayout));

                return layout;
            }

            /// <summary>
            /// Returns a one-row grid holding a vertical stack: a title label on top and an
            /// ImageEntry below it, bound to path. A null keyboard or returnType leaves that entry
            /// property untouched.
            /// </summary>
            private static Grid CreateEntryGrid(string title, string path, Keyboard keyboard, int maxLength, ReturnType? returnType, IValueConverter indexConverter, object referencesLayout)
            {
                var grid = new Grid
                {
                    FlowDirection = FlowDirection.MatchParent,
                    Margin = PlatformThickness(new Thickness(0, 5), new Thickness(0))
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");

                var fieldLayout = new StackLayout { Orientation = StackOrientation.Vertical };
                Grid.SetRow(fieldLayout, 0);

                var titleLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

                var formattedTitle = new FormattedString();
                formattedTitle.Spans.Add(new Span { Text = title });
                formattedTitle.Spans.Add(new Span { Text = " " });
                var indexSpan = new Span();
                // The "." path binds to the whole binding context, and the converter receives
                // referencesLayout as its parameter to produce the text after the title.
                indexSpan.SetBinding(Span.TextProperty, new Binding(".", converter: indexConverter, converterParameter: referencesLayout));
                formattedTitle.Spans.Add(indexSpan);

                var titleLabel = new Label
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    FormattedText = formattedTitle,
                    Margin = PlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
                };
                // A long press held for 500 ms runs the context's TextToSpeechCommand, passing the
                // field title as the parameter.
                titleLabel.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
                titleLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, title);
                titleLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
                titleLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");

                titleLayout.Children.Add(titleLabel);
                fieldLayout.Children.Add(titleLayout);

                var entry = new ImageEntry
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    MaxLength = maxLength,
                    Margin = PlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
                };
                entry.SetValue(ImageEntry.ImageProperty, "asterix");
                entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
                if (keyboard != null)
                {
                    entry.Keyboard = keyboard;
                }
                if (returnType.HasValue)
                {
                    entry.ReturnType = returnType.Value;
                }
                entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
                // The path is resolved against the binding context, and TwoWay writes typed text
                // back to that property.
                entry.SetBinding(Entry.TextProperty, new Binding(path, BindingMode.TwoWay));
                entry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");

                fieldLayout.Children.Add(entry);
                grid.Children.Add(fieldLayout);

                return grid;
            }

            /// <summary>
            /// Picks the thickness for the running platform. For example, on Android new
            /// Thickness(0, 5) versus new Thickness(0) gives zero.
            /// </summary>
            private static Thickness PlatformThickness(Thickness iOS, Thickness android)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    return iOS;
                }
                if (Device.RuntimePlatform == Device.Android)
                {
                    return android;
                }
                // Any other platform gets default(Thickness), which is zero on every side.
                return default(Thickness);
            }

            private object FindByName(string name)
            {
                foreach (var element in parentValues.OfType<Element>())
                {
                    var scope = Xamarin.Forms.Internals.NameScope.GetNameScope(element);
                    // Elements without an attached name scope give null here and are skipped.
                    var found = scope?.FindByName(name);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }

            private object FindResource(string key)
            {
                // Only the Resources dictionary of each visual element is checked, and the first
                // element holding the key wins.
                foreach (var element in parentValues.OfType<VisualElement>())
                {
                    if (element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                // Reached only when no parent element holds the key.
                var application = Application.Current;
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }
                // A null result makes the converter null in LoadDataTemplate.
                return null;
            }
        }
    }
}
