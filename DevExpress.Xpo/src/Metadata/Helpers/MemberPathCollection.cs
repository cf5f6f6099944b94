/*
 * Holds member paths, each a MemberInfoCollection tied to a class; constructors build one path
 * from a single member or several from a semicolon-separated string, all resolved against the same
 * class info.
 */
using System.Collections;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo.Metadata.Helpers
{
	public sealed class MemberPathCollection : CollectionBase
	{
		public void Insert(int index, MemberInfoCollection mic) { InnerList.Insert(index, mic); }
		public void Remove(MemberInfoCollection mic) { InnerList.Remove(mic); }
		/// <summary>
		/// Writes go through InnerList, so CollectionBase's insert and remove hooks are not raised.
		/// </summary>
		public void Add(MemberInfoCollection mic) { InnerList.Add(mic); }
		public void AddRange(ICollection range) { InnerList.AddRange(range); }
		public MemberInfoCollection this[int index] { get { return (MemberInfoCollection)List[index]; } }

		public MemberPathCollection() { }
		public MemberPathCollection(XPClassInfo classInfo, XPMemberInfo member) { 
			Add(new MemberInfoCollection(classInfo, new XPMemberInfo[] { member })); 
		}
		public MemberPathCollection(XPClassInfo classInfo, string pathes) {
			// "A;B" yields two paths; empty segments are kept.
			string[] ps = pathes.Split(';');
			for (int i = 0; i < ps.Length; i++) 
				Add(new MemberInfoCollection(classInfo, ps[i]));
		}
	}
}
