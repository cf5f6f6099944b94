/*
 * Supplies concrete gradient painters that differ only in which LinearGradientMode they use and in
 * which of the two colors they pass first. Each override is a factory that a GradientPainter or
 * CenterHorizontalGradientPainter base calls. CreateBrush builds a System.Drawing brush over a
 * polygon's bounding rectangle, and the CreateGraphicsCommand overloads build commands for
 * rectangles, quads, vertex polygons, circles and pie slices, with the 3D variants taking plane
 * shapes. A direction is reversed by swapping color and color2 rather than by picking another
 * mode. The two center painters return separate left and right brushes and commands whose color
 * orders mirror each other.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts.Native {
    /// <summary>
    /// With Horizontal mode a LinearGradientBrush blends from its first color at the left edge to
    /// its second at the right edge. Passing color2 first therefore puts color at the right, so the
    /// gradient starts on the right. Every override here uses that same swapped order; changing
    /// only one overload would make that kind of shape blend the other way from the rest.
    /// </summary>
    public class RightToLeftGradientPainter : GradientPainter {
        protected override Brush CreateBrush(IPolygon polygon, Color color, Color color2) {
            // Example: for a rectangle spanning x 0 to 100, x 0 is painted color2 and x 100 is
            // painted color, with a linear blend between them.
            return new LinearGradientBrush((Rectangle)polygon.Rect, color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(
            ZPlaneRectangle rect, Color color, Color color2) {
            // The ZPlaneRectangle is explicitly cast to the PlaneRectangle the command takes;
            // color2, color mirrors the order used in CreateBrush.
            return new GradientRectangleGraphicsCommand((PlaneRectangle)rect, color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand(rect, color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
            // The quad's points become the polygon vertices; the mode and color order match the 2D
            // overloads, so 3D faces blend in the same direction as flat shapes.
            return new GradientPolygonGraphicsCommand(quad.GetPoints(), color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(DiagramPoint[] vertices,
            ZPlaneRectangle boundRectangle, Color color, Color color2) {
            // The vertex array is passed together with boundRectangle as a separate argument; only
            // the trailing colors and mode carry the direction.
            return new GradientPolygonGraphicsCommand(vertices, (PlaneRectangle)boundRectangle, color2, color, 
                LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(
            PointF center, float radius, Color color, Color color2) {
            // Circle commands take a center and radius instead of a rectangle, but the colors are
            // still swapped to keep the right-to-left direction.
            return new GradientCircleGraphicsCommand(center, radius, color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(PointF center, float majorSemiAxis,
            float minorSemiAxis, float startAngle, float sweepAngle, float depth, RectangleF gradientBounds, 
            Color color, Color color2) {
            // The pie command receives gradientBounds as its own rectangle, separate from the
            // ellipse axes, angles and depth; only the two colors and the mode at the end set the
            // direction.
            return new GradientPieGraphicsCommand(center, majorSemiAxis, minorSemiAxis, startAngle,
                sweepAngle, depth, gradientBounds, color2, color, LinearGradientMode.Horizontal);
        }
    }

    /// <summary>
    /// ForwardDiagonal blends from the top-left corner to the bottom-right. Here color is passed
    /// first, so it sits at top-left and color2 at bottom-right, and each override keeps this
    /// unswapped order.
    /// </summary>
    public class TopLeftToBottomRightGradientPainter : GradientPainter {
        protected override Brush CreateBrush(IPolygon polygon, Color color, Color color2) {
            // Example: for a rectangle from (0,0) to (100,100), the corner (0,0) gets color and
            // (100,100) gets color2.
            return new LinearGradientBrush((Rectangle)polygon.Rect, color, color2, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(
            ZPlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand((PlaneRectangle)rect, color, color2, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand(rect, color, color2, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
            return new GradientPolygonGraphicsCommand(quad.GetPoints(), color, color2, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(DiagramPoint[] vertices,
            ZPlaneRectangle boundRectangle, Color color, Color color2) {
            return new GradientPolygonGraphicsCommand(vertices, (PlaneRectangle)boundRectangle, color, color2,
                LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(
            PointF center, float radius, Color color, Color color2) {
            // Same unswapped order and ForwardDiagonal mode as the other overloads in this class.
            return new GradientCircleGraphicsCommand(center, radius, color, color2, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(PointF center, float majorSemiAxis,
            float minorSemiAxis, float startAngle, float sweepAngle, float depth, RectangleF gradientBounds,
            Color color, Color color2) {
            return new GradientPieGraphicsCommand(center, majorSemiAxis, minorSemiAxis, startAngle,
                sweepAngle, depth, gradientBounds, color, color2, LinearGradientMode.ForwardDiagonal);
        }
    }

    /// <summary>
    /// Uses the same ForwardDiagonal mode as TopLeftToBottomRightGradientPainter but swaps the
    /// colors in every override. The two classes differ only in argument order, so a change to one
    /// usually needs the mirrored change in the other.
    /// </summary>
    public class BottomRightToTopLeftGradientPainter : GradientPainter {
        protected override Brush CreateBrush(IPolygon polygon, Color color, Color color2) {
            // Example: for a rectangle from (0,0) to (100,100), (0,0) gets color2 and (100,100)
            // gets color, so the gradient starts at bottom-right.
            return new LinearGradientBrush((Rectangle)polygon.Rect, color2, color, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(
            ZPlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand((PlaneRectangle)rect, color2, color, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand(rect, color2, color, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
            // The 3D quad keeps the swapped order, matching the flat polygon overload.
            return new GradientPolygonGraphicsCommand(quad.GetPoints(), color2, color, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(DiagramPoint[] vertices,
            ZPlaneRectangle boundRectangle, Color color, Color color2) {
            return new GradientPolygonGraphicsCommand(vertices, (PlaneRectangle)boundRectangle, color2, color,
                LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(
            PointF center, float radius, Color color, Color color2) {
            return new GradientCircleGraphicsCommand(center, radius, color2, color, LinearGradientMode.ForwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(PointF center, float majorSemiAxis,
            float minorSemiAxis, float startAngle, float sweepAngle, float depth, RectangleF gradientBounds,
            Color color, Color color2) {
            // Pie slices swap the colors as well, so their direction agrees with rectangles and
            // circles drawn by this painter.
            return new GradientPieGraphicsCommand(center, majorSemiAxis, minorSemiAxis, startAngle,
                sweepAngle, depth, gradientBounds, color2, color, LinearGradientMode.ForwardDiagonal);
        }
    }

    /// <summary>
    /// BackwardDiagonal blends from the top-right corner to the bottom-left. With color passed
    /// first, color lands at top-right and color2 at bottom-left, and every override keeps this
    /// order.
    /// </summary>
    public class TopRightToBottomLeftGradientPainter : GradientPainter {
        protected override Brush CreateBrush(IPolygon polygon, Color color, Color color2) {
            // Example: for a rectangle from (0,0) to (100,100), the corner (100,0) gets color and
            // (0,100) gets color2.
            return new LinearGradientBrush((Rectangle)polygon.Rect, color, color2, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(
            ZPlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand((PlaneRectangle)rect, color, color2, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand(rect, color, color2, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
            // The mode and color order match the rest of the class, so 3D quads follow the same
            // diagonal.
            return new GradientPolygonGraphicsCommand(quad.GetPoints(), color, color2, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(DiagramPoint[] vertices,
            ZPlaneRectangle boundRectangle, Color color, Color color2) {
            return new GradientPolygonGraphicsCommand(vertices, (PlaneRectangle)boundRectangle, color, color2, 
                LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(
            PointF center, float radius, Color color, Color color2) {
            return new GradientCircleGraphicsCommand(center, radius, color, color2, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(PointF center, float majorSemiAxis,
            float minorSemiAxis, float startAngle, float sweepAngle, float depth, RectangleF gradientBounds,
            Color color, Color color2) {
            return new GradientPieGraphicsCommand(center, majorSemiAxis, minorSemiAxis, startAngle,
                sweepAngle, depth, gradientBounds, color, color2, LinearGradientMode.BackwardDiagonal);
        }
    }

    /// <summary>
    /// Swapped counterpart of TopRightToBottomLeftGradientPainter. Passing color2 first puts it at
    /// top-right, leaving color at bottom-left, so the gradient starts there.
    /// </summary>
    public class BottomLeftToTopRightGradientPainter : GradientPainter {
        protected override Brush CreateBrush(IPolygon polygon, Color color, Color color2) {
            // Example: for a rectangle from (0,0) to (100,100), (100,0) gets color2 and (0,100)
            // gets color.
            return new LinearGradientBrush((Rectangle)polygon.Rect, color2, color, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(
            ZPlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand((PlaneRectangle)rect, color2, color, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand(rect, color2, color, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
            return new GradientPolygonGraphicsCommand(quad.GetPoints(), color2, color, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(DiagramPoint[] vertices,
            ZPlaneRectangle boundRectangle, Color color, Color color2) {
            return new GradientPolygonGraphicsCommand(vertices, (PlaneRectangle)boundRectangle, color2, color, 
                LinearGradientMode.BackwardDiagonal);
        }
        /// <summary>
        /// The signature sits on one line here, but the swap matches the other overloads.
        /// </summary>
        protected override GraphicsCommand CreateGraphicsCommand(PointF center, float radius, Color color, Color color2) {
            return new GradientCircleGraphicsCommand(center, radius, color2, color, LinearGradientMode.BackwardDiagonal);
        }
        protected override GraphicsCommand CreateGraphicsCommand(PointF center, float majorSemiAxis,
            float minorSemiAxis, float startAngle, float sweepAngle, float depth, RectangleF gradientBounds,
            Color color, Color color2) {
            return new GradientPieGraphicsCommand(center, majorSemiAxis, minorSemiAxis, startAngle,
                sweepAngle, depth, gradientBounds, color2, color, LinearGradientMode.BackwardDiagonal);
        }
    }

    /// <summary>
    /// The left half blends color2 to color from left to right, and the right half blends color to
    /// color2. Both halves reach color at their shared middle edge and fade outward to color2. Each
    /// left member must stay the mirror of its right member, or the two halves will not meet in the
    /// same color.
    /// </summary>
    public class FromCenterHorizontalGradientPainter : CenterHorizontalGradientPainter {
        protected override Brush CreateLeftBrush(Rectangle rect, Color color, Color color2) {
            // Example: if the left rectangle spans x 0 to 50 and the right spans x 50 to 100, x 0
            // is color2, x 50 is color in both brushes, and x 100 is color2 again.
            return new LinearGradientBrush(rect, color2, color, LinearGradientMode.Horizontal);
        }
        protected override Brush CreateRightBrush(Rectangle rect, Color color, Color color2) {
            return new LinearGradientBrush(rect, color, color2, LinearGradientMode.Horizontal);
        }
        /// <summary>
        /// Left-side commands use the swapped order of CreateLeftBrush, so the command and brush
        /// paths agree.
        /// </summary>
        protected override GraphicsCommand CreateLeftGraphicsCommand(
            ZPlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand((PlaneRectangle)rect, color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateLeftGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand(rect, color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateLeftGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
            return new GradientPolygonGraphicsCommand(quad.GetPoints(), color2, color, LinearGradientMode.Horizontal);
        }
        /// <summary>
        /// Right-side commands keep color first, matching CreateRightBrush, so color sits at the
        /// middle edge.
        /// </summary>
        protected override GraphicsCommand CreateRightGraphicsCommand(
            ZPlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand((PlaneRectangle)rect, color, color2, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateRightGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand(rect, color, color2, LinearGradientMode.Horizontal);
        }
        /// <summary>
        /// The 3D right quad uses the same order as the flat right rectangle.
        /// </summary>
        protected override GraphicsCommand CreateRightGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
            return new GradientPolygonGraphicsCommand(quad.GetPoints(), color, color2, LinearGradientMode.Horizontal);
        }
    }

    /// <summary>
    /// Mirror of FromCenterHorizontalGradientPainter: every left member passes color first and
    /// every right member passes color2 first. Color ends up at the outer left and right edges and
    /// color2 at the shared middle edge.
    /// </summary>
    public class ToCenterHorizontalGradientPainter : CenterHorizontalGradientPainter {
        protected override Brush CreateLeftBrush(Rectangle rect, Color color, Color color2) {
            // Example: with halves spanning x 0 to 50 and x 50 to 100, x 0 and x 100 are color and
            // x 50 is color2.
            return new LinearGradientBrush(rect, color, color2, LinearGradientMode.Horizontal);
        }
        protected override Brush CreateRightBrush(Rectangle rect, Color color, Color color2) {
            return new LinearGradientBrush(rect, color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateLeftGraphicsCommand(
            ZPlaneRectangle rect, Color color, Color color2) {
            // Matches CreateLeftBrush's order, so the left command and the left brush blend the
            // same way.
            return new GradientRectangleGraphicsCommand((PlaneRectangle)rect, color, color2, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateLeftGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand(rect, color, color2, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateLeftGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
            return new GradientPolygonGraphicsCommand(quad.GetPoints(), color, color2, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateRightGraphicsCommand(
            ZPlaneRectangle rect, Color color, Color color2) {
            // The right side swaps the colors, so color2 meets the left half at the middle edge.
            return new GradientRectangleGraphicsCommand((PlaneRectangle)rect, color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateRightGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
            return new GradientRectangleGraphicsCommand(rect, color2, color, LinearGradientMode.Horizontal);
        }
        protected override GraphicsCommand CreateRightGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
            // The 3D right quad keeps the same swap as the other right-side members.
            return new GradientPolygonGraphicsCommand(quad.GetPoints(), color2, color, LinearGradientMode.Horizontal);
        }
    }
}
