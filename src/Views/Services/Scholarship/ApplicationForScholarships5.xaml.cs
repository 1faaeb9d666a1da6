/*
 * Sets up a scholarship application page around the passed ApplicationForScholarshipsVM, with
 * Arabic switching the layout to right-to-left. Four bindable layouts get item templates, scroll
 * offsets go to the header view, and text-to-speech stops when the page disappears.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views;

public partial class ApplicationForScholarships5 : BaseView
{
    public ApplicationForScholarships5(ApplicationForScholarshipsVM applicationForScholarshipsVM)
    {
        InitializeComponent();
        // Only the saved code "ar" gives right-to-left; any other value, unset included, gives
        // left-to-right.
        FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

        newBaseViewModel.WireViewModel(this, applicationForScholarshipsVM);
        BindableLayout.SetItemTemplate(ibLayout, new DataTemplate(new HighschoolSubjectTemplate().LoadDataTemplate));
        BindableLayout.SetItemTemplate(oLayout, new DataTemplate(LoadHighschoolSubjectTemplate));
        BindableLayout.SetItemTemplate(asLayout, new DataTemplate(LoadDataTemplate));
        BindableLayout.SetItemTemplate(aLayout, new DataTemplate(CreateSubjectScoreTemplate));

    }
    private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
        try
        {
            // ScrollY is narrowed from double to float for the header, and any exception is
            // reported rather than thrown from the scroll event.
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);

        }
        catch (Exception e2)
        {
            Console.WriteLine(e2);
            CommonUtils.ReportException(e2);
        }
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Stops speech output on leaving, so it does not keep playing after navigation away.
        DependencyService.Get<ITextToSpeech>().Stop();
    }
  }
