using System;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 会诊附件：显示一个附件的文件名、大小和修改时间
    /// </summary>
    public class AttachedFile : UserControl
    {
        public AttachedFile(string patientID, string groupID, string fileName, DateTime lastWriteTime, string size)
        {
            StackPanel panel = new StackPanel() { Margin = new Thickness(5), Width = 120 };
            panel.Children.Add(new TextBlock() { Text = fileName, TextWrapping = TextWrapping.Wrap, ToolTip = fileName });
            panel.Children.Add(new TextBlock() { Text = size });
            panel.Children.Add(new TextBlock() { Text = lastWriteTime.ToString("yyyy-MM-dd HH:mm") });
            this.Content = panel;
        }
    }
}
