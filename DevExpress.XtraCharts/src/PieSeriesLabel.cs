/*
 * Holds the pie-specific label settings: a position, which defaults to Outside, and a column
 * indent, which defaults to 0 and must not be negative. Both setters ignore unchanged values and
 * wrap each real change in Changing and Changed notifications. Only non-default values are
 * reported for serialization. Cloning creates a fresh label, and Assign copies both fields from
 * another PieSeriesLabel.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using DevExpress.XtraCharts.Base;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Localization;
using DevExpress.XtraCharts.Serialization;
using System.ComponentModel.Design.Serialization;
using DevExpress.XtraCharts.Design;
namespace DevExpress.XtraCharts {
	[TypeConverter(typeof(PieSeriesLabelTypeConverter))]
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public class PieSeriesLabel : ConnectorSeriesLabel {
		/// <summary>
		/// The appearance is resolved on each read from the pie view section of the label's actual
		/// root appearance.
		/// </summary>
		protected internal override SeriesLabelAppearance LabelAppearance {
			get {
				RootAppearance appearance = CommonUtils.GetActualAppearance(this);
				return appearance.PieSeriesViewAppearance.LabelAppearance;
			}
		}
		PieSeriesLabelPosition position = PieSeriesLabelPosition.Outside;
		int columnIndent = 0;
		[
		Category("Behavior"),
		Description("Gets or sets the position of labels relative to each other and the pie diagram."),
		RefreshProperties(RefreshProperties.All)
		]
		public PieSeriesLabelPosition Position {
			get { return position; }
			set {
				// Reassigning the current value raises no notifications.
				if (value == position) return;
				Changing();
				position = value;
				Changed();
			}
		}
		[
		Description("Gets or sets by how much a column of labels is indented from the pie chart."),
		Category("Behavior"),
		RefreshProperties(RefreshProperties.All)
		]
		public int ColumnIndent {
			get { return columnIndent; }
			set {
				// Equality is checked before the range check, so setting the current value never
				// throws. A negative value throws before Changing is called, which leaves the
				// state untouched.
				if (value == columnIndent)
					return;
				if (value < 0)
					throw new ArgumentException(ChartLocalizer.GetString(
						ChartStringId.MsgIncorrectPieSeriesLabelColumnIndent));
				Changing();
				columnIndent = value;
				Changed();
			}
		}
		PieSeriesView View {
			get {
				// The assertion fires only in debug builds; elsewhere the property returns null
				// when the series view is not a PieSeriesView.
				PieSeriesView view = Series.View as PieSeriesView;
				Debug.Assert(view != null, "view can't be null");
				return view;
			}
		}
		public PieSeriesLabel() {
		}
		bool ShouldSerializePosition() { return position != PieSeriesLabelPosition.Outside; }
		bool ShouldSerializeColumnIndent() { return columnIndent != 0; }
		/// <summary>
		/// True if the base has anything to serialize or either pie property differs from its
		/// default.
		/// </summary>
		protected internal override bool ShouldSerialize() {
			return base.ShouldSerialize() || ShouldSerializePosition() || ShouldSerializeColumnIndent();
		}
		protected override ChartElement CreateObjectForClone() {
			return new PieSeriesLabel();
		}
		public override void Assign(ChartElement obj) {
			base.Assign(obj);
			PieSeriesLabel label = obj as PieSeriesLabel;
			if (label == null) return;
			// The fields are written directly, bypassing the setters, so no notifications are
			// raised and no negative check runs. A source that is not a PieSeriesLabel contributes
			// only its base part.
			position = label.position;
			columnIndent = label.columnIndent;
		}
	}
}
