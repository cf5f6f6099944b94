/*
 * A user control whose code-behind only runs InitializeComponent; its layout, bindings and
 * behaviour come from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using System.Windows.Threading;
using AlneDor.Config;
using AlneDor.Client.Base;
using AlneDor.Config.Service;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// WesternSortSearch.xaml 的交互逻辑
    /// </summary>
    public partial class WesternSortSearch : UserControl
    {
        public WesternSortSearch()
        {
            InitializeComponent();

        }


    }
}
