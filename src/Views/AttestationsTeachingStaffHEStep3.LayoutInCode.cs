/*
 * Builds the third step page of a service form in code: a scrolling card with title, document type
 * picker, optional description entry, upload tap area, attachment list and submit or close
 * actions, under a back-button header, all bound by name to view model properties.
 */
namespace JaldeZo.Views 
{
    using JaldeZo.Controls;
    using JaldeZo.Resources;
    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    
    
    public partial class AttestationsTeachingStaffHEStep3 : BaseView {
        
        /// <summary>
        /// The template's LoadTemplate is assigned only after rootGrid fills parentValues slot 9,
        /// so items never load with that slot null.
        /// </summary>
        private void InitializeComponent() {
            gridHeaderView = new GridHeaderView { StyleId = "gridHeaderView" };
            ListLayout = new ListView { StyleId = "ListLayout" };

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("gridHeaderView", gridHeaderView);
            nameScope.RegisterName("ListLayout", ListLayout);

            var absoluteLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(gridHeaderView);

            var pageStack = new StackLayout { Padding = new Thickness(20, 20, 20, 0) };
            AbsoluteLayout.SetLayoutBounds(pageStack, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(pageStack, AbsoluteLayoutFlags.All);

            var scrollView = new ScrollView { Margin = new Thickness(0, 30, 0, 0) };
            scrollView.Scrolled += ScrollView_Scrolled;

            var centerStack = new StackLayout { HorizontalOptions = LayoutOptions.Center };

            var contentFrame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20f,
                HasShadow = false,
                BorderColor = Color.LightGray
            };

            var contentStack = new StackLayout { Padding = new Thickness(0) };

            // Title
            var headerLabel = new Label { Margin = new Thickness(0, 0, 0, 20) };
            headerLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            headerLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "Title");
            headerLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            headerLabel.LineHeight = 1.2;
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader7");
            headerLabel.SetBinding(Label.TextProperty, "Title", BindingMode.TwoWay);
            contentStack.Children.Add(headerLabel);

            var stepImage = new Image { Margin = new Thickness(0, 0, 0, 20) };
            stepImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            stepImage.HorizontalOptions = LayoutOptions.FillAndExpand;
            stepImage.Source = ApplicationResource.servicestep3;
            contentStack.Children.Add(stepImage);

            var attachmentsLabel = new Label { Margin = new Thickness(0, 0, 0, 20) };
            SetLongPressSpeech(attachmentsLabel, ApplicationResource.Attachments);
            attachmentsLabel.SetDynamicResource(Label.FontFamilyProperty, "MainFontLight");
            attachmentsLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            attachmentsLabel.Text = ApplicationResource.Attachments;
            attachmentsLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");
            contentStack.Children.Add(attachmentsLabel);

            // Required documents
            var requiredDocumentsGrid = new Grid { FlowDirection = FlowDirection.MatchParent };
            requiredDocumentsGrid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            requiredDocumentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            requiredDocumentsGrid.Margin = PlatformMargin(new Thickness(0, 5), new Thickness(0));

            var requiredDocumentsStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(requiredDocumentsStack, 0);

            var requiredDocumentsLabel = new Label();
            SetLongPressSpeech(requiredDocumentsLabel, ApplicationResource.requiredDocuments);
            requiredDocumentsLabel.HorizontalOptions = LayoutOptions.Start;
            requiredDocumentsLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            requiredDocumentsLabel.Text = ApplicationResource.requiredDocuments;
            requiredDocumentsLabel.VerticalOptions = LayoutOptions.Start;
            requiredDocumentsLabel.Margin = PlatformMargin(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0));
            requiredDocumentsStack.Children.Add(requiredDocumentsLabel);

            requiredDocumentsGrid.Children.Add(requiredDocumentsStack);
            contentStack.Children.Add(requiredDocumentsGrid);

            // Document entry section
            var documentSection = new StackLayout();
            documentSection.SetBinding(VisualElement.IsEnabledProperty, "HideSubmit");

            var documentTypeGrid = new Grid { FlowDirection = FlowDirection.MatchParent };
            documentTypeGrid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            documentTypeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            documentTypeGrid.Margin = PlatformMargin(new Thickness(0, 5), new Thickness(0));

            var documentTypeStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(documentTypeStack, 0);

