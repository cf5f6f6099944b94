/*
 * Fills 3D boxes and single box planes by turning one configured fill into graphics commands. A
 * box becomes a container of six face commands. Each face goes through GetBoxPlaneFillStyle. For a
 * gradient fill, that method maps the front-facing gradient onto the face by rewriting the colors,
 * fill mode and gradient direction, then builds a fresh ownerless style for that face. Back and
 * fore faces, and every non-gradient fill, use this style unchanged. Colors travel by ref, so the
 * per-face helpers' changes reach the command builder.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts {
	/// <summary>
	/// Fill settings for rectangular 3D shapes; unlike PolygonFillStyle, equality here requires the
	/// exact runtime type.
	/// </summary>
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public class RectangleFillStyle3D : FillStyle3D {
		internal RectangleFillStyle3D(ChartElement owner) : base(owner) {
		}
		internal RectangleFillStyle3D(ChartElement owner, Color color2)
			: base(owner, color2) {
		}
		internal RectangleFillStyle3D(ChartElement owner, Color color2, FillMode3D defaultFillMode)
			: base(owner, color2, defaultFillMode) {
		}
		#region GetXXXFillStyle
		/// <summary>
		/// Maps the front gradient onto the bottom face. A vertical mode collapses to a solid fill:
		/// BottomToTop keeps color, and TopToBottom takes color2. Of the vertical center modes,
		/// FromCenterVertical takes color2 and ToCenterVertical keeps color. Horizontal and
		/// horizontal-center modes turn into their vertical counterparts. Diagonals become vertical
		/// gradients with one end replaced by the 0.5 blend of both colors. Any mode not listed
		/// keeps Gradient and its original mode.
		/// </summary>
		void GetBottomGradientParams(ref Color color, ref Color color2, ref FillMode3D fillMode, ref RectangleGradientMode gradientMode) {
			switch(gradientMode) {
				// Example: red to blue with BottomLeftToTopRight gives a BottomToTop gradient from
				// red to the 0.5 blend of red and blue.
				case RectangleGradientMode.BottomLeftToTopRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.BottomToTop;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomRightToTopLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.TopToBottom;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomToTop:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.FromCenterHorizontal:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.FromCenterVertical;
					break;
				case RectangleGradientMode.FromCenterVertical:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.LeftToRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.BottomToTop;
					break;
				case RectangleGradientMode.RightToLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.TopToBottom;
					break;
				case RectangleGradientMode.ToCenterHorizontal:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.ToCenterVertical;
					break;
				case RectangleGradientMode.ToCenterVertical:
					fillMode = FillMode3D.Solid;
					break;
				// For diagonals that start at the top, the blend replaces color instead, so the
				// gradient runs from the blend to color2.
				case RectangleGradientMode.TopLeftToBottomRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.BottomToTop;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopRightToBottomLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.TopToBottom;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopToBottom:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
			}
		}
		/// <summary>
		/// Mirror of the bottom mapping. TopToBottom gives a solid face in color and BottomToTop in
		/// color2. In each diagonal case, the blend replaces the color that the bottom face keeps.
		/// The center modes map the same way as on the bottom.
		/// </summary>
		void GetTopGradientParams(ref Color color, ref Color color2, ref FillMode3D fillMode, ref RectangleGradientMode gradientMode) {
			switch(gradientMode) {
				case RectangleGradientMode.BottomLeftToTopRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.BottomToTop;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomRightToTopLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.TopToBottom;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomToTop:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.FromCenterHorizontal:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.FromCenterVertical;
					break;
				case RectangleGradientMode.FromCenterVertical:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.LeftToRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.BottomToTop;
					break;
				case RectangleGradientMode.RightToLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.TopToBottom;
					break;
				case RectangleGradientMode.ToCenterHorizontal:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.ToCenterVertical;
					break;
				case RectangleGradientMode.ToCenterVertical:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.TopLeftToBottomRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.BottomToTop;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopRightToBottomLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.TopToBottom;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopToBottom:
					fillMode = FillMode3D.Solid;
					break;
			}
		}
		/// <summary>
		/// Maps the front gradient onto the left face, swapping the axes. Horizontal modes collapse
		/// to a solid fill: LeftToRight keeps color and RightToLeft takes color2. Vertical modes
		/// become horizontal ones: BottomToTop becomes LeftToRight and TopToBottom becomes
		/// RightToLeft. FromCenterHorizontal goes solid in color2, ToCenterHorizontal goes solid in
		/// color, and the vertical center modes become their horizontal counterparts.
		/// </summary>
		void GetLeftGradientParams(ref Color color, ref Color color2, ref FillMode3D fillMode, ref RectangleGradientMode gradientMode) {
			switch(gradientMode) {
				// Diagonals become horizontal gradients with one end replaced by the 0.5 blend.
				// For example, BottomLeftToTopRight keeps color and blends color2, while
				// BottomRightToTopLeft blends color.
				case RectangleGradientMode.BottomLeftToTopRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomRightToTopLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomToTop:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					break;
				case RectangleGradientMode.FromCenterHorizontal:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.FromCenterVertical:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.FromCenterHorizontal;
					break;
				case RectangleGradientMode.LeftToRight:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.RightToLeft:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.ToCenterHorizontal:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.ToCenterVertical:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.ToCenterHorizontal;
					break;
				case RectangleGradientMode.TopLeftToBottomRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopRightToBottomLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopToBottom:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					break;
			}
		}
		/// <summary>
		/// Uses the same axis mapping as the left face, with two differences. The solid colors for
		/// horizontal modes are swapped: LeftToRight takes color2 and RightToLeft keeps color. In
		/// every diagonal case, the blend replaces the other color from the one the left face
		/// blends.
		/// </summary>
		void GetRightGradientParams(ref Color color, ref Color color2, ref FillMode3D fillMode, ref RectangleGradientMode gradientMode) {
			switch(gradientMode) {
				case RectangleGradientMode.BottomLeftToTopRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomRightToTopLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomToTop:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					break;
				case RectangleGradientMode.FromCenterHorizontal:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.FromCenterVertical:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.FromCenterHorizontal;
					break;
				case RectangleGradientMode.LeftToRight:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.RightToLeft:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.ToCenterHorizontal:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.ToCenterVertical:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.ToCenterHorizontal;
					break;
				case RectangleGradientMode.TopLeftToBottomRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopRightToBottomLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopToBottom:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					break;
			}
		}
		/// <summary>
		/// Handles a plane flagged both Top and Left. Every listed mode yields a Solid fill in
		/// color, color2 or their 0.5 blend. The gradient mode is left as is; GetBoxPlaneFillStyle
		/// only applies it to Gradient results. LeftToRight keeps color and RightToLeft takes
		/// color2. The diagonals BottomLeftToTopRight and TopRightToBottomLeft use the blend.
		/// </summary>
		void GetTopLeftGradientParams(ref Color color, ref Color color2, ref FillMode3D fillMode, ref RectangleGradientMode gradientMode) {
			switch(gradientMode) {
				case RectangleGradientMode.BottomLeftToTopRight:
					fillMode = FillMode3D.Solid;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomRightToTopLeft:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.BottomToTop:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.FromCenterHorizontal:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.FromCenterVertical:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.LeftToRight:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.RightToLeft:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.ToCenterHorizontal:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.ToCenterVertical:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.TopLeftToBottomRight:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.TopRightToBottomLeft:
					fillMode = FillMode3D.Solid;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopToBottom:
					fillMode = FillMode3D.Solid;
					break;
			}
		}
		/// <summary>
		/// Counterpart for Top and Right, also solid in every listed case. The LeftToRight and
		/// RightToLeft choices are swapped relative to top-left, and the blend is used for
		/// BottomRightToTopLeft and TopLeftToBottomRight.
		/// </summary>
		void GetTopRightGradientParams(ref Color color, ref Color color2, ref FillMode3D fillMode, ref RectangleGradientMode gradientMode) {
			switch(gradientMode) {
				case RectangleGradientMode.BottomLeftToTopRight:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.BottomRightToTopLeft:
					fillMode = FillMode3D.Solid;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomToTop:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.FromCenterHorizontal:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.FromCenterVertical:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.LeftToRight:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.RightToLeft:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.ToCenterHorizontal:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.ToCenterVertical:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.TopLeftToBottomRight:
					fillMode = FillMode3D.Solid;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopRightToBottomLeft:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.TopToBottom:
					fillMode = FillMode3D.Solid;
					break;
			}
		}
		/// <summary>
		/// Handles the plane flagged Top and Back. Horizontal gradients are reversed: LeftToRight
		/// becomes RightToLeft and the other way round. Vertical modes collapse to solid, with
		/// BottomToTop taking color2 and TopToBottom keeping color. Diagonals become reversed
		/// horizontal gradients with one end replaced by the 0.5 blend. FromCenterHorizontal and
		/// ToCenterHorizontal stay gradients in the same mode. FromCenterVertical goes solid in
		/// color2 and ToCenterVertical solid in color.
		/// </summary>
		void GetTopBackGradientParams(ref Color color, ref Color color2, ref FillMode3D fillMode, ref RectangleGradientMode gradientMode) {
			switch(gradientMode) {
				case RectangleGradientMode.BottomLeftToTopRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomRightToTopLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomToTop:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.FromCenterHorizontal:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.FromCenterHorizontal;
					break;
				case RectangleGradientMode.FromCenterVertical:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.LeftToRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					break;
				case RectangleGradientMode.RightToLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					break;
				case RectangleGradientMode.ToCenterHorizontal:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.ToCenterHorizontal;
					break;
				case RectangleGradientMode.ToCenterVertical:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.TopLeftToBottomRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopRightToBottomLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopToBottom:
					fillMode = FillMode3D.Solid;
					break;
			}
		}
		/// <summary>
		/// Same as the top-back mapping, except that horizontal directions are kept rather than
		/// reversed. This holds both for the plain horizontal modes and for the horizontal part of
		/// each diagonal.
		/// </summary>
		void GetTopForeGradientParams(ref Color color, ref Color color2, ref FillMode3D fillMode, ref RectangleGradientMode gradientMode) {
			switch(gradientMode) {
				case RectangleGradientMode.BottomLeftToTopRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomRightToTopLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					color = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.BottomToTop:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.FromCenterHorizontal:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.FromCenterHorizontal;
					break;
				case RectangleGradientMode.FromCenterVertical:
					fillMode = FillMode3D.Solid;
					color = color2;
					break;
				case RectangleGradientMode.LeftToRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					break;
				case RectangleGradientMode.RightToLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					break;
				case RectangleGradientMode.ToCenterHorizontal:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.ToCenterHorizontal;
					break;
				case RectangleGradientMode.ToCenterVertical:
					fillMode = FillMode3D.Solid;
					break;
				case RectangleGradientMode.TopLeftToBottomRight:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.LeftToRight;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopRightToBottomLeft:
					fillMode = FillMode3D.Gradient;
					gradientMode = RectangleGradientMode.RightToLeft;
					color2 = GraphicUtils.CalcGradientColor(color, color2, 0.5);
					break;
				case RectangleGradientMode.TopToBottom:
					fillMode = FillMode3D.Solid;
					break;
			}
		}
		/// <summary>
		/// Chooses the style that fills one face and adjusts color and color2 in place for it.
		/// Non-gradient fills, and the back and fore faces, get this style itself with the colors
		/// untouched. Otherwise it returns a new ownerless style, or null when the plane matches
		/// none of the tested faces or flag pairs.
		/// </summary>
		RectangleFillStyle3D GetBoxPlaneFillStyle(BoxPlane plane, ref Color color, ref Color color2) {
			if(FillMode != FillMode3D.Gradient || plane == BoxPlane.Back || plane == BoxPlane.Fore)
				return this;
			// When FillMode is Gradient, Options is cast to the type named by
			// GetGradientFillOptionsType; the cast throws if it is any other type.
			RectangleGradientFillOptions options = (RectangleGradientFillOptions)Options;
			// color2 is resolved through the gradient options before any remapping, so the helpers
			// blend the actual second color.
			color2 = options.CalculateActualColor2(color, color2);
			FillMode3D fillMode = FillMode;
			RectangleGradientMode gradientMode = options.GradientMode;
			// Single faces are matched by equality first. Combined flags are tested afterwards
			// with bitwise AND, in the order top-left, top-right, top-back, top-fore. So a plane
			// with Top and Left set takes the top-left mapping even if other flags are set too.
			if(plane == BoxPlane.Left)
				GetLeftGradientParams(ref color, ref color2, ref fillMode, ref gradientMode);
			else if(plane == BoxPlane.Right)
				GetRightGradientParams(ref color, ref color2, ref fillMode, ref gradientMode);
			else if(plane == BoxPlane.Bottom)
				GetBottomGradientParams(ref color, ref color2, ref fillMode, ref gradientMode);
			else if(plane == BoxPlane.Top)
				GetTopGradientParams(ref color, ref color2, ref fillMode, ref gradientMode);
			else if((plane & BoxPlane.Top) > 0 && (plane & BoxPlane.Left) > 0)
				GetTopLeftGradientParams(ref color, ref color2, ref fillMode, ref gradientMode);
			else if((plane & BoxPlane.Top) > 0 && (plane & BoxPlane.Right) > 0)
				GetTopRightGradientParams(ref color, ref color2, ref fillMode, ref gradientMode);
			else if((plane & BoxPlane.Top) > 0 && (plane & BoxPlane.Back) > 0)
				GetTopBackGradientParams(ref color, ref color2, ref fillMode, ref gradientMode);
			else if((plane & BoxPlane.Top) > 0 && (plane & BoxPlane.Fore) > 0)
				GetTopForeGradientParams(ref color, ref color2, ref fillMode, ref gradientMode);
			else
				return null;
			// The new style starts with the remapped fill mode, and its gradient mode is written
			// only for Gradient. Example: a Left face with a red-to-blue TopToBottom gradient
			// yields a Gradient style in RightToLeft with the colors unchanged.
			RectangleFillStyle3D resultFillStyle = new RectangleFillStyle3D(null, Color.Empty, fillMode);
			if(fillMode == FillMode3D.Gradient)
				((RectangleGradientFillOptions)resultFillStyle.Options).GradientMode = gradientMode;
			return resultFillStyle;
		}
		#endregion

		/// <summary>
		/// Builds the command for one polygon from this style's own Options, with no per-face
		/// remapping; an Empty fill yields null. A PlaneQuad goes to the quad overload. Any other
		/// polygon is cast to PlaneRectangle, so it must be one or the cast throws.
		/// </summary>
		GraphicsCommand CreateGraphicsCommand(Polygon polygon, Color color, Color color2) {
			if(FillMode == FillMode3D.Empty) return null;
			PlaneQuad planeQuad = polygon as PlaneQuad;
			return planeQuad == null ? Options.CreateGraphicsCommand3D((PlaneRectangle)polygon, color, color2) : Options.CreateGraphicsCommand3D(planeQuad, color, color2);
		}

		/// <summary>
		/// Names the gradient options type the base creates; the casts in GetBoxPlaneFillStyle rely
		/// on it.
		/// </summary>
		protected override Type GetGradientFillOptionsType() {
			return typeof(RectangleGradientFillOptions);
		}
		/// <summary>
		/// Clones start from an ownerless instance of this exact class. Equals checks the exact
		/// type, so a clone can only compare equal if it is built this way.
		/// </summary>
		protected override ChartElement CreateObjectForClone() {
			return new RectangleFillStyle3D(null, Color.Empty);
		}
		/// <summary>
		/// Builds one container holding a child command for each face of the box. Each face is cast
		/// to PlaneRectangle so that overload resolution picks the plane-aware overload below,
		/// which reads the face's BoxPlane and remaps the gradient. Passing a face as a plain
		/// Polygon would skip that remapping. A child may be null when the fill is Empty or the
		/// face's plane matches no mapping.
		/// </summary>
		protected internal GraphicsCommand CreateGraphicsCommand(Box box, Color color, Color color2) {
			GraphicsCommand gc = new ContainerGraphicsCommand();

			gc.AddChildCommand(CreateGraphicsCommand((PlaneRectangle)box.Back, color, color2));
			gc.AddChildCommand(CreateGraphicsCommand((PlaneRectangle)box.Fore, color, color2));
			gc.AddChildCommand(CreateGraphicsCommand((PlaneRectangle)box.Left, color, color2));
			gc.AddChildCommand(CreateGraphicsCommand((PlaneRectangle)box.Right, color, color2));
			gc.AddChildCommand(CreateGraphicsCommand((PlaneRectangle)box.Bottom, color, color2));
			gc.AddChildCommand(CreateGraphicsCommand((PlaneRectangle)box.Top, color, color2));

			return gc;
		}
		/// <summary>
		/// Resolves the per-face style first, then lets that style build the command with the
		/// colors as GetBoxPlaneFillStyle left them. The three-argument call binds to the private
		/// Polygon overload, so no further remapping happens. A null result means no command for
		/// this face.
		/// </summary>
		internal GraphicsCommand CreateGraphicsCommand(Polygon polygon, Color color, Color color2, BoxPlane boxPlane) {
			RectangleFillStyle3D style = GetBoxPlaneFillStyle(boxPlane, ref color, ref color2);
			return style == null ? null : style.CreateGraphicsCommand(polygon, color, color2);
		}
		/// <summary>
		/// Takes the plane from the rectangle itself, so a box face is remapped according to its
		/// own BoxPlane.
		/// </summary>
		internal GraphicsCommand CreateGraphicsCommand(PlaneRectangle rect, Color color, Color color2) {
			return CreateGraphicsCommand(rect, color, color2, rect.BoxPlane);
		}
		/// <summary>
		/// Equality needs both base equality and the exact RectangleFillStyle3D type, so an
		/// instance of a derived class never equals one of this class.
		/// </summary>
		public override bool Equals(object obj) {
			if(!base.Equals(obj))
				return false;
			return obj.GetType() == typeof(RectangleFillStyle3D);
		}
		/// <summary>
		/// Delegates to the base, consistent with Equals adding only a type check to base equality.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
