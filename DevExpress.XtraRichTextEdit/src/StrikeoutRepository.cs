/*
 * Keeps the registered strikeout kinds keyed by Id, starting with single and double. Registering
 * an Id already present returns false and keeps the existing entry. Unregistering returns false
 * for ids of 0 or below and for unknown ids. Lookups scan the collection in order.
 */
using System.Collections.Generic;

using DevExpress.XtraPrinting;
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit {
	public class StrikeoutRepository {
		CharacterLineCollection strikeoutCollection = new CharacterLineCollection();
		public StrikeoutRepository() {
			RegisterStrikeout(new StrikeoutSingle());
			RegisterStrikeout(new StrikeoutDouble());
		}
		public CharacterLineCollection Items { get { return strikeoutCollection; } }
		#region Strikeout
		public bool RegisterStrikeout(Strikeout Strikeout) {
			if (Strikeout == null)
				Exceptions.ThrowArgumentException("Strikeout", Strikeout);
			Strikeout existingStrikeout = GetStrikeoutById(Strikeout.Id);
			if (existingStrikeout != null)
				return false;
			strikeoutCollection.Add(Strikeout);
			return true;
		}
		public bool UnregisterStrikeout(Strikeout Strikeout) {
			if (Strikeout == null)
				Exceptions.ThrowArgumentException("Strikeout", Strikeout);
			return UnregisterStrikeout(Strikeout.Id);
		}
		public bool UnregisterStrikeout(int StrikeoutId) {
			if (StrikeoutId <= 0)
				return false;
			Strikeout items = GetStrikeoutById(StrikeoutId);
			if (items == null)
				return false;
			strikeoutCollection.Remove(items);
			return true;
		}
		internal Strikeout GetStrikeoutByIdInternal(int StrikeoutId) {
			Strikeout lines = GetStrikeoutById(StrikeoutId);
			// Unknown ids fall back to the first item in the collection, which is the single
			// strikeout unless it was removed.
			return lines != null ? lines : (Strikeout)strikeoutCollection[0];
		}
		public Strikeout GetStrikeoutById(int StrikeoutId) {
			int count = strikeoutCollection.Count;
			for (int i = 0; i < count; i++) {
				if (strikeoutCollection[i].Id == StrikeoutId)
					return (Strikeout)strikeoutCollection[i];
			}
			return null;
		}
		#endregion
	}
}
