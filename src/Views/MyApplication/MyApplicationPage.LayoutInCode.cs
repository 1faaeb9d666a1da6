/*
 * Builds the whole page in code and binds it to the view model: a title row with a back button,
 * horizontally scrolling status tabs between two arrow buttons, a search entry, and a
 * pull-to-refresh application list. A bottom action menu sits over a tap-to-close shade.
 */
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaldeZo.Resources;
using JaldeZo.Effects;
using JaldeZo.Controls;
using System.Runtime.CompilerServices;
using JaldeZo.Converters;

namespace JaldeZo.Views.MyApplication
{
    [XamlFilePath("Views/MyApplication/MyApplicationPage.xaml")]
    public partial class MyApplicationPage : ContentPage
    {
        MyApplicationPage Root;
        GridHeaderView gridHeaderView;
        ImageButton leftArrow, rightArrow;
        CollectionView headerList;
        ImageEntry searchBar;
        ListView applicationList;
        StackLayout actionMenu;
        /// <summary>
        /// Shown exactly when actionMenu is shown, through a binding to its IsVisible.
        /// </summary>
        BoxView boxShadowView;

        private sealed partial class HeaderTabTemplate
        {
            internal object[] parentValues;
        }

        private sealed partial class ApplicationItemTemplate
        {
            internal object[] parentValues;
        }

        // The item templates look "Root" up in the name scopes of their parents.
        private object[] TemplateParents()
        {
            if (Xamarin.Forms.Internals.NameScope.GetNameScope(this) == null)
            {
                Xamarin.Forms.Internals.NameScope.SetNameScope(this, new Xamarin.Forms.Internals.NameScope());
            }
            // Checked first because this runs once per item template, twice during
            // InitializeComponent.
            if (Xamarin.Forms.Internals.NameScope.GetNameScope(this).FindByName("Root") == null)
            {
                Xamarin.Forms.Internals.NameScope.GetNameScope(this).RegisterName("Root", this);
            }
            return new object[] { this };
        }

