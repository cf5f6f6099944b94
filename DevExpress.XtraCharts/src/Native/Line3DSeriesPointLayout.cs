/*
 * Collects the plane and line polygons that make up one series point in a 3D line chart. Callers
 * append arrays with AddPolygons, read them back as arrays, or test whether a polygon belongs to
 * this point.
 */
using System.Collections;

namespace DevExpress.XtraCharts.Native {
	public class Line3DSeriesPointLayout : SeriesPointLayout {
		ArrayList planes = new ArrayList();
		ArrayList lines = new ArrayList();

		public Line3DSeriesPointLayout() {
		}

		public Polygon[] GetPlanes() {
			if(planes == null)
				return new Polygon[0];

			return (Polygon[])planes.ToArray(typeof(Polygon));			
		}
		public Polygon[] GetLines() {
			if(lines == null)
				return new Polygon[0];

			return (Polygon[])lines.ToArray(typeof(Polygon));			
		}

		/// <summary>
		/// Compares with the == operator against every stored plane, then every stored line.
		/// </summary>
		public bool Contains(Polygon polygon) {			
			if(planes != null)
				foreach(object o in planes) {
					Polygon pol = (Polygon)o;
					if(pol == polygon)
						return true;
				}

			if(lines != null)
				foreach(object o in lines) {
					Polygon pol = (Polygon)o;
					if(pol == polygon)
						return true;
				}			
			return false;
		}

		/// <summary>
		/// Null arrays are skipped, and duplicates are not filtered, so repeated calls append
		/// again.
		/// </summary>
		public void AddPolygons(Polygon[] planes, Polygon[] lines) {
			if(planes != null)
				this.planes.AddRange(planes);

			if(lines != null) 
				this.lines.AddRange(lines);
		}
	}
}
