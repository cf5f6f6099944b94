/*
 * Shows and edits a client service form in an embedded document editor control for one outpatient
 * registration. The constructor loads the OuHosInfo record by ID. On Loaded, if that record exists
 * with a positive ID, the editor is set up and filled with patient data. It then opens either the
 * first stored InEMR of the weekly catalog for that record or a template file fetched from the
 * service. emrID records which stored InEMR is open: saving updates that record when it is
 * positive. Otherwise saving adds a new record and keeps the returned ID, so later saves become
 * updates. Print and export act on whatever the editor currently holds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using AlneDor.Config.Common;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.OuPatient;
using AxEHREDITORLib;
using Microsoft.Win32;
using System.Windows.Threading;
using AlneDor.MvvmFrame.Auxiliary;
using System.IO.Compression;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 客户服务表
    /// </summary>
    public partial class FrmVisitServiceTable : UserControl
    {
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="mzRegID"></param>
        public FrmVisitServiceTable(int mzRegID)
        {
            
            InitializeComponent();
            // The lookup result may be null; Loaded then skips all editor setup and the editor
            // stays empty.
            selectOuHosInfo = AlneDor.Config.Service.DBClientService.GetModelByID<OuHosInfo>(mzRegID);
            this.Loaded += new RoutedEventHandler(FrmVisitServiceTable_Loaded);
        }
        OuHosInfo selectOuHosInfo = null;
        /// <summary>
        /// Zero means no stored record yet; the field is set from an existing record on load or
        /// from the Add result on the first save.
        /// </summary>
        int emrID = 0;
        void FrmVisitServiceTable_Loaded(object sender, RoutedEventArgs e)
        {
            if(this.selectOuHosInfo!=null&&this.selectOuHosInfo.ID>0)
            {
                 // The filter uses positional parameters @0 and @1, bound in order to the record
                 // ID and the weekly catalog value; only the first result is used later.
                 List<InEMR>list=AlneDor.Config.Service.DBClientService.GetList<InEMR>("HospId = @0 && CatalogId = @1",this.selectOuHosInfo.ID,(int)VispatientCatalogIdEMR.WEEK_EMR);
                emrEditor.UniversalBoolFunction("YOUR-EDITOR-LICENSE-KEY", "", 98, 2010100958);
                // The toolbar is shown only when this call returns true.
                if (this.emrEditor.UniversalBoolFunction("", "", (int)EFTOOLBARS.EFTOOLBARS_TOTAL, (int)EFTOOLBARSSUB.EFTOOLBARSSUB_STAND))
                {
                    this.emrEditor.ViewToolbar();
                }
                // The editor normally stays in NoAudit; btnPrint_Click switches it to Printing
                // only for the print call and then back.
                this.emrEditor.SetDocumentStatus((int)SetDocumentStatu.NoAudit);
                // A new document is created and given the patient data before any stored or
                // template content is opened.
                emrEditor.FileNew();
                emrEditor.InitData(Config.Service.OuCharge.GetHisOuPatientByMzRegID(this.selectOuHosInfo.ID), "");
                if (list.Count > 0)
                {
                    this.emrID = list[0].ID;
                    this.emrEditor.FileOpen(list[0].Content);
                }
                else
                {
                    // The template name is a fixed file name. When the service returns null, the
                    // editor keeps the new document from FileNew.
                    byte[] content = AlneDor.Config.Service.CommonServices.GetFileStream("医后客户服务表.emt");

                    if (content != null)
                    {
                        this.emrEditor.FileOpen(content);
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
        /// <summary>
        ///打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            this.emrEditor.SetDocumentStatus((int)SetDocumentStatu.Printing);
            this.emrEditor.Print((short)Printtype.Print);
            this.emrEditor.SetDocumentStatus((int)SetDocumentStatu.NoAudit);
        }
        /// <summary>
        ///保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Server time is used, so OperTime does not depend on the client clock.
            DateTime time = AlneDor.Config.Service.DBClientService.GetServerTime();
            if(this.emrID>0)
            {
                // The stored record is reloaded, and only its content and operation time are
                // overwritten; every other field keeps its stored value.
                InEMR obj = AlneDor.Config.Service.DBClientService.GetModelByID<InEMR>(this.emrID); ;

                obj.Content = emrEditor.GetBinary();
                obj.OperTime = time;
                AlneDor.Config.Service.DBClientService.Update(obj);
                AlneDor.Client.Base.FrmMessageRemind.Show("新增周报成功！");

            }
            else
            {
              
                InEMR obj = new InEMR();
                obj.CatalogId = (int)VispatientCatalogIdEMR.WEEK_EMR;
                obj.HospId = this.selectOuHosInfo.ID;
                obj.OperId = AlneDor.Config.UserProfiles.UserID;
                obj.OperTime = time;
                obj.Content = emrEditor.GetBinary();
                obj.LocationId = AlneDor.Config.UserProfiles.LocationID;
                obj.IsAuth = false;
                // Add returns the new record's ID, and storing it sends the next save down the
                // update branch instead of adding a duplicate.
                int id = AlneDor.Config.Service.DBClientService.Add(obj);
                this.emrID = id;
                AlneDor.Client.Base.FrmMessageRemind.Show("保存成功！");
            }
         

        }
        /// <summary>
        ///导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // FilterIndex counts from 1 in this filter list: 1 is JPEG and 2 is PDF.
            sfd.Filter = "图像.JPEG|*.JPEG|pdf格式.pdf|*.pdf";//设置文件类型
            sfd.RestoreDirectory = true;//保存对话框是否记忆上次打开的目录 
            // PDF is preselected.
            sfd.FilterIndex = 2;

            //按下确定选择的按钮  
            if (sfd.ShowDialog() == true)
            {
                // Any index other than 1 is saved as PDF.
                if (sfd.FilterIndex == 1)
                {
                    emrEditor.FileSaveAs(sfd.FileName, (short)EfileType.JPGfile, 0);
                }
                else
                    emrEditor.FileSaveAs(sfd.FileName, (short)EfileType.PDFfile, 0);
            }
        }
    }
}
