/*
 * Keeps an undo stack of XY diagram axis ranges for zooming. Push snapshots the current X and Y
 * ranges before a zoom. Pop restores the latest snapshot, corrects secondary axes and raises a
 * ZoomUndo event. Both ignore non-XY diagrams.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using DevExpress.XtraEditors.ImageUtils;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts.Native {
	public class ZoomCache {
		private class ZoomRanges {
			private AxisRange xRange;
			private AxisRange yRange;

			public AxisRange XRange {
				get {
					return xRange;
				}
			}
			
			public AxisRange YRange {
				get {
					return yRange;
				}
			}

			public ZoomRanges(AxisRange xRange, AxisRange yRange) {
				this.xRange = xRange;
				this.yRange = yRange;
			}
		}

		private Stack stack = new Stack();
		private ZoomKind lastZoomKind = ZoomKind.None;
		
		public bool IsEmpty {
			get {
				return stack.Count == 0;
			}
		}

		public bool Push(Diagram diagram, ZoomKind zoomKind) {
			// Repeated mouse-wheel or keyboard zooms share one entry. For example, wheel, wheel,
			// wheel pushes once, so one Pop undoes all three. A keyboard zoom, a Pop or Clear then
			// allows a new push.
			if ((zoomKind == ZoomKind.MouseWheel ||
				zoomKind == ZoomKind.Keyboard) && zoomKind == this.lastZoomKind)
				return false;

			XYDiagram xyDiagram = diagram as XYDiagram;
			if (xyDiagram == null) return false;

			lastZoomKind = zoomKind;
			// The clones keep the snapshot independent of later changes to the live ranges.
			AxisRange xRange = (AxisRange)xyDiagram.AxisX.Range.Clone();
			AxisRange yRange = (AxisRange)xyDiagram.AxisY.Range.Clone();
			ZoomRanges zoomRanges = new ZoomRanges(xRange, yRange);
			stack.Push(zoomRanges);
			return true;
		}

		public bool Pop(Diagram diagram) {
			if (!(stack.Count > 0))
				return false;
			
			XYDiagram xyDiagram = diagram as XYDiagram;
			if (xyDiagram == null) return false;

			xyDiagram.Changing();
			// Captured before the ranges are assigned, so it can be used for the secondary axis
			// correction and as the old ranges in the event.
			XYDiagramRangeDiapason prevRange = new XYDiagramRangeDiapason(xyDiagram);
			ZoomRanges zoomRanges = (ZoomRanges)stack.Pop();
			xyDiagram.AxisX.Range.Assign (zoomRanges.XRange);
			xyDiagram.AxisY.Range.Assign (zoomRanges.YRange);
			xyDiagram.CorrectSecondaryAxesPositions(prevRange);
			xyDiagram.Chart.Container.OnZoom(new ChartZoomEventArgs(ChartZoomEventType.ZoomUndo, 
				prevRange.XRange, prevRange.YRange, xyDiagram.AxisX.Range, xyDiagram.AxisY.Range));
			xyDiagram.Changed(ChartElementChange.KeepZoomCache);
			lastZoomKind = ZoomKind.None;
			return true;
		}
		
		public void Clear() {
			stack.Clear();
			lastZoomKind = ZoomKind.None;
		}
	}
}
