using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// 常用输入窗体
    /// </summary>
    public static class FormOperater
    {
        /// <summary>
        /// 弹出输入框，返回输入的文字；取消时返回空字符串
        /// </summary>
        /// <param name="title">窗体标题</param>
        /// <param name="label">提示文字</param>
        /// <param name="defaultText">默认内容</param>
        public static string InputString(string title, string label, string defaultText)
        {
            Window window = new Window
            {
                Title = title,
                Width = 360,
                SizeToContent = SizeToContent.Height,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 0, 0, 5) });
            TextBox textBox = new TextBox { Text = defaultText ?? string.Empty };
            panel.Children.Add(textBox);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 10, 0, 0) };
            Button ok = new Button { Content = "确定", Width = 70, Margin = new Thickness(3), IsDefault = true };
            Button cancel = new Button { Content = "取消", Width = 70, Margin = new Thickness(3), IsCancel = true };
            ok.Click += (s, e) => window.DialogResult = true;
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            panel.Children.Add(buttons);
            window.Content = panel;
            window.Loaded += (s, e) => { textBox.Focus(); textBox.SelectAll(); };
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                window.Owner = Application.Current.MainWindow;
            return window.ShowDialog() == true ? textBox.Text.Trim() : string.Empty;
        }

        /// <summary>
        /// 弹出输入框，返回输入的整数；取消或输入的不是整数时返回默认值
        /// </summary>
        /// <param name="title">窗体标题</param>
        /// <param name="label">提示文字</param>
        /// <param name="defaultValue">默认值</param>
        public static int InputInt(string title, string label, int defaultValue)
        {
            int value;
            return int.TryParse(InputString(title, label, defaultValue.ToString()), out value) ? value : defaultValue;
        }

        /// <summary>
        /// 弹出常用语（TmpEmr）选择窗体，返回选择后的文字；取消时原样返回
        /// </summary>
        /// <param name="useType">常用语类型（TmpEmr.UseType）</param>
        /// <param name="text">原来的文字</param>
        /// <param name="title">窗体标题，为空时用常用语类型</param>
        /// <param name="isSameLocBranch">是否只取本院区的常用语</param>
        public static string MemoSelectShowTitle(string useType, string text, string title, bool isSameLocBranch)
        {
            List<TmpEmr> lstTmpEmr = DBClientService.GetList<TmpEmr>("UseType=@0", useType)
                .Where(t => t.IsActive && (!isSameLocBranch || t.LocationId == UserProfiles.LocationID))
                .OrderBy(t => t.OrderBy).ToList();
            FrmSelect frm = new FrmSelect();
            frm.Title = string.IsNullOrEmpty(title) ? useType : title;
            frm.UseType = useType;
            frm.InitMemo = text;
            // 列表项格式为“[序号] -- 名称 ||编号”，FrmSelect按此格式取名称与编号
            for (int i = 0; i < lstTmpEmr.Count; i++)
            {
                frm.listBox.Items.Add(string.Format("[{0}] -- {1} ||{2}", i + 1, lstTmpEmr[i].Name, lstTmpEmr[i].ID));
            }
            if (frm.ShowDialog() != true || string.IsNullOrEmpty(frm.SelectedName))
                return text;
            return frm.IsReplace ? frm.SelectedName : text + frm.SelectedName;
        }
    }
}
