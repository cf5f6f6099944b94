/*
 * Nurse-scheduling user control whose back button closes it by detaching it from the panel hosting
 * it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
namespace AlneDor.Client.FrontDesk
{
    //护士排班
    public partial class NursesScheduling : UserControl
    {
        #region 初始化
        public NursesScheduling()
        {
            // Loads the XAML layout; named elements and their click handlers exist only after this
            // call.
            InitializeComponent();
        }
        #endregion

        #region 界面使用事件
        /// <summary>
        /// 返回按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is not a Panel, including when there is no parent, the click does
            // nothing and the control stays shown.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        #endregion
    }
}