            var documentTypeLabel = new Label();
            SetLongPressSpeech(documentTypeLabel, ApplicationResource.DocumentType);
            documentTypeLabel.HorizontalOptions = LayoutOptions.Start;
            documentTypeLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            documentTypeLabel.Text = ApplicationResource.DocumentType;
            documentTypeLabel.VerticalOptions = LayoutOptions.Start;
            documentTypeLabel.Margin = PlatformMargin(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0));
            documentTypeStack.Children.Add(documentTypeLabel);

            var pickerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = PlatformMargin(new Thickness(0, -5), new Thickness(0, -12))
            };

            var documentTypePicker = new ResizablePicker();
            documentTypePicker.Title = ApplicationResource.DocumentType;
            documentTypePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            documentTypePicker.ItemDisplayBinding = new Binding("Name");
            documentTypePicker.SetBinding(Picker.ItemsSourceProperty, "DocumentTypeList", BindingMode.TwoWay);
            documentTypePicker.SetBinding(Picker.SelectedItemProperty, "SelectedDocumentType", BindingMode.TwoWay);
            documentTypePicker.SetDynamicResource(VisualElement.StyleProperty, "ResizablePickerServicesBoldText");
            pickerStack.Children.Add(documentTypePicker);

            var dropdownImage = new Image { Margin = new Thickness(0, 10, 0, 0) };
            dropdownImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            dropdownImage.HorizontalOptions = LayoutOptions.End;
            dropdownImage.Source = "dropdownnew";
            dropdownImage.VerticalOptions = LayoutOptions.Center;
            pickerStack.Children.Add(dropdownImage);

            documentTypeStack.Children.Add(pickerStack);

            var pickerUnderline = new StackLayout
            {
                BackgroundColor = Color.FromRgb(212, 212, 212),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = PlatformMargin(new Thickness(0, 0, 0, 0), new Thickness(4, 0))
            };
            documentTypeStack.Children.Add(pickerUnderline);

            documentTypeGrid.Children.Add(documentTypeStack);
            documentSection.Children.Add(documentTypeGrid);

            // Other document description
            var otherDocumentGrid = new Grid { FlowDirection = FlowDirection.MatchParent };
            otherDocumentGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowOtherDocumentDescription", BindingMode.TwoWay);
            otherDocumentGrid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            otherDocumentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            otherDocumentGrid.Margin = PlatformMargin(new Thickness(0, 5), new Thickness(0));

            var otherDocumentStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(otherDocumentStack, 0);

            var otherDocumentLabel = new Label();
            SetLongPressSpeech(otherDocumentLabel, ApplicationResource.OtherDocumentDescription);
            otherDocumentLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            otherDocumentLabel.Text = ApplicationResource.OtherDocumentDescription;
            otherDocumentLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            otherDocumentLabel.Margin = PlatformMargin(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0));
            otherDocumentStack.Children.Add(otherDocumentLabel);

            var otherDocumentEntry = new ImageEntry();
            otherDocumentEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            otherDocumentEntry.HorizontalTextAlignment = TextAlignment.Start;
            otherDocumentEntry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            otherDocumentEntry.MaxLength = 50;
            otherDocumentEntry.Placeholder = ApplicationResource.OtherDocumentDescription;
            otherDocumentEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            otherDocumentEntry.SetBinding(Entry.TextProperty, "OtherDocumentDescription", BindingMode.TwoWay);
            otherDocumentEntry.Margin = PlatformMargin(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0));
            otherDocumentStack.Children.Add(otherDocumentEntry);

            otherDocumentGrid.Children.Add(otherDocumentStack);
            documentSection.Children.Add(otherDocumentGrid);

            // Upload
            var uploadFrame = new Frame
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 6f,
                HasShadow = false,
                Opacity = 0.5,
                BorderColor = Color.FromRgb(189, 188, 188)
            };
            var uploadTap = new TapGestureRecognizer();
            uploadTap.SetBinding(TapGestureRecognizer.CommandProperty, "UploadFile");
            uploadFrame.GestureRecognizers.Add(uploadTap);
            uploadFrame.Margin = PlatformMargin(new Thickness(0, 20), new Thickness(0, 10));

            var uploadStack = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var uploadTextOuterStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical
            };

            var uploadTextStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };

            var uploadLabel = new Label();
            SetLongPressSpeech(uploadLabel, ApplicationResource.Upload_Copy_Equivilance);
            uploadLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
            uploadLabel.Text = ApplicationResource.Upload_Copy_Equivilance;
            uploadLabel.VerticalOptions = LayoutOptions.Start;
            uploadTextStack.Children.Add(uploadLabel);

            uploadTextOuterStack.Children.Add(uploadTextStack);
            uploadStack.Children.Add(uploadTextOuterStack);

            var uploadImage = new Image();
            uploadImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            uploadImage.HorizontalOptions = LayoutOptions.EndAndExpand;
            uploadImage.Source = "uploadcert.png";
            uploadStack.Children.Add(uploadImage);

            uploadFrame.Content = uploadStack;
            documentSection.Children.Add(uploadFrame);
            contentStack.Children.Add(documentSection);

            // Attachments list
            var attachmentsGrid = new Grid { BackgroundColor = Color.Transparent };
            attachmentsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200) });

            Grid.SetRow(ListLayout, 0);
            ListLayout.HasUnevenRows = true;
            ListLayout.SetBinding(ListView.ItemsSourceProperty, "Attachments");
            ListLayout.SeparatorColor = Color.Gray;
            ListLayout.SeparatorVisibility = SeparatorVisibility.None;

            var attachmentTemplate = new DataTemplate();
            var attachmentTemplateHolder = new AttachmentTemplate
            {
                parentValues = new object[] {
                    attachmentTemplate,
                    ListLayout,
                    attachmentsGrid,
                    contentStack,
                    contentFrame,
                    centerStack,
                    scrollView,
                    pageStack,
                    absoluteLayout,
                    null,
                    this },
                root = this
            };
            ListLayout.ItemTemplate = attachmentTemplate;
            attachmentsGrid.Children.Add(ListLayout);
            contentStack.Children.Add(attachmentsGrid);

            contentFrame.Content = contentStack;
            centerStack.Children.Add(contentFrame);

            // Buttons
            var buttonsLayout = new FlexLayout
            {
                Direction = FlexDirection.Column,
                JustifyContent = FlexJustify.SpaceEvenly
            };

            var submitButton = new GoldButton { Margin = new Thickness(0, 15) };
            submitButton.SetBinding(VisualElement.IsVisibleProperty, "HideReviwe");
            submitButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.Submit);
            var submitTap = new TapGestureRecognizer { CommandParameter = "submit" };
            submitTap.SetBinding(TapGestureRecognizer.CommandProperty, "ContinueCommand");
            submitButton.GestureRecognizers.Add(submitTap);
            buttonsLayout.Children.Add(submitButton);

            var closeLabel = new Label { Margin = new Thickness(0, 15) };
            SetLongPressSpeech(closeLabel, ApplicationResource.Close);
            FlexLayout.SetAlignSelf(closeLabel, FlexAlignSelf.Center);
            closeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize20");
            closeLabel.SetDynamicResource(VisualElement.StyleProperty, "button");
            closeLabel.Text = ApplicationResource.Close;
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseService");
            closeLabel.GestureRecognizers.Add(closeTap);
            buttonsLayout.Children.Add(closeLabel);

            centerStack.Children.Add(buttonsLayout);
            scrollView.Content = centerStack;
            pageStack.Children.Add(scrollView);
            absoluteLayout.Children.Add(pageStack);

            // Header
            var headerGrid = new Grid
            {
                Padding = new Thickness(20),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(headerGrid, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(headerGrid, AbsoluteLayoutFlags.All);

            var servicesHeaderLabel = new Label();
            SetLongPressSpeech(servicesHeaderLabel, ApplicationResource.ServicesMenuHeader);
            servicesHeaderLabel.HorizontalOptions = LayoutOptions.Fill;
            servicesHeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
            servicesHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader2");
            servicesHeaderLabel.Text = ApplicationResource.ServicesMenuHeader;
            headerGrid.Children.Add(servicesHeaderLabel);

            var backImage = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            var backTap = new TapGestureRecognizer { CommandParameter = "SeventhStep" };
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackButton");
            backImage.GestureRecognizers.Add(backTap);
            headerGrid.Children.Add(backImage);

            absoluteLayout.Children.Add(headerGrid);

            var rootGrid = new Grid();
            attachmentTemplateHolder.parentValues[9] = rootGrid;
            ((IDataTemplate)attachmentTemplate).LoadTemplate = attachmentTemplateHolder.LoadDataTemplate;
            rootGrid.Children.Add(absoluteLayout);
            rootGrid.Children.Add(new LoaderControl());

            Content = rootGrid;
        }

        private static void SetLongPressSpeech(BindableObject view, string text)
        {
            view.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            view.SetValue(TouchEffect.LongPressCommandParameterProperty, text);
            view.SetValue(TouchEffect.LongPressDurationProperty, 500);
        }

        private static Thickness PlatformMargin(Thickness iOS, Thickness android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    // Platforms other than iOS and Android get a zero margin.
                    return default(Thickness);
            }
        }
    }
}
