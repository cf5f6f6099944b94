/*
 * Hosts one child form inside a movable window owned by the main window, and takes the child's
 * DataContext so the window's own bindings read the same view model. The constructor picks the
 * child: the parameterless one uses FrmElereCord, the bool one chooses between FrmNewTreatment and
 * FrmElereCord, and the string one maps a fixed set of keys to forms and layout changes. When the
 * child removes itself from LayoutRootContent, the LayoutUpdated check finds the panel empty and
 * closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.SystemMaintenance;
using AlneDor.Client.HuRmSystem;
using AlneDor.Client.FrontDesk;
using AlneDor.Client.Treatment;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmElereCord_1 : Window
    {
        public FrmElereCord_1()
        {
            this.InitializeComponent();
            FrameworkElement ChildForm = null;
            ChildForm = new FrmElereCord();
            this.LayoutRootContent.Children.Add(ChildForm);
            this.DataContext = ChildForm.DataContext;
            this.Owner = Application.Current.MainWindow;

            // LayoutUpdated fires on every layout pass, so this count check runs often. It closes
            // the window once the child has taken itself out of the panel, for example by removing
            // itself from its Panel parent.
            LayoutRootContent.LayoutUpdated += new EventHandler((s, e) =>
            {
                if (LayoutRootContent.Children.Count == 0)
                {
                    this.Close();
                }
            });
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is held down, hence the check.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 构造函数方法
        /// </summary>
        /// <param name="isSimple">true=>问诊;false=>完整版病历</param>
        public FrmElereCord_1(bool isSimple)
        {
            this.InitializeComponent();
            // Sizes the window from the main window's current size. For example, a 1920x1080 main
            // window gives 1740x950.
            this.Width = Application.Current.MainWindow.ActualWidth - 180;
            this.Height = Application.Current.MainWindow.ActualHeight - 130;

            FrameworkElement ChildForm = null;
            if (isSimple)
                ChildForm = new FrmNewTreatment();
            else
                ChildForm = new FrmElereCord();
            this.LayoutRootContent.Children.Add(ChildForm);
            this.DataContext = ChildForm.DataContext;
            this.Owner = Application.Current.MainWindow;

            LayoutRootContent.LayoutUpdated += new EventHandler((s, e) =>
            {
                if (LayoutRootContent.Children.Count == 0)
                {
                    this.Close();
                }
            });
        }

        /// <summary>
        /// A key other than the listed ones reaches the early return. The window then gets no
        /// child, no DataContext, no owner and no close hook.
        /// </summary>
        public FrmElereCord_1(string sender)
        {
            this.InitializeComponent();

            FrameworkElement ChildForm = null;
            if (sender == "OpenNewBooking")
            {
                // The booking layout detaches the drag handler from wControl and uses a fixed
                // 505x720 size with no margin.
                this.wControl.MouseDown -= Window_MouseDown;
                this.wControl.Width = 505;
                this.wControl.Height = 720;
                this.wControl.Margin = new Thickness(0);
                this.wControl.AllowsTransparency = true;
                this.BorderInfo.Visibility = System.Windows.Visibility.Collapsed;
                ChildForm = new FrmEditBooking("OpenNewBookling");
            }
            else if (sender == "OpenNewDictionaryMaintain")
            {
                this.wControl.Margin = new Thickness(0);
                this.wControl.AllowsTransparency = true;
                this.BorderInfo.Visibility = System.Windows.Visibility.Collapsed;
                ChildForm = new FrmDictionaryMaintain(sender);
            }
            else if (sender == "OpenNewDictionaryMaintain1")
            {
                this.wControl.Margin = new Thickness(0);
                this.wControl.AllowsTransparency = true;
                this.BorderInfo.Visibility = System.Windows.Visibility.Collapsed;
                ChildForm = new FrmDictionaryMaintain1(sender);
            }
            else if (sender == "OpenNewBuyPlan")
            {
                this.wControl.Margin = new Thickness(0);
                this.wControl.AllowsTransparency = true;
                this.BorderInfo.Visibility = System.Windows.Visibility.Collapsed;
                ChildForm = new BuyPlan(sender);
            }
            else if (sender == "OpenNewOutBound")
            {
                this.wControl.Margin = new Thickness(0);
                this.wControl.AllowsTransparency = true;
                this.BorderInfo.Visibility = System.Windows.Visibility.Collapsed;
                ChildForm = new OutBound(sender);
            }
            else if (sender == "OpenNewFollow")
            {
                // The follow-up, record, assembly and charge views size the window from the main
                // window, like the bool constructor. The other branches keep the size set in XAML.
                this.Width = Application.Current.MainWindow.ActualWidth - 180;
                this.Height = Application.Current.MainWindow.ActualHeight - 130;
                this.BorderInfo.Visibility = System.Windows.Visibility.Collapsed;
                GridLength g = new GridLength(100, GridUnitType.Pixel);
                ChildForm = new Reciprocalmg(sender);
            }
            else if (sender == "OpenNewRecord")
            {
                this.Width = Application.Current.MainWindow.ActualWidth - 180;
                this.Height = Application.Current.MainWindow.ActualHeight - 130;
                ChildForm = new FrmElectRecords();
            }
            else if (sender == "OpenNewAssembly")
            {
                this.Width = Application.Current.MainWindow.ActualWidth - 180;
                this.Height = Application.Current.MainWindow.ActualHeight - 130;
                ChildForm = new FrmWorkSheet(sender);
            }
            else if (sender == "OpenNewCharge")
            {
                this.Width = Application.Current.MainWindow.ActualWidth - 180;
                this.Height = Application.Current.MainWindow.ActualHeight - 130;
                ChildForm = new FrmSimplifiedChargeInfo(sender);
            }
            else return;
            // Shared tail for every recognised key: add the child, adopt its DataContext and set
            // the owner.
            this.LayoutRootContent.Children.Add(ChildForm);
            this.DataContext = ChildForm.DataContext;
            this.Owner = Application.Current.MainWindow;

            LayoutRootContent.LayoutUpdated += new EventHandler((s, e) =>
            {
                if (LayoutRootContent.Children.Count == 0)
                {
                    this.Close();
                }
            });
        }
    }
}
