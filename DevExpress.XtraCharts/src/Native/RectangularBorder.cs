/*
 * Turns a border and a rectangle into drawing commands. RectangularBorderLayout asks the border
 * for its four strips and can widen them. BorderHelper picks between the visible and invisible
 * paths and resolves color and thickness from the border and the hit-test state. The
 * RectangleGraphicsCommand family draws a rectangle through GDI+ or OpenGL as an outline, a solid
 * fill, a hatch or an image, and image commands upload cached texture tiles.
 */
using System;
using System.Drawing;
using System.Security.Permissions;

namespace DevExpress.XtraCharts.Native {
	/// <summary>
	/// The border object decides the geometry. This class only stores the four strips it returns
	/// and applies Enlarge to them.
	/// </summary>
	public class RectangularBorderLayout {
		RectangularBorder border;
		ZPlaneRectangle topBorder, bottomBorder, leftBorder, rightBorder;

		public ZPlaneRectangle TopBorder { get { return topBorder; } }
		public ZPlaneRectangle BottomBorder { get { return bottomBorder; } }
		public ZPlaneRectangle LeftBorder { get { return leftBorder; } }
		public ZPlaneRectangle RightBorder { get { return rightBorder; } }

		public RectangularBorderLayout(RectangularBorder border, ZPlaneRectangle rect, int actualThickness) {
			this.border = border;
			CalculateLayout(rect, actualThickness);
		}
		/// <summary>
		/// Each strip is computed from the same input rectangle, independently of the others.
		/// </summary>
		void CalculateLayout(ZPlaneRectangle rect, int actualThickness) {
			topBorder = border.CalcTopBorder(rect, actualThickness);
			bottomBorder = border.CalcBottomBorder(rect, actualThickness);
			leftBorder = border.CalcLeftBorder(rect, actualThickness);
			rightBorder = border.CalcRightBorder(rect, actualThickness);
		}
		/// <summary>
		/// Replaces each strip with a copy one unit wider. Every further call grows the strips
		/// again, so callers apply it once per layout.
		/// </summary>
		public void Enlarge() {
			topBorder = border.EnlargeTopBorder(topBorder);
			bottomBorder = border.EnlargeBottomBorder(bottomBorder);
			leftBorder = border.EnlargeLeftBorder(leftBorder);
			rightBorder = border.EnlargeRightBorder(rightBorder);
		}
	}

	public sealed class BorderHelper {
		/// <summary>
		/// When the hit state is not normal, the strips are enlarged before the border builds its
		/// command, so the highlighted border is drawn thicker.
		/// </summary>
		static GraphicsCommand CreateGraphicsCommandForVisibleBorder(RectangularBorder border, ZPlaneRectangle rect, bool normalHitState, int actualThickness, Color actualColor) {
			RectangularBorderLayout borderLayout = new RectangularBorderLayout(border, rect, actualThickness);
			if (!normalHitState)
				borderLayout.Enlarge();
			return border.CreateGraphicsCommand(borderLayout, actualColor);
		}
		/// <summary>
		/// An invisible border draws nothing in the normal state. Otherwise it becomes a one-unit
		/// outline so the element still shows as hit.
		/// </summary>
		static GraphicsCommand CreateGraphicsCommandForInvisibleBorder(RectangularBorder border, ZPlaneRectangle rect, bool normalHitState, Color actualColor) {
			if (normalHitState)
				return null;
			// Width and height drop by one, so an outline drawn by Graphics.DrawRectangle, which
			// reaches X+Width and Y+Height, ends on the last column and row of rect. A 100x50 rect
			// becomes 99x49.
			ZPlaneRectangle rect2 = new ZPlaneRectangle(rect.Location, rect.Width - 1, rect.Height - 1);
			return new BoundedRectangleGraphicsCommand(rect2, actualColor, 1);
		}
		public static GraphicsCommand CreateGraphicsCommandForBorder(RectangularBorder border, ZPlaneRectangle rect, HitTestState hitTestState, int actualThickness, Color actualColor) {
			if (border.Visible)
				return CreateGraphicsCommandForVisibleBorder(border, rect, hitTestState.Normal, actualThickness, actualColor);
			else
				return CreateGraphicsCommandForInvisibleBorder(border, rect, hitTestState.Normal, actualColor);
		}
		/// <summary>
		/// An empty color means automatic. For example, Color.Empty with an automatic Red yields
		/// Red, while Blue stays Blue.
		/// </summary>
		public static Color CalculateBorderColor(Color borderColor, Color automaticBorderColor) {
			return borderColor.IsEmpty? automaticBorderColor: borderColor;
		}
		public static Color CalculateBorderColor(BorderBase border, Color automaticBorderColor) {
			return CalculateBorderColor(border.Color, automaticBorderColor);
		}
		/// <summary>
		/// Outside the normal hit state, hitState.ActualColor overrides both the border color and
		/// the automatic color.
		/// </summary>
		public static Color CalculateBorderColor(BorderBase border, Color automaticBorderColor, HitTestState hitState) {
			if (hitState.Normal)
				return CalculateBorderColor(border, automaticBorderColor);
			else
				return hitState.ActualColor;
		}
		/// <summary>
		/// An invisible border reports zero thickness whatever value is passed.
		/// </summary>
		public static int CalculateBorderThickness(BorderBase border, int thickness) {
			return border.Visible? thickness : 0;
		}
		/// <summary>
		/// The private constructor keeps the all-static helper from being instantiated.
		/// </summary>
		BorderHelper() {
		}
	}

