/*
 * Graphics commands that draw a polygon either through GDI+ or through OpenGL. On the OpenGL path
 * the base class sets a normal from the first three vertices and picks TRIANGLES, QUADS or POLYGON
 * by vertex count. It then wraps the subclass's DrawVertices call between GL.Begin and GL.End.
 * Bounded commands outline the polygon with a pen in GDI+ and emit no vertices in OpenGL. Solid
 * commands fill it in GDI+, and in OpenGL send one color followed by every vertex.
 */
using System;
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	using DevExpress.XtraCharts.GLGraphics;

	public abstract class PolygonGraphicsCommand : GraphicsCommand {
		DiagramPoint[] vertices;

		protected DiagramPoint[] Vertices { get { return vertices; } }

		public PolygonGraphicsCommand(DiagramPoint[] vertices) {
			this.vertices = vertices;
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
			// At least three vertices are required; fewer throws IndexOutOfRangeException.
			DiagramPoint normal = DiagramPoint.CalcNormal(vertices[0], vertices[1], vertices[2]);
			GL.Normal3d(normal.X, normal.Y, normal.Z);

			int polygonType;
			// For example, 3 vertices map to TRIANGLES, 4 to QUADS, and 5 or more to POLYGON.
			if (vertices.Length == 3) 
				polygonType = GLGraphics.GL.TRIANGLES;
			else if (vertices.Length == 4)
				polygonType = GLGraphics.GL.QUADS;
			else
				polygonType = GLGraphics.GL.POLYGON;

			GL.Begin(polygonType);
			DrawVertices();
			GL.End();
		}
		protected abstract void DrawVertices();
	}

	public class BoundedPolygonGraphicsCommand : PolygonGraphicsCommand {
		Color color;
		int thickness;

		public BoundedPolygonGraphicsCommand(DiagramPoint[] vertices, Color color, int thickness) : base(vertices) {
			this.color = color;
			this.thickness = thickness;
		}
		protected override void ExecuteInternal(Graphics gr) {
			// The pen is disposed right after the single draw call.
			using (Pen pen = new Pen(color, thickness))
				gr.DrawPolygon(pen, DiagramPoint.Convert(Vertices));
		}
		protected override void DrawVertices() {}
	}

	public class SolidPolygonGraphicsCommand : PolygonGraphicsCommand {
		Color color;

		public SolidPolygonGraphicsCommand(DiagramPoint[] vertices, Color color) : base(vertices) {
			this.color = color;
		}
		protected override void ExecuteInternal(Graphics gr) {
			using (Brush brush = new SolidBrush(color))
				gr.FillPolygon(brush, DiagramPoint.Convert(Vertices));
		}
		protected override void DrawVertices() {
			float red, green, blue, alpha;
			// The color is set once before the vertices, so every vertex in this Begin/End block
			// shares it.
			OpenGLGraphics.CalculateColorComponents(color, out red, out green, out blue, out alpha);
			GL.Color4f(red, green, blue, alpha);
			foreach (DiagramPoint point in Vertices)
				GL.Vertex3d(point.X, point.Y, point.Z);
		}
	}
}
