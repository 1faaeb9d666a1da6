/*
 * Enums for a view's rounded corners, shadow type and image alignment.
 */
using JaldeZo.Controls;

namespace JaldeZo.Controls {
	/// <summary>
	/// Each corner is one bit: TopLeft 1, TopRight 2, BottomLeft 4, BottomRight 8. So Top is 1+2=3,
	/// Left is 1+4=5, and All is 15.
	/// </summary>
	public enum CornerRadiusSide {
		All = 15,
		None = 0,
		TopLeft = 1,
		TopRight = 2,
		BottomLeft = 4,
		BottomRight = 8,
		Top = 3,
		Bottom = 12,
		Left = 5,
		Right = 10,
		TopLeftBottomRight = 9,
		TopRightBottomLeft = 6,
		TopBottomLeft = 7,
		TopBottomRight = 11,
		TopLeftBottom = 14,
		TopRightBottom = 13
	}


	public enum ShadowType {
		DropDown,
		Full,
	}


	public enum ImageAlignment {
		Left,
		Right,
	}
}
