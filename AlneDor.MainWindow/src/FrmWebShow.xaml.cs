/*
 * Window that shows a web page given at construction and has handlers to close it, drag it with
 * the mouse and step back through its navigation history.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;


namespace AlneDor.MainWindow
{
    
    public partial class FrmWebShow : Window
    {
        public FrmWebShow(object info)
        {
            InitializeComponent();
            // The argument's string form is parsed as a Uri, so it must be an absolute address or
            // the constructor throws.
            content.Navigate(new Uri(info.ToString()));
        }
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void FrmAssist_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void Retreat_Click(object sender, RoutedEventArgs e)
        {
            // Checked first so the button does nothing while on the first page.
            if (content.CanGoBack)
            {
                content.GoBack();
            }
        }
    }
}