        /// <summary>
        /// All four of rootGrid's children share cell 0, and later children draw above earlier
        /// ones, so the shade and the menu must be added last.
        /// </summary>
        private void InitializeComponent()
        {
            Root = this;

            Resources = new ResourceDictionary
            {
                {"ApplicationStatusToBGColorConverter", new ApplicationStatusToBGColorConverter() },
                {"ApplicationStatusToFontColorConverter", new ApplicationStatusToFontColorConverter() }
            };

            var rootGrid = new Grid();

            gridHeaderView = new GridHeaderView
            {
                BackgroundColor = Color.WhiteSmoke
            };
            rootGrid.Children.Add(gridHeaderView);

            // Main content
            var mainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(mainLayout, 0);

            var titleLayout = new StackLayout
            {
                Margin = new Thickness(10, 20),
                Padding = new Thickness(20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var backButton = new ImageButton
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                FlowDirection = FlowDirection.MatchParent,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            backButton.Clicked += BackIcon_Clicked;
            titleLayout.Children.Add(backButton);

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ApplicationResource.MyApplications,
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            titleLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.MyApp);
            titleLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader2");
            titleLayout.Children.Add(titleLabel);
            mainLayout.Children.Add(titleLayout);

            // Status tabs
            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "themeColor");

            leftArrow = new ImageButton
            {
                Margin = new Thickness(15, 0),
                HorizontalOptions = LayoutOptions.Start,
                Source = "arrowservicelistarabic"
            };
            leftArrow.SetValue(IconTintColorEffect.TintColorProperty, Color.White);
            leftArrow.SetDynamicResource(VisualElement.BackgroundColorProperty, "themeColor");
            leftArrow.Clicked += LeftArrowHandler;
            headerLayout.Children.Add(leftArrow);

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = 55 } },
                VerticalOptions = LayoutOptions.Start
            };

            headerList = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepScrollOffset,
                VerticalOptions = LayoutOptions.Start,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = new DataTemplate(new HeaderTabTemplate { parentValues = TemplateParents() }.LoadDataTemplate)
            };
            Grid.SetRow(headerList, 0);
            headerList.SetDynamicResource(VisualElement.BackgroundColorProperty, "themeColor");
            headerList.SetBinding(ItemsView.ItemsSourceProperty, "HeaderList");
            headerList.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedHeader");
            headerList.SelectionChanged += HeaderList_SelectionChanged;
            headerGrid.Children.Add(headerList);
            headerLayout.Children.Add(headerGrid);

            rightArrow = new ImageButton
            {
                Margin = new Thickness(15, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = "arrowservicelist"
            };
            rightArrow.SetValue(IconTintColorEffect.TintColorProperty, Color.White);
            rightArrow.SetDynamicResource(VisualElement.BackgroundColorProperty, "themeColor");
            rightArrow.Clicked += RightArrowHandler;
            headerLayout.Children.Add(rightArrow);
            mainLayout.Children.Add(headerLayout);

            // Search and list
            var listLayout = new StackLayout
            {
                Spacing = 0
            };

            var searchContainer = new RoundedContentView
            {
                Margin = new Thickness(25, 10, 25, 5),
                Padding = new Thickness(15, 0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            searchContainer.SetValue(RoundedContentView.CornerRadiusProperty, 20f);
            searchContainer.Effects.Add(new ViewShadowEffect
            {
                DistanceX = 0f,
                DistanceY = 0f,
                Opacity = 0.15f,
                Radius = 9f,
                Color = Color.Gray
            });

            var searchOuterLayout = new StackLayout();
            var searchLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            searchBar = new ImageEntry
            {
                HideUnderline = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontFamily = "BahijPlain",
                Placeholder = ApplicationResource.ServiceNameApplicationNumber,
                PlaceholderColor = Color.Gray,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = Device.RuntimePlatform == Device.Android ? new Thickness(0, 5) : default(Thickness)
            };
            searchBar.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            searchBar.SetDynamicResource(Entry.FontSizeProperty, "FontSize12");
            searchBar.SetValue(ImageEntry.PlaceholderFontFamilyProperty, "BahijPlain");
            searchBar.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            searchBar.SetBinding(Entry.TextProperty, "SearchKey", BindingMode.TwoWay);
            searchLayout.Children.Add(searchBar);

            var orderLabel = new Label
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                FontFamily = "FA",
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                TextColor = Color.Gray,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = "\uF062" },
                        new Span { Text = "\uF063" }
                    }
                }
            };
            var orderTap = new TapGestureRecognizer();
            orderTap.Tapped += OrderList_Clicked;
            orderLabel.GestureRecognizers.Add(orderTap);
            searchLayout.Children.Add(orderLabel);

            searchOuterLayout.Children.Add(searchLayout);
            searchContainer.Content = searchOuterLayout;
            listLayout.Children.Add(searchContainer);

            var emptyLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsEmpty");
            emptyLayout.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ApplicationResource.Nodata,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });
            listLayout.Children.Add(emptyLayout);

            applicationList = new ListView
            {
                BackgroundColor = Color.WhiteSmoke,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(new ApplicationItemTemplate { parentValues = TemplateParents() }.LoadDataTemplate)
            };
            applicationList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            applicationList.SetBinding(ListView.ItemsSourceProperty, "MyApplicationList");
            applicationList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            applicationList.SetDynamicResource(ListView.RefreshControlColorProperty, "themeColor");
            listLayout.Children.Add(applicationList);

            mainLayout.Children.Add(listLayout);
            rootGrid.Children.Add(mainLayout);

            // Action menu
            actionMenu = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            actionMenu.SetBinding(VisualElement.IsVisibleProperty, "ShowActionMenu");

            boxShadowView = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Color = Color.Black
            };
            boxShadowView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", source: actionMenu));
            var shadowTap = new TapGestureRecognizer();
            shadowTap.Tapped += CloseActionMenu_Tapped;
            boxShadowView.GestureRecognizers.Add(shadowTap);
            rootGrid.Children.Add(boxShadowView);

            var menuGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var menuGridTap = new TapGestureRecognizer();
            menuGridTap.Tapped += CloseActionMenu_Tapped;
            menuGrid.GestureRecognizers.Add(menuGridTap);

            var menuLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            var menuSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            menuSwipe.Swiped += SwipeActionMenu_Swiped;
            menuLayout.GestureRecognizers.Add(menuSwipe);

            Color borderColor = default(Color);
            if (Device.RuntimePlatform == Device.Android)
                borderColor = Color.LightGray;
            else if (Device.RuntimePlatform == Device.iOS)
                borderColor = Color.Transparent;

            var menuFrame = new Frame
            {
                Margin = new Thickness(0, 0, 0, -10),
                BackgroundColor = Color.White,
                BorderColor = borderColor,
                CornerRadius = 10f,
                HasShadow = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            menuFrame.Effects.Add(new ViewShadowEffect
            {
                DistanceX = 0f,
                DistanceY = 7f,
                Opacity = 0.2f,
                Radius = 6f,
                Color = Color.Black
            });

            var menuContent = new StackLayout();

            var numberLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            numberLayout.Children.Add(new Label { Text = ApplicationResource.ApplicationNumber });
            var numberLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            numberLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            numberLabel.SetBinding(Label.TextProperty, "SelectedApplication.BackendRequestId");
            numberLabel.SetDynamicResource(Label.TextColorProperty, "themeColor");
            numberLayout.Children.Add(numberLabel);
            menuContent.Children.Add(numberLayout);

            var viewSeparatorTop = new BoxView
            {
                Margin = new Thickness(20, 10, 20, 20),
                BackgroundColor = Color.FromHex("#F8F8F8"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            };
            viewSeparatorTop.SetBinding(VisualElement.IsVisibleProperty, "ShowViewOption");
            menuContent.Children.Add(viewSeparatorTop);

            // View option
            var viewLayout = new StackLayout
            {
                Margin = new Thickness(40, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
                VerticalOptions = LayoutOptions.Center
            };
            viewLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowViewOption");
            var viewTap = new TapGestureRecognizer();
            viewTap.SetBinding(TapGestureRecognizer.CommandProperty, "ViewApplicationCommand");
            viewLayout.GestureRecognizers.Add(viewTap);

            var viewImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 18,
                Source = "ic_visibility",
                WidthRequest = 18
            };
            viewImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");

            var viewLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = ApplicationResource.View,
                TextColor = Color.FromHex("#4B4A4A"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            viewLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");

            // Applications of this product that still take documents show "add documents" instead of "view"
            foreach (var status in new[] { "Submitted", "InProgress", "Returned" })
            {
                var imageTrigger = new MultiTrigger(typeof(Image));
                imageTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("SelectedApplication.StatusCode"), Value = status });
                imageTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("SelectedApplication.ProductNumber"), Value = "109.10.039.000" });
                imageTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = new FontImageSource { FontFamily = "FA", Glyph = "\uF055" } });
                viewImage.Triggers.Add(imageTrigger);

                var labelTrigger = new MultiTrigger(typeof(Label));
                labelTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("SelectedApplication.StatusCode"), Value = status });
                labelTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("SelectedApplication.ProductNumber"), Value = "109.10.039.000" });
                labelTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = ApplicationResource.AddDocuments });
                viewLabel.Triggers.Add(labelTrigger);
            }
            viewLayout.Children.Add(viewImage);
            viewLayout.Children.Add(viewLabel);
            menuContent.Children.Add(viewLayout);

            menuContent.Children.Add(new BoxView
            {
                Margin = new Thickness(40, 10),
                BackgroundColor = Color.FromHex("#F8F8F8"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            });

            // Edit option
            var editLayout = new StackLayout
            {
                Margin = new Thickness(40, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
                VerticalOptions = LayoutOptions.Center
            };
            editLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowEditOption");
            var editTap = new TapGestureRecognizer();
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, "EditApplicationCommand");
            editLayout.GestureRecognizers.Add(editTap);

            var editImage = new Image
            {
                HeightRequest = 18,
                Source = "action",
                WidthRequest = 18
            };
            editImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            editLayout.Children.Add(editImage);

            var editLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = ApplicationResource.Edit,
                TextColor = Color.FromHex("#4B4A4A"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            editLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            var resubmitTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("SelectedApplication.StatusCode"),
                Value = "Returned"
            };
            resubmitTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = ApplicationResource.Resubmit });
            editLabel.Triggers.Add(resubmitTrigger);
            editLayout.Children.Add(editLabel);
            menuContent.Children.Add(editLayout);

            var editSeparator = new BoxView
            {
                Margin = new Thickness(40, 10),
                BackgroundColor = Color.FromHex("#F8F8F8"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            };
            editSeparator.SetBinding(VisualElement.IsVisibleProperty, "ShowEditOption");
            menuContent.Children.Add(editSeparator);

            // Payment option
            var paymentOuterLayout = new StackLayout();
            paymentOuterLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowProccedToPayment");

            var paymentLayout = new StackLayout
            {
                Margin = new Thickness(40, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
                VerticalOptions = LayoutOptions.Center
            };
            var paymentTap = new TapGestureRecognizer();
            paymentTap.SetBinding(TapGestureRecognizer.CommandProperty, "ProceedToPayCommand");
            paymentLayout.GestureRecognizers.Add(paymentTap);

            var paymentImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 18,
                Source = "ic_fees",
                WidthRequest = 18
            };
            paymentImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            paymentLayout.Children.Add(paymentImage);

            var paymentLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = ApplicationResource.ProceedToPay,
                TextColor = Color.FromHex("#4B4A4A"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            paymentLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            paymentLayout.Children.Add(paymentLabel);
            paymentOuterLayout.Children.Add(paymentLayout);

            paymentOuterLayout.Children.Add(new BoxView
            {
                Margin = new Thickness(40, 10),
                BackgroundColor = Color.FromHex("#F8F8F8"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            });
            menuContent.Children.Add(paymentOuterLayout);

            // Close option
            var closeLayout = new StackLayout
            {
                Margin = new Thickness(40, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
                VerticalOptions = LayoutOptions.Center
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += CloseActionMenu_Tapped;
            closeLayout.GestureRecognizers.Add(closeTap);

            var closeImage = new Image
            {
                HeightRequest = 18,
                Source = "ic_delete",
                WidthRequest = 18
            };
            closeImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            closeLayout.Children.Add(closeImage);

            var closeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = ApplicationResource.Close,
                TextColor = Color.FromHex("#4B4A4A"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            closeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            closeLayout.Children.Add(closeLabel);
            menuContent.Children.Add(closeLayout);

            menuContent.Children.Add(new BoxView
            {
                Margin = new Thickness(40, 10),
                BackgroundColor = Color.FromHex("#F8F8F8"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            });

            menuFrame.Content = menuContent;
            menuLayout.Children.Add(menuFrame);
            menuGrid.Children.Add(menuLayout);
            actionMenu.Children.Add(menuGrid);
            rootGrid.Children.Add(actionMenu);

            Content = rootGrid;
        }
    }
}
