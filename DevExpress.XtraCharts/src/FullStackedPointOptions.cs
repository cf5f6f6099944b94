/*
 * Point options for full-stacked series: they add a nested percent-settings object to the base
 * point options and carry it through serialization checks, copying and equality.
 */
using System;
using System.Drawing.Text;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
namespace DevExpress.XtraCharts {
	public abstract class FullStackedPointOptions : PointOptions {
		/// <summary>
		/// Created once in the constructor, with this instance as owner, and never replaced; the
		/// designer serializes its contents rather than the reference.
		/// </summary>
		PercentOptions percentOptions;
		[ Description("Gets the settings that relate to presenting point values as percents."),
		TypeConverter(typeof(ExpandableObjectConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PercentOptions PercentOptions {
			get { return percentOptions; }
		}
		protected internal override bool ShouldSerialize() {
			// Worth serializing if either the base options or the percent settings say so.
			return base.ShouldSerialize() || percentOptions.ShouldSerialize();
		}
		public FullStackedPointOptions() : base() {
			this.percentOptions = new PercentOptions(this);
		}
		/// <summary>
		/// Base settings are always copied, but percent settings are copied only when the source is
		/// also full-stacked options.
		/// </summary>
		public override void Assign(ChartElement obj) {
			base.Assign(obj);
			FullStackedPointOptions point = obj as FullStackedPointOptions;
			if (point == null)
				return;
			percentOptions.Assign(point.percentOptions);
		}
		public override bool Equals(object obj) {
			FullStackedPointOptions point = obj as FullStackedPointOptions;
			return point != null && base.Equals(obj) && percentOptions.Equals(point.percentOptions);
		}
		/// <summary>
		/// Uses only base state, so objects that are equal under Equals still hash alike.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