	#region RectangleGraphicsCommand
	public abstract class RectangleGraphicsCommand : GraphicsCommand {
		PlaneRectangle rect;

		protected internal PlaneRectangle Rect { get { return rect; } }
		/// <summary>
		/// The GDI+ drawing paths read ZRect, so a command built on any other PlaneRectangle throws
		/// NotSupportedException when drawn with Graphics.
		/// </summary>
		protected internal ZPlaneRectangle ZRect { 
			get {
				ZPlaneRectangle zrect = rect as ZPlaneRectangle;
				if (zrect == null)
					throw new NotSupportedException("ZRect");
				return zrect;
			}
		}
		public RectangleGraphicsCommand(PlaneRectangle rect) {
			this.rect = rect;
		}
		/// <summary>
		/// The base check runs first, then the rectangles are compared with Equals. Subclasses
		/// chain here and add their own fields.
		/// </summary>
		protected override bool EqualsCommand(GraphicsCommand command) {
			if (!base.EqualsCommand(command))
				return false;
			RectangleGraphicsCommand rectCommand = command as RectangleGraphicsCommand;
			if (rectCommand == null)
				return false;
			return rect.Equals(rectCommand.rect);
		}
	}
	#endregion

	#region BoundedRectangleGraphicsCommand
	/// <summary>
	/// Draws the rectangle outline with a pen of the given color and thickness. The OpenGL path
	/// draws nothing.
	/// </summary>
	public class BoundedRectangleGraphicsCommand : RectangleGraphicsCommand {
		Color color;
		int thickness;

		internal Color Color { get { return color; } }
		internal int Thickness { get { return thickness; } }

		public BoundedRectangleGraphicsCommand(PlaneRectangle rect, Color color, int thickness)
			: base(rect) {
			this.color = color;
			this.thickness = thickness;
		}
		protected override void ExecuteInternal(Graphics gr) {
			// The pen is created per call and disposed by the using block.
			using (Pen pen = new Pen(color, thickness)) {
				gr.DrawRectangle(pen, ZRect);
			}
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
		}
	}
	#endregion

	#region SolidRectangleGraphicsCommand
	public class SolidRectangleGraphicsCommand : RectangleGraphicsCommand {
		Color color;

		internal Color Color { get { return color; } }

		public SolidRectangleGraphicsCommand(PlaneRectangle rect, Color color)
			: base(rect) {
			this.color = color;
		}
		protected override void ExecuteInternal(Graphics gr) {
			using (Brush brush = new SolidBrush(color)) {
				gr.FillRectangle(brush, ZRect);
			}
		}
		/// <summary>
		/// Sets the color and the plane normal, then emits the four corners from GetPoints as one
		/// quad. Unlike the GDI+ path, this works on any PlaneRectangle.
		/// </summary>
		protected override void ExecuteInternal(OpenGLGraphics gr) {
			float red, green, blue, alpha;
			OpenGLGraphics.CalculateColorComponents(Color, out red, out green, out blue, out alpha);
			GLGraphics.GL.Color4f(red, green, blue, alpha);
			DiagramPoint normal = Rect.Normal;
			GLGraphics.GL.Normal3f((float)normal.X, (float)normal.Y, (float)normal.Z);
			DiagramPoint[] points = Rect.GetPoints();
			GLGraphics.GL.Begin(GLGraphics.GL.GL_QUADS);
			foreach (DiagramPoint point in points)
				GLGraphics.GL.Vertex3d(point.X, point.Y, point.Z);
			GLGraphics.GL.End();
		}
		protected override bool EqualsCommand(GraphicsCommand command) {
			if (!base.EqualsCommand(command))
				return false;
			SolidRectangleGraphicsCommand solidRectCommand = command as SolidRectangleGraphicsCommand;
			if (solidRectCommand == null)
				return false;
			// The fill color must match too, so two fills of the same rectangle in different
			// colors are not equal.
			return color == solidRectCommand.color;
		}
	}
	#endregion

