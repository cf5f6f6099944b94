/*
 * Win32 helpers for WPF windows. HideFromAltTab adds the tool-window extended style so the window
 * is left out of the Alt+Tab list, and ExtendAeroGlass stretches the DWM glass frame over the
 * whole client area. Both read the native handle through WindowInteropHelper, which is IntPtr.Zero
 * until the window's HWND exists, so they belong after the window has been shown or its source
 * initialized. SetWindowLong hides the split between the 32-bit and 64-bit user32 entry points.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace AlneDor.Client.Resources.Interop
{
    public static class WindowExtensions
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr IntSetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern int IntSetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("kernel32.dll", EntryPoint = "SetLastError")]
        private static extern void SetLastError(int dwErrorCode);

        public static void HideFromAltTab(this Window window)
        {
            WindowInteropHelper wndHelper = new WindowInteropHelper(window);

            // The current extended style is read first and OR'd with the new flag, so extended
            // style bits that are already set are kept.
            int exStyle = (int)GetWindowLong(wndHelper.Handle, (int)GetWindowLongFields.GWL_EXSTYLE);

            exStyle |= (int)ExtendedWindowStyles.WS_EX_TOOLWINDOW;
            SetWindowLong(wndHelper.Handle, (int)GetWindowLongFields.GWL_EXSTYLE, (IntPtr)exStyle);
        }

        private static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            int error = 0;
            IntPtr result = IntPtr.Zero;
            // The last error is cleared first because zero is also a valid previous value, so a
            // zero result signals failure only when the last error is nonzero afterwards.
            SetLastError(0);

            // A 4-byte IntPtr means a 32-bit process, where user32 exports only SetWindowLong;
            // 64-bit code uses SetWindowLongPtr.
            if (IntPtr.Size == 4)
            {
                // use SetWindowLong
                int tmp = IntSetWindowLong(hWnd, nIndex, IntPtrToInt32(dwNewLong));
                error = Marshal.GetLastWin32Error();
                result = new IntPtr(tmp);
            }
            else
            {
                // use SetWindowLongPtr
                result = IntSetWindowLongPtr(hWnd, nIndex, dwNewLong);
                error = Marshal.GetLastWin32Error();
            }

            if ((result == IntPtr.Zero) && (error != 0))
            {
                throw new Win32Exception(error);
            }

            return result;
        }

        private static int IntPtrToInt32(IntPtr intPtr)
        {
            // Going through ToInt64 and an unchecked cast keeps only the low 32 bits, instead of
            // throwing for values outside the int range.
            return (int)intPtr.ToInt64();
        }

        [Flags]
        private enum ExtendedWindowStyles
        {
            WS_EX_TOOLWINDOW = 0x00000080
        }

        private enum GetWindowLongFields
        {
            GWL_EXSTYLE = (-20)
        }

        public static void ExtendAeroGlass(this Window window)
        {
            ExtendAeroGlassRealization(window);
        }

        private static void ExtendAeroGlassRealization(Window window)
        {
            try
            {
                IntPtr mainWindowPtr = new WindowInteropHelper(window).Handle;
                HwndSource mainWindowSrc = HwndSource.FromHwnd(mainWindowPtr);
                // The composition background must be transparent for the glass behind the client
                // area to show through.
                mainWindowSrc.CompositionTarget.BackgroundColor = System.Windows.Media.Colors.Transparent;

                MARGINS margins = new MARGINS();

                // 将整个窗体外延为玻璃窗体
                margins.cxLeftWidth = -1;
                margins.cxRightWidth = -1;
                margins.cyTopHeight = -1;
                margins.cyBottomHeight = -1;

                int hr = DwmExtendFrameIntoClientArea(mainWindowSrc.Handle, ref margins);
                // A negative HRESULT marks failure, and it is only reported in a message box, not
                // thrown.
                if (hr < 0)
                    MessageBox.Show("DwmExtendFrameIntoClientArea Failed");
            }
            catch (DllNotFoundException)
            {
                // When DwmApi.dll is not present, the window falls back to a plain white
                // background instead of glass.
                window.Background = System.Windows.Media.Brushes.White;
            }
        }

        [DllImport("DwmApi.dll")]
        public static extern int DwmExtendFrameIntoClientArea(
            IntPtr hwnd,
            ref MARGINS pMarInset);

        /// <summary>
        /// The field order left, right, top, bottom must match the native MARGINS layout, since the
        /// struct is passed by reference with the default sequential layout.
        /// </summary>
        public struct MARGINS
        {
            public int cxLeftWidth;
            public int cxRightWidth;
            public int cyTopHeight;
            public int cyBottomHeight;
        }
    }
}
