/*
 * A button-derived control that switches between two layouts. On load it shows LayoutRoot1 at
 * 190x190. When the item list's binding target updates, the list holds at least one item and
 * LayoutRoot2 is still collapsed, it swaps to LayoutRoot2 and grows to 300x300.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Model.Custom.Reports;
using System.Data.Objects.DataClasses;
using AlneDor.Model.OuPatient;
using AlneDor.Model.SystemMaintenance;
using AlneDor.Model.Mq;
using AlneDor.Model.Basic;
using AlneDor.Config;

namespace AlneDor.MainWindow
{ 
    /// <summary>
    /// 系统提示信息显示
    /// </summary>
    public partial class Appointment : Button
    {

        public Appointment()
        {
            InitializeComponent();
        }

        private void uControl1_Loaded(object sender, RoutedEventArgs e)
        {
            //默认隐藏
            LayoutRoot1.Visibility = Visibility.Visible;
            LayoutRoot2.Visibility = Visibility.Collapsed;
            // 190x190 is the compact size that goes with LayoutRoot1; itemControl_TargetUpdated
            // replaces it with 300x300 once items arrive.
            uControl1.Width = 190;
            uControl1.Height = 190;
          
        }
        /// <summary>
        /// 更新显示经诊治病人数量
        /// </summary>
        private void itemControl_TargetUpdated(object sender, DataTransferEventArgs e)
        {
           
            //panel隐藏并且有数据行可显示
            if ((LayoutRoot2.Visibility == System.Windows.Visibility.Collapsed) && itemControl.Items.Count > 0)
            {
                // Testing whether LayoutRoot2 is collapsed makes this swap happen at most once
                // until Loaded resets the view. Later updates leave the enlarged layout alone, and
                // an empty list keeps the compact one.
                LayoutRoot1.Visibility = Visibility.Collapsed;
                LayoutRoot2.Visibility = Visibility.Visible;
                uControl1.Width = 300;
                uControl1.Height = 300;
            }
           
        }
    }
}
