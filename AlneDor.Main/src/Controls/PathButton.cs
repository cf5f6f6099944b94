using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace AlneDor.Main.Controls
{
    /// <summary>
    /// 带path图标的按钮（可选中，如最大化/还原）
    /// </summary>
    public class PathButton : ToggleButton
    {
        public Geometry Data
        {
            get { return (Geometry)this.GetValue(DataProperty); }
            set { this.SetValue(DataProperty, value); }
        }

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(Geometry), typeof(PathButton), null);
    }
}
