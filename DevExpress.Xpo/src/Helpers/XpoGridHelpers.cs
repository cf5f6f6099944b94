/*
 * Describes groups and the sort and aggregate settings for server-mode grid data.
 * XpoListSourceGroupInfo holds a group's start index, its child groups and two summary
 * dictionaries. The sort and aggregate classes define equality and hashing, so they can be
 * compared or used as keys in hashed collections.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo.Helpers {
    public class XpoListSourceGroupInfo : ListSourceGroupInfo {
        public int StartIndex;
        public List<ListSourceGroupInfo> ChildrenGroups;
        /// <summary>
        /// Each instance gets its own Summary dictionary. TotalSummary is a separate dictionary.
        /// </summary>
        Dictionary<object, object> _Summary = new Dictionary<object, object>();
        public Dictionary<object, object> TotalSummary = new Dictionary<object, object>();
        public override Dictionary<object, object> Summary {
            get {
                return _Summary;
            }
        }
    }
    public class XpoServerModeGridSortInfo {
        public readonly CriteriaOperator Expression;
        public readonly SortingDirection Direction;
        public readonly XPClassInfo SubstituteKeyWithObjectClassInfo;
        public XpoServerModeGridSortInfo(CriteriaOperator expression, SortingDirection direction, XPClassInfo substituteKeyWithObjectClassInfo) {
            // Expression is required. Direction and the substitute class info may be any value,
            // including null for the latter.
            if (object.ReferenceEquals(expression, null)) throw new ArgumentNullException("expression");
            this.Expression = expression;
            this.Direction = direction;
            SubstituteKeyWithObjectClassInfo = substituteKeyWithObjectClassInfo;
        }
        public override bool Equals(object obj) {
            XpoServerModeGridSortInfo info = obj as XpoServerModeGridSortInfo;
            if (info == null) return false;
            // SubstituteKeyWithObjectClassInfo plays no part in equality, so two sorts that differ
            // only in it compare equal.
            return Object.Equals(Expression, info.Expression) && Direction == info.Direction;
        }
        public override int GetHashCode() {
            if (object.ReferenceEquals(Expression, null))
                return Direction.GetHashCode();
            // XORs the direction and expression hashes, the same two fields Equals compares.
            return Direction.GetHashCode() ^ Expression.GetHashCode();
        }
    }
    public class XpoServerModeGridAggregateItem {
        public readonly object Key;
        public readonly Aggregate AggregateType;
        public readonly CriteriaOperator Expression;
        public XpoServerModeGridAggregateItem(CriteriaOperator expression, Aggregate aggregateType, object key) {
            this.Expression = expression;
            this.AggregateType = aggregateType;
            this.Key = key;
        }
        public override bool Equals(object obj) {
            XpoServerModeGridAggregateItem info = obj as XpoServerModeGridAggregateItem;
            if (info == null) return false;
            // Key is matched by reference, not by value, while Expression is matched by value.
            return object.ReferenceEquals(Key, info.Key) && AggregateType == info.AggregateType && Object.Equals(Expression, info.Expression);
        }
        public override int GetHashCode() {
            // The hash uses Key alone, and a null Key gives 0. This stays consistent with Equals,
            // because equal items share the same Key reference.
            if (Key == null) return 0;
            return Key.GetHashCode();
        }
    }
}
