/*
 * Shows a pick list of text rows laid out as "[n] -- name", each optionally followed by
 * whitespace, "||" and a TmpEmr database ID, and reports the chosen number and name through
 * SelectedIndex and SelectedName. The confirm button, a double-click and Enter all parse the
 * selected row's text. The add, edit, delete and reorder buttons stay hidden until UseType is set
 * to a value other than "西药处方". Edit, delete and reorder act only on rows that carry an ID and
 * write to TmpEmr through DBClientService, while rows added here live only in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using AlneDor.Config.Common;
using AlneDor.Config.Service;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// FrmSelect.xaml 的交互逻辑
    /// </summary>
    public partial class FrmSelect : Window
    {
        /// <summary>
        /// Holds the number in brackets of the confirmed row, not its position in the list, and
        /// stays 0 until a confirm succeeds.
        /// </summary>
        private int _selectedIndex = 0;
        public string SelectedID;
        private string _selectedName;
        private string _useType;
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmSelect()
        {
            InitializeComponent();
            this.listBox.Focus();

            // The editing buttons start hidden, and only the UseType setter reveals them.
            this.btnDel.Visibility = Visibility.Hidden;
            this.btnAdd.Visibility = Visibility.Hidden;
            this.btnModify.Visibility = Visibility.Hidden;
            this.btnOrderBy.Visibility = Visibility.Hidden;
            // Double-click reuses the confirm handler, so it takes the same parse-and-close path
            // as the confirm button.
            this.listBox.MouseDoubleClick += new MouseButtonEventHandler(btnConfirm_Click);
            this.KeyDown += new KeyEventHandler(FrmSelect_KeyDown);
        }

        /// <summary>
        /// 回车键确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmSelect_KeyDown(object sender, KeyEventArgs e)
        {
            if ( e.Key == Key.Return)
            {
                // Passes null event args, which the confirm handler never reads.
                this.btnConfirm_Click(this, null);
            }
        }

        /// <summary>
        /// 选择的序号
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        /// <summary>
        /// 是否替换
        /// </summary>
        public bool IsReplace
        {
            get
            {
                return chkReplace.IsChecked.Value;
            }
            set
            {
                chkReplace.IsChecked = value;
            }
        }

        /// <summary>
        /// 是否替换备注
        /// </summary>
        public string InitMemo
        {
            get
            {
                // Returns the whole label with its prefix: after setting "abc" this yields
                // "替换原来的内容：abc", not "abc".
                return chkReplace.Content.ToString();
            }
            set
            {
                chkReplace.Content = string.Format("替换原来的内容：{0}", value);
            }
        }

        /// <summary>
        /// 选择的名称
        /// </summary>
        public string SelectedName
        {
            get { return _selectedName; }
            set { _selectedName = value; }
        }

        /// <summary>
        /// 使用类型
        /// </summary>
        public string UseType
        {
            get
            {
                return _useType;
            }
            set
            {
                _useType = value;
                // Any other value, null included, shows all four buttons, and setting "西药处方"
                // afterwards does not hide them again.
                if (_useType != "西药处方")
                {
                    this.btnDel.Visibility = Visibility.Visible;
                    this.btnAdd.Visibility = Visibility.Visible;
                    this.btnModify.Visibility = Visibility.Visible;
                    this.btnOrderBy.Visibility = Visibility.Visible;
                }
            }

        }

        /// <summary>
        /// 取得序号ID名称dbid
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string[] GetIDNameDBidByItem(string item)
        {
            // Items are expected as "[n] -- name   ||dbid": group 1 is the number, group 2 the
            // name (it may hold spaces), group 3 the database ID, empty for an item added here
            // without one. On no match all three come back as empty strings.
            Regex r = new Regex("^\\[(.*?)\\] -- (.*?)(?:\\s+\\|\\|([^\\s]*?))?$");
            System.Text.RegularExpressions.Match m = r.Match(item);
            return new string[] { m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value };
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            string item = "";
            string inputstr = FormOperater.InputString("请输入添加内容","添加内容：","" );
            if (!string.IsNullOrEmpty(inputstr))
            {
                // Numbers the new row one past the current count, so three rows give "[4] --
                // text". The row gets no "||" ID, so edit, delete and reorder ignore it and
                // nothing is saved.
                item = string.Format("[{0}] -- {1}", this.listBox.Items.Count + 1, inputstr);
                this.listBox.Items.Add(item);
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            if (this.listBox.SelectedItem == null) return;
            string sitem = listBox.SelectedItem.ToString();
            string[] ss = GetIDNameDBidByItem(sitem);
            // Rows without an ID, such as rows added in this window, cannot be edited.
            if (ss[2] == string.Empty) return;
            string sAdd= FormOperater.InputString("请输入修改内容","修改内容：",ss[1]);
            if (sAdd != string.Empty)
            {
                // Only the name part after "] -- " is swapped; the number and ID part stay as they are.
                int p = sitem.IndexOf("] -- ") + 5;
                // For example, renaming "[2] -- abc   ||17" to "xyz" gives p = 7 and a tail from
                // index 10 of "   ||17", which yields "[2] -- xyz   ||17".
                string nitem = sitem.Substring(0, p) + sAdd + sitem.Substring(p + ss[1].Length);
                int idx = listBox.Items.IndexOf(listBox.SelectedItem);
                // Removing and inserting at the same index keeps the row in its place.
                listBox.Items.RemoveAt(idx);
                listBox.Items.Insert(idx, nitem);
                //修改备注
                AlneDor.Model.TmpEmr temp = DBClientService.GetModelByID<AlneDor.Model.TmpEmr>(Convert.ToInt32(ss[2]));
                temp.Description = FormOperater.InputString("请输入备注内容","备注内容：","" );
                DBClientService.Update(temp);
                FrmMessageRemind.Show("修改后备注内容已经提交数据，请重新进入选择窗口刷新显示！");
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDel_Click(object sender, RoutedEventArgs e)
        {
            if (listBox.SelectedItem == null) return;
            string sitem = listBox.SelectedItem.ToString();
            if (!sitem.Contains("||")) return;
            // The prompt shows the text between "[" and "] ", which is the row number. Cancel
            // stops before anything is touched.
            if (MessageBox.Show(string.Format("您确定要删除\"{0}\"？", sitem.Substring(1, sitem.IndexOf("] ")-1)), "系统信息", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Cancel) return;
            // Everything after "||" is parsed as the ID, so "[2] -- abc   ||17" gives 17.
            int dbid = Convert.ToInt32(sitem.Substring(sitem.IndexOf("||") + 2));
            //检查是否同步
            AlneDor.Model.TmpEmr tmp = DBClientService.Get<AlneDor.Model.TmpEmr>("ID =@0", dbid);
            // A record whose LsOpenType is not 1 is left in place, and the method returns with no
            // message and without removing the row.
            if (tmp.LsOpenType != 1) return;
            DBClientService.Delete<AlneDor.Model.TmpEmr>("t=>t.ID==" + dbid);
            // The row is removed only after the database delete call, so a record skipped above
            // stays visible.
            listBox.Items.Remove(listBox.SelectedItem);
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOrderBy_Click(object sender, RoutedEventArgs e)
        {
            if (listBox.SelectedItem == null) return;
            string sitem = listBox.SelectedItem.ToString();
            if (!sitem.Contains("||")) return;
            // Rewrites OrderBy for every row that carries an ID, with one read and one update per
            // row. Each row gets its displayed number, except the selected row, which gets the
            // entered value.
            foreach (string s in listBox.Items)
            {
                if (!s.Contains("||")) continue;
                int dbid = Convert.ToInt32(s.Substring(s.IndexOf("||") + 2));
                AlneDor.Model.TmpEmr temp =DBClientService.GetModelByID<AlneDor.Model.TmpEmr>(dbid);
                int nOrderBy = Convert.ToInt32(s.Substring(1, s.IndexOf("]") - 1));
                if (s == sitem)
                {
                    //弹出框输入修改
                    int norderby = FormOperater.InputInt("请输入显示顺序号", "序号：", 0);//修改序号必须减去1变成索引
                    // For example, with rows [1], [2] and [3], the third selected and 1 entered,
                    // it gets OrderBy 0 and the others get 1 and 2, so it sorts first. Entering a
                    // value equal to the stored OrderBy keeps its displayed number instead.
                    if (norderby != temp.OrderBy) 
                        temp.OrderBy = norderby - 1; 
                    else 
                        temp.OrderBy = nOrderBy;
                }
                else
                    temp.OrderBy = nOrderBy;
                DBClientService.Update(temp);
            }
            FrmMessageRemind.Show("修改后顺序号已经提交数据，请重新进入选择窗口刷新排列顺序！");
            // Closes without setting DialogResult, so the caller gets no confirmed selection.
            this.Close();
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (listBox.SelectedItem == null) return;
            string item = listBox.SelectedItem.ToString();
            // DialogResult is set only after a successful parse, so the dialog closes as confirmed
            // only when the selection has been updated.
            string[] ss = GetIDNameDBidByItem(item);
            int id;
            // A row whose bracket text is not an integer, or that does not match the pattern at
            // all, leaves the dialog open and the properties unchanged.
            if (int.TryParse(ss[0], out id))
            {
                // For example, "[4] -- abc   ||17" yields SelectedIndex 4 and SelectedName "abc".
                SelectedIndex = id;
                SelectedName = ss[1];
                DialogResult = true;
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult ends a window opened with ShowDialog, and WPF allows it only on
            // such a window.
            DialogResult=false;
            this.Close();
        }
    }
}
