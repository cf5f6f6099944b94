/*
 * An Expander that carries an icon geometry and its width and height as dependency properties, so
 * XAML can set, style or bind them. The class adds no behaviour of its own beyond storing these
 * three values and reading them back through the CLR wrappers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace AlneDor.Main.Controls
{
    /// <summary>
    /// 带path图标的Expander
    /// </summary>
    public class PathExpander : Expander
    {
        public PathExpander()
            : base()
        {
        }

        public Geometry Data
        {
            get { return (Geometry)this.GetValue(DataProperty); }
            set { this.SetValue(DataProperty, value); }
        }

        public double DataWidth
        {
            get { return (double)this.GetValue(DataWidthProperty); }
            set { this.SetValue(DataWidthProperty, value); }
        }

        public double DataHeight
        {
            get { return (double)this.GetValue(DataHeightProperty); }
            set { this.SetValue(DataHeightProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so until they are set, Data reads as null and DataWidth and
        /// DataHeight read as 0.0, the default for double.
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(Geometry), typeof(PathExpander), null);
        public static readonly DependencyProperty DataWidthProperty = DependencyProperty.Register("DataWidth", typeof(double), typeof(PathExpander));
        public static readonly DependencyProperty DataHeightProperty = DependencyProperty.Register("DataHeight", typeof(double), typeof(PathExpander));
    }
}
