/*
 * A window bound to a new FrmQueueSystemViewModel. The back button closes it, and the user can
 * drag it by its background.
 */
using System.Windows;
using System.Windows.Input;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmQueueSystem.xaml 的交互逻辑
    /// </summary>
    public partial class FrmQueueSystem : Window
    {
        private FrmQueueSystemViewModel _vm;

        public FrmQueueSystem()
        {
            InitializeComponent();
            this.DataContext = _vm = new FrmQueueSystemViewModel();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 背景鼠标调用移动命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackGround_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove throws if the left button is not held, so it is called only while the
            // button is pressed during a move.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
