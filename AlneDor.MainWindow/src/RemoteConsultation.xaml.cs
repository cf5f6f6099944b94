/*
 * ToggleButton subclass whose constructor only loads its XAML markup; its look and behaviour come
 * from that markup and ToggleButton, with no added state or handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// 远程会诊
    /// </summary>
    public partial class RemoteConsultation : ToggleButton
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public RemoteConsultation()
        {
            InitializeComponent();
        }
    }
}
