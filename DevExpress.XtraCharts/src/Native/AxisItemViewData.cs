/*
 * Base class for axis parts that are laid out one after another. The public Calculate stores the
 * incoming offset as BaseOffset, runs the subclass's layout, and then lets the subclass advance
 * the shared offset so the next item starts past it. InitializeContainer must be called first,
 * because StartOffset and the sign helpers read the container.
 */
namespace DevExpress.XtraCharts.Native {
	public abstract class AxisItemViewData {
		static int ApplySignToValue(int value, bool positiveSign) {
			return positiveSign ? value : -value;
		}

		AxisViewDataContainer container;
		int baseOffset;

		protected abstract void Calculate(INativeGraphics gr, IAxisMapping axisMapping);
		protected abstract void UpdateOffset(ref int offset);
		public abstract void CalculateDiagramBoundsCorrection(RectangleCorrection rectCorrection);

		protected AxisViewDataContainer Container {
			get { return container; }
		}
		protected int BaseOffset {
			get { return baseOffset; }
		}
		protected int StartOffset {
			get { return container.StartOffset; }
		}
		public virtual int BeforeSpacing {
			get { return 0; }
		}

		/// <summary>
		/// Negates the offset when the container's PositiveOffsetSign is false, so 5 becomes -5.
		/// </summary>
		protected int ApplyOffsetSign(int offset) {
			return ApplySignToValue(offset, container.PositiveOffsetSign);
		}
		protected int ApplyOffsetSignInverted(int offset) {
			return ApplySignToValue(offset, !container.PositiveOffsetSign);
		}
		public void InitializeContainer(AxisViewDataContainer container) {
			this.container = container;
		}

		public virtual int CalculateStartOffsetCorrection() {
			return 0;
		}

		public void Calculate(ref int offset, INativeGraphics gr, IAxisMapping axisMapping) {
			baseOffset = offset;
			Calculate(gr, axisMapping);
			UpdateOffset(ref offset);
		}
	}
}
