/*
 * A TreeView whose generated item containers are TreeListViewItem, so every row can report its
 * nesting depth.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.Base.BaseForm
{
    public class TreeListView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is TreeListViewItem);
        }
    }
}
