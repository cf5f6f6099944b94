/*
 * Managed mirror of the Win32 BITMAPINFOHEADER for interop. The fields keep their native order,
 * and with 2-byte packing the nine ints and two shorts total 40 bytes.
 */
using System.Runtime.InteropServices;

namespace ObneNix.Windows.Presentation.WebcamPlayer
{
    [ComVisible(false)]
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct BitmapInfoHeader
    {
        public int Size;

        public int Width;

        public int Height;

        public short Planes;

        public short BitCount;

        public int Compression;

        public int ImageSize;

        public int XPelsPerMeter;

        public int YPelsPerMeter;

        public int ColorsUsed;

        public int ColorsImportant;
    }
}
