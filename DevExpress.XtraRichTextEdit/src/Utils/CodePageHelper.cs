/*
 * Maps a Windows character set number to an ANSI code page through the native TranslateCharsetInfo
 * call.
 */
using System;
using System.Text;
namespace DevExpress.XtraRichTextEdit.Utils {
	#region CodePageHelper
	public sealed class CodePageHelper {
		CodePageHelper() {
		}
		public static int CodePageFromCharset(int charset) {
			IntPtr charsetPtr = new IntPtr(charset);
			SafeNativeMethods.CHARSETINFO charsetInfo;
			charsetInfo = new SafeNativeMethods.CHARSETINFO();
			int success = SafeNativeMethods.TranslateCharsetInfo(charsetPtr, ref charsetInfo, SafeNativeMethods.TCI_SRCCHARSET);
			// If the character set is not recognized, this falls back to the system's default ANSI
			// code page instead of failing.
			if (success == 0)
				return Encoding.Default.CodePage;
			else {
				charsetPtr = IntPtr.Zero;
				return charsetInfo.ciACP;
			}
		}
	}
	#endregion
}
