/*
 * Looks up RTF color table entries by index, giving Color.Empty for any index outside the
 * collection.
 */
using System.Drawing;

namespace DevExpress.XtraRichTextEdit {
	#region RtfColorCollection
	public class RtfColorCollection : ColorCollection {
		public Color GetRtfColorById(int id) {
			if (id < 0 || id >= Count)
				return Color.Empty;
			else
				return this[id]; 
		}
	}
	#endregion
}
