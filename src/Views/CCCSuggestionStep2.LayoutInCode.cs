/*
 * Builds the second step of the suggestion form in code: a full-size background header view, a top
 * bar, and a scrolling card that holds title and description entries, three bound check-box lists,
 * a related-to-service toggle and a service picker. InitializeComponent assembles the tree by
 * calling the Create helpers, and those helpers store the controls the rest of the partial class
 * refers to in fields. Nearly every control is bound to a view-model property by string path.
 * IsEditMode controls the mode: when true the card is enabled and the save and continue buttons
 * show; when false the card dims and only the next-view button appears.
 */
using JaldeZo.Controls;
using JaldeZo.Controls.Popup;
using JaldeZo.Controls.StepsService;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class CCCSuggestionStep2 : BaseView
    {
        /// <summary>
        /// Root of the page; children added later are drawn over earlier ones, so the order of the
        /// Add calls in InitializeComponent sets the stacking.
        /// </summary>
        AbsoluteLayout Detail;
        GridHeaderView gridHeaderView;
        /// <summary>
        /// The three asterisk images come from CreateMandatoryMark and sit in column 1 of their
        /// section header; btnBack is the back arrow built in CreateHeader.
        /// </summary>
        Image txtBenificaryMendatory, txtApplicationMendatory, txtRegionMendatory, btnBack;
        /// <summary>
        /// Each list gets its rows from the view-model collection named in CreateChoiceList and is
        /// disabled together with the form when IsEditMode is false.
        /// </summary>
        BindableStackLayout BenificaryList, SuggestioApplicationList, ReginList;
        MainButton btn_SaveAsDraft, btn_continue, next_view_Btn;
        Label lblHeader;
        TapGestureRecognizer backButton;

        // The application-scope row (the fragment in JaldeZo/JaldeZo/CCCSuggestionStep2.xaml): check box, name and the "other" entry.
        private DataTemplate CreateApplicationScopeItemTemplate()
        {
            // The factory runs once per item, so every row gets its own controls whose bindings
            // resolve against that item rather than the page view model; all rows share
            // OnCheckChangedIsApplicaiton, which receives the row's check box as sender.
            return new DataTemplate(() =>
            {
                var check = new CheckBox();
                check.SetBinding(CheckBox.IsCheckedProperty, "IsApplicationChecked", BindingMode.TwoWay);
                check.CheckedChanged += OnCheckChangedIsApplicaiton;
                var name = new Label { VerticalTextAlignment = TextAlignment.Center };
                name.SetBinding(Label.TextProperty, "Name");
                var other = new Entry { Placeholder = ApplicationResource.ApplicationScope };
                other.SetBinding(Entry.TextProperty, "ApplicationOtherEntry", BindingMode.TwoWay);
                other.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleApplicationScopeEntry");
                return new StackLayout { Children = { new StackLayout { Orientation = StackOrientation.Horizontal, Children = { check, name } }, other } };
            });
        }

        public CCCSuggestionStep2()
        {
            // The page has no markup, so this builds the whole visual tree; the fields above are
            // only set once it has run.
            InitializeComponent();
        }

        /// <summary>
        /// Layers three children in the proportional AbsoluteLayout: the GridHeaderView with bounds
        /// (1,1,1,1) fills the page behind everything, the body with (0,1,1,0.9) takes the bottom
        /// 90 percent, and the header bar from CreateHeader, added last, covers the top 20 percent
        /// and so sits on top of the body where they overlap. Inside the body a single-cell Grid
        /// holds the ScrollView and then the LoaderControl, so the loader overlays the form
        /// whenever PageIsBusy is true.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            gridHeaderView = new GridHeaderView();
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);
            Detail.Children.Add(gridHeaderView);

            var body = new StackLayout { Padding = new Thickness(20, 20, 20, 0) };
            AbsoluteLayout.SetLayoutBounds(body, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(body, AbsoluteLayoutFlags.All);

            var scroll = new ScrollView { Margin = new Thickness(0, 30, 0, 0) };
            scroll.Scrolled += ScrollView_Scrolled;

            var scrollContent = new StackLayout { HorizontalOptions = LayoutOptions.Center };
            scrollContent.Children.Add(CreateFormFrame());
            scrollContent.Children.Add(CreateEditButtons());
            scrollContent.Children.Add(CreateNextViewButton());
            scroll.Content = scrollContent;

            var content = new Grid();
            content.Children.Add(scroll);

            var loader = new LoaderControl();
            loader.SetBinding(VisualElement.IsVisibleProperty, "PageIsBusy");
            content.Children.Add(loader);

            body.Children.Add(content);
            Detail.Children.Add(body);
            Detail.Children.Add(CreateHeader());

            Content = Detail;
        }

        /// <summary>
        /// Returns the white rounded card that holds the step indicator and every input field, in
        /// top-to-bottom order.
        /// </summary>
        private View CreateFormFrame()
        {
            var frame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                HasShadow = false,
                BorderColor = Color.LightGray
            };
            // Disabling the frame while IsEditMode is false makes the whole card read-only; form,
            // the entries and the lists also bind IsEnabled to the same property.
            frame.SetBinding(VisualElement.IsEnabledProperty, "IsEditMode");

            // The trigger's Value is compared against the bound IsEditMode; on a match the card
            // drops to 0.7 opacity so a read-only card looks dimmed, and the opacity returns when
            // the condition no longer holds.
            var dimWhenReadOnly = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsEditMode"),
                Value = "false"
            };
            dimWhenReadOnly.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.7 });
            frame.Triggers.Add(dimWhenReadOnly);

            var form = new StackLayout { Padding = new Thickness(0) };
            form.SetBinding(VisualElement.IsEnabledProperty, "IsEditMode");

            // The indicator marks step 2 as selected out of 3 steps in total, colored by the
            // themeColor dynamic resource.
            var steps = new StepProgressBarControl { Margin = new Thickness(0, 25) };
            steps.SetDynamicResource(StepProgressBarControl.StepColorProperty, "themeColor");
            steps.SetValue(StepProgressBarControl.StepSelectedProperty, 2);
            steps.SetValue(StepProgressBarControl.StepsProperty, 3);
            form.Children.Add(steps);

            // Through ForPlatform the field stack gets no padding on iOS and -2 horizontal padding
            // on Android, nudging the fields slightly outward.
            var fields = new StackLayout { Padding = ForPlatform(new Thickness(0), new Thickness(-2, 0)) };

            // Title
            var titleGrid = CreateEntryGrid();
            // Title row gets 5 units of vertical margin on iOS and none on Android.
            titleGrid.Margin = ForPlatform(new Thickness(0, 5), new Thickness(0));
            var titleStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(titleStack, 0);

            var titleLabel = new Label
            {
                Text = ApplicationResource.Title,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = ForPlatform(new Thickness(0), new Thickness(3, 0, 0, 0))
            };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            titleStack.Children.Add(titleLabel);

            // Title text is limited to 25 characters and written back to SuggestionModel.title
            // through a two-way binding.
            var titleEntry = CreateRequiredEntry(25, ApplicationResource.Title, "SuggestionModel.title");
            Grid.SetColumn(titleEntry, 1);
            titleEntry.HorizontalTextAlignment = TextAlignment.Start;
            titleEntry.StyleId = "txtTitle";
            titleStack.Children.Add(titleEntry);

            titleGrid.Children.Add(titleStack);
            fields.Children.Add(titleGrid);

            // Description
            var detailsGrid = CreateEntryGrid();
            var detailsStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(detailsStack, 0);

            var detailsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = ApplicationResource.Description,
                VerticalOptions = LayoutOptions.Start,
                Margin = ForPlatform(new Thickness(0, 5), new Thickness(3, 0, 0, 0))
            };
            detailsLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            detailsStack.Children.Add(detailsLabel);

            var detailsEntryHolder = new StackLayout();
            // Description allows up to 1000 characters and binds two-way to
            // SuggestionModel.details.
            var detailsEntry = CreateRequiredEntry(1000, ApplicationResource.Description, "SuggestionModel.details");
            detailsEntry.VerticalOptions = LayoutOptions.Start;
            detailsEntry.StyleId = "txtDetails";
            detailsEntryHolder.Children.Add(detailsEntry);
            detailsStack.Children.Add(detailsEntryHolder);

            detailsGrid.Children.Add(detailsStack);
            fields.Children.Add(detailsGrid);

            // Beneficiary category
            var beneficiaryHeader = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
            // A Star column for the label and an Auto column for the asterisk, the same layout
            // CreateSectionHeader builds for the other two sections.
            var beneficiaryGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var beneficiaryLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = ApplicationResource.BeneficaryCatergory,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(beneficiaryLabel, 0);
            Grid.SetColumn(beneficiaryLabel, 0);
            beneficiaryLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            beneficiaryGrid.Children.Add(beneficiaryLabel);

            // CreateMandatoryMark already puts the mark in column 1, so only its row is set here.
            txtBenificaryMendatory = CreateMandatoryMark();
            Grid.SetRow(txtBenificaryMendatory, 0);
            beneficiaryGrid.Children.Add(txtBenificaryMendatory);

            beneficiaryHeader.Children.Add(beneficiaryGrid);
            fields.Children.Add(beneficiaryHeader);

            // Items come from BeneficaryCategoryList; each row view is produced by
            // CreateBeneficiaryItemView.
            BenificaryList = CreateChoiceList("BeneficaryCategoryList",
                new DataTemplate(CreateBeneficiaryItemView));
            // The list sits inside its own ScrollView within the outer page ScrollView.
            fields.Children.Add(new ScrollView { Content = BenificaryList });

            fields.Children.Add(CreateDivider());

            // Application scope
            txtApplicationMendatory = CreateMandatoryMark();
            // The mark is stored in txtApplicationMendatory before being placed in the header so
            // the rest of the class can reach it.
            fields.Children.Add(CreateSectionHeader(ApplicationResource.ApplicationScope, txtApplicationMendatory));

            SuggestioApplicationList = CreateChoiceList("ApplicationScopeList",
                CreateApplicationScopeItemTemplate());
            fields.Children.Add(new ScrollView { BackgroundColor = Color.Transparent, Content = SuggestioApplicationList });

            fields.Children.Add(CreateDivider());

            // Region
            txtRegionMendatory = CreateMandatoryMark();
            fields.Children.Add(CreateSectionHeader(ApplicationResource.Region, txtRegionMendatory));

            // Region rows come from RegionList through the template that CreateRegionItemTemplate
            // returns.
            ReginList = CreateChoiceList("RegionList",
                CreateRegionItemTemplate());
            fields.Children.Add(new ScrollView { BackgroundColor = Color.Transparent, Content = ReginList });

            // Related to a service
            fields.Children.Add(CreateRelatedToServiceRow());

            // Service picker shows only while IsVisibleService is true; its options come from
            // ServiceList and the chosen entry is kept in SelectedService.
            var servicePicker = new PickerPopupControl();
            servicePicker.SetValue(PickerPopupControl.TitleProperty, ApplicationResource.ServiceName);
            servicePicker.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleService");
            servicePicker.SetBinding(PickerPopupControl.ItemsSourceProperty, "ServiceList");
            servicePicker.SetBinding(PickerPopupControl.SelectedItemProperty, "SelectedService");
            fields.Children.Add(servicePicker);

            form.Children.Add(fields);
            frame.Content = form;
            return frame;
        }

        /// <summary>
        /// Returns the related-to-service toggle: a check box and a bold label side by side inside
        /// a two-column grid.
        /// </summary>
        private View CreateRelatedToServiceRow()
        {
            var row = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(row, 0);

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            // On iOS a spacing of -5 pulls the label closer to the check box; other platforms use
            // no spacing.
            var toggle = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = Device.RuntimePlatform == Device.iOS ? -5 : 0
            };
            // Tapping anywhere on the row, label included, runs RelativeCommand.
            var toggleTap = new TapGestureRecognizer();
            toggleTap.SetBinding(TapGestureRecognizer.CommandProperty, "RelativeCommand");
            toggle.GestureRecognizers.Add(toggleTap);

            var relatedCheck = new CheckBox
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                IsTabStop = true
            };
            // Besides the two-way binding to IsCheckedRelative, OnCheckChangedRelative runs on
            // every change, including changes pushed from the view model through the binding.
            relatedCheck.CheckedChanged += OnCheckChangedRelative;
            relatedCheck.SetBinding(CheckBox.IsCheckedProperty, "IsCheckedRelative", BindingMode.TwoWay);
            relatedCheck.SetBinding(VisualElement.IsEnabledProperty, "IsEditMode");
            relatedCheck.SetDynamicResource(CheckBox.ColorProperty, "themeColor");
            toggle.Children.Add(relatedCheck);

            // The font family is read once with the resources indexer, so MainFontBold must exist
            // and hold a string; unlike SetDynamicResource, later changes to that resource are not
            // picked up.
            var relatedLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["MainFontBold"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                IsTabStop = false,
                Text = ApplicationResource.ReleatedToService,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            relatedLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            toggle.Children.Add(relatedLabel);

            grid.Children.Add(toggle);
            row.Children.Add(grid);
            return row;
        }

        /// <summary>
        /// Returns the two equal-width buttons shown only in edit mode: save-as-draft on the left,
        /// continue on the right.
        /// </summary>
        private View CreateEditButtons()
        {
            var buttons = new Grid
            {
                Margin = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            buttons.SetBinding(VisualElement.IsVisibleProperty, "IsEditMode");

            btn_SaveAsDraft = new MainButton { Margin = new Thickness(3, 5), StyleId = "btn_SaveAsDraft" };
            Grid.SetColumn(btn_SaveAsDraft, 0);
            // Draft button gets a fixed dark grey instead of the theme color and sends
            // "SaveAsDraft" as its command parameter to SaveAsDraftCommand.
            btn_SaveAsDraft.SetValue(MainButton.ButtonColorProperty, Color.FromHex("#424242"));
            btn_SaveAsDraft.SetValue(MainButton.CommandParameterProperty, "SaveAsDraft");
            btn_SaveAsDraft.SetBinding(MainButton.DelegateCommandProperty, "SaveAsDraftCommand");
            btn_SaveAsDraft.SetValue(MainButton.TextProperty, ApplicationResource.SaveAsDraft);
            buttons.Children.Add(btn_SaveAsDraft);

            btn_continue = new MainButton
            {
                Margin = new Thickness(3, 5),
                FlowDirection = FlowDirection.MatchParent,
                StyleId = "btn_continue"
            };
            Grid.SetColumn(btn_continue, 1);
            // ContinueCommand receives "GoToStepThree" as its parameter.
            btn_continue.SetValue(MainButton.CommandParameterProperty, "GoToStepThree");
            btn_continue.SetBinding(MainButton.DelegateCommandProperty, "ContinueCommand");
            btn_continue.SetValue(MainButton.TextProperty, ApplicationResource.Continue);
            buttons.Children.Add(btn_continue);

            return buttons;
        }

        /// <summary>
        /// Returns the continue button for read-only mode; it starts hidden and becomes visible
        /// only through the trigger below.
        /// </summary>
        private View CreateNextViewButton()
        {
            next_view_Btn = new MainButton
            {
                StyleId = "next_view_Btn",
                Margin = new Thickness(3, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            // ViewNextCommand receives "step2" as its parameter.
            next_view_Btn.SetValue(MainButton.CommandParameterProperty, "step2");
            next_view_Btn.SetBinding(MainButton.DelegateCommandProperty, "ViewNextCommand");
            next_view_Btn.SetValue(MainButton.TextProperty, ApplicationResource.Continue);

            // When IsEditMode matches the trigger's Value the button becomes visible; the edit
            // buttons are hidden in that state, so one set of buttons shows at a time.
            var showWhenReadOnly = new DataTrigger(typeof(MainButton))
            {
                Binding = new Binding("IsEditMode"),
                Value = "false"
            };
            showWhenReadOnly.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            next_view_Btn.Triggers.Add(showWhenReadOnly);

            return next_view_Btn;
        }

        /// <summary>
        /// Returns the top bar: a centered title, a back image on the left and a close button on
        /// the right, all in the same grid cell and kept apart by their horizontal options.
        /// </summary>
        private View CreateHeader()
        {
            var header = new Grid
            {
                Padding = new Thickness(20),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Proportional bounds (0,0,1,0.2) pin the bar to the top-left corner across the full
            // width and 20 percent of the page height.
            AbsoluteLayout.SetLayoutBounds(header, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(header, AbsoluteLayoutFlags.All);

            lblHeader = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // Holding the title for 500 ms runs TextToSpeechCommand with the current Title as its
            // parameter.
            lblHeader.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            lblHeader.SetBinding(TouchEffect.LongPressCommandParameterProperty, "Title");
            lblHeader.SetValue(TouchEffect.LongPressDurationProperty, 500);
            lblHeader.SetDynamicResource(VisualElement.StyleProperty, "lblHeader2");
            lblHeader.SetBinding(Label.TextProperty, "Title", BindingMode.TwoWay);
            header.Children.Add(lblHeader);

            btnBack = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            // The recognizer is kept in backButton and routes taps on the back image to
            // BackButton_Tapped.
            backButton = new TapGestureRecognizer();
            backButton.Tapped += BackButton_Tapped;
            btnBack.GestureRecognizers.Add(backButton);
            header.Children.Add(btnBack);

            // Close icon is a glyph drawn from the FA font at the default label size in white;
            // tapping it runs the CloseService command.
            var closeButton = new ImageButton
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                Source = new FontImageSource
                {
                    FontFamily = "FA",
                    Glyph = "\uF00D",
                    Size = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                    Color = Color.White
                }
            };
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseService");
            header.Children.Add(closeButton);

            return header;
        }

        /// <summary>
        /// Gives each entry section a grid with a single auto-height row, styled by the EnrtyGrid
        /// dynamic resource.
        /// </summary>
        private static Grid CreateEntryGrid()
        {
            var grid = new Grid
            {
                FlowDirection = FlowDirection.MatchParent,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }
            };
            grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            return grid;
        }

        /// <summary>
        /// Builds an ImageEntry showing the asterix image to mark the field as required, capped at
        /// maxLength characters and bound two-way to textPath. The negative top margin, -12 on iOS
        /// and -18 on Android, pulls the entry up against the label above it.
        /// </summary>
        private static ImageEntry CreateRequiredEntry(int maxLength, string placeholder, string textPath)
        {
            var entry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = maxLength,
                Placeholder = placeholder,
                Margin = ForPlatform(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
            };
            entry.SetValue(ImageEntry.ImageProperty, "asterix");
            entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            // The entry is editable only while IsEditMode is true.
            entry.SetBinding(VisualElement.IsEnabledProperty, "IsEditMode");
            entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            entry.SetBinding(Entry.TextProperty, textPath, BindingMode.TwoWay);
            entry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
            return entry;
        }

        /// <summary>
        /// Wraps a section label and its mandatory mark in a Star and Auto column grid, with 10
        /// units of space above; the mark must already be set to column 1, as CreateMandatoryMark
        /// does.
        /// </summary>
        private static View CreateSectionHeader(string text, Image mandatoryMark)
        {
            var holder = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = text,
                VerticalOptions = LayoutOptions.Start,
                Margin = ForPlatform(new Thickness(0, 5), new Thickness(3, 0, 0, 0))
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            grid.Children.Add(label);
            grid.Children.Add(mandatoryMark);

            holder.Children.Add(grid);
            return holder;
        }

        /// <summary>
        /// Returns a 10 by 10 asterisk image placed in grid column 1; its tint comes from the
        /// themeWithRedColor resource.
        /// </summary>
        private static Image CreateMandatoryMark()
        {
            var mark = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 10,
                HorizontalOptions = LayoutOptions.Start,
                Source = "asterix",
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 10
            };
            Grid.SetColumn(mark, 1);
            mark.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeWithRedColor");
            return mark;
        }

        /// <summary>
        /// Returns a vertical list with no spacing between rows that takes its items from
        /// itemsPath, renders each item with itemTemplate and is enabled only while IsEditMode is
        /// true.
        /// </summary>
        private static BindableStackLayout CreateChoiceList(string itemsPath, DataTemplate itemTemplate)
        {
            var list = new BindableStackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            list.SetDynamicResource(VisualElement.BackgroundColorProperty, "AlternateBackground");
            list.SetBinding(VisualElement.IsEnabledProperty, "IsEditMode");
            list.SetBinding(BindableStackLayout.ItemsSourceProperty, itemsPath);
            list.SetValue(BindableStackLayout.ItemDataTemplateProperty, itemTemplate);
            return list;
        }

        /// <summary>
        /// A full-width 1-unit-high light grey strip used as a separator between sections.
        /// </summary>
        private static View CreateDivider()
        {
            return new StackLayout
            {
                BackgroundColor = Color.FromHex("#D4D4D4"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// Returns the iOS value on iOS and the Android value on Android. On any other platform it
        /// returns a default Thickness, which is zero on every side; for example, ForPlatform(new
        /// Thickness(0, 5), new Thickness(3, 0, 0, 0)) gives left 3 on Android and no margin
        /// elsewhere.
        /// </summary>
        private static Thickness ForPlatform(Thickness iOS, Thickness android)
        {
            if (Device.RuntimePlatform == Device.iOS)
                return iOS;
            return Device.RuntimePlatform == Device.Android ? android : default(Thickness);
        }
    }
}
