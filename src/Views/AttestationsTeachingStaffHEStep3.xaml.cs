/*
 * Code-behind for one step page of a teaching-staff attestation form. The constructor builds the
 * XAML layout and wires in the view model it is given. A scroll handler passes the vertical offset
 * on to the header view. A data template builds each attachment row. Each row shows a file name
 * and description that are read aloud on long press, plus a delete icon. The delete icon's command
 * comes from the list's view model rather than from the row's own item.
 */
using Xamarin.CommunityToolkit.Effects;
using JaldeZo.Controls;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class AttestationsTeachingStaffHEStep3 : BaseView
    {
        GridHeaderView gridHeaderView;
        /// <summary>
        /// Serves as the binding source for each row's delete command. Its field value is read each
        /// time a row is built.
        /// </summary>
        ListView ListLayout;

        public AttestationsTeachingStaffHEStep3(JaldeZo.ViewModels.AttestationsTeachingStaffHEViewModel vm)
        {
            InitializeComponent();
            newBaseViewModel.WireViewModel(this, vm);
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // ScrolledEventArgs.ScrollY is a double, so it is narrowed to float for the header
            // call.
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }

        // The attachment row template of the list built in InitializeComponent.
        class AttachmentTemplate
        {
            public object[] parentValues;
            public AttestationsTeachingStaffHEStep3 root;

            /// <summary>
            /// Each call runs the template factory again through CreateContent, so every call
            /// yields a new, separate row view.
            /// </summary>
            public object LoadDataTemplate() => ((DataTemplate)root.LoadDataTemplate()).CreateContent();
        }

        /// <summary>
        /// The return type is object, but the value is always a DataTemplate. Its lambda runs once
        /// for each row the list creates.
        /// </summary>
        object LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                #region attach file
                Frame LayoutMain = new Frame
                {
                    BackgroundColor = Color.Transparent,
                    Opacity = 0.5,
                    CornerRadius = 6,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    OutlineColor = Color.FromHex("#BDBCBC"),
                    Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 10)
                        : Device.RuntimePlatform == Device.Android ? new Thickness(0, 10, 0, 10)
                        : new Thickness(0)
                };

                StackLayout LayoutFile = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                StackLayout LayoutFiletext = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical
                };

                Label attachfile = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1
                };
                attachfile.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
                // A press must be held for 500 ms before the long-press command fires.
                TouchEffect.SetLongPressDuration(attachfile, 500);
                attachfile.SetBinding(Label.TextProperty, "fileName");
                // This binding resolves against the row's item. The item's TextToSpeechCommand
                // receives the file name as its parameter, so that text is what gets spoken.
                attachfile.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                attachfile.SetBinding(TouchEffect.LongPressCommandParameterProperty, "fileName");

                Label attachFileDescription = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                attachFileDescription.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
                TouchEffect.SetLongPressDuration(attachFileDescription, 500);
                attachFileDescription.SetBinding(Label.TextProperty, "fileDescription");
                attachFileDescription.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                attachFileDescription.SetBinding(TouchEffect.LongPressCommandParameterProperty, "fileDescription");

                LayoutFiletext.Children.Add(attachfile);
                LayoutFiletext.Children.Add(attachFileDescription);

                Image Crossattach = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Source = ImageSource.FromFile("ic_delete")
                };
                Crossattach.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");

                var deleteFileCommand = new TapGestureRecognizer();
                // The explicit source sends the path through the list's BindingContext, so
                // DeleteFile is looked up on the page's view model and not on the item. The item's
                // fileName is then passed to say which file to remove.
                deleteFileCommand.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteFile", source: ListLayout));
                deleteFileCommand.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("fileName"));
                deleteFileCommand.NumberOfTapsRequired = 1;
                Crossattach.GestureRecognizers.Add(deleteFileCommand);

                LayoutFile.Children.Add(LayoutFiletext);
                LayoutFile.Children.Add(Crossattach);

                LayoutMain.Content = LayoutFile;
                // The frame is wrapped in a ViewCell because ListView item templates must produce
                // cells, not plain views.
                return new ViewCell { View = LayoutMain };
                #endregion
            });
        }
    }
}
