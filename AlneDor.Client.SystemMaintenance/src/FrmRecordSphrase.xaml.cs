/*
 * Maintains record phrases in a tree. The two-flag constructor picks the electronic-records view
 * model by isSimple, flattens its PMMedicalRecord into a TmpOuEmr with numbered lines per section,
 * and hands it to the view model as the current record. Adding a node requires a tree selection
 * and asks for the text through the FrmInputString dialog.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;
using System.Xaml;
using System.Windows.Markup;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 病历短语维护
    /// </summary>
    public partial class FrmRecordSphrase : UserControl
    {
        /// <summary>
        /// Created in both constructors and used as DataContext.
        /// </summary>
        FrmRecordSphraseViewModel vm;
        /// <summary>
        /// Only filled by the two-flag constructor when a medical record exists; otherwise it stays
        /// null.
        /// </summary>
        Model.TmpOuEmr tempEmr;

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmRecordSphrase()
        {
            InitializeComponent();

            this.DataContext = vm = new FrmRecordSphraseViewModel();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isload">是否是exe</param>
        /// <param name="isSimple"></param>
        public FrmRecordSphrase(bool isload, bool isSimple)
        {
            Model.Parameter.PMMedicalRecord temp = null;
            // isSimple picks which manager's FrmElectRecordsViewModel supplies the record.
            if (isSimple)
                temp = SimpleVersionManager.Instance.FrmElectRecordsViewModel.PMMedicalRecordInfo;
            else
                temp = ViewModelManager.Instance.FrmElectRecordsViewModel.PMMedicalRecordInfo;
            InitializeComponent();
            vm = new FrmRecordSphraseViewModel();
            this.DataContext = vm;
            // With no record, the view model keeps whatever CurrentTmpOuEmr it starts with.
            if (temp == null)
                return;
            tempEmr = new Model.TmpOuEmr();

            // Each child list becomes numbered lines: plan entries "x" and "y" give Analys =
            // "1、x\r\n2、y\r\n". Concatenating onto the initial null acts as an empty string, and
            // an empty list leaves the field null.
            for (int i = 0; i < temp.ChildToothTreatmentPlan.Count; i++)
            {
                tempEmr.Analys = tempEmr.Analys + (i + 1) + "、" + temp.ChildToothTreatmentPlan[i].TreatmentPlan + "\r\n";
            }
            // Same pattern: checks go to CheckCT, X-rays to CheckUp, courses to Disposal and
            // diagnoses to Others.
            for (int i = 0; i < temp.ChildToothCheck.Count; i++)
            {
                tempEmr.CheckCT = tempEmr.CheckCT + (i + 1) + "、" + temp.ChildToothCheck[i].CheckCT + "\r\n";
            }
            for (int i = 0; i < temp.ChildToothXRay.Count; i++)
            {
                tempEmr.CheckUp = tempEmr.CheckUp + (i + 1) + "、" + temp.ChildToothXRay[i].CheckCTXRay + "\r\n";
            }
            for (int i = 0; i < temp.ChildToothCoures.Count; i++)
            {
                tempEmr.Disposal = tempEmr.Disposal + (i + 1) + "、" + temp.ChildToothCoures[i].Coures + "\r\n";
            }
            for (int i = 0; i < temp.ChildToothDiagnose.Count; i++)
            {
                tempEmr.Others = tempEmr.Others + (i + 1) + "、" + temp.ChildToothDiagnose[i].Diagnose + "\r\n";
            }
            // The remaining fields come straight from MainToothEmr, plus the logged-in user's
            // location and ID.
            tempEmr.Impression = temp.MainToothEmr.AdviceNotice;
            tempEmr.IsActive = true;
            tempEmr.LocationId = Config.UserProfiles.LocationID;
            tempEmr.LsOpenType = 1;
            tempEmr.MainInform = temp.MainToothEmr.MainInform;
            tempEmr.OperId = Config.UserProfiles.UserID;
            // Stamped with the server's clock, not the local one.
            tempEmr.OperTime = Config.Service.DBClientService.GetServerTime();
            tempEmr.SickHist = temp.MainToothEmr.SickHist;
            vm.CurrentTmpOuEmr = tempEmr;
        }
        #endregion

        #region 按钮触发事件

        /// <summary>
        /// 返回点击事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected node, only a reminder is shown.
            if (tvPhrase.SelectedItem != null)
            {
                FrmInputString frmInputString = new FrmInputString();
                frmInputString.strMsg = string.Empty;
                var res = frmInputString.ShowDialog();
                if (res == true)
                {
                    // The entered text only goes into txtNodes here; a cancelled dialog changes
                    // nothing.
                    txtNodes.Text = frmInputString.strMsg;
                }
                else
                {
                    return;
                }
            }
            else
                Client.Base.FrmMessageRemind.Show("请选择一个节点！");
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// 选项改变
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Moves keyboard focus to tabSearch whenever the selection changes.
            this.tabSearch.Focus();
        }
        #endregion
    }
}
