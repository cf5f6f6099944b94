/*
 * Hosts backup and restore through a BackupRestoreViewModel kept in a field. The back handler uses
 * it to check whether a backup is running and to tell the view model to stop before the control is
 * removed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.Client.Base;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class UcBackupRestore : UserControl
    {
        BackupRestoreViewModel _vwBackupRestore = null;
        public UcBackupRestore()
        {
            InitializeComponent();
            _vwBackupRestore = new BackupRestoreViewModel();
            this.DataContext = _vwBackupRestore; 
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {         
            if (this.Parent is Panel)
            {
                if (_vwBackupRestore.IsBtnBackEnable == false)  //在备份中
                {
                    // ShowDialog returns a nullable bool, and only true continues, so false or
                    // null keeps the screen open.
                    if (FrmMessageBox.ShowDialog("正在备份数据是否确认关闭？", "系统提示") != true)
                        return;
                }

                // Both stop flags are set whether or not a backup was running.
                _vwBackupRestore.IsStopBackup = true;
                _vwBackupRestore.IsStopReduction = true;
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
