/*
 * Records, for one series, which kinds of incompatibility were found and the master series each
 * was found against, keyed by SeriesIncompatibilityType, and joins them into one localized
 * message.
 */
using System;
using System.Collections;
using System.Text;

namespace DevExpress.XtraCharts.Native {
	public class SeriesIncompatibilityInfo {
		#region static
		const string messagePostfix = ",\r\n";
		#endregion

		Hashtable hash = new Hashtable();
		/// <summary>
		/// Counts distinct types; replacing an existing entry leaves it unchanged.
		/// </summary>
		int count = 0;

		public Series this[SeriesIncompatibilityType type] { get { return hash[type] as Series; } }
		public int Count { get { return count; } }

		string SeriesIncompatibilityTypeToString(SeriesIncompatibilityType type) {
			switch(type) {
				case SeriesIncompatibilityType.ByViewType:
					return "ViewType";
				case SeriesIncompatibilityType.ByArgumentScaleType:
					return "ArgumentScaleType";
				case SeriesIncompatibilityType.ByValueScaleType:
					return "ValueScaleType";
				default:
					throw new DefaultSwitchException();
			}
		}
		string ConstructMessage(SeriesIncompatibilityType type) {
			// An unrecorded type yields an empty string, so the switch only ever sees stored
			// types.
			if(!hash.ContainsKey(type))
				return String.Empty;
			Series series = this[type];
			// A null master series is reported under the name SeriesTemplate.
			string name = series != null ? series.Name : "SeriesTemplate";
			return String.Format(Localization.ChartLocalizer.GetString(Localization.ChartStringId.IncompatibleSeriesMessage),
				SeriesIncompatibilityTypeToString(type), name);
		}
		public string ConstructMessage() {
			string result = String.Empty;
			// Enum.GetValues orders types by underlying value, so message order is independent of
			// insertion order.
			Array types = Enum.GetValues(typeof(SeriesIncompatibilityType));
			foreach(SeriesIncompatibilityType type in types) {
				string message = ConstructMessage(type);
				if(message != String.Empty)
					result += message + messagePostfix;
			}
			if(result != String.Empty) {
				// Drops the trailing separator and closes with a period: two recorded types give
				// "A,\r\nB.".
				result = result.Remove(result.Length - messagePostfix.Length, messagePostfix.Length);
				result += ".";
			}
			return result;
		}
		public void AddIncompatibility(SeriesIncompatibilityType type, Series masterSeries) {
			if(hash.ContainsKey(type))
				hash[type] = masterSeries;
			else {
				hash.Add(type, masterSeries);
				count++;
			}
		}
	}
}
