/*
 * Displays a health education notice that closes by removing itself from its parent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Config;
using AlneDor.WebInterface;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 健康宣教
    /// </summary>
    public partial class FrmEducationInform : UserControl
    {
        public FrmEducationInform()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Closing works only when the parent is a Panel, where removal takes the control out of
        /// the visual tree. Under any other parent, the back button does nothing.
        /// </summary>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
