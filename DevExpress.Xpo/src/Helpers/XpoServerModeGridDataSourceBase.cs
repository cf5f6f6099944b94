/*
 * Exposes persistent objects of one class to a data-bound grid as a read-only list whose rows,
 * groups and summaries come from a cache that a subclass builds on demand. Sort, group, summary
 * and filter settings are stored here, and changing them drops the cache so the next row or count
 * access rebuilds it. FixedCriteria changes and Reload also raise a ListChanged Reset. Criteria
 * are expanded to persistent form before storage and combine into FullCriteria for key lookups and
 * unique-value queries. Server exceptions, whether from the cache or from direct queries, go to
 * ServerExceptionThrown handlers, which decide whether to rethrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.Xpo.DB;
using System.Windows.Forms;
using System.Runtime;
using System.Runtime.CompilerServices;
namespace DevExpress.Xpo.Helpers {
    public abstract class XpoServerModeGridDataSourceBase : IBindingList, ITypedList, IListServer {
        /// <summary>
        /// Cap used when GetUniqueColumnValues is called with maxCount &lt;= 0: the query asks for
        /// one row more than this, and if that many come back an empty array is returned instead of
        /// a truncated list.
        /// </summary>
        const int maxCountOnGetUniqueValues = 10240;
        /// <summary>
        /// The Control created in the constructor; it is used only by HaraKiriInvoker to queue
        /// HardReset onto the thread that created it.
        /// </summary>
        readonly ISynchronizeInvoke haraKiriInvocationHelper;
        int _GroupCount = 0;
        XpoServerModeGridCacheBase _Cache;
        List<XpoServerModeGridSortInfo> _SortInfo;
        List<XpoServerModeGridAggregateItem> _SummaryInfo;
        List<XpoServerModeGridAggregateItem> _TotalSummaryInfo;
        CriteriaOperator _FixedCriteria;
        CriteriaOperator _FilterCriteria;
        Session _Session;
        XPClassInfo _ClassInfo;
        ServerExceptionThrownEventHandler onserverexceptionthrownDelegate;
        ListChangedEventHandler onlistchangedDelegate;
        protected XpoServerModeGridDataSourceBase(
            Session initialSession,
            XPClassInfo initialClassInfo,
            CriteriaOperator initialFixedCriteria) {
            _Session = initialSession;
            _ClassInfo = initialClassInfo;
            // Fixed criteria are expanded once here, so an ArgumentException from ExpandFilter
            // surfaces at construction time.
            _FixedCriteria = ExpandFilter(initialSession, initialClassInfo, initialFixedCriteria);
            // Reading Handle forces the window handle to be created on the constructing thread,
            // because Control.BeginInvoke needs a created handle to marshal calls back to that
            // thread.
            Control c = new Control();
            c.Handle.GetHashCode();
            haraKiriInvocationHelper = c;
        }
        protected abstract XpoServerModeGridCacheBase CreateCache();
        /// <summary>
        /// The cache is built lazily; SoftReset sets the field to null, so the next access creates
        /// a fresh cache and subscribes it to the exception forwarding again.
        /// </summary>
        protected XpoServerModeGridCacheBase Cache {
            get {
                if (_Cache == null) {
                    _Cache = CreateCache();
                    _Cache.ServerExceptionThrown += new ServerExceptionThrownEventHandler(cacheExceptionThrown);
                }
                return _Cache;
            }
        }
        /// <summary>
        /// Rows are read through the cache by index; assigning a row is not supported.
        /// </summary>
        public object this[int index] {
            get {
                return Cache.GetRow(index);
            }
            set {
                throw new NotSupportedException();
            }
        }
        public int Count {
            get {
                return Cache.Count;
            }
        }
        /// <summary>
        /// Returns an empty list until ApplySort runs; ApplySort replaces the list instead of
        /// changing it in place.
        /// </summary>
        public List<XpoServerModeGridSortInfo> SortInfo {
            get {
                if (_SortInfo == null)
                    _SortInfo = new List<XpoServerModeGridSortInfo>();
                return _SortInfo;
            }
        }
        public int GroupCount {
            get { return _GroupCount; }
        }
        public List<XpoServerModeGridAggregateItem> SummaryInfo {
            get {
                if (_SummaryInfo == null)
                    _SummaryInfo = new List<XpoServerModeGridAggregateItem>();
                return _SummaryInfo;
            }
        }
        public List<XpoServerModeGridAggregateItem> TotalSummaryInfo {
            get {
                if (_TotalSummaryInfo == null)
                    _TotalSummaryInfo = new List<XpoServerModeGridAggregateItem>();
                return _TotalSummaryInfo;
            }
        }
        public CriteriaOperator FixedCriteria {
            get {
                return _FixedCriteria;
            }
            // The check uses reference equality, so assigning an equal but distinct criteria
            // object still expands it and resets the list.
            set {
                if (object.ReferenceEquals(_FixedCriteria, value))
                    return;
                _FixedCriteria = ExpandFilter(Session, ClassInfo, value);
                // HardReset drops the cache and also notifies bound controls, unlike a filter
                // change.
                HardReset();
            }
        }
        /// <summary>
        /// Expands persistent aliases in the criteria. If the result would still need in-memory
        /// post-processing, it throws an ArgumentException that names the criteria and the cause.
        /// </summary>
        protected static CriteriaOperator ExpandFilter(IPersistentValueExtractor session, XPClassInfo ci, CriteriaOperator op) {
            ExpandedCriteriaHolder ret = PersistentCriterionExpander.Expand(session, ci, op);
            if (ret.RequiresPostProcessing) {
                throw new ArgumentException(Res.GetString(Res.PersistentAliasExpander_NonPersistentCriteria, CriteriaOperator.ToString(op), ret.PostProcessingCause));
            }
            return ret.ExpandedCriteria;
        }
        protected abstract CriteriaOperator ExtractExpression(PropertyDescriptor propertyDescriptor);
        public CriteriaOperator FilterCriteria {
            get {
                return _FilterCriteria;
            }
            set {
                if (object.ReferenceEquals(_FilterCriteria, value))
                    return;
                _FilterCriteria = ExpandFilter(Session, ClassInfo, value);
                // Only the cache is dropped; no ListChanged event is raised here.
                SoftReset();
            }
        }
        
        public CriteriaOperator FullCriteria {
            get { return FixedCriteria & FilterCriteria; }
        }
        public Session Session {
            get {
                return _Session;
            }
        }
        public XPClassInfo ClassInfo {
            get {
                return _ClassInfo;
            }
        }

        public ISynchronizeInvoke NotificationInvoker
        {
            get { return null; }
            set { }
        }
        /// <summary>
        /// Selects just the key column of at most one object matching both the search and
        /// FullCriteria, with no sorting. It returns null when nothing matches, or when the query
        /// fails and no handler asks for a rethrow.
        /// </summary>
        object FindKeyByCriteria(CriteriaOperator findCriteria) {
            if (Session == null)
                throw new InvalidOperationException("Session not assigned");
            if (ClassInfo == null)
                throw new InvalidOperationException("ClassInfo not assigned");
            CriteriaOperator searchCriteria = findCriteria & FullCriteria;
            CriteriaOperatorCollection propsCol = new CriteriaOperatorCollection();
            propsCol.Add(new OperandProperty(ClassInfo.KeyProperty.Name));
            IList foundColl;
            try {
                foundColl = Session.SelectData(ClassInfo, propsCol, searchCriteria, false, 1, null);
            } catch (Exception e) {
                if(NeedRethrowException(e)) throw;
                return null;
            }
            if (foundColl.Count == 0) return null;
            else return ((IList)foundColl[0])[0];
        }
        /// <summary>
        /// When the column maps directly to the key property, the value is converted to its
        /// persistent form and returned without a query. Otherwise an equality criteria is built
        /// from the column expression.
        /// </summary>
        public object FindKeyByValue(PropertyDescriptor column, object value) {
            CriteriaOperator ex = ExtractExpression(column);
            OperandProperty opAsProp = ex as OperandProperty;
            if (!object.ReferenceEquals(opAsProp, null) && opAsProp.PropertyName == this.ClassInfo.KeyProperty.Name) {
                return ((IPersistentValueExtractor)this.Session).ExtractPersistentValue(value);
            }
            return FindKeyByCriteria(ex == new OperandValue(value));
        }
        public object FindKeyByBeginWith(PropertyDescriptor column, string value) {
            // Builds a Like pattern that matches values starting with the given text; the match is
            // run through FindKeyByCriteria, so it stays within FullCriteria.
            string pat = LikeData.CreateStartsWithPattern(value);
            return FindKeyByCriteria(new BinaryOperator(ExtractExpression(column), new OperandValue(pat), BinaryOperatorType.Like));
        }
        /// <summary>
        /// Null-safe, element-wise comparison: two nulls are equal, one null is not, and items are
        /// compared with object.Equals in order.
        /// </summary>
        static bool IsEquals<T>(List<T> a, List<T> b) {
            if (a == null && b == null)
                return true;
            if (a == null || b == null)
                return false;
            if (a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; i++) {
                if (!object.Equals(a[i], b[i]))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Grid sort, group and summary descriptions are converted to XPO form first. If the group
        /// count and all three lists match the current ones element by element, nothing changes and
        /// the cache is kept.
        /// </summary>
        public void ApplySort(ListSortDescriptionCollection sortInfo, int groupCount, List<ListSourceSummaryItem> summaryInfo, List<ListSourceSummaryItem> totalSummaryInfo) {
            List<XpoServerModeGridSortInfo> newSort = ConvertToXpo(sortInfo);
            // Throws only while a grouping is already active and the new sort list is shorter than
            // the requested group count.
            if (GroupCount != 0 && newSort.Count < groupCount)
                throw new ArgumentException("groupCount");
            List<XpoServerModeGridAggregateItem> newSummary = ConvertToXpo(summaryInfo);
            List<XpoServerModeGridAggregateItem> newTotalSummary = ConvertToXpo(totalSummaryInfo);
            if ((GroupCount == groupCount) && IsEquals(SortInfo, newSort) && IsEquals(SummaryInfo, newSummary) && IsEquals<XpoServerModeGridAggregateItem>(TotalSummaryInfo, newTotalSummary))
                return;
            _SortInfo = newSort;
            _GroupCount = groupCount;
            _SummaryInfo = newSummary;
            _TotalSummaryInfo = newTotalSummary;
            SoftReset();
        }
        /// <summary>
        /// Maps one grid sort description to an XPO sort on the column's expanded expression.
        /// </summary>
        protected XpoServerModeGridSortInfo CreateSortInfo(ListSortDescription d) {
            CriteriaOperator exp = ExtractExpression(d.PropertyDescriptor);
            SortingDirection resultDir = d.SortDirection == ListSortDirection.Ascending ? SortingDirection.Ascending : SortingDirection.Descending;
            OperandProperty asProp = exp as OperandProperty;
            XPClassInfo substituteKeyWithObjectClassinfo = null;
            if (!object.ReferenceEquals(asProp, null)) {
                // A descriptor name ending in '!' marks a column holding a reference. The member
                // path is walked and the last member's ReferenceType is kept, so
                // GetUniqueColumnValues can turn keys back into objects. For a path A.B, that is
                // the class B refers to.
                if(d.PropertyDescriptor.Name.EndsWith("!")) {
                    MemberInfoCollection parts = new MemberInfoCollection(ClassInfo, asProp.PropertyName);
                    substituteKeyWithObjectClassinfo = parts[parts.Count - 1].ReferenceType;
                }
            }
            return new XpoServerModeGridSortInfo(exp, resultDir, substituteKeyWithObjectClassinfo);
        }
        /// <summary>
        /// A null collection yields an empty list, so clearing the sort compares equal to an
        /// unsorted state.
        /// </summary>
        List<XpoServerModeGridSortInfo> ConvertToXpo(ListSortDescriptionCollection sortInfo) {
            List<XpoServerModeGridSortInfo> newSortings = new List<XpoServerModeGridSortInfo>();
            if (sortInfo != null) {
                foreach (ListSortDescription d in sortInfo) {
                    newSortings.Add(CreateSortInfo(d));
                }
            }
            return newSortings;
        }
        List<XpoServerModeGridAggregateItem> ConvertToXpo(List<ListSourceSummaryItem> summaryInfo) {
            List<XpoServerModeGridAggregateItem> newSummary = new List<XpoServerModeGridAggregateItem>();
            if (summaryInfo != null) {
                foreach (ListSourceSummaryItem item in summaryInfo) {
                    newSummary.Add(new XpoServerModeGridAggregateItem(ExtractExpression(item.Descriptor), ConvertAggregate(item.SummaryType), item.Key));
                }
            }
            return newSummary;
        }
        /// <summary>
        /// Any summary type not listed maps to Aggregate.Exists.
        /// </summary>
        Aggregate ConvertAggregate(SummaryItemType summaryItemType) {
            switch (summaryItemType) {
                case SummaryItemType.Min: return Aggregate.Min;
                case SummaryItemType.Max: return Aggregate.Max;
                case SummaryItemType.Count: return Aggregate.Count;
                case SummaryItemType.Average: return Aggregate.Avg;
                case SummaryItemType.Sum: return Aggregate.Sum;
                default: return Aggregate.Exists;
            }
        }
        public string Filter {
            get { return CriteriaOperator.ToString(FilterCriteria); }
            // Parsing goes through FilterCriteria, so the parsed criteria are expanded and the
            // cache is dropped like any other filter change.
            set { FilterCriteria = CriteriaOperator.Parse(value); }
        }
        public List<ListSourceGroupInfo> GetGroupInfo(ListSourceGroupInfo parentGroup) {
            return Cache.GetGroupInfo(parentGroup);
        }
        public int GetRowIndexByKey(object key) {
            return Cache.GetRowIndexByKey(key);
        }
        public object GetRowKey(int index) {
            return Cache.GetRowKey(index);
        }
        public Dictionary<object, object> GetTotalSummary() {
            return Cache.GetTotalSummary();
        }
        /// <summary>
        /// The column expression is passed both as the selected and as the grouped column, so each
        /// distinct value comes back once, ascending. Null values are excluded. includeFilteredOut
        /// widens the criteria from FullCriteria to FixedCriteria alone.
        /// </summary>
        public object[] GetUniqueColumnValues(PropertyDescriptor descriptor, int maxCount, bool includeFilteredOut, bool roundDataTime) {
            XpoServerModeGridSortInfo info = CreateSortInfo(new ListSortDescription(descriptor, ListSortDirection.Ascending));
            CriteriaOperatorCollection attrs = new CriteriaOperatorCollection();
            attrs.Add(info.Expression);
            SortingCollection sorting = new SortingCollection();
            sorting.Add(new SortProperty(CriteriaOperator.ToString(info.Expression), info.Direction));
            CriteriaOperator crit = includeFilteredOut ? FixedCriteria : FullCriteria;
            crit = crit & info.Expression.IsNotNull();
            // For example, maxCount 50 fetches at most 50 values. maxCount 0 fetches up to one
            // past the cap, so an overflow can be detected below.
            int count = maxCount <= 0 ? maxCountOnGetUniqueValues + 1 : maxCount;
            IList selected;
            try {
                selected = Session.SelectData(ClassInfo, attrs, crit, attrs, null, false, count, sorting);
            } catch (Exception e) {
                // When no handler asks for a rethrow, a failed query yields an empty array.
                if (NeedRethrowException(e)) throw;
                return new object[0];
            }
            if (maxCount <= 0 && selected.Count > maxCountOnGetUniqueValues) return new object[0];
            object[] ret = ExtractObjectsArray(selected, roundDataTime);
            // For '!' columns the values are keys, and an XPCursor loads the matching objects of
            // the referenced class in their place.
            if(!object.ReferenceEquals(info.SubstituteKeyWithObjectClassInfo, null)) {
                ret = new System.Collections.ArrayList(new XPCursor(Session, info.SubstituteKeyWithObjectClassInfo, ret)).ToArray();
            }
            return ret;
        }
        /// <summary>
        /// Takes the first column of each row. With roundDataTime and a DateTime first value, each
        /// time is cut to its day and repeated days are skipped. This relies on the ascending sort
        /// keeping equal days together: two times on one day and one on the next give two values.
        /// </summary>
        object[] ExtractObjectsArray(IList selected, bool roundDataTime) {
            if (selected.Count == 0) return new object[0];
            System.Collections.ArrayList list = new System.Collections.ArrayList(selected.Count);
            if (roundDataTime && (((IList)selected[0])[0] is DateTime)) {
                DateTime? lastDate = null;
                foreach (object o in selected) {
                    IList obr = (IList)o;
                    DateTime? curDate = obr[0] as DateTime?;
                    if (!curDate.HasValue)
                        continue;
                    if (curDate.Value.Date == lastDate)
                        continue;
                    // lastDate starts as null, so the first date is always added.
                    lastDate = curDate.Value.Date;
                    list.Add(lastDate);
                }
            } else {
                foreach (object o in selected) {
                    IList obr = (IList)o;
                    object curValue = obr[0];
                    list.Add(curValue);
                }
            }
            return list.ToArray();
        }
        #region IList Members
        int IList.Add(object value) {
            throw new NotSupportedException();
        }
        void IList.Clear() {
            throw new NotSupportedException();
        }
        bool IList.Contains(object value) {
            return ((IList)this).IndexOf(value) >= 0;
        }
        /// <summary>
        /// Any object whose key cannot be read, including objects of other types, gives -1;
        /// otherwise the row index comes from the cache lookup by key.
        /// </summary>
        int IList.IndexOf(object value) {
            object key;
            try {
                key = Session.GetKeyValue(value);
            } catch {
                return -1;
            }
            return GetRowIndexByKey(key);
        }
        void IList.Insert(int index, object value) {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The list is fixed-size and read-only; every mutating IList member throws
        /// NotSupportedException.
        /// </summary>
        bool IList.IsFixedSize {
            get {
                return true;
            }
        }
        bool IList.IsReadOnly {
            get {
                return true;
            }
        }
        void IList.Remove(object value) {
            throw new NotSupportedException();
        }
        void IList.RemoveAt(int index) {
            throw new NotSupportedException();
        }
        #endregion
        #region ICollection Members
        void ICollection.CopyTo(Array array, int index) {
            throw new NotSupportedException();
        }
        bool ICollection.IsSynchronized {
            get {
                return false;
            }
        }
        object ICollection.SyncRoot {
            get {
                return this;
            }
        }
        #endregion
        /// <summary>
        /// Starts before the first row (index -1). Current reads through the list indexer, and
        /// Count is read again on each MoveNext, so every step goes to the cache.
        /// </summary>
        class Enumerator : IEnumerator {
            int i;
            IList list;
            public Enumerator(IList list) {
                this.list = list;
                Reset();
            }
            #region IEnumerator Members
            public object Current {
                get { return list[i]; }
            }
            public bool MoveNext() {
                i++;
                return i < list.Count;
            }
            public void Reset() {
                i = -1;
            }
            #endregion
        }
        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator() {
            return new Enumerator(this);
        }
        #endregion
        #region ITypedList Members
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors) {
            return GetItemProperties(listAccessors);
        }
        protected abstract PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors);
        /// <summary>
        /// Subclasses may override this; by default the list has an empty name.
        /// </summary>
        protected virtual string GetListName(PropertyDescriptor[] listAccessors) {
            return string.Empty;
        }
        string ITypedList.GetListName(PropertyDescriptor[] listAccessors) {
            return GetListName(listAccessors);
        }
        #endregion
        /// <summary>
        /// Queues HardReset asynchronously on the helper control's thread and returns at once, so
        /// the reset and its ListChanged event happen on that thread.
        /// </summary>
        internal void HaraKiriInvoker() {
            haraKiriInvocationHelper.BeginInvoke(new HardResetDelegate(HardReset), null);
        }
        /// <summary>
        /// Drops only the cache; bound controls get no event and see new data on their next read.
        /// </summary>
        void SoftReset() {
            _Cache = null;
        }
        public void HardReset() {
            SoftReset();
            // Reset with index -1 tells bound controls to reread the whole list.
            if (onlistchangedDelegate != null)
                onlistchangedDelegate(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        public void Reload() {
            HardReset();
        }
        /// <summary>
        /// Raises ServerExceptionThrown for exceptions caught here, through the same path as cache
        /// exceptions; the caller rethrows only when a handler set Action to Rethrow.
        /// </summary>
        bool NeedRethrowException(Exception e) {
            ServerExceptionThrownEventArgs ea = new ServerExceptionThrownEventArgs(e);
            cacheExceptionThrown(this, ea);
            return ea.Action == ServerExceptionThrownAction.Rethrow;
        }
		void cacheExceptionThrown(object sender, ServerExceptionThrownEventArgs e) {
            if(onserverexceptionthrownDelegate != null)
				onserverexceptionthrownDelegate(this, e); 
		}
        public event ServerExceptionThrownEventHandler ServerExceptionThrown
        {
            // Synchronized accessors lock the instance, so concurrent subscriptions do not lose
            // handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onserverexceptionthrownDelegate += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onserverexceptionthrownDelegate -= value; }
        }
        #region IBindingList Members
        /// <summary>
        /// Index hints are accepted and ignored, as is RemoveIndex.
        /// </summary>
        void IBindingList.AddIndex(PropertyDescriptor property) {
        }
        object IBindingList.AddNew() {
            throw new NotSupportedException();
        }
        bool IBindingList.AllowEdit {
            get { return false; }
        }
        bool IBindingList.AllowNew {
            get { return false; }
        }
        bool IBindingList.AllowRemove {
            get { return false; }
        }
        /// <summary>
        /// Sorting through IBindingList is rejected; sorting goes through the public ApplySort
        /// overload instead.
        /// </summary>
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) {
            throw new NotSupportedException();
        }
        int IBindingList.Find(PropertyDescriptor property, object key) {
            throw new NotSupportedException();
        }
        bool IBindingList.IsSorted {
            get { throw new NotSupportedException(); }
        }
        public event ListChangedEventHandler ListChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onlistchangedDelegate += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onlistchangedDelegate -= value; }
        }
        void IBindingList.RemoveIndex(PropertyDescriptor property) {
        }
        void IBindingList.RemoveSort() {
            throw new NotSupportedException();
        }
        ListSortDirection IBindingList.SortDirection {
            get { throw new NotSupportedException(); }
        }
        PropertyDescriptor IBindingList.SortProperty {
            get { throw new NotSupportedException(); }
        }
        /// <summary>
        /// Change notification is limited to the Reset events that HardReset raises.
        /// </summary>
        bool IBindingList.SupportsChangeNotification {
            get { return true; }
        }
        bool IBindingList.SupportsSearching {
            get { return false; }
        }
        bool IBindingList.SupportsSorting {
            get { return false; }
        }
        #endregion
    }
}
