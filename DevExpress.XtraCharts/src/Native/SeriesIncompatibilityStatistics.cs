/*
 * Maps each series to its SeriesIncompatibilityInfo, creating the info lazily on the first Add for
 * that series. The indexer returns null for a series with nothing recorded, a null series is
 * rejected, and Clear drops every entry.
 */
using System;
using System.Collections;

namespace DevExpress.XtraCharts.Native {
	public class SeriesIncompatibilityStatistics {
		Hashtable hash = new Hashtable();

		public SeriesIncompatibilityInfo this[Series series] { get { return hash[series] as SeriesIncompatibilityInfo; } }

		SeriesIncompatibilityInfo GetIncompatibilityInfo(Series series) {
			SeriesIncompatibilityInfo info = this[series];
			if(info == null) {
				info = new SeriesIncompatibilityInfo();
				hash.Add(series, info);
			}
			return info;
		}
		public void Add(Series series, SeriesIncompatibilityType type, Series masterSeries) {
			if(series == null)
				throw new ArgumentNullException("series");
			SeriesIncompatibilityInfo info = GetIncompatibilityInfo(series);
			info.AddIncompatibility(type, masterSeries);
		}
		public void Clear() {
			hash.Clear();
		}
	}
}
