/*
 * Code-behind with only the constructor; everything on this screen comes from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// healthCheck.xaml 的交互逻辑
    /// </summary>
    public partial class HealthCheck : UserControl
    {
        #region --构造函数--

        public HealthCheck()
        {
            InitializeComponent();
        }

        #endregion

    }
}
