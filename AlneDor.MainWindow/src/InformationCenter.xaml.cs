/*
 * Button-derived control with two layouts and a list of items that open fixed web pages. The first
 * filter pass swaps to the second layout at 300 by 300, and double-clicking an item opens the page
 * matching its data's numeric prefix.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Diagnostics;
using System.Windows.Media.Animation;

namespace AlneDor.MainWindow
{

    public partial class InformationCenter : Button
    {
        public InformationCenter()
        {
            InitializeComponent();
           
        }

        /// <summary>
        /// Runs for each item, but the visibility check makes the swap happen once; e.Accepted is
        /// left unchanged, so every item stays shown.
        /// </summary>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            if (LayoutRoot1.Visibility == Visibility.Visible)
            {      
            LayoutRoot1.Visibility = Visibility.Collapsed;
            this.Height = 300;
            this.Width = 300;
            LayoutRoot2.Visibility = Visibility.Visible;
            }
        }

        private void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The prefixes "1." to "4." cannot overlap, so at most one page opens, and any other
            // item does nothing.
            if ((sender as ContentControl).DataContext.ToString().StartsWith("1."))
            {
                // Process.Start passes the address to the shell, which opens it in the default
                // browser.
                Process.Start("http://mp.weixin.qq.com/s/sample-article-one");
            }
            if ((sender as ContentControl).DataContext.ToString().StartsWith("2."))
            {
                Process.Start("https://mp.weixin.qq.com/s/sample-article-two");
            }
            if ((sender as ContentControl).DataContext.ToString().StartsWith("3."))
            {
                Process.Start("http://mp.weixin.qq.com/s/sample-article-three");
            }
            if ((sender as ContentControl).DataContext.ToString().StartsWith("4."))
            {
                Process.Start("https://mp.weixin.qq.com/mp/homepage?__biz=SAMPLE_ACCOUNT_ID&hid=5&sn=SAMPLE_SN&uin=&key=&devicetype=Windows+7&version=6204014f&lang=zh_CN&winzoom=1");
            }
           }
        }
    }
