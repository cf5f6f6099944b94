/*
 * Central helpers that build localized exception messages and throw them.
 */
using System;
using DevExpress.XtraRichTextEdit.Localization;

namespace DevExpress.XtraRichTextEdit.Utils {
	public sealed class Exceptions {
		Exceptions() {
		}
		public static void ThrowArgumentException(string propName, object val) {
			// A null value is shown as the text null in the message, not as an empty string.
			string valString = val != null ? val.ToString() : "null";
			string message = String.Format(XtraRichTextEditLocalizer.GetString(XtraRichTextEditStringId.MsgIsNotValid), valString, propName);
			throw new ArgumentException(message);
		}
		public static void ThrowInternalException() {
			throw new Exception(XtraRichTextEditLocalizer.GetString(XtraRichTextEditStringId.MsgInternalError));
		}
	}
}
