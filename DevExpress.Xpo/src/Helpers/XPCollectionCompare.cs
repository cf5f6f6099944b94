/*
 * Builds comparers that sort objects by a list of properties, and finds a sorted insertion
 * position. CreateComparer walks the sort columns from last to first, wrapping each new comparer
 * around the previous one. The first column therefore decides the order, and later columns only
 * break ties. ThisComparer sits innermost as the final step. The comparer kind depends on the
 * property type: current-culture string comparison with or without case, Comparer.Default for
 * IComparable types, or hash codes otherwise.
 */
namespace DevExpress.Xpo.Helpers {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using DevExpress.Xpo.DB;

	public class XPCollectionCompare {
		public static IComparer CreateComparer(
			SortingCollection sortColumns, bool caseSensitive, PropertyDescriptorCollection props) {
			IComparer c = new ThisComparer();
			// With columns [Name, Age], the first pass wraps Age around ThisComparer, and the
			// second wraps Name around that result.
			for(int i = sortColumns.Count; --i >= 0;) {
				SortProperty sort = sortColumns[i];
				PropertyDescriptor pd = props.Find(sort.PropertyName, false);
				// A sort property missing from props throws InvalidPropertyPathException.
				if(pd == null)
					throw new DevExpress.Data.Filtering.Exceptions.InvalidPropertyPathException(Res.GetString("MetaData_IncorrectPath", props.ToString(), sort.PropertyName));
				if(typeof(string) == pd.PropertyType) {
					if(!caseSensitive)
						c = new StringInSensitiveComparer(pd, c, sort.Direction);
					else
						c = new StringComparer(pd, c, sort.Direction);
				} else {
					if(!typeof(IComparable).IsAssignableFrom(pd.PropertyType))
						c = new HashComparer(pd, c, sort.Direction);
					else
						c = new DefaultComparer(pd, c, sort.Direction);
				}
			}
			return c;
		}
		/// <summary>
		/// Binary search that returns the first position whose item does not compare less than obj;
		/// the list must already be sorted by cmp.
		/// </summary>
		public static int GetPos(IComparer cmp, object obj, IList objects) {
			int pos = 0;
			for(int len = objects.Count; len > 0;) {
				int part = len & 1;
				len >>= 1;
				// Trace with 5 items that are all less than obj: len 5→2 checks index 2 and pos
				// becomes 3; len 2→1 checks index 4 and pos becomes 4; len 1→0 checks index 4 and
				// pos becomes 5.
				if(cmp.Compare(objects[pos + len], obj) < 0)
					pos += len + part;
			}
			return pos;
		}
		class ThisComparer : IComparer {
			#region IComparer Members
			/// <summary>
			/// Distinct instances always give 1, never less, so an item tied with obj on every
			/// column counts as not less and obj is placed before its ties.
			/// </summary>
			public int Compare(object a, object b) {
				if(object.ReferenceEquals(a, b))
					return 0;
				return 1;
			}
			#endregion
		}
		abstract class BaseComparer : IComparer {
			PropertyDescriptor pd;
			IComparer next;
			SortingDirection dir;
			protected abstract int Compare(object a, object b);
			public BaseComparer(PropertyDescriptor pd, IComparer next,SortingDirection dir) {
				this.pd = pd;
				this.next = next;
				this.dir = dir;
			}
			#region IComparer Members
			int IComparer.Compare(object a, object b) {
				// Both objects' property values are compared; a non-zero result is negated for
				// descending order, and a tie defers to the next comparer.
				int res=Compare(pd.GetValue(a),pd.GetValue(b));
				if(res!=0)
					return dir==SortingDirection.Ascending ? res : -res;
				return next.Compare(a, b);
			}
			#endregion
		}
		sealed class DefaultComparer : BaseComparer {
			public DefaultComparer(PropertyDescriptor pd, IComparer next, SortingDirection dir) : base(pd, next, dir) {
			}
			protected override int Compare(object a, object b) {
				return Comparer.Default.Compare(a, b);
			}
		}
		sealed class HashComparer : BaseComparer {
			public HashComparer(PropertyDescriptor pd, IComparer next, SortingDirection dir) : base(pd, next, dir) {
			}
			protected override int Compare(object a, object b) {
				// Values are ordered by their hash codes; a null value stays null, and
				// Comparer.Default orders null before any non-null value.
				return Comparer.Default.Compare(a != null ? (object)a.GetHashCode() : null, b != null ? (object)b.GetHashCode() : null);
			}
		}
		sealed class StringInSensitiveComparer : BaseComparer {
			private CompareInfo info;
			public StringInSensitiveComparer(PropertyDescriptor pd, IComparer next,SortingDirection dir) : base(pd, next,dir) {
				// The culture's CompareInfo is captured when the comparer is built, so later
				// culture changes do not affect it.
				info = CultureInfo.CurrentCulture.CompareInfo;
			}
			protected override int Compare(object a, object b) {
				return info.Compare((string)a, (string)b, CompareOptions.IgnoreCase);
			}
		}
		sealed class StringComparer : BaseComparer {
			private CompareInfo info;
			public StringComparer(PropertyDescriptor pd, IComparer next, SortingDirection dir) : base(pd, next,dir) {
				info = CultureInfo.CurrentCulture.CompareInfo;
			}
			protected override int Compare(object a, object b) {
				return info.Compare((string)a, (string)b, CompareOptions.None);
			}
		}
	}
}
