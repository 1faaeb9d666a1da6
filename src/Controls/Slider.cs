/*
 * Extends the Xamarin.Forms slider with a callback that SetTintColor invokes, logging any
 * exception the callback throws.
 */
using System;
using JaldeZo.Helpers;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    public class Slider : Xamarin.Forms.Slider
    {
        /// <summary>
        /// When null, SetTintColor does nothing.
        /// </summary>
        public Action OnChange;

        public void SetTintColor()
        {
            try
            {
                OnChange?.Invoke();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
}
