using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Toolkit
{
    /// <summary>
    /// 忙碌提示：IsBusy 为真时在内容上盖一层半透明遮罩和“正在处理，请稍候...”
    /// </summary>
    public class BusyIndicator : ContentControl
    {
        /// <summary>
        /// 是否忙碌
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false));

        static BusyIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyIndicator), new FrameworkPropertyMetadata(typeof(BusyIndicator)));
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }
    }
}
