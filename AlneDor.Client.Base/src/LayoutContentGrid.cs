/*
 * A transparent Grid that shows one element given through its Content dependency property and
 * stays collapsed while it is empty. Setting Content clears the children, removes the element from
 * any Panel that already holds it, and adds it here. OnVisualChildrenChanged then switches
 * Visibility to Visible when a UIElement is added and back to Collapsed when the grid is left
 * empty. If the grid unloads with no children, Content is reset to null, and through the two-way
 * default binding that null can reach the bound source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlneDor.Client.Base
{
    public class LayoutContentGrid : Grid
    {
        public LayoutContentGrid()
        {
            this.Visibility = Visibility.Collapsed;
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00000000"));
        }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            // Collapses when the grid is visible with no children, or when a UIElement is reported
            // removed while one child is still counted.
            if ((this.Children.Count == 0 && this.Visibility == System.Windows.Visibility.Visible) || (visualRemoved != null && visualRemoved is UIElement && this.Children.Count == 1))
            {
                this.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Any added UIElement makes the grid visible again, even if the check above collapsed
            // it in the same call.
            if (this.Visibility != System.Windows.Visibility.Visible && visualAdded != null && visualAdded is UIElement)
            {
                this.Visibility = System.Windows.Visibility.Visible;
            }
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }

        private void LayoutContentGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.Children.Count == 0)
            {
                Content = null;
            }
        }

        /// <summary>
        /// Binds two-way by default, and every change is routed through OnContentChanged.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(Object), typeof(LayoutContentGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnContentChanged)));

        public Object Content
        {
            get { return this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }

        private static void OnContentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as LayoutContentGrid).OnContentChanged(e.OldValue, e.NewValue);
        }

        private void OnContentChanged(object oldValue, object newValue)
        {
            // Children are cleared and the Unloaded handler is detached first, so the grid holds
            // at most one element and the handler is never attached twice.
            this.Children.Clear();
            this.Unloaded -= new RoutedEventHandler(LayoutContentGrid_Unloaded);

            if (oldValue != newValue)
            {
                // Content that is not a UIElement leaves the grid empty and without the Unloaded
                // handler.
                if (newValue is UIElement && !this.Children.Contains(newValue as UIElement))
                {
                    //如果已添加进其他的容器则从容器中移除（可能已经被放入其他的容器中）
                    if (newValue is FrameworkElement && (newValue as FrameworkElement).Parent is Panel)
                    {
                        ((newValue as FrameworkElement).Parent as Panel).Children.Remove(newValue as UIElement);
                    }
                    //添加到子元素集合中
                    this.Children.Add(newValue as UIElement);

                    this.Unloaded += new RoutedEventHandler(LayoutContentGrid_Unloaded);
                }
            }
        }
    }
}
