/*
 * Drives the first step of a higher-education form: the page resolves its view model from the app
 * container, binds to it, and turns user events into view-model calls. Picking an institute
 * reloads the study levels and majors, picking a study level narrows the majors, and two radio
 * handlers keep purposeOfAttestation at 1 or 2. Continue validates the input, fills the model and
 * opens the second step modally with that model. Exit and the hardware back button both ask for
 * confirmation before popping the modal page.
 */
using JaldeZo.ViewModels;
using Newtonsoft.Json;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using System;
using JaldeZo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class HigherEducationStep1 : ContentPage
    {
        private IPageDialogService _pageDialogService;



        protected INavigationService NavigationService { get; set; }

        /// <summary>
        /// The binding context is set before InitializeComponent, so XAML bindings resolve against
        /// the view model as the page loads. A saved language of "ar" switches the layout to
        /// right-to-left, and any other value keeps it left-to-right.
        /// </summary>
        public HigherEducationStep1()
        {
            _pageDialogService = AppClient.CurrentContainer.Resolve<IPageDialogService>();
            var viewModel = AppClient.CurrentContainer.Resolve<HigherEducationStep1ViewModel>();
            this.BindingContext = viewModel;
            InitializeComponent();
            this.FlowDirection = JaldeZo.Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            SetInitComponent();
        }

        /// <summary>
        /// Starts purposeOfAttestation at 1, the same value InsideUAE_Clicked sets when its radio
        /// is checked.
        /// </summary>
        private void SetInitComponent()
        {
            (this.BindingContext as HigherEducationStep1ViewModel).purposeOfAttestation = 1;
        }

        /// <summary>
        /// ValidateControls reports failure through its out message, which is then shown in an
        /// error alert. On success, FillModel must run before _Model is handed to
        /// HigherEducationStep2, so the next step receives the entered values.
        /// </summary>
        private async void Contine_Tapped(object sender, EventArgs e)
        {
            
                string error = "";
                if ((this.BindingContext as HigherEducationStep1ViewModel).ValidateControls(out error))
                {
                    NavigationParameters parameters = new NavigationParameters();
                    (this.BindingContext as HigherEducationStep1ViewModel).FillModel();
                    await Navigation.PushModalAsync(new HigherEducationStep2((this.BindingContext as HigherEducationStep1ViewModel)._Model));

                }
                else
                {
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, error, JaldeZo.Resources.ApplicationResource.OK);
                }
            



        }
        private async void Contine_Tapped_1(object sender, EventArgs e)
        {
            try
            {

                // The page is popped only when the Yes/No dialog resolves to true.
                if (await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
                {
                 
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press. The same confirmation as the exit
        /// button then runs on the main thread, because this override cannot await the dialog.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {

                if (await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
                {
                   
                    await Navigation.PopModalAsync();
                }
             

            });
            return true;
        }
        private void Institute_picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {


                // With no institute selected, the null-conditional gives a null id. Majors are
                // reloaded with study level 0 because any earlier level no longer applies to the
                // new institute.
                var id = (this.BindingContext as HigherEducationStep1ViewModel).SelectedInstitute?.ID;
                (this.BindingContext as HigherEducationStep1ViewModel).LoadStudyLevel(id);
                (this.BindingContext as HigherEducationStep1ViewModel).LoadMajor(id,0);
                // ItemsSource is reassigned so the picker shows the freshly loaded list.
                StudyLevel_picker.ItemsSource=(this.BindingContext as HigherEducationStep1ViewModel).StudyLevelList;
            }
            catch (Exception r) { }

        }

        private void StudyLevel_picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {


                // Majors are filtered by both the institute and the study level, for example
                // institute 5 with level 2 calls LoadMajor(5, 2).
                var idInstitute = (this.BindingContext as HigherEducationStep1ViewModel).SelectedInstitute.ID;
                var id = (this.BindingContext as HigherEducationStep1ViewModel).SelectedStudyLevel.ID;
                (this.BindingContext as HigherEducationStep1ViewModel).LoadMajor(idInstitute, id);

                Major_picker.ItemsSource = (this.BindingContext as HigherEducationStep1ViewModel).MajorList;
            }
            catch (Exception r) { }

        }



        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {

            try {
                // The vertical offset is passed to the header as a float, and any failure resets
                // the header to 0.
                gridHeaderView.OnCornerChangeing(Convert.ToSingle(e.ScrollY));
            }
             catch (Exception ex) { gridHeaderView.OnCornerChangeing(0); System.Console.WriteLine(ex.Message); }
         
        }


        private void InsideUAE_Clicked(object sender, EventArgs e)
        {
            Plugin.InputKit.Shared.Controls.RadioButton radio = sender as Plugin.InputKit.Shared.Controls.RadioButton;
            if (radio != null)
            {

                // Unchecking this radio sets 2, so the value always follows whichever option was
                // toggled last.
                if (radio.IsChecked)
                {
                    (this.BindingContext as HigherEducationStep1ViewModel).purposeOfAttestation = 1;
                }
                else
                    (this.BindingContext as HigherEducationStep1ViewModel).purposeOfAttestation = 2;

            }
        }

        private void OutsideUAE_Clicked(object sender, EventArgs e)
        {

            Plugin.InputKit.Shared.Controls.RadioButton radio = sender as Plugin.InputKit.Shared.Controls.RadioButton;
            if (radio != null)
            {

                // This mirrors InsideUAE_Clicked: checked gives 2 and unchecked gives 1.
                if (radio.IsChecked)
                {
                    (this.BindingContext as HigherEducationStep1ViewModel).purposeOfAttestation = 2;
                }
                else
                    (this.BindingContext as HigherEducationStep1ViewModel).purposeOfAttestation = 1;

            }
        }

 

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Speech is stopped both when the page appears and when it leaves, so speech started
            // elsewhere does not continue over this page.
            DependencyService.Get<JaldeZo.Interfaces.ITextToSpeech>().Stop();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<JaldeZo.Interfaces.ITextToSpeech>().Stop();
        }
    }
}
