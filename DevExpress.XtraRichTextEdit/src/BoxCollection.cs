/*
 * Keeps an ordered list of boxes on top of CollectionBase. Add and RemoveRange work on InnerList
 * directly, skipping CollectionBase's insert and remove hooks, while Insert and Remove go through
 * List. Export walks the boxes in index order.
 */
using System;
using System.Collections;

namespace DevExpress.XtraRichTextEdit {
	public class BoxCollection : CollectionBase {
		public Box this[int index] { get { return (Box) List[index]; } }
		public void CopyTo(Box[] array, int index) {
			((ICollection)this).CopyTo(array, index);
		}
		public void Add(Box item) {
			InnerList.Add(item);
		}
		public int IndexOf(Box item) {
			return List.IndexOf(item);
		}
		public bool Contains(Box item) {
			return List.Contains(item);
		}
		public void Remove(Box item) {
			int index = IndexOf(item);
			// Removing a box that is not present does nothing.
			if (index >= 0)
				List.RemoveAt(index);
		}
		public void Insert(int index, Box item) {
			List.Insert(index, item);
		}
		public void RemoveRange(int index, int count) {
			InnerList.RemoveRange(index, count);
		}
		public void ExportTo(IBoxExporter exporter) {
			// Count is read once, so the exporter must not add or remove boxes during the loop.
			int count = Count;
			for (int i = 0; i < count; i++)
				this[i].ExportTo(exporter);
		}
	}
}
