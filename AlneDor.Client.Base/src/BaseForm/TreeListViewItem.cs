/*
 * TreeListViewItem creates TreeListViewItem containers for its own children, so every level of the
 * tree uses this type, and each item works out its depth from its parent. LevelToIndentConverter
 * turns that depth into a left margin for indentation.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Data;
using System.Globalization;

namespace AlneDor.Client.Base.BaseForm
{
    public class TreeListViewItem : TreeViewItem
    {
        private int _level = -1;
        public int Level
        {
            get
            {
                // A value of -1 means not yet computed; the depth is worked out once and cached.
                if (_level == -1)
                {
                    TreeListViewItem parent =
                        ItemsControlFromItemContainer(this) as TreeListViewItem;
                    // Root items belong to the TreeListView rather than to a TreeListViewItem, so
                    // they get level 0, their children 1, and so on.
                    _level = (parent != null) ? parent.Level + 1 : 0;
                }
                return _level;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is TreeListViewItem);
        }
    }

    public class LevelToIndentConverter : IValueConverter
    {
        private const double c_IndentSize = 25.0;

        public object Convert(object o, Type type, object parameter, CultureInfo culture)
        {
            // Level 2 gives a left margin of 2 × 25 = 50.
            return new Thickness((int)o * c_IndentSize, 0, 0, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
