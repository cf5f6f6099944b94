using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config.Service;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 基础数据下拉框：按表名（AlneDor.Model中的实体类名）与检索条件从服务端读取候选项，
    /// 显示Name，值为ID
    /// </summary>
    public class BsComBoboxControl : ComboBox
    {
        /// <summary>
        /// 焦点转移委托
        /// </summary>
        public delegate void SetFocus();

        /// <summary>
        /// 选定后按回车时触发，由使用者把焦点移到下一个输入项
        /// </summary>
        public event SetFocus SetFocusOn;

        private bool _isLoadPending;

        public BsComBoboxControl()
        {
            DisplayMemberPath = "Name";
            SelectedValuePath = "ID";
            Loaded += (s, e) => LoadItems();
            KeyDown += BsComBoboxControl_KeyDown;
        }

        #region 依赖属性
        /// <summary>
        /// 表名
        /// </summary>
        public static readonly DependencyProperty TableNameProperty =
            DependencyProperty.Register("TableName", typeof(string), typeof(BsComBoboxControl), new PropertyMetadata(null, OnQueryChanged));

        /// <summary>
        /// 获取或设置表名（AlneDor.Model中的实体类名，如“BsCompany”）
        /// </summary>
        public string TableName
        {
            get { return (string)GetValue(TableNameProperty); }
            set { SetValue(TableNameProperty, value); }
        }

        /// <summary>
        /// 检索条件
        /// </summary>
        public static readonly DependencyProperty WhereProperty =
            DependencyProperty.Register("Where", typeof(string), typeof(BsComBoboxControl), new PropertyMetadata(null, OnQueryChanged));

        /// <summary>
        /// 获取或设置检索条件，如“IsActive &amp;&amp; CompType=@0”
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
            DependencyProperty.Register("WhereArgs", typeof(object[]), typeof(BsComBoboxControl), new PropertyMetadata(null, OnQueryChanged));

        /// <summary>
        /// 获取或设置检索条件中@0、@1...的值
        /// </summary>
        public object[] WhereArgs
        {
            get { return (object[])GetValue(WhereArgsProperty); }
            set { SetValue(WhereArgsProperty, value); }
        }

        /// <summary>
        /// 是否显示维护入口
        /// </summary>
        public static readonly DependencyProperty IsShowGearProperty =
            DependencyProperty.Register("IsShowGear", typeof(bool), typeof(BsComBoboxControl), new PropertyMetadata(true, OnIsShowGearChanged));

        /// <summary>
        /// 获取或设置是否显示维护入口（右键菜单“维护”，打开基础数据维护窗体）
        /// </summary>
        public bool IsShowGear
        {
            get { return (bool)GetValue(IsShowGearProperty); }
            set { SetValue(IsShowGearProperty, value); }
        }
        #endregion

        private static void OnQueryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BsComBoboxControl control = (BsComBoboxControl)d;
            // 表名、条件与参数常先后设置：本次分派结束、都设好后再读取一次
            if (control.IsLoaded && !control._isLoadPending)
            {
                control._isLoadPending = true;
                control.Dispatcher.BeginInvoke(new Action(() =>
                {
                    control._isLoadPending = false;
                    control.LoadItems();
                }));
            }
            control.SetGearMenu();
        }

        private static void OnIsShowGearChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BsComBoboxControl)d).SetGearMenu();
        }

        /// <summary>
        /// 把焦点放到下拉框
        /// </summary>
        public void TextFocus()
        {
            Focus();
        }

        /// <summary>
        /// 按表名与条件读取候选项；未设表名时不读取
        /// </summary>
        private void LoadItems()
        {
            if (string.IsNullOrEmpty(TableName)) return;
            Type type = typeof(AlneDor.Model.BaseModel).Assembly.GetType("AlneDor.Model." + TableName);
            if (type == null) return;
            object selectedValue = SelectedValue;
            bool all = string.IsNullOrEmpty(Where);
            // 无条件时 GetAllList<T>()，有条件时 GetList<T>(where, args)
            MethodInfo method = typeof(DBClientService).GetMethods().First(m => m.IsGenericMethodDefinition
                && m.Name == (all ? "GetAllList" : "GetList") && m.GetParameters().Length == (all ? 0 : 2)).MakeGenericMethod(type);
            try
            {
                ItemsSource = (IEnumerable)method.Invoke(null, all ? new object[0] : new object[] { Where, WhereArgs ?? new object[0] });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
            // 重新读取后保留原来的选择
            if (selectedValue != null) SelectedValue = selectedValue;
        }

        private void SetGearMenu()
        {
            if (!IsShowGear || string.IsNullOrEmpty(TableName))
            {
                ContextMenu = null;
                return;
            }
            MenuItem item = new MenuItem { Header = "维护" };
            item.Click += (s, e) =>
            {
                FrmBasicList frm = new FrmBasicList(TableName, Where, WhereArgs, "维护");
                frm.BsComboBox = this;
                frm.ShowDialog();
                LoadItems();
            };
            ContextMenu = new ContextMenu();
            ContextMenu.Items.Add(item);
        }

        private void BsComBoboxControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && SelectedItem != null && SetFocusOn != null)
            {
                IsDropDownOpen = false;
                SetFocusOn();
                e.Handled = true;
            }
        }
    }
}
