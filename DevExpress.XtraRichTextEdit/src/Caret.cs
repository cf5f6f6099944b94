/*
 * Stores a caret's log position as a non-negative integer, rejecting negative values through
 * Exceptions.ThrowArgumentException and ignoring assignments of the current value.
 */
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit {
	#region Caret
	public class Caret {
		#region Fields
		int logPosition;
		#endregion
		public Caret() {
		}
		#region Properties
		public int LogPosition {
			get { return logPosition; }
			set {
				if (value < 0)
					Exceptions.ThrowArgumentException("logPosition", value);
				if (logPosition == value)
					return;
				logPosition = value;
			}
		}
		#endregion
	}
	#endregion
}
