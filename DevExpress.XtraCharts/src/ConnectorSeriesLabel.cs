/*
 * Adds a connector line between a series point and its label. The label keeps the line's
 * visibility, length, color and style, enlarges its maximum bounds by the line length, and builds
 * the line's drawing commands from precomputed connector view data. Static helpers place a
 * bordered text box beside the end of a line according to the direction its angle points.
 * Serialization writes only settings that differ from their defaults, and Assign copies all four
 * settings from another connector label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Web.UI;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Localization;

namespace DevExpress.XtraCharts {
	public abstract class ConnectorSeriesLabel : SimpleSeriesLabel {
		#region Static members
		/// <summary>
		/// Compares the cosine and sine of an angle in radians with zero, so callers can test for
		/// positive, negative or zero and learn the line's horizontal and vertical direction.
		/// </summary>
		internal static void CalcAngleQuadrant(double angle, out int cosSign, out int sinSign) { 
			cosSign = MathUtils.CompareDoubles(Math.Cos(angle), 0.0);
			sinSign = MathUtils.CompareDoubles(Math.Sin(angle), 0.0);
		}
		/// <summary>
		/// Returns the top-left corner that puts the label box beyond startPoint in the line's
		/// direction, with screen Y growing downward. For angle 0, cos is 1 and sin is 0, so X
		/// moves right by the border thickness and Y moves up by half the text height, centring the
		/// box to the right of the point.
		/// </summary>
		internal static PointF CalcBorderLeftTopPointForTangentDrawing(PointF startPoint, SizeF textSize, double angle, int borderThickness) {
			int cosSign, sinSign;
			CalcAngleQuadrant(angle, out cosSign, out sinSign);
			
			// A right-pointing line puts the box after a border gap to the right, a left-pointing
			// line puts the box's right edge before the point, and a vertical line centres the box
			// horizontally.
			if (cosSign > 0)
				startPoint.X += borderThickness;
			else if (cosSign < 0)
				startPoint.X -= (textSize.Width - 1f + borderThickness);
			else 
				startPoint.X -= textSize.Width / 2f;
			
			// A positive sine (pointing up on screen) lifts the box above the point, a negative
			// one drops it below, and a horizontal line centres it vertically.
			if (sinSign > 0)
				startPoint.Y -= (textSize.Height - 1f + borderThickness);
			else if (sinSign < 0)
				startPoint.Y += borderThickness;
			else 
				startPoint.Y -= textSize.Height / 2f;
		
			return startPoint;
		}
		internal static PointF CalcBorderLeftTopPointForBrokenLine(PointF point, SizeF textSize, double angle, int borderThickness) {
			int cosSign, sinSign;
			CalcAngleQuadrant(angle, out cosSign, out sinSign);
			// For a broken line only the horizontal side is taken from the original angle: any
			// left-pointing angle becomes π and every other angle becomes 0.
			angle = cosSign < 0 ? Math.PI : 0;
			return CalcBorderLeftTopPointForTangentDrawing(point, textSize, angle, borderThickness);
		}
		#endregion

		/// <summary>
		/// Default length. ShouldSerializeLineLength tests against the same 10, so the two must
		/// change together.
		/// </summary>
		int lineLength = 10;
		bool lineVisible = true;
		/// <summary>
		/// Color.Empty means no explicit color, and CreateConnectorGraphicsCommand then picks an
		/// appearance or automatic color.
		/// </summary>
		Color lineColor = Color.Empty;
		LineStyle lineStyle;

		/// <summary>
		/// Color supplied by the appearance. It replaces the automatic color when LineColor is
		/// unset.
		/// </summary>
		protected internal virtual Color ActualConnectorColor { get { return LabelAppearance.ConnectorColor; } }
		[
		Category("Appearance"),
		RefreshProperties(RefreshProperties.All),
		Description("Gets or sets a value which specifies whether the connection lines of series labels are visible."),
		]
		public bool LineVisible {
			get { return lineVisible; }
			set {
				if (value == lineVisible)
					return;
				Changing();
				lineVisible = value;
				Changed();
			}
		}
		[
		Category("Behavior"),
		RefreshProperties(RefreshProperties.All),
		Description("Gets or sets the length of series labels' connection lines.")
		]
		public int LineLength {
			get { return lineLength; }
			set {
				if (value == lineLength)
					return;
				// Lengths outside 0 to 999 throw with a localized message. An equal value returns
				// earlier, so setting the current value again never throws.
				if (value < 0 || value >= 1000)
					throw new ArgumentException(ChartLocalizer.GetString(ChartStringId.MsgIncorrectSeriesLabelLineLength));
				Changing();
				lineLength = value;
				Changed();
			}
		}
		[
		Category("Appearance"),
		RefreshProperties(RefreshProperties.All),
		Description("Gets or sets the color of series labels' connection lines.")
		]
		public Color LineColor {
			get { return lineColor; }
			set {
				if (value == lineColor)
					return;
				Changing();
				lineColor = value;
				Changed();
			}
		}
		[
		Category("Appearance"),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Description("Gets the style settings for the connection lines of series labels."),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public LineStyle LineStyle { get { return lineStyle; } }
		protected ConnectorSeriesLabel() {
			// Created once and never replaced. Assign copies into this instance rather than
			// swapping it.
			this.lineStyle = new LineStyle(this, 1, false);
		}
		private bool ShouldSerializeLineColor() {
			return !lineColor.IsEmpty;
		}
		private bool ShouldSerializeLineVisible() {
			// Only the non-default false is written.
			return !lineVisible;
		}
		private bool ShouldSerializeLineLength() {
			return lineLength != 10;
		}
		/// <summary>
		/// The label needs serializing if the base has anything to write or any connector setting,
		/// including the nested line style, differs from its default.
		/// </summary>
		protected internal override bool ShouldSerialize() {
			return base.ShouldSerialize() || ShouldSerializeLineColor() || ShouldSerializeLineVisible() || ShouldSerializeLineLength() ||
				lineStyle.ShouldSerialize();
		}
		private void ResetLineColor() {
			this.LineColor = Color.Empty;
		}
		/// <summary>
		/// True when the angle is a multiple of π/2, meaning a horizontal or vertical line. For
		/// example, 3π/2 gives 3.0, which equals its rounding, while π/4 gives 0.5 and fails.
		/// </summary>
		private bool IsAngleNormal(double angle) {
			double dAngle = Math.Abs(angle) / (Math.PI / 2d);
			return MathUtils.CompareDoubles(dAngle, Math.Round(dAngle)) == 0;
		}
		/// <summary>
		/// Moves LineLength from startPoint along the angle in radians and keeps Z. Y is subtracted
		/// because screen Y grows downward, so for π/2 and length 10 the end Y is the start Y minus
		/// 10.
		/// </summary>
		internal DiagramPoint CalcEndPoint(float angle, DiagramPoint startPoint) {
			return new DiagramPoint(startPoint.X + Math.Cos(angle) * LineLength, startPoint.Y - Math.Sin(angle) * LineLength, startPoint.Z);
		}
		/// <summary>
		/// Adds the line length to both dimensions because the connector may point in any
		/// direction.
		/// </summary>
		protected internal override SizeF CalcMaxBoundSize(SeriesLabelViewData viewData) {
			SizeF maxSize = base.CalcMaxBoundSize(viewData);
			maxSize.Width += lineLength;
			maxSize.Height += lineLength;
			return maxSize;
		}
		/// <summary>
		/// Returns null when the data is not connector data or the connector is hidden, so callers
		/// must accept getting no command.
		/// </summary>
		protected internal override GraphicsCommand CreateConnectorGraphicsCommand(SeriesLabelViewData viewData, Color color) {
			ConnectorSeriesLabelViewData connViewData = viewData as ConnectorSeriesLabelViewData;
			if (connViewData == null || !connViewData.ConnectorVisible)
				return null;

			// Precedence is an explicit LineColor first, then a non-empty appearance connector
			// color, then CalcLabelAutomaticColor applied to the passed color.
			Color lineColor = LineColor.IsEmpty ? CalcLabelAutomaticColor(color) : LineColor;
			if (LineColor.IsEmpty && !ActualConnectorColor.IsEmpty)
				lineColor = ActualConnectorColor;
			ContainerGraphicsCommand command = new ContainerGraphicsCommand();
			
			GraphicsCommand parent;
			// Horizontal and vertical connectors go straight into the container. Slanted ones are
			// wrapped in a line-antialiasing command.
			if (IsAngleNormal(MathUtils.Degree2Radian(MathUtils.NormalizeDegree(connViewData.Angle))))
				parent = command;
			else {
				parent = new LineAntialiasingGraphicsCommand();
				command.AddChildCommand(parent);
			}
			
			// A zero middle point marks a straight connector from start to finish. Otherwise it is
			// drawn as two segments through the middle point, with all points rounded first.
			if (connViewData.MiddlePoint == DiagramPoint.Zero)
				parent.AddChildCommand(LineStyle.CreateGraphicsCommand(DiagramPoint.Round(connViewData.StartPoint), DiagramPoint.Round(connViewData.FinishPoint),
					new DiagramPoint(0, 0, 1), lineColor, System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.LineCap.Round));
			else {
				parent.AddChildCommand(LineStyle.CreateGraphicsCommand(DiagramPoint.Round(connViewData.StartPoint), DiagramPoint.Round(connViewData.MiddlePoint),
					new DiagramPoint(0, 0, 1), lineColor, System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.LineCap.Round));
				// This second segment is added to the outer container, not to the antialiasing
				// parent.
				command.AddChildCommand(LineStyle.CreateGraphicsCommand(DiagramPoint.Round(connViewData.MiddlePoint), DiagramPoint.Round(connViewData.FinishPoint),
					new DiagramPoint(0, 0, 1), lineColor, System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.LineCap.Round));
			}
			return command;
		}
		/// <summary>
		/// Copies the connector settings only when obj is a connector label.
		/// </summary>
		public override void Assign(ChartElement obj) {
			base.Assign(obj);
			ConnectorSeriesLabel label = obj as ConnectorSeriesLabel;
			if (label == null)
				return;
			lineLength = label.lineLength;
			lineVisible = label.lineVisible;
			lineColor = label.lineColor;
			lineStyle.Assign(label.lineStyle);
		}
	}
}
