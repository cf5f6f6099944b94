/*
 * Caches arbitrary objects in one process-wide static hashtable, keyed by a series view's type
 * together with the exact X and Y axis objects it is bound to. Callers build a key with
 * CreateKey(Series), look it up with GetHashedObject and store with RegisterHashedObject; nothing
 * here removes entries.
 */
using System;
using DevExpress.XtraCharts.Native;



namespace DevExpress.XtraCharts.Native {
	public class SeriesViewLayoutKey {
		ViewType viewType;
		AxisXBase axisX;
		AxisYBase axisY;

		public SeriesViewLayoutKey(ViewType viewType, AxisXBase axisX, AxisYBase axisY) {
			this.viewType = viewType;
			this.axisX = axisX;
			this.axisY = axisY;
		}
		public override bool Equals(object obj) {
			SeriesViewLayoutKey key = obj as SeriesViewLayoutKey;
			// Axes are compared by reference, so two distinct axis objects with identical settings
			// produce different keys.
			return key != null && this.viewType == key.viewType && (object)this.axisX == (object)key.axisX && (object)this.axisY == (object)key.axisY;
			
		}
		public override int GetHashCode() {
			return (int)viewType ^ axisX.GetHashCode() ^ axisY.GetHashCode();
		}
	}

	public class LayoutRepository {
		static readonly System.Collections.Hashtable hashtable = new System.Collections.Hashtable();

		static SeriesViewLayoutKey CreateKey(SeriesViewBase view, AxisXBase axisX, AxisYBase axisY) {
			ViewType type = SeriesViewFactory.GetViewType(view);
			return new SeriesViewLayoutKey(type, axisX, axisY);
		}
		public static SeriesViewLayoutKey CreateKey(Series series) {
			XYDiagramSeriesViewBase view = series.View as XYDiagramSeriesViewBase;
			// Views that are not XYDiagramSeriesViewBase have no axes and get a null key.
			return view == null ? (SeriesViewLayoutKey)null : CreateKey(view, view.AxisX, view.AxisY);
		}
		public static object GetHashedObject(SeriesViewLayoutKey key) {
			// A missing key and a key stored with a null value both return null.
			return hashtable.Contains(key) ? hashtable[key] :  null;
		}
		public static void RegisterHashedObject(SeriesViewLayoutKey key, object hashedObject) {
			hashtable[key] = hashedObject;
		}
	}  
}
