/*
 * A user control that only loads its XAML content and keeps no state or handlers of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;


namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// WesternSelectPackage.xaml 的交互逻辑
    /// </summary>
    public partial class WesternSelectPackage : UserControl
    {
        public WesternSelectPackage()
        {
            InitializeComponent();
        }
    }
}
