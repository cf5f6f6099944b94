/*
 * Lets criteria evaluation read values from DataRow sources. A one-token property path reads a
 * column of the row. A longer path follows the child relation named by its first token to a single
 * child row and evaluates the rest of the path there. Child descriptors are created on first use
 * and kept per relation name. While context caching is on, each child keeps the last nested
 * context it produced, and switching caching off clears these caches through the whole tree.
 */
using System;
using System.Data;
using System.Collections;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using System.Globalization;
using DevExpress.Data.Filtering.Exceptions;
namespace DevExpress.Xpo.DB.Helpers {
    public class DataViewEvaluatorContextDescriptor : EvaluatorContextDescriptor {
		public readonly DataTable Table;
		DataRelation relation;
		object cache;
		bool contextCaching;
		/// <summary>
		/// Marker meaning the lookup found no child row, so a cached "no row" can be told apart
		/// from "nothing cached yet".
		/// </summary>
		static private object noResult = new object();
		/// <summary>
		/// Child descriptors keyed by relation name, filled and reused by GetNestedContext.
		/// </summary>
		Hashtable children = new Hashtable();
		public bool ContextCaching {
			set {
				if(contextCaching == value) return;
				contextCaching = value;
				// While caching is on, the stored context is returned for any source row, so
				// switching caching off is what discards it.
				if(!value) cache = null;
				foreach(DataViewEvaluatorContextDescriptor d in children.Values) d.ContextCaching = value;
			}
		}
		public DataViewEvaluatorContextDescriptor(DataRelation relation) {
			Table = relation.ChildTable;
			this.relation = relation;
		}
		public DataViewEvaluatorContextDescriptor(DataTable table) {
			Table = table;
		}
		public override object GetPropertyValue(object source, EvaluatorProperty propertyPath) {
			if(source == null) return null;
			if(propertyPath.PropertyPathTokenized.Length == 1){
				var sourceRow = (DataRow)source;
				var prop = Table.Columns[propertyPath.PropertyPathTokenized[0]];
				if(prop != null)
					return sourceRow[prop];
				CultureInfo ci = CultureInfo.InvariantCulture;
				const string message = "Can't find property '{0}'";
				var style = new object[] { propertyPath };
				throw new InvalidPropertyPathException(string.Format(ci, message, style));
			} else {
				// For a path such as Order.Customer.Name, the first token names a child relation
				// of the row, and the remaining path is resolved against that child row; a missing
				// child row gives null.
				EvaluatorContext ctx = GetNestedContext(source, propertyPath.PropertyPathTokenized[0]);
				if(ctx == null) return null;
				return ctx.GetPropertyValue(propertyPath.SubProperty);
			}
		}
        public override EvaluatorContext GetNestedContext(object source, string propertyPath) {
            var sourceRow = (DataRow)source;
            var containerDescriptor = (DataViewEvaluatorContextDescriptor)children[propertyPath];
            DataRelation relation;
            if(containerDescriptor == null) {
                relation = sourceRow.Table.ChildRelations[propertyPath];
                containerDescriptor = new DataViewEvaluatorContextDescriptor(relation);
                // A new child takes the current caching mode, because later setter calls reach
                // only children already in the table.
                containerDescriptor.ContextCaching = contextCaching;
                children[propertyPath] = containerDescriptor;
            } else { relation = containerDescriptor.relation; }
            object res;
            if (contextCaching) {
                res = containerDescriptor.cache;
                if (res != null)
                    return res == noResult ? null : (EvaluatorContext)res;
            }
            // A relation used as a nested property may give at most one child row; more is an
            // error, and none gives a null context.
            DataRow[] rows = sourceRow.GetChildRows(relation);
            if (rows.Length > 1)
                throw new ArgumentException("single row expected at '" + propertyPath + "', in real: " + rows.Length);
            EvaluatorContext ret = (rows.Length == 0) ? null : new EvaluatorContext(containerDescriptor, (object)rows[0]);
            if (contextCaching)
                containerDescriptor.cache = ret == null ? noResult : ret;
            return ret;
		}
		public override IEnumerable GetCollectionContexts(object source, string collectionName) {
			DataRelation relation = Table.ChildRelations[collectionName];
			if(relation == null) throw new ArgumentException("not a collection '" + collectionName + "'. Malformed query or internal xpo error");
			DataRow containerRow = (DataRow)source; 
			// Collections get a fresh descriptor for the child table instead of a cached child, so
			// no cached nested context is shared with them.
			return new CollectionContexts(new DataViewEvaluatorContextDescriptor(relation.ChildTable), (IEnumerable)containerRow.GetChildRows(relation));
		}
    }
}
