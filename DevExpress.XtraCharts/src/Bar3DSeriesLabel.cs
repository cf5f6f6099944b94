/*
 * Defines the connector label used by 3D bar series. It starts hidden and always writes its
 * Visible value during serialization. Its appearance defaults come from the 3D bar section of the
 * active root appearance, and it hides the inherited Shadow from property grids and code
 * serialization. A nested type converter lets design-time code generation rebuild a label through
 * its parameterless constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Drawing.Design;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts {
	[TypeConverter(typeof(Bar3DSeriesLabelTypeConverter))]
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public class Bar3DSeriesLabel : ConnectorSeriesLabel {
		
		protected internal override SeriesLabelAppearance LabelAppearance { get { 
			RootAppearance rootAppearance = CommonUtils.GetActualAppearance(this);
			return rootAppearance.Bar3DSeriesViewAppearance.LabelAppearance;
		} }
		/// <summary>
		/// Returning true even for the default false keeps Visible in every serialized output.
		/// </summary>
		protected override bool ShouldSerializeVisible() {
			return true;
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Overrides the SimpleSeriesLabel.Shadow property."), NonTestableProperty]
		public new Shadow Shadow { get { return base.Shadow; } }

		public Bar3DSeriesLabel() : base() {
			// A new 3D bar label stays invisible until Visible is set.
			this.SetVisible(false);
		}
		/// <summary>
		/// Gives the clone routine an instance of this exact type rather than the base type.
		/// </summary>
		protected override ChartElement CreateObjectForClone() {
			return new Bar3DSeriesLabel();
		}

		internal class Bar3DSeriesLabelTypeConverter : ExpandableObjectConverter {
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				return destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) || base.CanConvertTo(context, destinationType);
			}
			/// <summary>
			/// The descriptor names the empty constructor with no arguments and is marked
			/// incomplete (false), so the serializer also emits the label's property values after
			/// construction.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
					ConstructorInfo ci = typeof(Bar3DSeriesLabel).GetConstructor(new Type[] { });
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
