/*
 * Keeps a content view square by copying its width into its height request after each size
 * allocation.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    public class SquareView : ContentView
    {
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Defers the assignment to a later main-thread turn, outside the allocation
                // callback.
                await Task.Yield();
                HeightRequest = Width;
            });
        }
        public SquareView()
        {
        }
    }
}
