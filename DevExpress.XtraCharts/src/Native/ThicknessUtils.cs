/*
 * Adjusts line thickness for hit-test highlighting and splits a thickness into two halves on
 * either side of a line.
 */
using System;
using System.Drawing;

namespace DevExpress.XtraCharts.Native
{
	public sealed class ThicknessUtils
	{
		public static int GetActualThickness(int thickness, IHitTest hitObject)
		{
			if (hitObject == null)
				return thickness;
			int tmp = thickness;
				// A highlighted (non-normal) object draws 2 pixels thicker.
				if (!hitObject.State.Normal)
					tmp = tmp + 2;
			return tmp;
		}
		
		public static int HalfFirst(int thickness, IHitTest hitObject)
		{
			int tmp = GetActualThickness(thickness, hitObject);
			// Both branches floor the half, so 5 gives 2 and HalfSecond gives the remaining 3.
			if (tmp % 2 == 0)
				return tmp / 2;
			else
				return (int)Math.Floor((double)tmp / 2);
		}
		
		public static int HalfSecond(int thickness, IHitTest hitObject)
		{
			int tmp = GetActualThickness(thickness, hitObject);
			return (tmp - HalfFirst(thickness, hitObject));
		}
		
		public static void SplitToHalfs(int thickness, out int firstHalf, out int secondHalf)
		{
			// One pixel is taken off first, and the ceiling half goes first: 6 becomes 5, which
			// splits into 3 and 2. A thickness of 1 or less gives 0 and 0.
			thickness--; //Without 1 pixel EndLineCap
			if(thickness > 0)
			{
				firstHalf = thickness % 2 == 0 ? thickness / 2 : (int)Math.Ceiling((double)thickness / 2);
				secondHalf = thickness - firstHalf;
			}
			else
			{
				firstHalf = 0;
				secondHalf = 0;
			}
		}
		
		public static Rectangle EnlargeRectangleByBorders(Rectangle rect, int thickness)
		{
			if (thickness <= 1)
				return rect;

			int tmp1 = HalfFirst(thickness, null);
			int tmp2 = HalfSecond(thickness, null);
			// Each side grows by HalfSecond - 1: thickness 5 gives 3, so each side grows by 2.
			rect.Height = rect.Height + 2 * (tmp2 - 1);
			rect.Width = rect.Width + 2 * (tmp2 - 1);
			rect.X = rect.X - (tmp2 - 1);
			rect.Y = rect.Y - (tmp2 - 1);
			return rect;
		}

		private ThicknessUtils()
		{
		}
	}
}