	#region HatchedRectangleGraphicsCommand
	public class HatchedRectangleGraphicsCommand : RectangleGraphicsCommand {
		Color color;
		Color backColor;
		System.Drawing.Drawing2D.HatchStyle hatchStyle;

		internal Color Color { get { return color; } }
		internal Color BackColor { get { return backColor; } }
		internal System.Drawing.Drawing2D.HatchStyle HatchStyle { get { return hatchStyle; } }

		public HatchedRectangleGraphicsCommand(PlaneRectangle rect, System.Drawing.Drawing2D.HatchStyle hatchStyle, Color color, Color backColor) : 
				base(rect) {
			this.hatchStyle = hatchStyle;
			this.color = color;
			this.backColor = backColor;
		}
		/// <summary>
		/// The background defaults to transparent, so only the hatch lines cover what lies beneath.
		/// </summary>
		public HatchedRectangleGraphicsCommand(PlaneRectangle rect, System.Drawing.Drawing2D.HatchStyle hatchStyle, Color color) : 
				this(rect, hatchStyle, color, Color.Transparent) {
		}
		protected override void ExecuteInternal(Graphics gr) {
			using (Brush brush = new System.Drawing.Drawing2D.HatchBrush(hatchStyle, color, backColor)) {
				gr.FillRectangle(brush, ZRect);
			}
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
		}
	}
	#endregion

	#region ImageRectangleGraphicsCommand
	/// <summary>
	/// Subclasses supply both the GDI+ drawing and DrawTexture. The OpenGL setup and texture lookup
	/// are shared here.
	/// </summary>
	public abstract class ImageRectangleGraphicsCommand : RectangleGraphicsCommand {
		Image image;
		bool reverseY;

		protected abstract void DrawTexture(TextureInfo[] infos);

		protected internal Image Image { get { return image; } }
		protected bool ReverseY { get { return reverseY; } }

