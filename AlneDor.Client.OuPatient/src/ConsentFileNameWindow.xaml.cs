/*
 * Shows a modal dialog where the user edits a consent document name and returns the outcome. The
 * static ShowDialog helper puts the given name in the text box, blocks until the window closes,
 * then pairs the dialog result with the final text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Xaml;
using Microsoft.Win32;
using System.Windows.Threading;
using ESBasic;
using ESBasic.Helpers;
using AlneDor.Client.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// ConsentFileNameWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ConsentFileNameWindow : Window
    {
        public ConsentFileNameWindow()
        {
            this.InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // In WPF, setting DialogResult on a modal window closes it, and ShowDialog then
            // returns true.
            this.DialogResult = true;
        }

        /// <summary>
        /// 取消选择
        /// </summary>
        public void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 获取/修改 文书名称
        /// </summary>
        public string ConsentNameText
        {
            get
            {
                return this.ConsentName.Text;
            }
            // The private setter means outside code can only supply the starting name through the
            // static ShowDialog.
            private set
            {
                this.ConsentName.Text = value;
            }
        }

        public static KeyValuePair<bool?,string> ShowDialog(string FileName)
        {
            ConsentFileNameWindow Window = new ConsentFileNameWindow()
            {
                ConsentNameText=FileName
            };
            // Arguments are evaluated left to right, so the text is read after the dialog closes.
            // It is returned even on cancel, so callers must check the key first.
            return new KeyValuePair<bool?, string>(Window.ShowDialog(), Window.ConsentNameText);
        }


    }


}
