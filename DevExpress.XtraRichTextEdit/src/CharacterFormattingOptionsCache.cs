/*
 * Keeps CharacterFormattingOptions masks in an indexed list. After the base setup, InitItems
 * appends a UseAll entry for the root style. Add returns an entry with an equal mask if one exists
 * and otherwise appends a clone.
 */
using System;
namespace DevExpress.XtraRichTextEdit {
	public class CharacterFormattingOptionsCache : UniqueItemsCache {
		public CharacterFormattingOptionsCache() {
		}
		#region Properties
		public CharacterFormattingOptions this[int index] { get { return (CharacterFormattingOptions)Items[index]; } }
		#endregion
		/// <summary>
		/// This index points at the UseAll entry only if base.InitItems leaves exactly one item
		/// before AddRootStyleOptions runs.
		/// </summary>
		internal const int RootCharacterFormattingOptionIndex = 1;
		protected override void InitItems() {
			base.InitItems();
			AddRootStyleOptions();
		}
		protected override object CreateDefaultItem() {
			return new CharacterFormattingOptions();
		}
		void AddRootStyleOptions() {
			Items.Add(new CharacterFormattingOptions(CharacterFormattingOptions.Mask.UseAll));
		}
		protected override int AddItemCore(object item) {
			CharacterFormattingOptions formattingOptions = item as CharacterFormattingOptions;
			if (formattingOptions != null)
				return Items.Add(formattingOptions.Clone());
			else
				return -1;
		}
		public int Add(CharacterFormattingOptions item) {
			// Masks are compared with Equals, so adding UseAll options returns the index of the
			// existing root entry instead of storing a duplicate.
			int index = Items.IndexOf(item);
			if (index >= 0)
				return index;
			return Items.Add(item.Clone());
		}
	}
}
