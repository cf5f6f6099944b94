/*
 * Holds the data member names for a series' values, one entry per value dimension. Writing through
 * the indexer or AddRange checks each name against the owner's data source and value scale type.
 * The change is then wrapped in the owner's Changing/Changed notifications, and for a Series its
 * bound points are also cleared. ToString joins the names with ';' and the string constructor
 * splits on it. That constructor sets no owner, so checks and notifications are skipped.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraCharts.Localization;
using DevExpress.XtraCharts.Native;
namespace DevExpress.XtraCharts {
	[ListBindable(false)]
	public class ValueDataMemberCollection : CollectionBase {
		const char separator = ';';
		SeriesBase owner;
        [System.ComponentModel.Description("Provides indexed access to individual items in the collection.")]
        public string this[int index] {
            get { return (string)List[index]; }
			set {
				// Validation runs before Changing, so a rejected name leaves both the list and the
				// owner untouched.
				if (value != this[index]) {
					CheckDataMember(value);
					Changing();
					List[index] = value;
					Changed();
				}
			}
		}
		internal SeriesBase Owner {
			get { return owner; }
		}
		internal ValueDataMemberCollection(string str) {
			str.Trim();
			// Each part is trimmed, so "A; B" becomes "A" and "B".
			string[] strs = str.Split(separator);
			for (int i = 0; i < strs.Length; i++)
				InnerList.Add(strs[i].Trim());
		}
		internal ValueDataMemberCollection(SeriesBase owner) {
			this.owner = owner;
			InnerList.Add("");
		}
		/// <summary>
		/// Pads with empty strings or cuts from the end; for example, Count 1 and dimension 3
		/// appends two empty entries. Going through InnerList raises no change notification.
		/// </summary>
		internal void SetDimension(int dimension) {
			if (dimension > Count) {
				for (int i = Count; i < dimension; i++)
					InnerList.Add(string.Empty);
			}
			else {
				if (dimension < Count)
					InnerList.RemoveRange(dimension, Count - dimension);
			}
		}
		internal bool IsEmpty() {
			foreach (string dataMember in InnerList)
				if (dataMember != null && dataMember != string.Empty)
					return false;
			return true;
		}
		internal string[] GetArray() {
			string[] array = new string[InnerList.Count];
			InnerList.CopyTo(array, 0);
			return array;
		}
		void CheckDataMember(string dataMember) {
			// Skipped for an empty name, a missing owner or an owner that is loading. A member
			// that exists but does not fit the scale type gets the incompatible-type message; any
			// other failure gets the incorrect-member message.
			if (dataMember == string.Empty || owner == null || owner.Loading)
				return;
			object dataSource = owner.GetDataSource();
			if (!BindingHelper.CheckDataMember(dataSource, dataMember, owner.ValueScaleType)) {
				if (BindingHelper.CheckDataMember(dataSource, dataMember))
					throw new ArgumentException(String.Format(ChartLocalizer.GetString(ChartStringId.MsgIncompatibleValueDataMember), 
						dataMember, SeriesPointScale.CreateInstance(owner.ValueScaleType).Name));
				else
					throw new ArgumentException(String.Format(ChartLocalizer.GetString(ChartStringId.MsgIncorrectDataMember), dataMember));
			}			
		}
		internal void Changing() {
			if (owner != null)
				owner.Changing();
		}
		internal void Changed() {
			if (owner is Series)
				((Series) owner).ClearBoundedPoints();
			if (owner != null)
				owner.Changed();
		}
		/// <summary>
		/// Replaces the whole contents rather than appending. On any exception the saved contents
		/// are restored and the exception is rethrown.
		/// </summary>
		public void AddRange(string[] coll) {
			ArrayList savedList = new ArrayList(InnerList);
			try {
				InnerList.Clear();
				for (int i = 0; i < coll.Length; i++)
					CheckDataMember(coll[i]);
				Changing();
				InnerList.AddRange(coll);
				Changed();
			}
			catch {
				InnerList.Clear();
				InnerList.AddRange(savedList);
				throw;
			}
		}
		/// <summary>
		/// Copies the entries directly, with no validation or owner notification.
		/// </summary>
		public virtual void Assign(ValueDataMemberCollection collection) {
			InnerList.Clear();
			for (int i = 0; i < collection.InnerList.Count; i++)
				InnerList.Add(collection[i]);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		/// <summary>
		/// Equal only when both hold the same number of entries and each string matches ordinally
		/// at the same position.
		/// </summary>
		public override bool Equals(object obj) {
			ValueDataMemberCollection dmc = obj as ValueDataMemberCollection;
			if (dmc != null && dmc.InnerList.Count == InnerList.Count) {
				for (int i = 0; i < InnerList.Count; i++)
					if ((string)dmc.InnerList[i] != (string)InnerList[i])
						return false;
				return true;
			}
			return false;
		}
		public override string ToString()
		{
			return String.Join(System.Convert.ToString(separator), GetArray());
		}
	}
}
