/*
 * Produces a WPF thumbnail for an image file path, scaled to 100 pixels high with the aspect ratio
 * kept. Convert calls GetImageSource only when the path names an existing file. Any load or
 * conversion error becomes null, so the bound image simply shows nothing. GetIcon offers a
 * separate route that takes the shell's associated icon for any file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace AlneDor.Client.Resources.Converters
{
    [ValueConversion(typeof(string), typeof(ImageSource))]
    public class FilePathToIconConverter : IValueConverter
    {
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // File.Exists returns false for null, so values that are not strings also give null.
            if (File.Exists(value as string))
            {
                return GetImageSource(value as string);
            }
            else return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        public ImageSource GetIcon(string sourcePath)
        {
            using (Icon sysicon = System.Drawing.Icon.ExtractAssociatedIcon(sourcePath))
                return Imaging.CreateBitmapSourceFromHIcon(sysicon.Handle, new Int32Rect(0, 0, sysicon.Width, sysicon.Height), BitmapSizeOptions.FromEmptyOptions());

        }

        public ImageSource GetImageSource(string sourcePath)
        {
            try
            {


                // Image.FromFile keeps the file locked until Dispose. Any exception returns null,
                // and the file is still disposed on that path.
                using (Image img = Image.FromFile(sourcePath))
                {
                int imgwidth = 0, imgheight = 0;
                InitializeImageSize(img, out imgwidth, out imgheight);
                Bitmap sysimg = new Bitmap(img, imgwidth, imgheight);
                // GetHbitmap creates a GDI bitmap handle that the garbage collector does not
                // track, so it is freed with DeleteObject once the BitmapSource has been built
                // from it; otherwise each conversion would leak a GDI object.
                IntPtr intPtr = sysimg.GetHbitmap();
                BitmapSource bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(intPtr, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(intPtr);
                sysimg.Dispose();
                return bitmapSource;
                }
            }
            catch (Exception)
            {

                return null;
            }
        }

        private void InitializeImageSize(Image sourceImage, out int imageWidth, out int imageHeight)
        {
            var width = sourceImage.Width;
            var height = sourceImage.Height;
            // Height is fixed at 100 and width follows the ratio, so a 400x200 image gives a scale
            // of 2.0 and a 200x100 thumbnail.
            var scale = (float)width / height;
            imageHeight = 100;
            imageWidth = System.Convert.ToInt32(scale * imageHeight);
        }
    }

}
