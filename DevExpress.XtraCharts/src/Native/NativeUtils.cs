/*
 * Win32 interop for sizing list-view columns: the LVM_SETCOLUMNWIDTH message and its auto-size
 * width values, sent through user32 SendMessage.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Drawing.Drawing2D;
	using System.Runtime.InteropServices;

	public sealed class NativeUtils {
		public const int LVM_FIRST = 0x1000;
		/// <summary>
		/// 0x1000 + 30 gives 0x101E.
		/// </summary>
		public const int LVM_SETCOLUMNWIDTH = (LVM_FIRST + 30);
		public const int LVSCW_AUTOSIZE = (-1);
		public const int LVSCW_AUTOSIZE_USEHEADER = (-2);

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
	}
}
