/*
 * A list wrapper that looks items up by reference identity. Items are stored in List. When IndexOf
 * runs on a list with more than TerminalSize items, it builds Index, a hashtable from each item to
 * its position. Once Index exists, Insert, RemoveAt and the indexer keep it in step with List.
 * Clear discards Index, and it is rebuilt lazily on a later IndexOf.
 */
namespace DevExpress.Xpo.Helpers {
	using System;
	using System.Collections;

	public class ObjectList : IList {
		/// <summary>
		/// At 129 items the first IndexOf builds a 129-entry index; at 128 or fewer it keeps
		/// scanning linearly.
		/// </summary>
		public const int TerminalSize = 128;
		public IDictionary Index;
		public IList List;
		public ObjectList() : this(0) { }
		public ObjectList(int suggestedSize) {
			List = new ArrayList(suggestedSize);
			Index = null;
		}
		public ObjectList(ICollection fillBy) : this(fillBy.Count) {
			foreach(object val in fillBy) Add(val);
		}
		#region IList Members
		public int Add(object value) {
			// Appending at position Count routes through Insert, so an existing index gets the new
			// entry and no positions after it need renumbering.
			int lastIndexOf = Count;
			Insert(lastIndexOf, value);
			return lastIndexOf;
		}
		public void Clear() {
			List.Clear();
			Index = null;
		}
		public bool Contains(object value) {
			// Contains never builds the index itself; it only uses one if IndexOf has already
			// built it.
			if(Index != null) return Index.Contains(value);
			return GetIndexOfByList(value) >= 0;
		}
		int GetIndexOfByIndex(object value) {
			object i = Index[value];
			// A Hashtable returns null for a missing key, which is mapped to -1.
			if(i == null) return -1;
			return (int)i;
		}
		/// <summary>
		/// The scan compares by reference, so an equal but distinct object is skipped and
		/// only the exact instance counts.
		/// </summary>
		int GetIndexOfByList(object value) {
			for(int i = 0; i < List.Count; i++) {
				if(object.ReferenceEquals(List[i], value))
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Keys match only when they are the exact same instance, so two distinct objects that are
		/// equal by value get separate entries.
		/// </summary>
		class DumbEqualityComparer : IEqualityComparer {
			#region IEqualityComparer Members
			bool IEqualityComparer.Equals(object x, object y) {
				return object.ReferenceEquals(x, y);
			}
			int IEqualityComparer.GetHashCode(object obj) {
				return obj.GetHashCode();
			}
			#endregion
		}
		public int IndexOf(object value) {
			if (Index == null && Count > TerminalSize) {
				// Each instance must appear only once, because Hashtable.Add throws on a repeated
				// key.
				Index = new Hashtable(Count, new DumbEqualityComparer());
				for(int i = 0; i < Count; i++) {
					Index.Add(List[i], i);
				}
			}
			if (Index != null) return GetIndexOfByIndex(value);
			return GetIndexOfByList(value);
		}
		/// <summary>
		/// An insert or removal shifts every later item by one, so positions from startIndex to the
		/// end are rewritten; the cost is linear in that tail.
		/// </summary>
		void UpdateIndexes(int startIndex) {
			for (int i = startIndex; i < List.Count; i++) {
				Index[List[i]] = i;
			}
		}
		public void Insert(int index, object value) {
			List.Insert(index, value);
			if(Index != null) {
				// Inserting at 2 into a 200-item list stores value→2, then renumbers the old items
				// 2..199 to 3..200.
				Index.Add(value, index);
				UpdateIndexes(index + 1);
			}
		}
		public bool IsFixedSize {
			get { return false; }
		}
		public bool IsReadOnly {
			get { return false; }
		}
		public void Remove(object value) {
			int index = IndexOf(value);
			if(index < 0) return;
			RemoveAt(index);
		}
		public void RemoveAt(int index) {
			// The item is read before removal so that its key can be dropped from Index.
			object value = this[index];
			List.RemoveAt(index);
			if(Index != null) {
				Index.Remove(value);
				UpdateIndexes(index);
			}
		}
		public object this[int index] {
			get { return List[index]; }
			set {
				// Replacing an item moves no other item, so only the old key is swapped for the
				// new one at the same position.
				if(Index != null) {
					object val = this[index];
					Index.Remove(val);
					Index.Add(value, index);
				}
				List[index] = value;
			}
		}
		#endregion
		#region ICollection Members
		public void CopyTo(Array array, int index) {
			List.CopyTo(array, index);
		}
		public int Count {
			get { return List.Count; }
		}
		public bool IsSynchronized {
			get { return false; }
		}
		public object SyncRoot {
			get { return this; }
		}
		#endregion
		#region IEnumerable Members
		public IEnumerator GetEnumerator() {
			return List.GetEnumerator();
		}
		#endregion
	}
}
