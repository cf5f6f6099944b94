/*
 * Shows the picture of a given Image control in a modal 800 by 600 window that is centered, stays
 * on top and has no taskbar entry; nothing opens when the parameter is null or the image has no
 * source.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataHelp
{
    public class ImageHelper
    {
        public static void OpenImageDialog(object parameter)
        {
            if (parameter != null)
            {
                Image element = parameter as Image;
                if (element.Source != null)
                {
                    Border border = new Border();
                    Window window = new Window()
                    {
                        Width = 800,
                        Height = 600,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        Content = border,
                        Topmost = true,
                        ShowInTaskbar = false
                    };
                    // A new Image shares the source, because a WPF element can have only one
                    // parent.
                    border.Child = new Image()
                    {
                        Source = element.Source
                    };
                    // Blocks until the user closes the window.
                    window.ShowDialog();
                }
            }
        }
    }
}
