/*
 * Keeps character formatting values in an indexed list whose default item is Times New Roman at
 * size 12. Callers hold the returned index, and both add paths store a clone rather than the
 * caller's object.
 */
using System;
using DevExpress.XtraRichTextEdit;
namespace DevExpress.XtraRichTextEdit {
	#region CharacterFormattingInfoCache
	public class CharacterFormattingInfoCache : UniqueItemsCache {
		public CharacterFormattingInfoCache() {
		}
		#region Properties
		public CharacterFormattingInfo this[int index] { get { return (CharacterFormattingInfo)Items[index]; } }
		#endregion
		protected override object CreateDefaultItem() {
			CharacterFormattingInfo defaultItem = new CharacterFormattingInfo();
			defaultItem.FontName = "Times New Roman";
			defaultItem.FontSize = 12;
			return defaultItem;
		}
		protected override int AddItemCore(object item) {
			// An object that is not a CharacterFormattingInfo is not stored, and the method
			// returns -1.
			CharacterFormattingInfo formattingInfo = item as CharacterFormattingInfo;
			if (formattingInfo != null)
				return Items.Add(formattingInfo.Clone());
			else
				return -1;
		}
		/// <summary>
		/// Returns the index of an equal item if one exists, otherwise appends a clone, as
		/// AddItemCore does.
		/// </summary>
		public int Add(CharacterFormattingInfo item) {
			// IndexOf compares with CharacterFormattingInfo's Equals, so an equal cached item
			// returns its existing index and nothing is added.
			int index = Items.IndexOf(item);
			if (index >= 0)
				return index;
			return Items.Add(item.Clone());
		}
	}
	#endregion
}
