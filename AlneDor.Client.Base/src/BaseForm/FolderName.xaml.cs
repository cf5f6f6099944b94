using System.Windows;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// FolderName.xaml 的交互逻辑
    /// </summary>
    public partial class FolderName : Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FolderName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Only empty text is refused; a name of spaces alone is kept as typed.
            if (string.IsNullOrEmpty(txtfolad.Text))
            {
                // The window stays open so the name can be entered again.
                FrmMessageRemind.Show("请填写文件夹名称!");
            }
            else
            {
                //给文件夹名称属性赋值
                FoaldName = txtfolad.Text;
                //关闭窗口
                this.Close();
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            //关闭窗口
            this.Close();
        }

        /// <summary>
        /// Stays null after cancel or the × button, so callers can tell no name was given.
        /// </summary>
        string _folderName;
        /// <summary>
        /// 文件夹名称
        /// </summary>
        public string FoaldName
        {
            get
            {
                return _folderName;
            }
            set
            {
                _folderName = value;
            }
        }
    }
}
