/*
 * Provides server-mode rows as persistent objects: it supplies an objects cache, maps grid column
 * names to expanded persistent criteria, and builds its column descriptors once from a
 * semicolon-separated list of property names.
 */
using System;
using System.Text;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
namespace DevExpress.Xpo.Helpers {
	public class XpoServerModeGridObjectDataSource : XpoServerModeGridDataSourceBase {
		string _DisplayableProperties = null;
		public XpoServerModeGridObjectDataSource(Session initialSession, XPClassInfo initialClassInfo, CriteriaOperator initialFixedCriteria, string displayableProperties)
			: base(initialSession, initialClassInfo, initialFixedCriteria) {
			_DisplayableProperties = displayableProperties;
		}
		public string DisplayableProperties {
			get {
				// A null list is stored as empty, so GetItemProperties yields no extra columns.
				if (_DisplayableProperties == null)
					_DisplayableProperties = string.Empty;
				return _DisplayableProperties;
			}
		}
		protected override XpoServerModeGridCacheBase CreateCache() {
			return new XpoServerModeGridObjectsCache(this);
		}
		/// <summary>
		/// Empty or unnamed descriptors map to null. Other names are expanded as property paths and
		/// rejected with ArgumentException when they need in-memory post-processing.
		/// </summary>
		protected override CriteriaOperator ExtractExpression(PropertyDescriptor propertyDescriptor) {
			if (propertyDescriptor == null || propertyDescriptor.Name == null || propertyDescriptor.Name.Length == 0)
				return null;
			CriteriaOperator vop = new OperandProperty(propertyDescriptor.Name);
			ExpandedCriteriaHolder ret = PersistentCriterionExpander.Expand(ClassInfo, Session, vop);
			if (ret.RequiresPostProcessing) {
				throw new ArgumentException(Res.GetString(Res.PersistentAliasExpander_NonPersistentCriteria, CriteriaOperator.ToString(vop), ret.PostProcessingCause));
			}
			return ret.ExpandedCriteria;
		}
		/// <summary>
		/// Built on first request and then reused; later changes to Session or ClassInfo do not
		/// rebuild it.
		/// </summary>
		XPPropertyDescriptorCollection props;
		protected override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) {
			if (props == null) {
				props = new XPPropertyDescriptorCollection(Session, ClassInfo, new PropertyDescriptor[] { });
				// Empty segments, such as those from a trailing or doubled ';', are skipped.
				// Find's result is unused, so each call is made for its effect on the collection.
				string[] names = DisplayableProperties.Split(';');
				foreach (String name in names) {
					if (name.Length > 0)
						props.Find(name, true);
				}
			}
			return props;
		}
	}
}
