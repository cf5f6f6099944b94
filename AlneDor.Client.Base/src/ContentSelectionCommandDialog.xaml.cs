/*
 * A dialog showing a title, an error text, a label and a list of TempBaseModelInfo items, with
 * HouseId preset to the first item's Id. The window is its own DataContext, so the XAML binds
 * straight to HouseId and ModelList. Its buttons do not close the window; they raise Confirm,
 * Cancel or CloseFrm, and the caller decides what follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AlneDor.Client.Base.BaseForm.ViewModel;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// ContentSelectionCommandDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ContentSelectionCommandDialog : Window
    {
        /// <summary>
        /// 继承 Window 的元素有一个名为  _SelfType 的静态字段, 其值是当前类型.
        /// 该字段用以在注册依赖属性时, 确定其所有者的类型.
        /// </summary>
        private static readonly Type _selfType = typeof(ContentSelectionCommandDialog);

        /// <summary>
        /// 标识 HouseId 依赖项属性.
        /// </summary>
        public static readonly DependencyProperty HouseIdProperty =
           DependencyProperty.Register("HouseId", typeof(int), _selfType,
                 new PropertyMetadata(-1));


        /// <summary>
        /// 标识 ModelList 依赖项属性.
        /// </summary>
        public static readonly DependencyProperty ModelListProperty =
           DependencyProperty.Register("ModelList", typeof(List<TempBaseModelInfo>), _selfType,
                 new PropertyMetadata());
        /// <summary>
        /// The handlers are invoked without a null check, so the caller must subscribe to each
        /// event before the matching button is used, or a NullReferenceException follows.
        /// </summary>
        public event ClickDelegateHander Confirm;
        public event ClickDelegateHander Cancel;
        public event ClickDelegateHander CloseFrm;
        public delegate void ClickDelegateHander();
       /// <summary>
       /// With a null list, HouseId keeps its default of -1 and ModelList keeps its own default.
       /// </summary>
       public ContentSelectionCommandDialog() : this(string.Empty,string.Empty,string.Empty, null)
        {
            this.InitializeComponent();
        }
        public ContentSelectionCommandDialog(string Title, string Error, string Lab, List<TempBaseModelInfo> templist)
        {
            this.InitializeComponent();
            // Only a non-empty list changes the selection. For example, items with Ids 7 and 9 set
            // HouseId to 7.
            if(templist!=null&&templist.Count>0)
            {
                HouseId = templist.FirstOrDefault().Id;
                
                ModelList = templist;
            }
            // Trim is called on each string argument, so passing null for the title, error or
            // label throws.
            Wintitle.Text = Title.Trim();
            ErrorText.Text = Error.Trim();
            this.Lab.Text = Lab.Trim();
            // Setting DataContext last means the bindings pick up the values already assigned
            // above.
            this.DataContext = this;
        }
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Cancel();
        }
        public void CloseClick(object sender, RoutedEventArgs e)
        {

            this.CloseFrm();
        }
        /// <summary>
        /// 当前路径选项框
        /// </summary>
        public int HouseId {
            get
            {
                return (int)GetValue(HouseIdProperty);
            }
            set
            {
                SetValue(HouseIdProperty, value);
            }
        }
        public List<TempBaseModelInfo> ModelList
        {
            get
            {
                return (List<TempBaseModelInfo>)GetValue(ModelListProperty);
            }
            set
            {
                SetValue(ModelListProperty, value);
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Confirm();
        }
    }
}
