/*
 * A type converter that gives designers a fixed drop-down of data sources. The list holds null
 * plus the components found by the IListSource and IList reference converters, minus any component
 * marked as not list-bindable.
 */
namespace DevExpress.XtraCharts.Native {
	using System.ComponentModel;
	using System.Collections;

	public class DataSourceTypeConverter : ReferenceConverter {
		ReferenceConverter listConverter;

		static void FillStandardValues(TypeConverter.StandardValuesCollection coll, ArrayList arr) {
			foreach(object component in coll) {
				if(component != null) {
					// A component with no ListBindableAttribute is kept; only an explicit false
					// leaves it out.
					ListBindableAttribute lb = (ListBindableAttribute)TypeDescriptor.GetAttributes(component)[typeof(ListBindableAttribute)];
					if(lb == null || lb.ListBindable)
						arr.Add(component);
				}
			}
		}

		public DataSourceTypeConverter() : base(typeof(IListSource)) {
			listConverter = new ReferenceConverter(typeof(IList));
		}
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			return true;
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			return true;
		}
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			ArrayList arl = new ArrayList();
			// Null comes first so that the source can be cleared. A component that implements both
			// interfaces is not de-duplicated and may appear twice.
			arl.Add(null);
			FillStandardValues(base.GetStandardValues(context), arl);
			FillStandardValues(listConverter.GetStandardValues(context), arl);
			return new TypeConverter.StandardValuesCollection(arl);
		}
	}
}
