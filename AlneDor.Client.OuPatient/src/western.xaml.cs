/*
 * A user control whose constructor only loads its XAML-defined content; this code-behind holds no
 * handlers or state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient;
using System.Windows.Threading;
using AlneDor.Config;
using AlneDor.Config.Service;
namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// western.xaml 的交互逻辑
    /// </summary>
    public partial class Western : UserControl
    {


        public Western()
        {
            InitializeComponent();

        }

    }
}
