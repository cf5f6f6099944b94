/*
 * Turns an argument/value pair into a diagram point in two stages. First, the axis ranges scale
 * each number to an integer offset within the mapping size. Then a transform, built once at
 * construction, swaps the axes for a rotated diagram and mirrors any reversed axis. The projector
 * built from the same bounds is exposed separately for the later step into the bounds'
 * coordinates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts.Native {
	public class XYDiagramMapping : IXYDiagramMapping {
		#region fields and properties
		MatrixTransform transform = new MatrixTransform();
		public MatrixTransform Transform { get { return transform; } }

		bool rotated;
		public bool Rotated { get { return rotated; } }

		public bool XReverse { get { return axisX.Reverse; } }

		public bool YReverse { get { return axisY.Reverse; } }

		Axis axisX;
		public Axis AxisX { get { return axisX; } }

		Axis axisY;
		public Axis AxisY { get { return axisY; } }

		XYDiagramProjector projector;
		public XYDiagramProjector Projector { get { return projector; } }

		Size mappingSize;
		#endregion fields and properties

		public XYDiagramMapping(Rectangle mappingBounds, bool rotated,
			Axis axisX, Axis axisY
			) {
			this.rotated = rotated;
			this.axisX = axisX;
			this.axisY = axisY;
			projector = new XYDiagramProjector(mappingBounds);
			Initialize(mappingBounds);
		}

		#region IXYDiagramMapping implementation
		IXYDiagramProjector IXYDiagramMapping.Projector {
			get { return projector; }
		}
		/// <summary>
		/// The interface route always clips to the axis ranges.
		/// </summary>
		DiagramPoint IXYDiagramMapping.GetDiagramPoint(double argument, double value) {
			return GetDiagramPoint(argument, value, true);
		}
		#endregion // IXYDiagramMapping

		void Initialize(Rectangle mappingBounds) {
			if (rotated)
				InitializeRotatedLayout(mappingBounds);
			else
				InitializeLayout(mappingBounds);
		}

		void InitializeRotatedLayout(Rectangle mappingBounds) {
			// In a rotated layout the argument runs along the height and the value along the
			// width, so the size is stored swapped for the interim coordinates.
			mappingSize = new Size(mappingBounds.Height, mappingBounds.Width);
			transform.Rotate();

			//each possible scaling operator is a "reversing" operator;
			//so, to give axis a clear (default) reversed property -
			//we have to consider this specific

			if (axisX.Reverse) VerticalReverse(mappingBounds);
			// These flips are appended after the swap, so they act on swapped coordinates: the
			// argument now lies on y and is mirrored against the height, while the value is
			// mirrored against the width.
			if (axisY.Reverse) HorizontalReverse(mappingBounds);
		}
		void InitializeLayout(Rectangle mappingBounds) {
			mappingSize = mappingBounds.Size;

			if (axisX.Reverse) HorizontalReverse(mappingBounds);
			if (axisY.Reverse) VerticalReverse(mappingBounds);
		}

		void HorizontalReverse(Rectangle mappingBounds) {
			transform.HorizontalReverse(mappingBounds.Width);
		}

		void VerticalReverse(Rectangle mappingBounds) {
			transform.VerticalReverse(mappingBounds.Height);
		}

		public DiagramPoint GetInterimPoint(double argument, double value, bool doClip) {
			double argCoord = doClip ? axisX.Range.GetInterimCoord(mappingSize.Width, argument) :
				axisX.Range.GetInterimCoordWithoutClipping(mappingSize.Width, argument);
			double valCoord = doClip ? axisY.Range.GetInterimCoord(mappingSize.Height, value) :
				axisY.Range.GetInterimCoordWithoutClipping(mappingSize.Height, value);

			// Math.Round uses banker's rounding by default, so 2.5 gives 2 and 3.5 gives 4.
			Int32 xCoord = (int)Math.Round(argCoord);
			Int32 yCoord = (int)Math.Round(valCoord);

			return new DiagramPoint(xCoord, yCoord);
		}

		public DiagramPoint GetDiagramPoint(double argument, double value, bool doClip) {
			DiagramPoint basePoint = GetInterimPoint(argument, value, doClip);
			return transform.Apply(basePoint);
		}
	}
}
