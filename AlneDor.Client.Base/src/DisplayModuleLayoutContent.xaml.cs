/*
 * A Grid that keeps a list box in row 0 and places any other content in row 1, exposing
 * ItemsSource, SelectedIndex and OpenCommand as dependency properties. ItemsSource and
 * SelectedIndex changes are pushed through their callbacks onto the inner list box, while
 * OpenCommand is only stored. OnVisualChildrenChanged assigns rows to added children, shows the
 * list box when other content arrives and hides it when content is removed. If the list box has
 * been removed from Children when it unloads, ListBox_Unloaded adds it back.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.Base
{
    public partial class DisplayModuleLayoutContent : Grid
    {
        /// <summary>
        /// Assigned only after InitializeComponent, so it is still null while the XAML children are
        /// added, and OnVisualChildrenChanged skips its row logic for them.
        /// </summary>
        private ListBox _listBox = null;

        public DisplayModuleLayoutContent()
        {
            this.InitializeComponent();
            _listBox = this.ListBox;
        }

        public IEnumerable ItemsSource
        {
            get
            {
                // The getter reads the list box directly rather than the dependency property, so
                // it reports the list box's current collection.
                return this.ListBox.ItemsSource;
            }
            set
            {
                if (null == value)
                {
                    // Setting null clears the local value; since the default is null, the callback
                    // still runs with a null new value if a collection was set before.
                    this.ClearValue(ItemsSourceProperty);
                }
                else
                {
                    this.SetValue(ItemsSourceProperty, value);
                }
            }
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DisplayModuleLayoutContent), new PropertyMetadata(OnItemsSourceChanged));

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DisplayModuleLayoutContent displayModuleLayoutContent = (DisplayModuleLayoutContent)d;
            // The change is forwarded only when the old and new values differ.
            if (e.OldValue != e.NewValue)
            {
                displayModuleLayoutContent.OnItemsSourceChanged(e.OldValue, e.NewValue);
            }
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            // A null new value clears the list box; a non-null IEnumerable replaces its
            // collection.
            if (null == newValue || newValue is IEnumerable)
            {
                // Values that are not IEnumerable are ignored; the registration already types this
                // property as IEnumerable.
                _listBox.ItemsSource = newValue as IEnumerable;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return (int)this.GetValue(SelectedIndexProperty);
            }
            set
            {
                this.SetValue(SelectedIndexProperty, value);
            }
        }

        /// <summary>
        /// The default of -1 means no selection.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(DisplayModuleLayoutContent), new PropertyMetadata(-1, OnSelectedIndexChanged));

        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DisplayModuleLayoutContent displayModuleLayoutContent = (DisplayModuleLayoutContent)d;
            if (e.OldValue != e.NewValue)
            {
                displayModuleLayoutContent.OnSelectedIndexChanged(e.OldValue, e.NewValue);
            }
        }

        private void OnSelectedIndexChanged(object oldValue, object newValue)
        {
            if (null != newValue)
            {
                // The value is pushed into the list box one way; selections made in the list box
                // do not update this property.
                _listBox.SelectedIndex = (int)newValue;
            }
        }

        public ICommand OpenCommand
        {
            get
            {
                return (ICommand)this.GetValue(OpenCommandProperty);
            }
            set
            {
                this.SetValue(OpenCommandProperty, value);
            }
        }

        /// <summary>
        /// Registered without a change callback, and nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty OpenCommandProperty =
            DependencyProperty.Register("OpenCommand", typeof(ICommand), typeof(DisplayModuleLayoutContent));

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            if (null != this._listBox)
            {
                if (object.ReferenceEquals(_listBox, visualAdded))
                {
                    // The list box always goes to row 0.
                    Grid.SetRow(visualAdded as UIElement, 0);

                }
                else
                {
                    if (visualAdded is UIElement)
                    {
                        // Any other UI element goes to row 1 and makes a collapsed list box
                        // visible again.
                        Grid.SetRow(visualAdded as UIElement, 1);
                        if (_listBox.Visibility == Visibility.Collapsed)
                        {
                            _listBox.Visibility = Visibility.Visible;
                        }

                    }
                }

                // Removing any element other than the list box collapses it; if a call both adds
                // and removes content, the list box is shown and then collapsed again.
                if (!object.ReferenceEquals(_listBox, visualRemoved) && visualRemoved is UIElement)
                {
                    if (_listBox.Visibility == Visibility.Visible)
                    {
                        _listBox.Visibility = Visibility.Collapsed;
                    }
                }

            }
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }



        private void ListBox_Unloaded(object sender, RoutedEventArgs e)
        {
            // Adding the list box back runs OnVisualChildrenChanged, which places it in row 0
            // again.
            if (!this.Children.Contains(_listBox))
            {
                this.Children.Add(_listBox);
            }
        }   

    }
}
