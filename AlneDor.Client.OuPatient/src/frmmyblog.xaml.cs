/*
 * The main blog panel, bound to the shared blog view model. Its LayoutRootContent area shows one
 * sub-panel at a time: clicking the profile, related-articles or comment control clears the area
 * and adds a new panel instance. On load it fills the "ViewSource" collection view resource with
 * sample Blog items.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Data;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 我的博客
    /// </summary>
    public partial class FrmMyBlog : UserControl
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmMyBlog()
        {
            InitializeComponent();

            this.DataContext = ViewModelManager.Instance.FrmMyBlogViewMode;
        }
        #endregion
        #region 事件
        /// <summary>
        /// 关闭Filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
            }
        }

        private void BorderBlogPersonalInfo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing first keeps a single sub-panel in the area; each click builds a fresh
            // instance that still shares the same view model.
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new BlogPersonalInfo());
        }

        private void BorderBlogRelatedAticles_MouseDown(object sender, RoutedEventArgs e)
        {
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new FrmBlogRelatedAticles());
        }
        #endregion

        /// <summary>
        /// Plain item type whose property names the list's bindings use.
        /// </summary>
        public class Blog
        {
            public string BlogTitle { get; set; }
            public string BlogContent { get; set; }
            public DateTime BlogDate { get; set; }

        }

        /// <summary>
        /// 测试数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmMyBlog_Loaded(object sender, RoutedEventArgs e)
        {
            // A new collection on every Loaded, so reloading replaces the list rather than adding
            // to it.
            ObservableCollection<Blog> Courses = new ObservableCollection<Blog>();

            Courses.Add(new Blog { BlogTitle = "如何预防登隔热", BlogContent = "预防传染病的原理无非是那三种：控制传染源、切断传播途径和保护易感人群。预防登革热也是一样的，我总结了一下，主要有以下几条：", BlogDate = Convert.ToDateTime("2014-11-18") });
            Courses.Add(new Blog { BlogTitle = "如何预防登隔热", BlogContent = "预防传染病的原理无非是那三种：控制传染源、切断传播途径和保护易感人群。预防登革热也是一样的，我总结了一下，主要有以下几条：", BlogDate = Convert.ToDateTime("2014-11-18") });

            // "ViewSource" must exist in this control's own Resources; if it is missing, the cast
            // yields null and setting Source throws.
            CollectionViewSource dataFromResource = (CollectionViewSource)(this.Resources["ViewSource"]);
            dataFromResource.Source = Courses;
        }

        private void btnComment_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent.Children.Clear();
            // Same swap pattern as the other sub-panels: the comment panel replaces whatever was
            // shown.
            LayoutRootContent.Children.Add(new FrmBlogMessage());
        }
    }
}
