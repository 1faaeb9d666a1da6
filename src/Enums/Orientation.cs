/*
 * Four directions, each named by its start side first: TopBottom, BottomTop, LeftRight and
 * RightLeft.
 */
using Xamarin.Forms;

namespace JaldeZo.Enums {
    public enum Orientation {
        TopBottom,
        BottomTop,
        LeftRight,
        RightLeft
    }
}
