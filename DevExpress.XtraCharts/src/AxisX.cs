/*
 * Defines the primary X axis of an XY diagram by fixing the base axis defaults (a localized name,
 * Near alignment, scroll bar visibility from the diagram's X-axis scroll bar option) and supplying
 * X grid lines and clone instances. The obsolete GetScaleInternalValue overloads convert a
 * DateTime or qualitative string into the axis's internal numeric value only after checking that
 * the scale type matches.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Localization;

namespace DevExpress.XtraCharts {
	[
	DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")
	]
	public class AxisX : AxisXBase {
		/// <summary>
		/// Being static readonly, this is resolved once at type initialization, so every axis
		/// created later uses the localized text current at that moment.
		/// </summary>
		internal static readonly string DefaultName = ChartLocalizer.GetString(ChartStringId.PrimaryAxisXName);
		protected override AxisAlignment DefaultAlignment { get { return AxisAlignment.Near; } }
		protected override bool ScrollBarVisible { get { return XYDiagram.ScrollBarOptions.XAxisScrollBarVisible; } }
		[
		EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		NonTestableProperty
		]
		public new string Name {
			get { return base.Name; }
			set { base.Name = value; }
		}
		protected internal AxisX(XYDiagram diagram) : base(DefaultName, diagram) { }
		protected override ChartElement CreateObjectForClone() {
			// The clone starts with a null diagram rather than this axis's diagram.
			return new AxisX(null);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obsolete("This method is obsolete now. Use the axis elements' AxisValue properties instead.")]
		public double GetScaleInternalValue(DateTime dateTimeValue) {
			if(ScaleType != ScaleType.DateTime) 
				throw new InvalidScaleTypeException(ChartLocalizer.GetString(ChartStringId.MsgInvalidScaleType));
			return CalculateInternalValue(dateTimeValue);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obsolete("This method is obsolete now. Use the axis elements' AxisValue properties instead.")]
		public double GetScaleInternalValue(string qualitativeValue) {
			if(ScaleType != ScaleType.Qualitative) 
				throw new InvalidScaleTypeException(ChartLocalizer.GetString(ChartStringId.MsgInvalidScaleType));
			return CalculateInternalValue(qualitativeValue);
		}
		protected override GridLines CreateGridLines() {
			return new GridLinesX(this);
		}		
	}
}
