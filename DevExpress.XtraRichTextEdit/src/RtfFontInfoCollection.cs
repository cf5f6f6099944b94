/*
 * Holds the font table entries read from an RTF file and finds them by their RTF font id, not by
 * list position. A default entry is built once from the document's default character formatting
 * and returned whenever an id is not found.
 */
using System;
using System.Collections;

namespace DevExpress.XtraRichTextEdit {
	using DevExpress.XtraRichTextEdit.Utils;
	#region RtfFontInfoCollection
	public class RtfFontInfoCollection : CollectionBase {
		#region Fields
		internal RtfFontInfo defaultRtfFontInfo;
		#endregion
		public RtfFontInfoCollection(DocumentManager documentManager) {
			if (documentManager == null)
				Exceptions.ThrowArgumentException("documentManager", documentManager);
			// Built before any font is added, so lookups work even on an empty table.
			this.defaultRtfFontInfo = CreateDefaultRtfFontInfo(documentManager);
		}

		static RtfFontInfo CreateDefaultRtfFontInfo(DocumentManager documentManager) {
			CharacterFormattingInfo info = (CharacterFormattingInfo)documentManager.CharacterFormattingInfoCache.DefaultItem;
			RtfFontInfo defaultRtfFontInfo = new RtfFontInfo();
			defaultRtfFontInfo.Name = info.FontName;
			// Int32.MaxValue marks the fallback entry with an id that a real table entry is
			// unlikely to use.
			defaultRtfFontInfo.Id = Int32.MaxValue;
			return defaultRtfFontInfo;
		}
		#region PublicMethods
		/// <summary>
		/// This is a linear scan for the first entry whose Id matches. If ids are duplicated, the
		/// earliest one added wins.
		/// </summary>
		public RtfFontInfo GetRtfFontInfoById(int id) {
			int count = this.Count;
			for (int i = 0; i < count;  i++)
				if (this[i].Id == id)
					return this[i];
			// For an unknown id, or an empty table, this returns the shared default instance
			// rather than null, so callers should not modify it.
			return this.defaultRtfFontInfo;
		}
		#endregion
		#region PublicProperties, indexers

		internal RtfFontInfo this[int index] { 
			get { 
				return (RtfFontInfo)List[index]; 
			}
		}
		public void CopyTo(RtfFontInfo[] array, int index) {
			((ICollection)this).CopyTo(array, index);
		}
		public int Add(RtfFontInfo fontInfo) {
			return List.Add(fontInfo);
		}
		public int IndexOf(RtfFontInfo fontInfo) {
			return List.IndexOf(fontInfo);
		}
		public bool Contains(RtfFontInfo fontInfo) {
			return List.Contains(fontInfo);
		}
		public void Remove(RtfFontInfo fontInfo) {
			int index = IndexOf(fontInfo);
			// Removing an entry that is not in the list is silently ignored.
			if (index >= 0)
				List.RemoveAt(index);
		}
		public void Insert(int index, RtfFontInfo fontInfo) {
			List.Insert(index, fontInfo);
		}
		#endregion
	}
	#endregion
}
