/*
 * Builds the follow-up page in code: background header, a white card with a title and a list bound
 * to FollowUpList, a top bar with back, and a loader over everything.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using RestSharp;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class EquivalencyApplicationFollowUp : BaseView
    {
        GridHeaderView gridHeaderView;
        ListView ListLayout;

        private sealed partial class ApplicationItemTemplate
        {
            internal EquivalencyApplicationFollowUp root;
        }


        private void InitializeComponent()
        {
            gridHeaderView = new GridHeaderView();
            AbsoluteLayout.SetLayoutBounds(gridHeaderView, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridHeaderView, AbsoluteLayoutFlags.All);

            var titleLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 20),
                LineHeight = 1.2
            };
            titleLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            titleLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.EquivalencyApplicationFollowUpTitel);
            titleLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader7");
            titleLabel.Text = ApplicationResource.EquivalencyApplicationFollowUpTitel;

            ListLayout = new ListView
            {
                Margin = new Thickness(0, 0, 0, 100),
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                SeparatorColor = Color.Gray,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemTemplate = new DataTemplate(new ApplicationItemTemplate { root = this }.LoadDataTemplate)
            };
            ListLayout.SetBinding(ListView.ItemsSourceProperty, "FollowUpList");

            var cardLayout = new StackLayout
            {
                Padding = new Thickness(0)
            };
            cardLayout.Children.Add(titleLabel);
            cardLayout.Children.Add(ListLayout);

            var cardFrame = new Frame
            {
                Padding = new Thickness(25, 15, 25, 25),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                HasShadow = false,
                BorderColor = Color.LightGray,
                Content = cardLayout
            };

            var centerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center
            };
            centerLayout.Children.Add(cardFrame);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, 30, 0, 0),
                Content = centerLayout
            };
            scrollView.Scrolled += ScrollView_Scrolled;

            var bodyLayout = new StackLayout
            {
                Padding = new Thickness(20, 20, 20, 0)
            };
            AbsoluteLayout.SetLayoutBounds(bodyLayout, new Rectangle(0, 1, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(bodyLayout, AbsoluteLayoutFlags.All);
            bodyLayout.Children.Add(scrollView);

            var headerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center
            };
            headerLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            headerLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.ServicesMenuHeader);
            headerLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "lblHeader2");
            headerLabel.Text = ApplicationResource.ServicesMenuHeader;

            var backTap = new TapGestureRecognizer
            {
                CommandParameter = "TwoStep"
            };
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackButton");

            var backImage = new Image
            {
                Margin = new Thickness(0, 10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = ApplicationResource.backImgSource
            };
            backImage.GestureRecognizers.Add(backTap);

            var headerGrid = new Grid
            {
                Padding = new Thickness(20),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(headerGrid, new Rectangle(0, 0, 1, 0.2));
            AbsoluteLayout.SetLayoutFlags(headerGrid, AbsoluteLayoutFlags.All);
            headerGrid.Children.Add(headerLabel);
            headerGrid.Children.Add(backImage);

            var absoluteLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            absoluteLayout.Children.Add(gridHeaderView);
            absoluteLayout.Children.Add(bodyLayout);
            absoluteLayout.Children.Add(headerGrid);

            var rootGrid = new Grid();
            rootGrid.Children.Add(absoluteLayout);
            rootGrid.Children.Add(new LoaderControl());

            Content = rootGrid;
        }
    }
}
