/*
 * Code-behind for a service catalog page: each constructor loads the XAML, then Init sets the
 * reading direction from the saved language, assigns the group list's item template and wires a
 * new view model built from the service id. When the page appears, two selection views take the
 * app's theme color resource; when it disappears, text-to-speech is stopped. A search grid slides
 * between fractions of the page height, and a button swaps the grid and vertical service layouts.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Plugin.InputKit.Shared.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewServiceCatalog : BaseView
    {
        /// <summary>
        /// Created in Init, so every constructor path sets it before the page is shown.
        /// </summary>
        NewServiceCatalogViewModel _vm;

        private void HandleFilterChanged(NewServiceCatalogViewModel obj)
        {
        }
        public NewServiceCatalog()
        {
            InitializeComponent();
            // Without an argument the catalog is built for service id 1.
            Init(1);
        }
        /// <summary>
        /// The enum is cast to its integer value and chained to the int constructor.
        /// </summary>
        public NewServiceCatalog(JaldeZo.Enums.ServicesType type) : this((int)type)
        {
        }
        public NewServiceCatalog(int serviceid)
        {
            InitializeComponent();
            Init(serviceid);
        }
        void Init(int serviceid)
        {
            // Only the saved language "ar" gives right-to-left; any other value gives
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            GroupList.ItemTemplate = new DataTemplate(LoadDataTemplate);
            _vm = new NewServiceCatalogViewModel(serviceid: serviceid);
            newBaseViewModel.WireViewModel(this, _vm);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The resource is turned into a string and parsed as a hex color.
            LevelSelectionView.Color = Color.FromHex(Prism.PrismApplicationBase.Current.Resources["themeColor"].ToString());
            KeyWordListSelectionView.Color = Color.FromHex(Prism.PrismApplicationBase.Current.Resources["themeColor"].ToString());
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private void ServiceList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises ItemSelected again with a null item, so this check
            // keeps the handler from acting twice.
            if (e.SelectedItem != null)
            {
                var lsit = sender as ListView;
                if (lsit != null)
                    lsit.SelectedItem = null;
            }
        }

        private void GroupList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var lsit = sender as ListView;
                if (lsit != null)
                    lsit.SelectedItem = null;
            }
        }

        public double getProportionCoordinate(double proportion)
        {
            return proportion * Height;
        }

        /// <summary>
        /// Snaps to the nearest stop; with Height 800 and TranslationY -500 the proportion is
        /// 0.625, whose differences are 0.625, 0.125 and 0.225, so 0.5 wins and 400 is returned. A
        /// tie keeps the earlier stop because the comparison is strict.
        /// </summary>
        public double getClosestLockState(double TranslationY)
        {
            double[] states = { 0, 0.5, 0.85 };
            double proportion = Math.Abs(TranslationY) / Height;
            double minDiff = 10000;
            int minDiffIndex = 0;

            for (int i = 0; i < states.Length; i++)
            {
                double diff = Math.Abs(states[i] - proportion);
                if (diff < minDiff)
                {
                    minDiff = diff;
                    minDiffIndex = i;
                }
            }
            double lockState = states[minDiffIndex];
            return getProportionCoordinate(lockState);
        }

        private void btn_search_Tapped(object sender, EventArgs e)
        {
            // Math.Min(0, 1000) is 0, so the result is -0.85 × Height; with Height 800 the grid
            // moves up to -680 over 150 ms.
            var output = Math.Min(Math.Min(0, 1000), -Math.Abs(getProportionCoordinate(0.85)));
            searchgrid.TranslateTo(searchgrid.X, output, 150, Easing.SpringIn);
        }

        private void btn_close_Tapped(object sender, EventArgs e)
        {
            // A proportion of 0 gives 0, which puts the grid back at its resting offset.
            var output = Math.Max(Math.Min(0, 1000), -Math.Abs(getProportionCoordinate(0.0)));
            searchgrid.TranslateTo(searchgrid.X, output, 450, Easing.SpringOut);
        }

        private void ChangeLayout_Tapped(object sender, EventArgs e)
        {
            var button = sender as ImageButton;
            // The button's icon is set to the layout that is now hidden, which a tap would switch
            // to.
            if (GridServiceLayout.IsVisible)
            {
                GridServiceLayout.IsVisible = false;
                VerticalServiceLayout.IsVisible = true;
                button.Source = "ic_gridLayout";
            }
            else
            {
                GridServiceLayout.IsVisible = true;
                VerticalServiceLayout.IsVisible = false;
                button.Source = "ic_listLayout";

            }
        }
    }
}
