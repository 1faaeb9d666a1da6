/*
 * Builds, in code, the row template for the ListLayout list on this page, so each item shows its
 * fileName with a delete icon. The template factory nests the row as ViewCell, then padded stack,
 * then outlined Frame, then a horizontal stack holding the name label and the icon. A long press
 * on the label and a tap on the icon each send the row's fileName to a command. The two commands
 * are found through different binding contexts.
 */
using JaldeZo.Models;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class SpecialNeedRegisterationPage3 : BaseView
    {
        public SpecialNeedRegisterationPage3()
        {
            // InitializeComponent comes first so the XAML-declared ListLayout exists before its
            // template is set.
            InitializeComponent();
            // The factory runs once for each row the list creates, so no views are shared between
            // rows.
            ListLayout.ItemTemplate = new DataTemplate(() =>
            {
                var texttospeech = new Label()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1
                };
                // A dynamic resource keeps the label tracking "lblEntry5" if that style entry is
                // replaced at runtime.
                texttospeech.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
                // This path has no source, so TextToSpeechCommand is looked up on the row's own
                // item and not on the page's view model.
                texttospeech.SetBinding(Xamarin.CommunityToolkit.Effects.TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
                texttospeech.SetBinding(Xamarin.CommunityToolkit.Effects.TouchEffect.LongPressCommandParameterProperty, new Binding("fileName"));
                // The press must be held 500 milliseconds before the long-press command fires.
                texttospeech.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.LongPressDurationProperty, 500);
                texttospeech.SetBinding(Label.TextProperty, "fileName");
                var vsl1 = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Start,
                    Children = {
                            texttospeech
                        }
                };
                var vsl2 = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 0, 0, 0),
                };

                vsl2.Children.Add(vsl1);

                var deleteTap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The source ListLayout makes the path resolve through the list's BindingContext,
                // which reaches the page-level DeleteCommand, while the parameter below still
                // comes from the row item.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCommand", source: ListLayout));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("fileName"));

                var deleteImage = new Image()
                {
                    Source = "ic_delete",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    GestureRecognizers =
                    {
                        deleteTap
                    }
                };
                deleteImage.SetDynamicResource(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, "themeColor");

                vsl2.Children.Add(deleteImage);

                var cell = new ViewCell
                {
                    View = new StackLayout
                    {
                        Padding = new Thickness(10, 0),
                        Orientation = StackOrientation.Horizontal,
                        Children = {
                            new Frame
                        {
                            // Opacity 0.5 dims the whole frame, label and icon included. The
                            // margin strings read left, top, right, bottom, so iOS gets 20 above
                            // and 10 below, Android gets 10 and 10, and other platforms get zero.
                            BackgroundColor = Color.Transparent,
                            CornerRadius = 6,
                            HasShadow = false,
                            HorizontalOptions =LayoutOptions.FillAndExpand,
                            Margin = new OnPlatform<Thickness>
                            {
                                Platforms =
                                {
                                    new On{Platform = new List<string> { Device.iOS }, Value = "0,20,0,10"},
                                    new On{Platform = new List<string> { Device.Android }, Value = "0,10,0,10"}
                                }
                            },

                            Opacity =0.5,
                            OutlineColor =new Color(189/255f,188/255f,188/255f,1),

                            Content = vsl2
                        },

                        }
                    }
                };


                return cell;
            });

        }


    }
}
