using System.Collections;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Model.Custom;

namespace AlneDor.Client.OuPatient.ElereCordes
{
    /// <summary>
    /// 病历页的历史记录面板：平铺显示当前患者的病历记录
    /// </summary>
    public class HistoryToolsControl : UserControl
    {
        private ItemsControl _items = new ItemsControl();

        public HistoryToolsControl()
        {
            this.Content = new ScrollViewer() { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = _items };
        }

        /// <summary>
        /// 当前患者
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return (uspHisOuPatientQry)GetValue(CurrentPatientProperty); }
            set { SetValue(CurrentPatientProperty, value); }
        }

        public static readonly DependencyProperty CurrentPatientProperty =
            DependencyProperty.Register("CurrentPatient", typeof(uspHisOuPatientQry), typeof(HistoryToolsControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 平铺显示的记录
        /// </summary>
        public IEnumerable TileViewData
        {
            get { return (IEnumerable)GetValue(TileViewDataProperty); }
            set { SetValue(TileViewDataProperty, value); }
        }

        public static readonly DependencyProperty TileViewDataProperty =
            DependencyProperty.Register("TileViewData", typeof(IEnumerable), typeof(HistoryToolsControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((HistoryToolsControl)d)._items.ItemsSource = (IEnumerable)e.NewValue));
    }
}
