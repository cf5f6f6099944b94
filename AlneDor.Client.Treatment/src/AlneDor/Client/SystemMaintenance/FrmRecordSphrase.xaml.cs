/*
 * Shows and edits phrase records, and in its two-argument constructor prefills the view model's
 * CurrentTmpOuEmr from the current medical record. That record comes from the simple or the full
 * electronic-record view model, chosen by isSimple. Each child list of the record is flattened
 * into one numbered text field of a TmpOuEmr, and the main record supplies the single-value
 * fields. The back handler detaches the control from its hosting panel. The add handler needs a
 * selected tree node and copies text from an input dialog into txtNodes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Client.Treatment;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmRecordSphrase : UserControl
    {
        /// <summary>
        /// Set as the DataContext by both constructors.
        /// </summary>
        private FrmRecordSphraseViewModel vm;
        /// <summary>
        /// Only created when a medical record is available, so it can stay null.
        /// </summary>
        private TmpOuEmr tempEmr;
        public FrmRecordSphrase()
        {
            InitializeComponent();
            this.DataContext = this.vm = new FrmRecordSphraseViewModel();
        }
        /// <summary>
        /// When the chosen source has no PMMedicalRecordInfo, the control keeps an empty view model
        /// and CurrentTmpOuEmr is never set.
        /// </summary>
        public FrmRecordSphrase(bool isload, bool isSimple) {
            PMMedicalRecord pMMedicalRecord = null;
            if (isSimple) {
                pMMedicalRecord = SimpleVersionManager.Instance.FrmElectRecordsViewModel.PMMedicalRecordInfo;
            } else {
                pMMedicalRecord = ViewModelManager.Instance.FrmElectRecordsViewModel.PMMedicalRecordInfo;
            }
            this.InitializeComponent();
            this.vm = new FrmRecordSphraseViewModel();
            this.DataContext = this.vm;
            if (pMMedicalRecord != null) {
                this.tempEmr = new TmpOuEmr();
            } else {
                return;
            }
            // Each plan is appended as its index, "、", the text and a line break, so plans "A" and
            // "B" add "1、A\r\n2、B\r\n" to whatever Analys already holds.
            for (int i = 0; i < pMMedicalRecord.ChildToothTreatmentPlan.Count; i++) {
                this.tempEmr.Analys = this.tempEmr.Analys + (i + 1) + "、" + pMMedicalRecord.ChildToothTreatmentPlan[i].TreatmentPlan + "\r\n";
            }
            // The remaining lists use the same numbering: CheckCT from checks, CheckUp from
            // X-rays, Disposal from Coures and Others from diagnoses.
            for (int j = 0; j < pMMedicalRecord.ChildToothCheck.Count; j++) {
                this.tempEmr.CheckCT = this.tempEmr.CheckCT + (j + 1) + "、" + pMMedicalRecord.ChildToothCheck[j].CheckCT + "\r\n";
            }
            for (int k = 0; k < pMMedicalRecord.ChildToothXRay.Count; k++) {
                this.tempEmr.CheckUp = this.tempEmr.CheckUp + (k + 1) + "、" + pMMedicalRecord.ChildToothXRay[k].CheckCTXRay + "\r\n";
            }
            for (int l = 0; l < pMMedicalRecord.ChildToothCoures.Count; l++) {
                this.tempEmr.Disposal = this.tempEmr.Disposal + (l + 1) + "、" + pMMedicalRecord.ChildToothCoures[l].Coures + "\r\n";
            }
            for (int m = 0; m < pMMedicalRecord.ChildToothDiagnose.Count; m++) {
                this.tempEmr.Others = this.tempEmr.Others + (m + 1) + "、" + pMMedicalRecord.ChildToothDiagnose[m].Diagnose + "\r\n";
            }
            // The single-value fields are copied from MainToothEmr, and the operator and location
            // come from the logged-in user profile.
            this.tempEmr.Impression = pMMedicalRecord.MainToothEmr.AdviceNotice;
            this.tempEmr.IsActive = true;
            this.tempEmr.LocationId = UserProfiles.LocationID;
            this.tempEmr.LsOpenType = 1;
            this.tempEmr.MainInform = pMMedicalRecord.MainToothEmr.MainInform;
            this.tempEmr.OperId = UserProfiles.UserID;
            // The time comes from the server, not from the local clock.
            this.tempEmr.OperTime = DBClientService.GetServerTime();
            this.tempEmr.SickHist = pMMedicalRecord.MainToothEmr.SickHist;
            // Assigned last, so the view model only receives the fully filled record.
            this.vm.CurrentTmpOuEmr = this.tempEmr;
        }
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Only a parent that is a Panel can remove the control; under any other parent this
            // does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // A tree node must be selected first; otherwise only a reminder is shown.
            if (this.tvPhrase.SelectedItem != null)
            {
                FrmInputString frmInputString = new FrmInputString();
                frmInputString.strMsg = string.Empty;
                bool? flag = frmInputString.ShowDialog();
                if (flag == true)
                {
                    // Only a confirmed dialog replaces txtNodes; a cancelled one leaves it
                    // unchanged.
                    this.txtNodes.Text = frmInputString.strMsg;
                    return;
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择一个节点！");
            }
        }
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.tabSearch.Focus();
        }
    }
}
