/*
 * A toggle button listing follow-up visits. A double click opens the follow-up management view in
 * the main window's LayoutRootContent panel and hands it the clicked visit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AlneDor.Main
{
    public partial class TodayReturnVisit : System.Windows.Controls.Primitives.ToggleButton
    {
        public TodayReturnVisit()
        {
            //首页的今日复诊


            InitializeComponent();
        }

        private void ItemsControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object parent = Application.Current.MainWindow.FindName("LayoutRootContent");
            if (parent != null && parent is Panel)
            {
                (parent as Panel).Children.Add(new AlneDor.Client.FrontDesk.Reciprocalmg());
                // 回访管理已订阅（构造时），把双击的回访交给它
                AlneDor.Model.FollowPatient followPatient = (e.OriginalSource as FrameworkElement)?.DataContext as AlneDor.Model.FollowPatient;
                // The view is added before publishing because it subscribes when constructed. If
                // the clicked element's DataContext is not a FollowPatient, the view still opens
                // but receives nothing.
                if (followPatient != null)
                    AlneDor.MvvmFrame.Auxiliary.EventAggregator.Default.Publish(followPatient, "HomePageViewModel-FollowPatient");

            }
        }
    }
}
