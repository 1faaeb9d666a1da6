/*
 * Builds the whole page in code: a header with a back image, a scrolling white card holding a
 * document type picker, a tappable upload box and an attachments list 200 units tall, then the
 * action buttons, all stacked under a LoaderControl overlay. Texts, picker items, visibility flags
 * and commands are bound by property path to the page's binding context, so a renamed view-model
 * property silently breaks its link. The static helpers below supply the required-field asterisks,
 * long-press speech, tap commands and per-platform margins.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class RegistrationStudentsHomeTrack5 : BaseView
    {
        private GridHeaderView gridHeaderView;
        private ListView ListLayout;

        private void InitializeComponent()
        {
            gridHeaderView = new GridHeaderView();
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);

            // Card title and step image
            var titleLabel = new Label { Margin = new Thickness(0, 0, 0, 20), LineHeight = 1.2 };
            AddSpeechBinding(titleLabel, "Title");
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader7");
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.OneWay));

            var stepImage = new Image
            {
                Margin = new Thickness(0, 0, 0, 20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = ApplicationResource.sixservicestep5
            };
            stepImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");

            var attachmentsLabel = new Label { Margin = new Thickness(0, 0, 0, 20) };
            AddSpeech(attachmentsLabel, ApplicationResource.Attachments);
            attachmentsLabel.SetDynamicResource(Label.FontFamilyProperty, "MainFontLight");
            attachmentsLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            attachmentsLabel.Text = ApplicationResource.Attachments;
            attachmentsLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");

            // Required documents header
            var requiredDocumentsLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            AddSpeech(requiredDocumentsLabel, ApplicationResource.requiredDocuments);
            requiredDocumentsLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            requiredDocumentsLabel.Text = ApplicationResource.requiredDocuments;
            requiredDocumentsLabel.VerticalOptions = LayoutOptions.Start;
            requiredDocumentsLabel.Margin = PlatformMargin(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0));

            var requiredDocumentsStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(requiredDocumentsStack, 0);
            requiredDocumentsStack.Children.Add(requiredDocumentsLabel);

            var requiredDocumentsGrid = new Grid { FlowDirection = FlowDirection.MatchParent };
            requiredDocumentsGrid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            requiredDocumentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            requiredDocumentsGrid.Margin = PlatformMargin(new Thickness(0, 5), new Thickness(0));
            requiredDocumentsGrid.Children.Add(requiredDocumentsStack);

            // Document type picker
            var documentTypeLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            AddSpeech(documentTypeLabel, ApplicationResource.DocumentType);
            documentTypeLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            documentTypeLabel.Text = ApplicationResource.DocumentType;
            documentTypeLabel.VerticalOptions = LayoutOptions.Start;
            documentTypeLabel.Margin = PlatformMargin(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0));

            var documentTypePicker = new ResizablePicker
            {
                Title = ApplicationResource.DocumentType,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("Name")
            };
            documentTypePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("RequiredDocumentList", BindingMode.OneWay));
            documentTypePicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedRequiredDocument", BindingMode.TwoWay));
            documentTypePicker.SetDynamicResource(VisualElement.StyleProperty, "ResizablePickerServicesBoldText");

            var dropDownImage = new Image
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdownnew"
            };
            dropDownImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            dropDownImage.VerticalOptions = LayoutOptions.Center;

            var documentTypeRequiredMark = CreateRequiredMark(LayoutOptions.Fill);
            documentTypeRequiredMark.Margin = new Thickness(0, 10, 0, 0);
            documentTypeRequiredMark.VerticalTextAlignment = TextAlignment.Center;

            var pickerRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = PlatformMargin(new Thickness(0, -5), new Thickness(0, -12))
            };
            pickerRow.Children.Add(documentTypePicker);
            pickerRow.Children.Add(dropDownImage);
            pickerRow.Children.Add(documentTypeRequiredMark);

            var pickerUnderline = new StackLayout
            {
                BackgroundColor = Color.FromRgb(212, 212, 212),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = PlatformMargin(new Thickness(0, 0, 0, 0), new Thickness(4, 0))
            };

            var documentTypeStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(documentTypeStack, 0);
            documentTypeStack.Children.Add(documentTypeLabel);
            documentTypeStack.Children.Add(pickerRow);
            documentTypeStack.Children.Add(pickerUnderline);

            var documentTypeGrid = new Grid { FlowDirection = FlowDirection.MatchParent };
            documentTypeGrid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            documentTypeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            documentTypeGrid.Margin = PlatformMargin(new Thickness(0, 5), new Thickness(0));
            documentTypeGrid.Children.Add(documentTypeStack);

            // Upload box
            var uploadCopyLabel = new Label();
            AddSpeech(uploadCopyLabel, ApplicationResource.Upload_Copy_Equivilance);
            uploadCopyLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
            uploadCopyLabel.Text = ApplicationResource.Upload_Copy_Equivilance;
            uploadCopyLabel.VerticalOptions = LayoutOptions.Start;

            var uploadRequiredMark = CreateRequiredMark(LayoutOptions.Center);

            var uploadTitleRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };
            uploadTitleRow.Children.Add(uploadCopyLabel);
            uploadTitleRow.Children.Add(uploadRequiredMark);

            var uploadFileNameLabel = new Label();
            AddSpeechBinding(uploadFileNameLabel, "ImageFileName");
            uploadFileNameLabel.IsVisible = false;
            uploadFileNameLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
            uploadFileNameLabel.SetBinding(Label.TextProperty, new Binding("ImageFileName", BindingMode.OneWay));
            uploadFileNameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;

            var uploadTextStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical
            };
            uploadTextStack.Children.Add(uploadTitleRow);
            uploadTextStack.Children.Add(uploadFileNameLabel);

            var uploadImage = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "uploadcert.png"
            };
            uploadImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");

            var uploadContent = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            uploadContent.Children.Add(uploadTextStack);
            uploadContent.Children.Add(uploadImage);

            var uploadFrame = new Frame
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 6,
                HasShadow = false,
                Opacity = 0.5,
                BorderColor = Color.FromRgb(189, 188, 188)
            };
            uploadFrame.GestureRecognizers.Add(CreateTap("UploadFile"));
            uploadFrame.Margin = PlatformMargin(new Thickness(0, 20), new Thickness(0, 10));
            uploadFrame.Content = uploadContent;

            var formStack = new StackLayout();
            formStack.SetBinding(VisualElement.IsEnabledProperty, new Binding("HideSubmit"));
            formStack.Children.Add(requiredDocumentsGrid);
            formStack.Children.Add(documentTypeGrid);
            formStack.Children.Add(uploadFrame);

            // Attachments list
            ListLayout = new ListView
            {
                HasUnevenRows = true,
                SeparatorColor = Color.Gray,
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(ListLayout, 0);
            ListLayout.SetBinding(ListView.ItemsSourceProperty, new Binding("Attachments"));
            ListLayout.ItemTemplate = new DataTemplate(CreateAttachmentCell);

            var attachmentsGrid = new Grid { BackgroundColor = Color.Transparent };
            attachmentsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200) });
            attachmentsGrid.Children.Add(ListLayout);

            var cardStack = new StackLayout { Padding = new Thickness(0) };
            cardStack.Children.Add(titleLabel);
            cardStack.Children.Add(stepImage);
            cardStack.Children.Add(attachmentsLabel);
            cardStack.Children.Add(formStack);
            cardStack.Children.Add(attachmentsGrid);

            var cardFrame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                HasShadow = false,
                BorderColor = Color.LightGray,
                Content = cardStack
            };

            // Hidden file values
            var fileNameLabel = new Label();
            AddSpeechBinding(fileNameLabel, "ImageFileName");
            fileNameLabel.IsVisible = false;
            fileNameLabel.SetBinding(Label.TextProperty, new Binding("ImageFileName", BindingMode.OneWay));

            var fileContentLabel = new Label();
            AddSpeechBinding(fileContentLabel, "Fullbase64");
            fileContentLabel.IsVisible = false;
            fileContentLabel.SetBinding(Label.TextProperty, new Binding("Fullbase64", BindingMode.OneWay));

            // Action buttons
            var uploadButton = new GoldButton { Margin = new Thickness(0, 15) };
            uploadButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("HideUpload"));
            uploadButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.Upload);
            uploadButton.GestureRecognizers.Add(CreateTap("ContinueCommand", "GoToStepSix"));

            var reviewButton = new GoldButton { Margin = new Thickness(0, 15) };
            reviewButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("HideReviwe"));
            reviewButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.ReviewMyApplication);
            reviewButton.GestureRecognizers.Add(CreateTap("ReviewMyApplicationCommand"));

            var closeLabel = new Label { Margin = new Thickness(0, 15) };
            AddSpeech(closeLabel, ApplicationResource.Close);
            FlexLayout.SetAlignSelf(closeLabel, FlexAlignSelf.Center);
            closeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize20");
            closeLabel.SetDynamicResource(VisualElement.StyleProperty, "button");
            closeLabel.Text = ApplicationResource.Close;
            closeLabel.GestureRecognizers.Add(CreateTap("CloseService"));

            var buttonsLayout = new FlexLayout
            {
                Direction = FlexDirection.Column,
                JustifyContent = FlexJustify.SpaceEvenly
            };
            buttonsLayout.Children.Add(uploadButton);
            buttonsLayout.Children.Add(reviewButton);
            buttonsLayout.Children.Add(closeLabel);

            var contentStack = new StackLayout { HorizontalOptions = LayoutOptions.Center };
            contentStack.Children.Add(cardFrame);
            contentStack.Children.Add(fileNameLabel);
            contentStack.Children.Add(fileContentLabel);
            contentStack.Children.Add(buttonsLayout);

            var scrollView = new ScrollView { Margin = new Thickness(0, 30, 0, 0) };
            scrollView.Scrolled += ScrollView_Scrolled;
            scrollView.Content = contentStack;

            var bodyStack = new StackLayout { Padding = new Thickness(20, 20, 20, 0) };
            AbsoluteLayout.SetLayoutBounds(bodyStack, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(bodyStack, AbsoluteLayoutFlags.All);
            bodyStack.Children.Add(scrollView);

            // Header
            var headerGrid = new Grid { Padding = new Thickness(20) };
            AbsoluteLayout.SetLayoutBounds(headerGrid, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(headerGrid, AbsoluteLayoutFlags.All);
            headerGrid.HeightRequest = 35;
            headerGrid.HorizontalOptions = LayoutOptions.FillAndExpand;

            var headerLabel = new Label();
            AddSpeech(headerLabel, ApplicationResource.ServicesMenuHeader);
            headerLabel.HorizontalOptions = LayoutOptions.Fill;
            headerLabel.HorizontalTextAlignment = TextAlignment.Center;
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader2");
            headerLabel.Text = ApplicationResource.ServicesMenuHeader;
            headerGrid.Children.Add(headerLabel);

            var backImage = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            backImage.GestureRecognizers.Add(CreateTap("BackButton", "FithStep"));
            headerGrid.Children.Add(backImage);

            var pageLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            pageLayout.Children.Add(gridHeaderView);
            pageLayout.Children.Add(bodyStack);
            pageLayout.Children.Add(headerGrid);

            var rootGrid = new Grid();
            rootGrid.Children.Add(pageLayout);
            rootGrid.Children.Add(new LoaderControl());

            Content = rootGrid;
        }

        private static Label CreateRequiredMark(LayoutOptions verticalOptions)
        {
            var label = new Label();
            label.SetDynamicResource(Label.FontSizeProperty, "FontSize29");
            label.HorizontalOptions = LayoutOptions.Center;
            label.Text = "*";
            label.SetDynamicResource(Label.TextColorProperty, "themeWithRedColor");
            label.VerticalOptions = verticalOptions;
            return label;
        }

        /// <summary>
        /// A 500 ms long press runs the context's TextToSpeechCommand with a fixed text;
        /// AddSpeechBinding differs only by taking the text from a binding path.
        /// </summary>
        private static void AddSpeech(BindableObject view, string text)
        {
            view.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
            view.SetValue(TouchEffect.LongPressCommandParameterProperty, text);
            view.SetValue(TouchEffect.LongPressDurationProperty, 500);
        }

        private static void AddSpeechBinding(BindableObject view, string path)
        {
            view.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
            view.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding(path));
            view.SetValue(TouchEffect.LongPressDurationProperty, 500);
        }

        private static TapGestureRecognizer CreateTap(string commandPath, object parameter = null)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
            // Without a parameter, CommandParameter stays unset and the command receives null.
            if (parameter != null)
            {
                tap.CommandParameter = parameter;
            }
            return tap;
        }

        private static Thickness PlatformMargin(Thickness iOS, Thickness android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                // Any platform other than iOS or Android gets a zero margin.
                default:
                    return default(Thickness);
            }
        }
    }
}
