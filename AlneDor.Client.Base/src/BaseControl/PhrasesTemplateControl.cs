using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Config.Service;
using AlneDor.Model;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 带常用语模板的文本框：双击列出按条件取得的常用语（TmpEmr），选中的常用语插入到光标处
    /// </summary>
    public class PhrasesTemplateControl : TextBox
    {
        public PhrasesTemplateControl()
        {
            AcceptsReturn = true;
            TextWrapping = TextWrapping.Wrap;
            MouseDoubleClick += PhrasesTemplateControl_MouseDoubleClick;
        }

        /// <summary>
        /// 检索条件
        /// </summary>
        public static readonly DependencyProperty WhereProperty =
            DependencyProperty.Register("Where", typeof(string), typeof(PhrasesTemplateControl));

        /// <summary>
        /// 获取或设置常用语的检索条件，如“UseType = @0”
        /// </summary>
        public string Where
        {
            get { return (string)GetValue(WhereProperty); }
            set { SetValue(WhereProperty, value); }
        }

        /// <summary>
        /// 检索条件参数
        /// </summary>
        public static readonly DependencyProperty WhereArgsProperty =
            DependencyProperty.Register("WhereArgs", typeof(object[]), typeof(PhrasesTemplateControl));

        /// <summary>
        /// 获取或设置检索条件中@0、@1...的值
        /// </summary>
        public object[] WhereArgs
        {
            get { return (object[])GetValue(WhereArgsProperty); }
            set { SetValue(WhereArgsProperty, value); }
        }

        private void PhrasesTemplateControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (string.IsNullOrEmpty(Where) || IsReadOnly || !IsEnabled) return;
            List<TmpEmr> lstTmpEmr = DBClientService.GetList<TmpEmr>(Where, WhereArgs ?? new object[0])
                .Where(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();
            if (lstTmpEmr.Count == 0) return;
            ContextMenu menu = new ContextMenu { PlacementTarget = this };
            foreach (TmpEmr tmp in lstTmpEmr)
            {
                MenuItem item = new MenuItem { Header = tmp.Name };
                item.Click += (s, args) =>
                {
                    SelectedText = tmp.Name;
                    CaretIndex = SelectionStart + SelectionLength;
                    Focus();
                };
                menu.Items.Add(item);
            }
            menu.IsOpen = true;
            e.Handled = true;
        }
    }
}
