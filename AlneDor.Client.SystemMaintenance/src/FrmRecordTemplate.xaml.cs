/*
 * Maintains medical record templates. The parameterless constructor starts an empty editor. The
 * two-flag constructor snapshots the current case record into a TmpOuEmr: from ToothCaseHistory
 * when isload is true, or from the numbered sections of a PMMedicalRecord otherwise, with isSimple
 * choosing the simple-version manager. The snapshot is only pushed into the view model when svEmr
 * raises Loaded, and closing via back asks the matching source view model to reload its node
 * items.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.ViewModel.OuPatient;
using ViewModelManager = AlneDor.ViewModel.OuPatient.ViewModelManager;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 病历模板维护
    /// </summary>
    public partial class FrmRecordTemplate : UserControl
    {
        /// <summary>
        /// Set by every constructor path before any handler is attached.
        /// </summary>
        FrmRecordTemplateViewModel vm;
        /// <summary>
        /// The snapshot applied on Loaded. It is null after the parameterless constructor, or when
        /// no source record exists.
        /// </summary>
        Model.TmpOuEmr tempEmr;

        #region 构造方法

        /// <summary>
        /// Attached only by the parameterless constructor, where tempEmr is null, so it clears
        /// CurrentTmpOuEmr each time svEmr loads.
        /// </summary>
        private void svEmr_Loaded(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                vm.CurrentTmpOuEmr = tempEmr;
            }
        }
        /// <summary>
        /// Used by both two-flag paths: it locks the edit buttons, allows changes and applies the
        /// snapshot. Since Loaded can fire again when the element re-enters the visual tree, the
        /// snapshot is reapplied then too.
        /// </summary>
        private void svEmr_Loaded2(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                vm.CanEditButton = false;
                vm.CanChange = true;
                vm.CurrentTmpOuEmr = tempEmr;
            }
        }
        /// <summary>
        /// Remembered so BorderBack_Click can refresh the same view model the constructor read
        /// from.
        /// </summary>
        bool _isSimple = false;
        bool _isload = false;
        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmRecordTemplate()
        {
            this.Init();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isload">是否是exe</param>
        /// <param name="isSimple"></param>
        public FrmRecordTemplate(bool isload, bool isSimple)
        {
            _isload = isload;
            _isSimple = isSimple;
            // Case-history path: fields are copied one to one from ToothCaseHistory, with
            // TreatmentPlan going to Analys, TreatmentProcess to Disposal and Diagnosis to Others.
            if (isload)
            {
                Model.ToothCaseHistory ToothCaseHistoryInfo = null;
                if (isSimple)
                    ToothCaseHistoryInfo = SimpleVersionManager.Instance.FrmElereCordViewModel.ToothCaseHistoryInfo;
                else
                    ToothCaseHistoryInfo = ViewModelManager.Instance.FrmElereCordViewModel.ToothCaseHistoryInfo;
                InitializeComponent();
                vm = new FrmRecordTemplateViewModel();
                this.DataContext = vm;
                // Hooked before tempEmr is built; the element cannot load until construction ends,
                // so the handler still sees the finished snapshot.
                svEmr.Loaded += svEmr_Loaded2;
                // Without a case history, tempEmr stays null and the Loaded handler sets
                // CurrentTmpOuEmr to null.
                if (ToothCaseHistoryInfo != null)
                    tempEmr = new Model.TmpOuEmr()
                         {
                             Analys = ToothCaseHistoryInfo.TreatmentPlan,
                             CheckCT = ToothCaseHistoryInfo.CheckCT,
                             CheckUp = ToothCaseHistoryInfo.CheckCTXRay,
                             Disposal = ToothCaseHistoryInfo.TreatmentProcess,
                             Impression = ToothCaseHistoryInfo.AdviceNotice,
                             IsActive = true,
                             LocationId = Config.UserProfiles.LocationID,
                             LsOpenType = 1,
                             MainInform = ToothCaseHistoryInfo.MainInform,
                             OperId = Config.UserProfiles.UserID,
                             OperTime = Config.Service.DBClientService.GetServerTime(),
                             Others = ToothCaseHistoryInfo.Diagnosis,
                             SickHist = ToothCaseHistoryInfo.SickHist
                         };
            }
            // Medical-record path, reading from the fully qualified Treatment managers.
            if (!isload)
            {
                Model.Parameter.PMMedicalRecord temp = null;
                if (isSimple)
                    temp = AlneDor.ViewModel.Treatment.SimpleVersionManager.Instance.FrmElectRecordsViewModel.PMMedicalRecordInfo;
                else
                    temp = AlneDor.ViewModel.Treatment.ViewModelManager.Instance.FrmElectRecordsViewModel.PMMedicalRecordInfo;
                InitializeComponent();
                vm = new FrmRecordTemplateViewModel();
                this.DataContext = vm;
                svEmr.Loaded += svEmr_Loaded2;
                // The Loaded handler is already attached, so an absent record still ends with
                // CurrentTmpOuEmr set to null.
                if (temp == null)
                    return;
                tempEmr = new Model.TmpOuEmr();

                // Two diagnoses "a" and "b" give Others = "1、a\r\n2、b\r\n"; an empty list leaves
                // the field null.
                for (int i = 0; i < temp.ChildToothTreatmentPlan.Count; i++)
                {
                    tempEmr.Analys = tempEmr.Analys + (i + 1) + "、" + temp.ChildToothTreatmentPlan[i].TreatmentPlan + "\r\n";
                }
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
                // Header fields come from MainToothEmr; location, operator and server time come
                // from the current session.
                tempEmr.Impression = temp.MainToothEmr.AdviceNotice;
                tempEmr.IsActive = true;
                tempEmr.LocationId = Config.UserProfiles.LocationID;
                tempEmr.LsOpenType = 1;
                tempEmr.MainInform = temp.MainToothEmr.MainInform;
                tempEmr.OperId = Config.UserProfiles.UserID;
                tempEmr.OperTime = Config.Service.DBClientService.GetServerTime();
                tempEmr.SickHist = temp.MainToothEmr.SickHist;
            }
        }

        /// <summary>
        /// Shared setup for the parameterless constructor; the view model must exist before
        /// svEmr_Loaded can run.
        /// </summary>
        private void Init()
        {
            InitializeComponent();
            vm = new FrmRecordTemplateViewModel();
            this.DataContext = vm;
            svEmr.Loaded += svEmr_Loaded;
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
            // The refresh below only runs when the control was actually removed from a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                // Picks the same source the constructor used so that its node items are reloaded.
                // The parameterless constructor leaves both flags false and lands on the Treatment
                // ViewModelManager.
                if (_isload)
                {
                    if (_isSimple)
                        SimpleVersionManager.Instance.FrmElereCordViewModel.GetPropertyNodeItems();
                    else
                        ViewModelManager.Instance.FrmElereCordViewModel.GetPropertyNodeItems();
                }
                else
                {
                    if (_isSimple)
                        AlneDor.ViewModel.Treatment.SimpleVersionManager.Instance.FrmElectRecordsViewModel.GetPropertyNodeItems();
                    else
                        AlneDor.ViewModel.Treatment.ViewModelManager.Instance.FrmElectRecordsViewModel.GetPropertyNodeItems();
                }
            }
        }

        /// <summary>
        /// Turns off both editing switches on the view model.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            vm.CanChange = false;
            vm.CanEditButton = false;
        }
        #endregion

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Lets the view model react to the newly selected group. The editable box raises this
            // before its text (bound to GroupMain) takes the picked group, so it is set here first.
            if (vm.CurrentTmpOuEmr != null && (sender as ComboBox).SelectedItem is string group) vm.CurrentTmpOuEmr.GroupMain = group;
            vm.GroupMainChangedExecute();
        }
    }
}
