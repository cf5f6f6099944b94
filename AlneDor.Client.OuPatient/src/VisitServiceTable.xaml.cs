/*
 * Loads a visit registration by ID, then, when the control is loaded, fills an embedded editor
 * with that visit's saved service-table record or, if there is none, with a template file. Save
 * writes the editor content back: it updates the record found on load, or inserts a new one and
 * keeps its ID so later saves update it. Print and export work on the same editor content.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.Framework.Services;
using Microsoft.Win32;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 医后客户服务表 
    /// </summary>
    public partial class FrmVisitServiceTable : UserControl
    {
        private OuHosInfo selectOuHosInfo = null;
        /// <summary>
        /// ID of the stored record being edited; 0 means none has been loaded or saved yet, so the
        /// next save inserts.
        /// </summary>
        private int emrID = 0;
        public FrmVisitServiceTable(int mzRegID)
        {
            this.InitializeComponent();
            selectOuHosInfo = DBClientService.GetModelByID<OuHosInfo>(mzRegID);
            this.Loaded += new RoutedEventHandler(FrmVisitServiceTable_Loaded);
        }

        private void FrmVisitServiceTable_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing is loaded when the registration was not found, which leaves the editor
            // empty.
            if (selectOuHosInfo != null && selectOuHosInfo.ID > 0)
            {
                // Only the first record returned for this visit and catalog 4 is opened; save also
                // writes catalog 4.
                var emrList = DBClientService.GetList<InEMR>("HospId = @0 && CatalogId = @1", new object[] { selectOuHosInfo.ID, 4 });
                emrEditor.UniversalBoolFunction("YOUR-EHREDITOR-LICENSE-KEY", "", 98, 2010100958);
                if (emrEditor.UniversalBoolFunction("", "", 4, 0))
                    emrEditor.ViewToolbar();
                emrEditor.SetDocumentStatus(1);
                emrEditor.FileNew();

                emrEditor.InitData(OuCharge.GetHisOuPatientByMzRegID(selectOuHosInfo.ID), "");
                if (emrList.Count > 0)
                {
                    emrID = emrList[0].ID;
                    emrEditor.FileOpen(emrList[0].Content);
                }
                else
                {
                    // The template is opened only when the file stream comes back non-null;
                    // otherwise the editor keeps its new empty document.
                    byte[] fileByte = CommonServices.GetFileStream("医后客户服务表.emt");
                    if (fileByte != null)
                    {
                        emrEditor.FileOpen(fileByte);
                    }
                }
            }
            
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // The status is switched to 2 only for printing and then set back to 1, the same
            // status used while editing.
            emrEditor.SetDocumentStatus(2);
            this.emrEditor.Print(0);
            emrEditor.SetDocumentStatus(1);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Server time, not the local clock, is stamped as the operation time in both branches.
            DateTime serverTime = Config.Service.DBClientService.GetServerTime();
            if (emrID > 0)
            {
                InEMR emr = DBClientService.GetModelByID<InEMR>(emrID);
                emr.Content = emrEditor.GetBinary();
                emr.OperTime = serverTime;
                DBClientService.Update(emr);
                FrmMessageRemind.Show("新增周报成功！");
            }
            else
            {
                InEMR emr = new InEMR();
                emr.CatalogId = 4;
                emr.HospId = selectOuHosInfo.ID;
                emr.OperId = UserProfiles.UserID;
                emr.OperTime = serverTime;
                emr.Content = emrEditor.GetBinary();
                emr.LocationId = UserProfiles.LocationID;
                emr.IsAuth = false;
                int result1 = DBClientService.Add<InEMR>(emr);
                // Keeping the returned ID means a second click updates this record instead of
                // adding another.
                emrID = result1;
                FrmMessageRemind.Show("保存成功！");
            }
            
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog();
            sf.Filter = "图像.JPEG|*.JPEG|pdf格式.pdf|*.pdf";
            sf.RestoreDirectory = true;
            sf.FilterIndex = 2;
            if (sf.ShowDialog() == true)
            {
                if (sf.FilterIndex == 1)
                {
                    emrEditor.FileSaveAs(sf.FileName, EMRFormat.JPG, 0);
                }
                else
                    emrEditor.FileSaveAs(sf.FileName, EMRFormat.PDF, 0);
            }
        }
    }
}
