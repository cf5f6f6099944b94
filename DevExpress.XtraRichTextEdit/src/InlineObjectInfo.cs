/*
 * Keeps an inline picture's width and height scale as percentages that start at 100, and a cache
 * that stores each distinct scale pair once so a picture can refer to its scaling by index. The
 * cache finds equal entries through Equals and stores clones, so later changes to an instance
 * passed in do not reach the cached entry.
 */
using System;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	#region InlineObjectInfo
	public class InlineObjectInfo {
		#region Equals
		/// <summary>
		/// Any base instance equals any object, so equality in derived classes rests only on their
		/// own fields.
		/// </summary>
		public override bool Equals(object obj) {
			return true;
		}
		#endregion
		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
	#endregion
	#region InlinePictureInfo
	public class InlinePictureInfo : InlineObjectInfo {
		int scaleX = 100;
		int scaleY = 100;
		#region ScaleX
		public int ScaleX {
			get { return scaleX; }
			set {
				// Zero and negative percentages are rejected, and there is no upper bound; ScaleY
				// follows the same rule.
				if (value <= 0)
					Exceptions.ThrowArgumentException("ScaleX", value);
				scaleX = value;
			}
		}
		#endregion
		#region ScaleY
		public int ScaleY {
			get { return scaleY; }
			set {
				if (value <= 0)
					Exceptions.ThrowArgumentException("ScaleY", value);
				scaleY = value;
			}
		}
		#endregion
		#region Equals
		public override bool Equals(object obj) {
			InlinePictureInfo o = (InlinePictureInfo)obj;
			if (!base.Equals(obj))
				return false;
			return ScaleX == o.ScaleX && ScaleY == o.ScaleY;
		}
		#endregion
		/// <summary>
		/// Packs both scales into one int. For example, 100 and 100 give 100 + 6553600 = 6553700,
		/// and equal scales always give equal hashes, which matches Equals.
		/// </summary>
		public override int GetHashCode() {
			return scaleX + (scaleY << 16);
		}
		#region Clone
		public InlinePictureInfo Clone() {
			InlinePictureInfo result = new InlinePictureInfo();
			result.CopyFrom(this);
			return result;
		}
		#endregion
		#region CopyFrom
		public void CopyFrom(InlinePictureInfo info) {
			ScaleX = info.ScaleX;
			ScaleY = info.ScaleY;
		}
		#endregion
	}
	#endregion
	#region InlinePictureInfoCache
	public class InlinePictureInfoCache : UniqueItemsCache {
		public InlinePictureInfoCache() : base() { }
		#region CreateDefaultItem
		protected override object CreateDefaultItem() {
			InlinePictureInfo item;
			item = new InlinePictureInfo();
			return item;
		}
		#endregion
		#region Accesors
		public InlinePictureInfo this[int index] { get { return (InlinePictureInfo)Items[index]; } }
		#endregion
		#region AddItemCore
		/// <summary>
		/// Unlike Add, this stores a clone without looking for an equal entry first. Anything that
		/// is not an InlinePictureInfo yields -1 and is not stored.
		/// </summary>
		protected override int AddItemCore(object item) {
			InlinePictureInfo picture = item as InlinePictureInfo;
			return picture != null ? Items.Add(picture.Clone()) : -1;
		}
		#endregion
		#region Add
		public int Add(InlinePictureInfo item) {
			// When equal scales are already cached, their index is returned. Otherwise a clone of
			// the given instance is stored.
			int itemIndex = Items.IndexOf(item);
			return itemIndex >= 0 ? itemIndex : Items.Add(item.Clone());
		}
		#endregion
	}
	#endregion
}
