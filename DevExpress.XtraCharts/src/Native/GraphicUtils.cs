/*
 * Static helpers for chart drawing: colour blending, rounding and building rectangles, validating
 * sizes, measuring text and fitting a font to a box, building regions, grouping polygons that
 * share a plane, and rounding texture sizes up to a power of two. The methods are independent of
 * each other and share no state. The only internal reuse is that the overloads funnel into one
 * worker, the Box grouping defers to the polygon grouping, and MakeRegion starts from
 * GetEmptyRegion.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts.Native
{
	public sealed class GraphicUtils
	{
		private static byte CalcGradientColorComponent(byte comp1, byte comp2, double ratio)
		{
			// Moves comp1 toward comp2 by a rounded share of their gap. For comp1=100, comp2=200
			// and ratio 0.25, dif is 25 and the result is 125. Ratio 0 returns comp1 and ratio 1
			// returns comp2.
			byte dif = (byte)Math.Round(Math.Abs(comp1 - comp2) * ratio);
			return (comp1 < comp2) ? ((byte)(comp1 + dif)) : ((byte)(comp1 - dif));
		}

		public static Color CalcGradientColor( Color color1, Color color2, double ratio )
		{
			// Clamping to [0,1] keeps dif no larger than the gap between the components, so the
			// byte arithmetic in the helper cannot wrap.
			if( ratio < 0 )
				ratio = 0;
			if( ratio > 1 )
				ratio = 1;
			byte r = CalcGradientColorComponent(color1.R, color2.R, ratio);
			byte g = CalcGradientColorComponent(color1.G, color2.G, ratio);
			byte b = CalcGradientColorComponent(color1.B, color2.B, ratio);
			byte a = CalcGradientColorComponent(color1.A, color2.A, ratio);
			return Color.FromArgb(a, r, g, b);
		}

		public static Color GetColor(Color color, HitTestState hitTestState)
		{
			Color actualColor = hitTestState.ActualColor;
			// A non-empty ActualColor from the hit-test state overrides the caller's colour.
			return (actualColor == Color.Empty) ? color : actualColor;
		}

		public static Rectangle RoundRectangle(RectangleF rect)
		{
			// The edges are rounded rather than the position and size separately, so the integer
			// rectangle covers the same pixels. Left 0.4 with width 0.4 gives right 0.8, which
			// rounds to 0 and 1, so the width is 1.
			Point point1 = new Point((int)Math.Round(rect.Left), (int)Math.Round(rect.Top));
			Point point2 = new Point((int)Math.Round(rect.Right), (int)Math.Round(rect.Bottom));
			Size size = new Size(point2.X - point1.X, point2.Y - point1.Y);
			return new Rectangle(point1, size);
		}

		public static Rectangle MakeRectangle(Point corner1, Point corner2)
		{
			int minX = (corner1.X < corner2.X) ? corner1.X : corner2.X;
			int minY = (corner1.Y < corner2.Y) ? corner1.Y : corner2.Y;
			// Both corners are inclusive, hence the +1. Corners (2,5) and (4,1) give (2,1,3,5).
			int width = Math.Abs(corner1.X - corner2.X) + 1;
			int height = Math.Abs(corner1.Y - corner2.Y) + 1;
			return new Rectangle(minX, minY, width, height);
		}

		public static RectangleF MakeRectangle(PointF corner1, PointF corner2)
		{
			float minX = (corner1.X < corner2.X) ? corner1.X : corner2.X;
			float minY = (corner1.Y < corner2.Y) ? corner1.Y : corner2.Y;
			float width = Math.Abs(corner1.X - corner2.X) + 1;
			float height = Math.Abs(corner1.Y - corner2.Y) + 1;
			return new RectangleF(minX, minY, width, height);
		}

		public static Size MeasureText(INativeGraphics gr, NativeFont font)
		{
			// Measures a fixed two-character sample, so the height reflects the font rather than
			// any particular caller text.
			return MeasureText(gr, font, "gM");
		}

		public static Size MeasureText(INativeGraphics gr, NativeFont font, string text)
		{
			return Size.Round(gr.MeasureString(text, font));
		}

		public static bool CheckRectangle(Rectangle rect)
		{
			return CheckSize(rect.Size);
		}

		public static bool CheckRectangle(RectangleF rect)
		{
			return CheckSize(rect.Size);
		}

		public static bool CheckRectangle(ZPlaneRectangle rect)
		{
			return CheckSize(rect.Size);
		}

		public static bool CheckSize(Size size)
		{
			return size.Width > 0 && size.Height > 0;
		}

		public static bool CheckSize(SizeF size)
		{
			// Positive only when both dimensions compare as greater than zero under
			// MathUtils.CompareDoubles.
			return MathUtils.CompareDoubles(size.Width, 0.0) == 1 && MathUtils.CompareDoubles(size.Height, 0.0) == 1;
		}

		public static Point Central2Screen(RectangleF bounds, PointF point)
		{
			// The point is relative to the centre of bounds with Y pointing up, so Y is
			// subtracted. Bounds (0,0,100,50) and point (10,5) give (60,20).
			return new Point((int)Math.Round(bounds.X + bounds.Width / 2 + point.X), (int)Math.Round(bounds.Y + bounds.Height / 2 - point.Y));
		}

		public static Region GetEmptyRegion()
		{
			// A new Region is infinite and MakeEmpty is needed. The caller owns and disposes the
			// result.
			Region result = new Region();
			result.MakeEmpty();
			return result;
		}

		public static float CalcFontEmSize( INativeGraphics gr, RectangleF bounds, string text, FontFamily family, StringAlignment alignment, StringAlignment lineAlignment)
		{
			if( text == string.Empty )
				return 0;
			// Measures at a reference size of 300 and scales linearly to the dimension that limits
			// the fit. For bounds 200x100 and a measured 600x100, the box is relatively taller, so
			// the width limits and the size is 300*200/600 = 100.
			float fontSize = 300;
			using( NativeFontDisposable font = new NativeFontDisposable(family, fontSize) )
			{
				SizeF size = gr.MeasureString( text, font, alignment, lineAlignment );
				if( bounds.Height / bounds.Width > size.Height / size.Width)
					fontSize = (fontSize * bounds.Width) / size.Width;
				else
					fontSize = (fontSize * bounds.Height) / size.Height;
			}
			return fontSize;
		}

		public static RectangleF InflateRect(RectangleF rect, float dx, float dy)
		{
			// Grows each side by dx and dy, or shrinks them when negative. Width and height clamp
			// at zero, but the offset is still applied, so (10,10,4,4) with dx = -3 moves to X 13
			// with width 0.
			rect.Offset(-dx, -dy);
			float val = rect.Width + dx * 2;
			rect.Width = (val > 0) ? val : 0;
			val = rect.Height + dy * 2;
			rect.Height = (val > 0) ? val : 0;
			return rect;
		}

		public static Rectangle InflateRect( Rectangle rect, int dx, int dy )
		{
			rect.Offset(-dx, -dy);
			int val = rect.Width + dx * 2;
			rect.Width = (val > 0) ? val : 0;
			val = rect.Height + dy * 2;
			rect.Height = (val > 0) ? val : 0;
			return rect;
		}
		public static ArrayList CalcPolygonGroupsByOnePlane(Polygon[] polygons)
		{
			// Each group is an ArrayList, and its first polygon is the one tested against by
			// IsOnePlane. Groups keep input order, and an empty array gives an empty list.
			ArrayList allPolygons = new ArrayList();
			bool hasPlane;
			ArrayList plnArr;
			foreach (Polygon pln in polygons)
			{
				hasPlane = false;
				foreach(object o in allPolygons)
				{
					plnArr = (ArrayList)o;
					if (pln.IsOnePlane((Polygon)plnArr[0]))
					{
						plnArr.Add(pln);
						hasPlane = true;
						break;
					}
				}
				if (!(hasPlane))
				{
					plnArr = new ArrayList();
					plnArr.Add(pln);
					allPolygons.Add(plnArr);
				}
			}
			return allPolygons;
		}
		public static ArrayList CalcPolygonGroupsByOnePlane(Box [] boxes)
		{
			ArrayList lst = new ArrayList();
			foreach (Box box in boxes)
			{
				// Pools the planes of every box. ToArray(typeof(PlaneRectangle)) throws
				// InvalidCastException if any plane is not a PlaneRectangle.
				lst.AddRange(box.GetPlanes());
			}
			return CalcPolygonGroupsByOnePlane((PlaneRectangle[])lst.ToArray(typeof(PlaneRectangle)));
		}
		public static int CalcAlignedTextureSize(int size)
		{
			// Returns the smallest power of two not below size: 100 gives log2 about 6.64, which
			// becomes 7, so 128.
			int e = (int)Math.Ceiling(Math.Log(size, 2));
			return (int)Math.Pow(2, e);
		}
		public static int CalcAlignedTextureSize(int size, int maxSize)
		{
			int candidate = CalcAlignedTextureSize(size);
			// The cap is returned as given, so the result is a power of two only if maxSize is.
			return (candidate > maxSize) ? maxSize : candidate;
		}

		public static Region MakeRegion(IPolygon polygon)
		{
			// A null polygon yields an empty region. The path is disposed after Union, which
			// copies its geometry into the region.
			Region tmp = GetEmptyRegion();
			if(polygon != null)
			{
				using (GraphicsPath path = polygon.GetPath())
				{
					tmp.Union(path);
				}
			}
			return tmp;
		}

		private GraphicUtils()
		{
		}
	}
}
