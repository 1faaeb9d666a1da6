/*
 * Builds the visual tree for one row of an applications list: each call to LoadDataTemplate
 * creates a new ViewCell holding a rounded white card named "applicationItem" in the cell's own
 * name scope. The card stacks, from top to bottom, a comment banner shown only when HasComment is
 * true, the request number with a status badge, the service name, the status description, the
 * creation date, and two action buttons. Text and colours bind to properties of the row's
 * BindingContext. Taps and button commands bind to commands on the BindingContext of the element
 * found under the name "Root". Each of those commands receives the tapped item's BindingContext as
 * its parameter. Small static helpers build the repeated icons, captions, value labels,
 * separators, buttons and shadows.
 */
using System;
using System.ComponentModel;
using JaldeZo.Effects;
using JaldeZo.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.MyApplication
{
    public partial class MyApplicationPage : ContentPage
    {
        private sealed partial class ApplicationItemTemplate
        {
            /// <summary>
            /// One grey shared by every separator line that CreateSeparator produces.
            /// </summary>
            private static readonly Color SeparatorColor = Color.FromHex("#DBDBDB");

            /// <summary>
            /// Returns a freshly built ViewCell on every call, so no view instances are shared
            /// between rows. Binding paths such as "BackendRequestId" or "StatusCode" resolve
            /// against whatever object the list assigns as the cell's BindingContext.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var cellScope = new NameScope();
                // Each cell gets its own NameScope, so registering "applicationItem" in many cells
                // never collides. Lookups through this scope stay local to the row.
                NameScope.SetNameScope(cell, cellScope);

                // The outer Grid only adds 20 units of bottom spacing between consecutive cards;
                // the card itself is its only child.
                var container = new Grid { Margin = new Thickness(0, 0, 0, 20) };

                var applicationItem = new Frame
                {
                    Margin = new Thickness(20, 0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    BorderColor = Color.Transparent,
                    CornerRadius = 10f,
                    HasShadow = false
                };
                ((INameScope)cellScope).RegisterName("applicationItem", applicationItem);
                // Gives the card a StyleId equal to its registered name, but only when nothing has
                // already set one.
                if (applicationItem.StyleId == null)
                {
                    applicationItem.StyleId = "applicationItem";
                }
                // Drop shadow offset 7 units downward; see CreateShadow for the exact values.
                applicationItem.Effects.Add(CreateShadow());

                // Resolved once and reused as the binding source for the comment tap and both
                // buttons. FindByName searches this cell's scope first, then the scopes of
                // parentValues.
                var root = FindByName(cellScope, "Root");

                // The sections below are stacked in the order they are added to this StackLayout.
                // The Grid.SetRow values only take effect when the parent is a Grid.
                var content = new StackLayout { Spacing = 10 };

                // Reviewer comment banner
                var commentFrame = new Frame
                {
                    Margin = new Thickness(10),
                    BackgroundColor = Color.FromHex("#FFF3C8"),
                    CornerRadius = 10f,
                    HasShadow = false
                };
                Grid.SetRow(commentFrame, 0);
                // The whole banner collapses when the item's HasComment is false.
                commentFrame.SetBinding(VisualElement.IsVisibleProperty, "HasComment");

                var commentGrid = new Grid { VerticalOptions = LayoutOptions.Start };
                // Icon in the 1* column, text in the 5* column; the row height is fixed at 30
                // units.
                AddStarColumns(commentGrid);
                commentGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });

                var commentIcon = CreateIcon("abouticon", 20);
                Grid.SetColumn(commentIcon, 0);
                commentGrid.Children.Add(commentIcon);

                var commentStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(commentStack, 1);

                var commentLabel = new Label
                {
                    TranslationY = -5,
                    VerticalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                commentLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                commentLabel.SetDynamicResource(Label.TextColorProperty, "themeColor");
                // Three spans: the reason text, a space, and the click prompt in link blue. The
                // tap recognizer covers the whole label, not only the blue span.
                var commentText = new FormattedString();
                commentText.Spans.Add(new Span { Text = ApplicationResource.ResonComment });
                commentText.Spans.Add(new Span { Text = " " });
                commentText.Spans.Add(new Span { Text = ApplicationResource.ResonCommentClick, TextColor = Color.FromHex("#0645AD") });
                commentLabel.FormattedText = commentText;

                var commentTap = new TapGestureRecognizer();
                // The command comes from Root's BindingContext (the page-level view model), not
                // from the item. The parameter is the card's BindingContext, so the handler knows
                // which application was tapped.
                commentTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewFullCommentCommand", source: root));
                commentTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: applicationItem));
                commentLabel.GestureRecognizers.Add(commentTap);

                commentStack.Children.Add(commentLabel);
                commentGrid.Children.Add(commentStack);
                commentFrame.Content = commentGrid;
                content.Children.Add(commentFrame);

                // Application number and status badge
                var numberSection = new StackLayout();
                Grid.SetRow(numberSection, 1);

                var numberRow = new StackLayout { Orientation = StackOrientation.Horizontal };

                var numberIcon = CreateIcon("requestno", 30);
                // A 16-unit margin on all sides pads the 30x30 icon, giving it a 62-unit
                // footprint.
                numberIcon.Margin = new Thickness(16);
                numberRow.Children.Add(numberIcon);

                var numberStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                numberStack.Children.Add(CreateCaption(ApplicationResource.ApplicationNumber));

                var numberLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                numberLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize13");
                // NoWrap keeps the request number on one line instead of wrapping it.
                numberLabel.SetBinding(Label.TextProperty, "BackendRequestId");
                numberLabel.SetDynamicResource(Label.TextColorProperty, "themeColor");
                numberStack.Children.Add(numberLabel);
                numberRow.Children.Add(numberStack);

                // The badge is fixed at 100x32 and pushed to the right end of the horizontal row.
                var statusFrame = new Frame
                {
                    Margin = new Thickness(8, 10),
                    Padding = new Thickness(7),
                    CornerRadius = 10f,
                    HasShadow = false,
                    HeightRequest = 32,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 100
                };
                // The background colour is computed from StatusCode by a converter looked up by
                // key through FindResource. The status text itself comes from the separate Status
                // property.
                statusFrame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("StatusCode", converter: FindResource("ApplicationStatusToBGColorConverter") as IValueConverter));

                var statusLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                statusLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize12");
                statusLabel.SetBinding(Label.TextProperty, "Status");
                // The text colour is derived from the same StatusCode through a second converter,
                // so the badge's fill and text colours change together.
                statusLabel.SetBinding(Label.TextColorProperty,
                    new Binding("StatusCode", converter: FindResource("ApplicationStatusToFontColorConverter") as IValueConverter));
                statusFrame.Content = statusLabel;
                numberRow.Children.Add(statusFrame);

                numberSection.Children.Add(numberRow);
                // A 20-unit horizontal inset keeps the line inside the card's rounded edges.
                numberSection.Children.Add(CreateSeparator(new Thickness(20, 0)));
                content.Children.Add(numberSection);

                // Service name
                var serviceSection = new StackLayout { Margin = new Thickness(0, 5, 0, 0) };
                Grid.SetRow(serviceSection, 2);

                var serviceGrid = new Grid { VerticalOptions = LayoutOptions.Start };
                AddStarColumns(serviceGrid);
                // Only an Auto row is declared. Placing the separator in row 1 makes the Grid add
                // that row implicitly.
                serviceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var serviceIcon = CreateIcon("requestname", 30);
                serviceIcon.Margin = new Thickness(16);
                Grid.SetColumn(serviceIcon, 0);
                serviceGrid.Children.Add(serviceIcon);

                var serviceStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(serviceStack, 1);
                serviceStack.Children.Add(CreateCaption(ApplicationResource.ServiceName));

                var serviceLabel = CreateValueLabel("ServiceName");
                serviceStack.Children.Add(serviceLabel);
                serviceGrid.Children.Add(serviceStack);

                var serviceSeparator = CreateSeparator(new Thickness(20, 0, 20, 10));
                Grid.SetRow(serviceSeparator, 1);
                // Spanning both columns lets the separator run under the icon as well as the text.
                Grid.SetColumnSpan(serviceSeparator, 2);
                serviceGrid.Children.Add(serviceSeparator);

                serviceSection.Children.Add(serviceGrid);
                content.Children.Add(serviceSection);

                // Status description
                var statusSection = new StackLayout();
                Grid.SetRow(statusSection, 3);

                var statusGrid = new Grid { VerticalOptions = LayoutOptions.Start };
                AddStarColumns(statusGrid);

                var statusIcon = CreateIcon("ic_statusDeatils", 30);
                statusIcon.Margin = new Thickness(16);
                Grid.SetColumn(statusIcon, 0);
                statusGrid.Children.Add(statusIcon);

                var statusStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(statusStack, 1);
                statusStack.Children.Add(CreateCaption(ApplicationResource.StatusDescription));

                var statusDescriptionLabel = CreateValueLabel("BackendRequestStatus");
                // Long backend status descriptions are cut off after three lines so cards keep a
                // bounded height.
                statusDescriptionLabel.MaxLines = 3;
                statusStack.Children.Add(statusDescriptionLabel);
                statusGrid.Children.Add(statusStack);

                statusSection.Children.Add(statusGrid);
                statusSection.Children.Add(CreateSeparator(new Thickness(20, 0)));
                content.Children.Add(statusSection);

                // Creation date
                var dateSection = new StackLayout();
                Grid.SetRow(dateSection, 4);

                var dateGrid = new Grid { VerticalOptions = LayoutOptions.Start };
                AddStarColumns(dateGrid);

                var dateIcon = CreateIcon("date", 30);
                // Unlike the other icons, this one has no vertical margin and is top-aligned, so
                // it sits level with the caption rather than centred on caption plus date.
                dateIcon.Margin = new Thickness(16, 0);
                dateIcon.VerticalOptions = LayoutOptions.Start;
                Grid.SetColumn(dateIcon, 0);
                dateGrid.Children.Add(dateIcon);

                var dateStack = new StackLayout { HorizontalOptions = LayoutOptions.Start };
                Grid.SetColumn(dateStack, 1);
                dateStack.Children.Add(CreateCaption(ApplicationResource.ApplicationDate));

                var dateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dateLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize13");
                dateLabel.SetBinding(Label.TextProperty, "CreationDate");
                dateLabel.SetDynamicResource(Label.TextColorProperty, "themeColor");
                dateStack.Children.Add(dateLabel);
                dateGrid.Children.Add(dateStack);

                dateSection.Children.Add(dateGrid);
                // The extra 10-unit vertical margin separates the date block from the buttons
                // below.
                dateSection.Children.Add(CreateSeparator(new Thickness(20, 10)));
                content.Children.Add(dateSection);

                // Action buttons
                var buttonsGrid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 15),
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetRow(buttonsGrid, 5);

                var buttonsStack = new StackLayout();

                // ActionMenuCommand and DownloadPDFCommand are both resolved on Root's
                // BindingContext, and both receive the card's BindingContext as their parameter.
                var detailsButton = CreateActionButton(root, applicationItem, "BindingContext.ActionMenuCommand", ApplicationResource.detailsTitle);
                buttonsStack.Children.Add(detailsButton);

                var attachmentButton = CreateActionButton(root, applicationItem, "BindingContext.DownloadPDFCommand", ApplicationResource.ViewAttachment);
                // The attachment button is shown only when the item's HasFinalResult is true; the
                // details button is always visible.
                attachmentButton.SetBinding(VisualElement.IsVisibleProperty, "HasFinalResult");
                buttonsStack.Children.Add(attachmentButton);

                buttonsGrid.Children.Add(buttonsStack);
                content.Children.Add(buttonsGrid);

                applicationItem.Content = content;
                container.Children.Add(applicationItem);
                cell.View = container;
                return cell;
            }

            /// <summary>
            /// Returns the first match: the cell scope first, then each element of parentValues
            /// that is a BindableObject with its own name scope, in enumeration order. Parents
            /// without a scope are skipped. Returns null when no scope knows the name.
            /// </summary>
            private object FindByName(INameScope cellScope, string name)
            {
                var found = cellScope.FindByName(name);
                if (found != null)
                {
                    return found;
                }

                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope)
                    {
                        found = scope.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Checks the Resources of each VisualElement in parentValues, in enumeration order,
            /// then the application-wide dictionary. Returns the first value stored under the key,
            /// or null when no dictionary has it or there is no current Application.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }

                var appResources = Application.Current?.Resources;
                if (appResources != null && appResources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                return null;
            }

            /// <summary>
            /// Splits the width 1:5. For example, a 300-unit grid gives 50 units to the icon column
            /// and 250 to the text column.
            /// </summary>
            private static void AddStarColumns(Grid grid)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            }

            /// <summary>
            /// The width is always 30; only the height varies (20 for the banner icon, 30
            /// elsewhere). The tint follows the "themeColor" dynamic resource, so it updates if
            /// that resource changes at runtime.
            /// </summary>
            private static Image CreateIcon(string source, double height)
            {
                var icon = new Image
                {
                    HeightRequest = height,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = source,
                    WidthRequest = 30
                };
                icon.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
                return icon;
            }

            /// <summary>
            /// Bold caption text from the resource strings; its size comes from the "FontSize12"
            /// dynamic resource.
            /// </summary>
            private static Label CreateCaption(string text)
            {
                var caption = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    Text = text
                };
                caption.SetDynamicResource(Label.FontSizeProperty, "FontSize12");
                return caption;
            }

            /// <summary>
            /// A 15-unit right padding keeps wrapped text off the card edge. The text colour is
            /// fixed black, while the numbered and date labels use the theme colour.
            /// </summary>
            private static Label CreateValueLabel(string path)
            {
                var label = new Label
                {
                    Padding = new Thickness(0, 0, 15, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.FontSizeProperty, "FontSize13");
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            /// <summary>
            /// A 1-unit-high coloured BoxView anchored to the bottom of its slot; the caller
            /// supplies the inset margin.
            /// </summary>
            private static BoxView CreateSeparator(Thickness margin)
            {
                return new BoxView
                {
                    Margin = margin,
                    BackgroundColor = SeparatorColor,
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.End
                };
            }

            /// <summary>
            /// The command path is resolved against root, and the parameter is the card's
            /// BindingContext. The background follows the "themeColor" resource while the text
            /// stays white.
            /// </summary>
            private static Button CreateActionButton(object root, Frame applicationItem, string commandPath, string text)
            {
                var button = new Button
                {
                    Padding = new Thickness(20, 0),
                    CornerRadius = ButtonCornerRadius(),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = text,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 250
                };
                button.SetDynamicResource(VisualElement.BackgroundColorProperty, "themeColor");
                button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: root));
                button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: applicationItem));
                button.Effects.Add(CreateShadow());
                return button;
            }

            /// <summary>
            /// Gives 35 on Android and 20 on iOS. On any other platform it falls back to the
            /// default value of Button.CornerRadiusProperty, cast to int.
            /// </summary>
            private static int ButtonCornerRadius()
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return 35;
                }
                if (Device.RuntimePlatform == Device.iOS)
                {
                    return 20;
                }
                return (int)Button.CornerRadiusProperty.DefaultValue;
            }

            /// <summary>
            /// Returns a new effect on every call, so the card and each button get their own
            /// instance. The settings are a black shadow at 20% opacity, offset 7 units down with
            /// no horizontal shift, and blurred over a 6-unit radius.
            /// </summary>
            private static ViewShadowEffect CreateShadow()
            {
                return new ViewShadowEffect
                {
                    DistanceX = 0f,
                    DistanceY = 7f,
                    Opacity = 0.2f,
                    Radius = 6f,
                    Color = Color.Black
                };
            }
        }
    }
}
