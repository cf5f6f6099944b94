/*
 * Gives each distinct string argument an ordinal position, keeping arguments in the order in which
 * series points present them across all series. Storage holds the ordered list together with a
 * sorted lookup of the same strings. The lookup answers membership at once, but it fills in
 * positions only on the first index query after its flag is reset.
 */
using System;
using System.Collections;

namespace DevExpress.XtraCharts.Native {
	public class QualitativeMap {
		Storage storage = new Storage();
		public string this[int index] { get { return storage[index]; } }
		public int this[string argument] { get { return storage[argument]; } }
		public int Count { get { return storage.Count; } }

		/// <summary>
		/// Collects the distinct unknown arguments that follow point i, up to the first one already
		/// stored. It returns that stored argument's list index, or -1 if none follows.
		/// </summary>
		int FillNextsList(Series series, int i, ArrayList nexts, string argument_i) {
			nexts.Clear();
			for(int j = i+1; j < series.ActualPoints.Count; j++) {
				string argument_j = series.ActualPoints[j].Argument;
				if(argument_j == argument_i)
					continue;
				if(nexts.IndexOf(argument_j) >= 0)
					continue;
				if(storage.Find(argument_j))
					return storage.IndexOf(argument_j);
				nexts.Add(argument_j);
			}
			return -1;
		}

		void UpdateSeries(Series series)	{
			ArrayList nexts = new ArrayList();
			int i = 0;
			while(i < series.ActualPoints.Count) {
				string argument = series.ActualPoints[i].Argument;
				if(storage.Find(argument)) {
					i++;
					continue;
				}
				// Example: with storage A, C and points B, X, C, nexts is X and pos is 1.
				// Inserting X and then B at position 1 gives A, B, X, C.
				int pos = FillNextsList(series, i, nexts, argument);
				if(pos == -1) {
					storage.Add(argument);
					storage.AddRange(nexts);
				}	else {
					storage.InsertRange(pos, nexts);
					storage.Insert(pos, argument);
				}
				i += nexts.Count + 1;
			}
		}
		public void AddTail(string value) {
			if(!storage.Find(value)) {
				storage.ResetSearchList();
				storage.Add(value);
			}
		}
		public void AddHead(string value) {
			if(!storage.Find(value)) {
				// Inserting at the head shifts every index, so the cached positions are marked
				// stale before the next lookup by string.
				storage.ResetSearchList();
				storage.Insert(0, value);
			}
		}
		public void Update(Series[] series) {
			storage.Clear();
			foreach(Series s in series)
				UpdateSeries(s);
		}

		class Storage {
			ArrayList list = new ArrayList();
			SortedList searchList = new SortedList();
			bool searchListSynchronized = false;
			
			public int Count { 
				get { return list.Count; } 
			}

			public string this[int index] { 
				get { 
					return (( index >= 0 ) && ( index < this.Count )) ? (string)list[index] : String.Empty; 
				} 
			}
			public int this[string argument] {
				get {
					// Keys added since the last synchronization hold null, so the positions are
					// refreshed first; an unknown string returns -1.
					if(!searchListSynchronized)
						SychronizeSearchList();
					object val = searchList[argument]; 
					return val != null ? (int)val : -1;
				}
			}

			void AddToSearchList(string value) {
				searchList.Add(value, null);
			}
			void AddToSearchList(ICollection values) {
				foreach(string value in values)
					AddToSearchList(value);
			}
			void SychronizeSearchList() {
				for(int i = 0; i < list.Count; i++)
					searchList[list[i]] = i;
				searchListSynchronized = true;
			}

			public int IndexOf(string value) { 
				return list.IndexOf(value); 
			}
			public bool Find(string value) {
				return searchList.ContainsKey(value);
			}
			public void Add(string value) { 
				list.Add(value);
				AddToSearchList(value);
			}
			public void AddRange(ICollection values) { 
				list.AddRange(values);
				AddToSearchList(values);
			}
			public void Insert(int index, string value) {
				list.Insert(index, value);
				AddToSearchList(value);
			}
			public void InsertRange(int index, ICollection values) { 
				list.InsertRange(index, values);
				AddToSearchList(values);
			}
			public void Clear() {
				list.Clear();
				searchList.Clear();
				ResetSearchList();
			}
			public void ResetSearchList() {
				searchListSynchronized = false;
			}
		}
	}
}
