/*
 * Extrudes a planar polygon along z into a prism centred on the original plane. For height 4, one
 * copy of the vertices sits at z = -2 and another at z = +2. These two copies become the bases,
 * and each edge becomes a four-vertex lateral face. A triangle gives 2 bases + 3 laterals = 5
 * polygons.
 */
using System;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts.Native
{
	public class Prizm
	{
		public Polygon[] Polygons { get { return polygons; } }
		public Polygon[] Bases { get { return bases; } }
		public Polygon[] Laterals { get { return laterals; } }

		private Polygon[] polygons;
		private Polygon[] bases;
		private Polygon[] laterals;

		public Prizm(Polygon polygon, double height)
		{
			DiagramPoint[] vertices1 = new DiagramPoint[polygon.Vertices.Length];
			DiagramPoint[] vertices2 = new DiagramPoint[polygon.Vertices.Length];
			double z1 = - height / 2;
			double z2 = height / 2;
			for (int i = 0; i < polygon.Vertices.Length; i++)
			{
				vertices1[i] = DiagramPoint.Offset(polygon.Vertices[i], 0, 0, z1);
				vertices2[i] = DiagramPoint.Offset(polygon.Vertices[i], 0, 0, z2);
			}
			bases = new Polygon[2];
			bases[0] = new Polygon(vertices1);
			bases[1] = new Polygon(vertices2);
			laterals = new Polygon[polygon.Vertices.Length];
			for (int i = 0; i < polygon.Vertices.Length; i++)
			{
				int i1 = i;
				// The last vertex wraps to vertex 0, so the closing edge also gets a face.
				int i2 = (i == polygon.Vertices.Length - 1) ? 0 : i + 1;
				laterals[i] = new Polygon(vertices1[i1], vertices1[i2], vertices2[i2], vertices2[i1]);
			}
			// Reverses the bottom base's winding relative to the top base.
			bases[0].InvertVerticesDirection();
			polygons = new Polygon[bases.Length + laterals.Length];
			Array.Copy(bases, 0, polygons, 0, bases.Length);
			// Laterals start at index 2, right after the two bases, so Polygons lists bases first.
			Array.Copy(laterals, 0, polygons, 2, laterals.Length);
		}
	}
}
