/*
 * Defines the plain area series view type. It supplies the designer's large and small images and
 * the localized display name, and returns a fresh instance when cloned. Its nested converter lets
 * design-time code serialization recreate the view through its parameterless constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Security.Permissions;
using DevExpress.XtraCharts.Designer.Native;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Localization;

namespace DevExpress.XtraCharts {
	[TypeConverter(typeof(AreaSeriesView.TypeConverter))]
	public class AreaSeriesView : AreaSeriesViewBase {
#region TypeConverter
		/// <summary>
		/// The InstanceDescriptor names the parameterless constructor with no arguments; because
		/// the descriptor is marked incomplete, the serializer must write the property values
		/// separately.
		/// </summary>
		internal class TypeConverter : ExpandableObjectConverter {
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) {
					ConstructorInfo ci = typeof(AreaSeriesView).GetConstructor(new Type[] { });
					return new InstanceDescriptor(ci, null, false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
#endregion
#region Image
		/// <summary>
		/// Each read builds a new Bitmap from the embedded resource stream, so every caller
		/// receives its own image object.
		/// </summary>
		protected internal override System.Drawing.Image Image { get { return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.XtraCharts.Images.areas.bmp")); } }
		protected internal override System.Drawing.Image SmallImage { get { return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.XtraCharts.Images.areas_s.bmp")); } }
		protected internal override string StringId { get { return ChartLocalizer.GetString(ChartStringId.SvnArea); } }
#endregion
		/// <summary>
		/// Supplies a new default instance of this exact type as the target of a clone.
		/// </summary>
		protected override ChartElement CreateObjectForClone() {
			return new AreaSeriesView();
		}
	}
	
}
