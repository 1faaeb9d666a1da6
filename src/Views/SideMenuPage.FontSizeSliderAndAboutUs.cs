/*
 * Handles two side menu events. The slider snaps to multiples of StepValue and, when the snapped
 * value changes, stores it as the app font size and refreshes fonts; the About Us tap resets the
 * menu selection before showing its view and arrow. Both report exceptions instead of throwing.
 */
using System;
using JaldeZo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class SideMenuPage : ContentPage
    {
        /// <summary>
        /// to resize the sidemenu font 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SizeSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                // Snaps to the nearest step, e.g. StepValue 2 and NewValue 5.4 give 5.4/2 = 2.7,
                // rounded to 3, so the slider is set to 6.
                double val = Math.Round(e.NewValue / StepValue);
                SizeSlider.Value = val * StepValue;

                // Setting SizeSlider.Value can raise this handler again, so the font update runs
                // only when the snapped whole value differs from the last one applied.
                if (oldSliderValue != (int)(val * StepValue))
                {
                    oldSliderValue = (int)(val * StepValue);
                    FormsConstants.FontSize = oldSliderValue;
                    App.UpdateFontSize();          
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        async void AboutUs_Clicked(System.Object sender, System.EventArgs e) 
        {
            try
            {
                // Reset runs first, then About Us is marked.
                ResetMenuSelection();
                AboutUsView.IsVisible = true;
                AboutusMenuArrow.IsVisible = true;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
    }
}