		public ImageRectangleGraphicsCommand(PlaneRectangle rect, Image image, bool reverseY)
			: base(rect) {
			this.image = image;
			this.reverseY = reverseY;
		}
		public ImageRectangleGraphicsCommand(PlaneRectangle rect, Image image) :
				this(rect, image, false) {
		}
		/// <summary>
		/// Tiles are cached per image and maximum texture size. On a miss they are computed once
		/// and stored, so later draws reuse the tile data.
		/// </summary>
		TextureInfo[] CreateTexture(OpenGLGraphics gr, Image image, int maxTexSize) {
			TextureInfo[] textureInfos = gr.TextureCache.GetTexture(image, maxTexSize);
			if (textureInfos != null)
				return textureInfos;
			textureInfos = TextureInfo.CalcTextureInfos(image, maxTexSize);
			gr.TextureCache.Add(image, maxTexSize, textureInfos);
			return textureInfos;
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
			// The image is locked as in the GDI+ path of StretchedImageRectangleGraphicsCommand,
			// so two draws of one image never use it at the same time.
			lock (Image) {
				int[] texSize = new int[1];
				GLGraphics.GL.GetIntegerv(GLGraphics.GL.GL_MAX_TEXTURE_SIZE, texSize);
				uint[] textureId = new uint[1];
				// One texture name is generated for this draw and deleted at the end. The cache
				// keeps tile data, not GL textures.
				GLGraphics.GL.GenTextures(1, textureId);
				GLGraphics.GL.BindTexture(GLGraphics.GL.GL_TEXTURE_2D, textureId[0]);
				// An unpack alignment of 1 reads pixel rows tightly packed, whatever the tile
				// width.
				GLGraphics.GL.PixelStorei(GLGraphics.GL.GL_UNPACK_ALIGNMENT, 1);
				GLGraphics.GL.TexParameteri(GLGraphics.GL.GL_TEXTURE_2D, GLGraphics.GL.GL_TEXTURE_WRAP_S, GLGraphics.GL.GL_REPEAT);
				GLGraphics.GL.TexParameteri(GLGraphics.GL.GL_TEXTURE_2D, GLGraphics.GL.GL_TEXTURE_WRAP_T, GLGraphics.GL.GL_REPEAT);
				GLGraphics.GL.TexParameteri(GLGraphics.GL.GL_TEXTURE_2D, GLGraphics.GL.GL_TEXTURE_MAG_FILTER, GLGraphics.GL.GL_NEAREST);
				GLGraphics.GL.TexParameteri(GLGraphics.GL.GL_TEXTURE_2D, GLGraphics.GL.GL_TEXTURE_MIN_FILTER, GLGraphics.GL.GL_NEAREST);
				// GL_REPLACE makes texels replace the current vertex color, so an earlier Color4f
				// does not tint the image.
				GLGraphics.GL.TexEnvf(GLGraphics.GL.GL_TEXTURE_ENV, GLGraphics.GL.GL_TEXTURE_ENV_MODE, GLGraphics.GL.GL_REPLACE);
				GLGraphics.GL.Enable(GLGraphics.GL.GL_TEXTURE_2D);
				TextureInfo[] textureInfos = CreateTexture(gr, Image, texSize[0]);
				// DrawTexture runs while the texture is bound and enabled. Disabling and deleting
				// afterward leaves no texture state for later commands.
				DrawTexture(textureInfos);
				GLGraphics.GL.Disable(GLGraphics.GL.GL_TEXTURE_2D);
				GLGraphics.GL.DeleteTextures(1, textureId);
			}
		}
	}
	public class StretchedImageRectangleGraphicsCommand : ImageRectangleGraphicsCommand {
		public StretchedImageRectangleGraphicsCommand(PlaneRectangle rect, Image image, bool reverseY) :
			base(rect, image, reverseY) {
		}
		public StretchedImageRectangleGraphicsCommand(PlaneRectangle rect, Image image) :
				this(rect, image, false) {
		}
		protected override void ExecuteInternal(Graphics gr) {
			lock (Image) {
				gr.DrawImage(Image, ZRect);
			}
		}
		protected override void DrawTexture(TextureInfo[] infos) {
			// Scale is in rect units per image pixel. For example, Width 200 over TexWidth 100
			// gives 2, so a tile at X 50 with Width 50 spans 100..200 past Location.X. An empty
			// infos array throws here.
			double xStep = Rect.Width / infos[0].TexWidth;
			// Same scale on Y, with TexHeight of the first tile taken as the full image height.
			double yStep = Rect.Height / infos[0].TexHeight;
			DiagramPoint[] points = Rect.GetPoints();
			foreach (TextureInfo info in infos) {
				// Every tile is uploaded into the single bound texture just before its quad.
				// TextureArray is used when the tile has no native pointer.
				if (info.TexturePointer == IntPtr.Zero)
					GLGraphics.GL.TexImage2D(GLGraphics.GL.GL_TEXTURE_2D, 0, GLGraphics.GL.GL_RGBA, info.Width, info.Height, 0, GLGraphics.GL.GL_BGRA_EXT, GLGraphics.GL.GL_UNSIGNED_BYTE, info.TextureArray);
				else
					GLGraphics.GL.TexImage2D(GLGraphics.GL.GL_TEXTURE_2D, 0, GLGraphics.GL.GL_RGBA, info.Width, info.Height, 0, GLGraphics.GL.GL_BGRA_EXT, GLGraphics.GL.GL_UNSIGNED_BYTE, info.TexturePointer);
				GLGraphics.GL.Begin(GLGraphics.GL.GL_QUADS);
				DiagramPoint normal = Rect.Normal;
				GLGraphics.GL.Normal3f((float)normal.X, (float)normal.Y, (float)normal.Z);
				// Tile pixel offsets become rect coordinates: with xStep 2, a tile at X 50 with
				// Width 50 spans Location.X+100 to Location.X+200.
				double x0 = Rect.Location.X + info.X * xStep;
				double x1 = Rect.Location.X + (info.X + info.Width) * xStep;
				// ReverseY measures from the bottom edge. With Height 100 and yStep 2, a tile at Y
				// 0 with Height 25 spans Y 0 to 50, or Y 100 down to 50 when reversed, both offset
				// by Location.Y.
				double y0 = ReverseY ? Rect.Location.Y + Rect.Height - info.Y * yStep : Rect.Location.Y + info.Y * yStep;
				double y1 = ReverseY ? Rect.Location.Y + Rect.Height - (info.Y + info.Height) * yStep : Rect.Location.Y + (info.Y + info.Height) * yStep;
				// Texture corners (0,0) to (1,1) map the whole tile onto its quad. Every vertex
				// takes the Z of the first rectangle point.
				GLGraphics.GL.TexCoord2d(0, 0);
				GLGraphics.GL.Vertex3d(x0, y0, points[0].Z);
				GLGraphics.GL.TexCoord2d(0, 1);
				GLGraphics.GL.Vertex3d(x0, y1, points[0].Z);
				GLGraphics.GL.TexCoord2d(1, 1);
				GLGraphics.GL.Vertex3d(x1, y1, points[0].Z);
				GLGraphics.GL.TexCoord2d(1, 0);
				GLGraphics.GL.Vertex3d(x1, y0, points[0].Z);
				GLGraphics.GL.End();
			}
		}
	}
	#endregion
}
