/*
 * Holds a series' data filters. Each added filter gets the series as owner, and a filter whose
 * column name fails its own check is rejected with a localized ArgumentException. Each mutation,
 * including a change of ConjunctionMode, runs between Changing() and Changed(). The Changed
 * override clears the bound points when the owner is a Series, then runs the base notification.
 */
namespace DevExpress.XtraCharts {
	using System;
	using System.ComponentModel;
	using DevExpress.Utils;
	using DevExpress.XtraCharts.Localization;
	using System.ComponentModel.Design.Serialization;

	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartCollectionSerializer,DevExpress.XtraCharts.v7.1", 
	 "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public class DataFilterCollection : ChartCollectionBase {
		ConjunctionTypes conjunctionMode = ConjunctionTypes.And;

		[
		Description("Gets or sets the conjunction mode for filter conditions defined by the collection's items."),
		DefaultValue(ConjunctionTypes.And)
		]
		public ConjunctionTypes ConjunctionMode {
			get { return conjunctionMode; }
			set {
				// Setting the current value again returns early, so nothing is notified and no
				// points are cleared.
				if (value != conjunctionMode) {
					Changing();
					conjunctionMode = value;
					Changed();
				}
			}
		}
		[
		Description("Provides indexed access to individual items in the collection.")
		]
		public DataFilter this[int index] { get { return (DataFilter)List[index]; } }

		internal DataFilterCollection(SeriesBase series) {
			Owner = series;
		}
		public int Add(DataFilter filter) {
			filter.Owner = (SeriesBase)Owner;
			if (!filter.CheckColumnName(filter.ColumnName))
				throw new ArgumentException(string.Format(ChartLocalizer.GetString(ChartStringId.MsgIncorrectDataMember), filter.ColumnName));
			Changing();
			int i = base.Add(filter);
			Changed();
			return i;
		}
		public int Add(string columnName, string dataTypeName, DataFilterCondition condition, object val) {
			return Add(new DataFilter(columnName, dataTypeName, condition, val));
		}
		public void AddRange(DataFilter[] coll) {
			Changing();
			// Every filter is checked before base.AddRange runs, so one bad column name throws
			// before any of the filters is added.
			foreach (DataFilter filter in coll) {
				filter.Owner = (SeriesBase)Owner;
				if (!filter.CheckColumnName(filter.ColumnName))
					throw new ArgumentException(string.Format(ChartLocalizer.GetString(ChartStringId.MsgIncorrectDataMember), filter.ColumnName));
			}
			base.AddRange(coll);
			Changed();
		}
		public void Remove(DataFilter filter) {
			Changing();
			base.Remove(filter);
			Changed();
		}
		
		/// <summary>
		/// Cleared points presumably get rebound under the new filter set on the next data binding.
		/// </summary>
		protected internal override void Changed() {
			if (Owner is Series) 
				((Series)Owner).ClearBoundedPoints();
			base.Changed();
		}
	}
}
