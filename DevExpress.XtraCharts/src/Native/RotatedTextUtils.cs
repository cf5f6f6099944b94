/*
 * Positions, bounds, hit regions and draw commands for text rotated about one of nine anchor
 * points. Callers measure the text, and CalculateLeftTopPointAndRotation turns a point, a
 * NearTextPosition and a normalised angle into the unrotated box's top-left corner and an anchor.
 * SettingRect shifts that box so that CalculatePoints, which rotates corners about the box centre,
 * gives rotation about the anchor instead. GetBounds takes the axis-aligned box of those corners,
 * and GetRegion turns them into a polygon region widened by EnlargeRegionByPixel.
 * CreateRotatedTextGraphicsCommand instead emits translate, rotate, draw and undo commands around
 * the same anchor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts.Native
{
	public sealed class RotatedTextUtils
	{
		public static float CancelAngle(float angle)
		{
			// Normalises to [0,360): -30 stays -30 after truncation and becomes 330, and 750
			// becomes 30.
			float newAngle = angle - 360 * ((int)angle / 360);
			return newAngle < 0 ? 360 + newAngle : newAngle;
		}

		private static Region EnlargeRegionByPixel(Region sourceRegion)
		{
			// Translations accumulate on tmpRegion, so the copies united sit at offsets (0,1),
			// (1,1), (1,0), (0,0), (1,1), (2,0), (1,1) and (0,0) from the source. The source is
			// left untouched and the caller owns the returned clone.
			using (Region tmpRegion = sourceRegion.Clone())
			{
				Region region = sourceRegion.Clone();
				tmpRegion.Translate(0, 1);
				region.Union(tmpRegion);
				tmpRegion.Translate(1, 0);
				region.Union(tmpRegion);
				tmpRegion.Translate(0, -1);
				region.Union(tmpRegion);
				tmpRegion.Translate(-1, 0);
				region.Union(tmpRegion);
				tmpRegion.Translate(1, 1);
				region.Union(tmpRegion);
				tmpRegion.Translate(1, -1);
				region.Union(tmpRegion);
				tmpRegion.Translate(-1, 1);
				region.Union(tmpRegion);
				tmpRegion.Translate(-1, -1);
				region.Union(tmpRegion);
				
				return region;
			}
		}
		
		/// <summary>
		/// Converts the given point into the top-left of the unrotated text box of size width x
		/// height and picks the rotation anchor. The angle is expected in [0,360), as produced by
		/// CancelAngle. At exactly 0/180 or 90/270, rotation is left as passed in (CenterCenter
		/// from every caller here). The height/2 terms use integer division.
		/// </summary>
		public static void CalculateLeftTopPointAndRotation(ref Point leftTopPoint, ref TextRotation rotation, NearTextPosition position, float ang, int width, int height)
		{			
			switch (position)
			{
				case NearTextPosition.Bottom:
					if (ang == 0 || ang == 180)
					{
						// Bottom at 0 or 180: the box is centred horizontally and starts at the
						// point. Width 40 shifts X by -20.
						leftTopPoint.X = leftTopPoint.X - width / 2;
					}
					else if (ang <= 180)
					{
						// Bottom with 0 < ang < 180 pivots on the left-centre. Height 12 at 90
						// degrees raises Y by 6.
						leftTopPoint.Y = leftTopPoint.Y - (int)((height / 2) * Math.Sin(ang*Math.PI/180));
						rotation = TextRotation.LeftCenter;
					}
					else
					{
						leftTopPoint.X = leftTopPoint.X - width;
						leftTopPoint.Y = leftTopPoint.Y - (int)((height / 2) * Math.Sin((ang - 180) * Math.PI / 180));
						rotation = TextRotation.RightCenter;
					}
					break;
				case NearTextPosition.Left:
					if (ang == 90 || ang == 270)
					{
						// Centre-rotated by 90 or 270, the box's horizontal extent is its height.
						// Putting the centre height/2 left of the point makes the rotated right
						// edge meet it, with the centre on the point's Y.
						leftTopPoint.X = leftTopPoint.X - width / 2 - height / 2;
                        leftTopPoint.Y = leftTopPoint.Y - height / 2;
					}
					else if ((ang >= 0 && ang <= 90) || (ang >=270 && ang <= 360))
					{						 
						leftTopPoint.X = leftTopPoint.X - (int)(width + Math.Abs((height / 2) * Math.Sin(ang * Math.PI / 180)));
						leftTopPoint.Y = leftTopPoint.Y - height / 2;
						rotation = TextRotation.RightCenter;
					}
					else
					{
						leftTopPoint.X = leftTopPoint.X - (int)(Math.Abs((height / 2) * Math.Cos((ang - 90) * Math.PI / 180)));
						leftTopPoint.Y = leftTopPoint.Y - height / 2;
						rotation = TextRotation.LeftCenter;
					}
					break;
				case NearTextPosition.Right:
					if (ang == 90 || ang == 270)
					{
						// Mirror of the Left case: the centre lies height/2 to the right, so the
						// rotated left edge meets the point.
						leftTopPoint.X = leftTopPoint.X - width / 2 + height / 2;
						leftTopPoint.Y = leftTopPoint.Y - height / 2;
					}
					else if ((ang >= 0 && ang <= 90) || (ang >=270 && ang <= 360))
					{
						leftTopPoint.X = leftTopPoint.X + (int)(Math.Abs((height / 2) * Math.Sin(ang * Math.PI / 180)));
						leftTopPoint.Y = leftTopPoint.Y - height / 2;
						rotation = TextRotation.LeftCenter;
					}
					else
					{
						leftTopPoint.X = leftTopPoint.X - width + (int)(Math.Abs((height / 2) * Math.Cos((ang - 90) * Math.PI / 180)));
						leftTopPoint.Y = leftTopPoint.Y - height / 2;
						rotation = TextRotation.RightCenter;
					}
					break;
				default://NearTextPosition.Top
					if (ang == 0 || ang == 180)
					{
						// Top at 0 or 180: the box sits wholly above the point, centred
						// horizontally.
						leftTopPoint.X = leftTopPoint.X - width / 2;
						leftTopPoint.Y = leftTopPoint.Y - height;
					}
					else if (ang <= 180)
					{
						leftTopPoint.X = leftTopPoint.X - width;
						leftTopPoint.Y = leftTopPoint.Y - (int)(height / 2 + Math.Abs((height / 2) * Math.Cos(ang * Math.PI / 180)));
						rotation = TextRotation.RightCenter;
					}
					else
					{
						leftTopPoint.Y = leftTopPoint.Y - (int)(height / 2 + Math.Abs((height / 2) * Math.Cos((ang - 180) * Math.PI / 180)));
						rotation = TextRotation.LeftCenter;
					}
					break;
			}			
		}

		#region Rotated Text

		/// <summary>
		/// Finds the shift that turns rotation about the rectangle centre into rotation about the
		/// anchor. With P the anchor minus the centre and R the rotation, the shift is P - R(P).
		/// For LeftCenter, P is (-w/2,0), giving (-(w/2)(1-cos), (w/2)sin). CenterCenter falls to
		/// the default zero shift.
		/// </summary>
		private static void SettingRect(ref float xOffset, ref float yOffset, TextRotation textRotation, Rectangle rect, double radAngle)
		{
			switch (textRotation)
			{
				case TextRotation.LeftTop:
					xOffset = (float)(-(rect.Width / 2) * (1 - Math.Cos(radAngle)) - rect.Height / 2 * Math.Sin(radAngle));
					yOffset = (float)(rect.Width / 2 * Math.Sin(radAngle) - rect.Height / 2 * (1 - Math.Cos(radAngle)));
					break;
				case TextRotation.CenterTop:
					xOffset = (float)(-(rect.Height / 2) * Math.Sin(radAngle));
					yOffset = (float)(-(rect.Height / 2) * (1 - Math.Cos(radAngle)));
					break;
				case TextRotation.RightTop:
					xOffset = (float)(rect.Width / 2 * (1 - Math.Cos(radAngle)) - rect.Height / 2 * Math.Sin(radAngle));
					yOffset = (float)(-(rect.Width / 2) * Math.Sin(radAngle) - rect.Height / 2 * (1 - Math.Cos(radAngle)));
					break;
				case TextRotation.LeftCenter:
					xOffset = (float)(-(rect.Width / 2) * (1 - Math.Cos(radAngle)));
					yOffset = (float)(rect.Width / 2 * Math.Sin(radAngle));
					break;
				case TextRotation.RightCenter:
					xOffset = (float)(rect.Width / 2 * (1 - Math.Cos(radAngle)));
					yOffset = (float)(-(rect.Width / 2) * Math.Sin(radAngle));
					break;
				case TextRotation.LeftBottom:
					xOffset = (float)(-(rect.Width / 2) * (1 - Math.Cos(radAngle)) + rect.Height / 2 * Math.Sin(radAngle));
					yOffset = (float)(rect.Width / 2 * Math.Sin(radAngle) + rect.Height / 2 * (1 - Math.Cos(radAngle)));
					break;
				case TextRotation.CenterBottom:
					xOffset = (float)(rect.Height / 2 * Math.Sin(radAngle));
					yOffset = (float)(rect.Height / 2 * (1 - Math.Cos(radAngle)));
					break;
				case TextRotation.RightBottom:
					xOffset = (float)(rect.Width / 2 * (1 - Math.Cos(radAngle)) + rect.Height / 2 * Math.Sin(radAngle));
					yOffset = (float)(-(rect.Width / 2) * Math.Sin(radAngle) + rect.Height / 2 * (1 - Math.Cos(radAngle)));
					break;
				default:
					xOffset = 0;
					yOffset = 0;
					break;
			}
		}
		private static PointF[] CalculatePoints(RectangleF rect, double radAngle)
		{
			// Corners of rect rotated by radAngle about its centre, in the order top-left,
			// top-right, bottom-right, bottom-left, with screen Y pointing down.
			PointF[] vertexes = new PointF[4];
			vertexes[0] = new PointF((float)(rect.Left + rect.Height / 2 * Math.Sin(radAngle) + rect.Width / 2 * (1 - Math.Cos(radAngle))),
				(float)(rect.Top + rect.Height / 2 * (1 - Math.Cos(radAngle)) - rect.Width / 2 * Math.Sin(radAngle)));
			vertexes[1] = new PointF((float)(rect.Right + rect.Height / 2 * Math.Sin(radAngle) - rect.Width / 2 * (1 - Math.Cos(radAngle))),
				(float)(rect.Top + rect.Height / 2 * (1 - Math.Cos(radAngle)) + rect.Width / 2 * Math.Sin(radAngle)));
			vertexes[2] = new PointF((float)(rect.Right - rect.Height / 2 * Math.Sin(radAngle) - rect.Width / 2 * (1 - Math.Cos(radAngle))),
				(float)(rect.Bottom - rect.Height / 2 * (1 - Math.Cos(radAngle)) + rect.Width / 2 * Math.Sin(radAngle)));
			vertexes[3] = new PointF((float)(rect.Left - rect.Height / 2 * Math.Sin(radAngle) + rect.Width / 2 * (1 - Math.Cos(radAngle))),
				(float)(rect.Bottom - rect.Height / 2 * (1 - Math.Cos(radAngle)) - rect.Width / 2 * Math.Sin(radAngle)));
			return vertexes;			
		}

		public static Rectangle GetBounds(INativeGraphics g, Point pt, NativeFont font, string text, float angle, TextRotation textRotation, int width)
		{
			// A positive width makes the measurement wrap the text at that width.
			SizeF size = width > 0 ? g.MeasureString(text, font, width) : g.MeasureString(text, font);
			return GetBounds(new Rectangle(pt.X, pt.Y, (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height)), angle, textRotation);
		}

		public static Rectangle GetBounds(Rectangle rect, float angle, TextRotation textRotation)
		{
			// For rect (0,0,100,20) at 90 degrees with CenterCenter, the corners span X 40..60 and
			// Y -40..60, giving (40,-40,20,100).
			double radAngle = angle * Math.PI / 180;
			float xOffset = 0;
			float yOffset = 0;
			SettingRect(ref xOffset, ref yOffset, textRotation, rect, radAngle);
			RectangleF rectOffset = new RectangleF(rect.Left + xOffset, rect.Top + yOffset, rect.Width, rect.Height);
			PointF[] vertexes = CalculatePoints(rectOffset, radAngle);
			float minX = Math.Min(Math.Min(vertexes[0].X, vertexes[1].X), Math.Min(vertexes[2].X, vertexes[3].X));
			float minY = Math.Min(Math.Min(vertexes[0].Y, vertexes[1].Y), Math.Min(vertexes[2].Y, vertexes[3].Y));
			float maxX = Math.Max(Math.Max(vertexes[0].X, vertexes[1].X), Math.Max(vertexes[2].X, vertexes[3].X));
			float maxY = Math.Max(Math.Max(vertexes[0].Y, vertexes[1].Y), Math.Max(vertexes[2].Y, vertexes[3].Y));
			// Ceiling is applied to the minimum corner and to the span, not to the maximum.
			return new Rectangle((int)Math.Ceiling(minX), (int)Math.Ceiling(minY), (int)Math.Ceiling(maxX - minX), (int)Math.Ceiling(maxY - minY));
		}

		public static Rectangle GetBoundsNearPoint(INativeGraphics g, Point pt, NativeFont font, string text, float angle, NearTextPosition position)
		{
			SizeF size = g.MeasureString(text, font);
			int width = (int)Math.Ceiling(size.Width);
			int height = (int)Math.Ceiling(size.Height);
			Point pointTextLeftTop = pt;
			TextRotation rotation = TextRotation.CenterCenter;
			// Only placement uses the normalised angle. GetBounds gets the raw one, which sin and
			// cos treat the same way.
			CalculateLeftTopPointAndRotation(ref pointTextLeftTop, ref rotation, position, RotatedTextUtils.CancelAngle(angle), width, height);
			return GetBounds(g, pointTextLeftTop, font, text, angle, rotation, 0);
		}

		public static Region GetRegion(INativeGraphics g, Point pt, NativeFont font, string text, float angle, TextRotation textRotation)
		{
			SizeF size = g.MeasureString(text, font);
			return GetRegion(new Rectangle(pt.X, pt.Y, (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height)), angle, textRotation);
		}

		public static Region GetRegion(Rectangle rect, float angle, TextRotation textRotation)
		{
			double radAngle = angle * Math.PI / 180;
			float xOffset = 0;
			float yOffset = 0;
			SettingRect(ref xOffset, ref yOffset, textRotation, rect, radAngle);
			RectangleF rectOffset = new RectangleF(rect.Left + xOffset, rect.Top + yOffset, rect.Width, rect.Height);
			PointF[] vertexes = CalculatePoints(rectOffset, radAngle);
			GraphicsPath path = new GraphicsPath();
			// Three segments plus CloseFigure outline the rotated box, and the temporary region is
			// disposed once the enlarged copy exists.
			path.AddLine(vertexes[0], vertexes[1]);
			path.AddLine(vertexes[1], vertexes[2]);
			path.AddLine(vertexes[2], vertexes[3]);
			path.CloseFigure();
			using (Region region = new Region(path))
			{
				return EnlargeRegionByPixel(region);
			}
		}

		public static Region GetRegionNearPoint(INativeGraphics g, Point pt, NativeFont font, string text, float angle, NearTextPosition position)
		{
			SizeF size = g.MeasureString(text, font);
			int width = (int)Math.Ceiling(size.Width);
			int height = (int)Math.Ceiling(size.Height);
			Point pointTextLeftTop = pt;
			TextRotation rotation = TextRotation.CenterCenter;
			CalculateLeftTopPointAndRotation(ref pointTextLeftTop, ref rotation, position, CancelAngle(angle), width, height);
			return GetRegion(g, pointTextLeftTop, font, text, angle, rotation);
		}

		public static GraphicsCommand CreateRotatedTextGraphicsCommand(INativeGraphics gr, string text, NativeFont font, Color color, bool antialiasing, PointF position, int angle, NearTextPosition textPosition, StringAlignment alignment, HitTestState hitState)
		{
			SizeF size = gr.MeasureString(text, font, alignment, StringAlignment.Center);
			// Unlike the bounds and region methods, the measured size is floored here.
			int width = (int)Math.Floor(size.Width);
			int height = (int)Math.Floor(size.Height);
			Point pt = Point.Round(position);
			TextRotation textRotation = TextRotation.CenterCenter;
			CalculateLeftTopPointAndRotation(ref pt, ref textRotation, textPosition, RotatedTextUtils.CancelAngle(angle), width, height);

			Rectangle rect = new Rectangle(pt, new Size(width, height));
			// Integer halves, so an odd size puts the centre on the lower pixel.
			Point center = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

			// translate to rotation point
			int xt = 0;
			int yt = 0;
			switch (textRotation)
			{
				case TextRotation.LeftTop:
					xt = rect.Left;
					yt = rect.Top;
					break;
				case TextRotation.CenterTop:
					xt = center.X;
					yt = rect.Top;
					break;
				case TextRotation.RightTop:
					xt = rect.Right;
					yt = rect.Top;
					break;
				case TextRotation.LeftCenter:
					xt = rect.Left;
					yt = center.Y;
					break;
				case TextRotation.CenterCenter:
					xt = center.X;
					yt = center.Y;
					break;
				case TextRotation.RightCenter:
					xt = rect.Right;
					yt = center.Y;
					break;
				case TextRotation.LeftBottom:
					xt = rect.Left;
					yt = rect.Bottom;
					break;
				case TextRotation.CenterBottom:
					xt = center.X;
					yt = rect.Bottom;
					break;
				case TextRotation.RightBottom:
					xt = rect.Right;
					yt = rect.Bottom;
					break;
			}

			// Makes rect relative to the pivot, so the rotation turns about the anchor. Rect
			// (10,20,40,12) with LeftCenter pivots at (10,26) and becomes (0,-6,40,12).
			rect.Offset(-xt, -yt);

			Color drawColor = GraphicUtils.GetColor(color, hitState);

			ContainerGraphicsCommand cmd = new ContainerGraphicsCommand();
			cmd.AddChildCommand(new TranslateGraphicsCommand(xt, yt, 0));
			cmd.AddChildCommand(new RotateGraphicsCommand(angle));
			// Any state other than normal adds a one-pixel outline of the text box in the hit
			// colour.
			if (!hitState.Normal)
			{
				GraphicsCommand tmpCmd = new SimpleAntialiasingGraphicsCommand();
				tmpCmd.AddChildCommand(new BoundedRectangleGraphicsCommand(rect, drawColor, 1));
				cmd.AddChildCommand(tmpCmd);
			}
			// The text box is one pixel larger than the outline drawn above.
			rect.Width++;
			rect.Height++;
			cmd.AddChildCommand(new BoundedTextGraphicsCommand(text, font, drawColor, antialiasing, rect, alignment, StringAlignment.Center));
			// The rotation and then the translation are undone in reverse order, so commands after
			// this container see the original transform.
			cmd.AddChildCommand(new RotateGraphicsCommand(-angle));
			cmd.AddChildCommand(new TranslateGraphicsCommand(-xt, -yt, 0));

			return cmd;
		}

		#endregion

		private RotatedTextUtils()
		{
		}
	}
}
