using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 加工单：当前病人与编辑中的加工单（门诊首页、治疗首页选中病人时送来病人）
    /// </summary>
    public class FrmWorkSheetViewModel : ViewModelBase
    {
        private uspHisOuPatientQry _currentPatient;
        private uspWorkSheetQry _currentWorkSheet;
        private bool _canChange;
        private bool _savebool = true;

        public FrmWorkSheetViewModel()
        {
            ToothCanvasLoadedCommand = new ViewModelCommand(p => ToothCanvas = p as Canvas);
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmWorkSheetViewModel-当前病人", patient => CurrentPatient = patient);
        }

        /// <summary>当前病人；换人时编辑中的加工单重新开始</summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                if (SetProperty(ref _currentPatient, value))
                {
                    CurrentWorkSheet = new uspWorkSheetQry();
                    CanChange = false;
                    Savebool = true;
                }
            }
        }

        /// <summary>编辑中的加工单</summary>
        public uspWorkSheetQry CurrentWorkSheet
        {
            get { return _currentWorkSheet; }
            set { SetProperty(ref _currentWorkSheet, value); }
        }

        /// <summary>加工单是否处于修改中</summary>
        public bool CanChange
        {
            get { return _canChange; }
            set { SetProperty(ref _canChange, value); }
        }

        /// <summary>加工单是否已保存（未保存时关闭要确认）</summary>
        public bool Savebool
        {
            get { return _savebool; }
            set { SetProperty(ref _savebool, value); }
        }

        /// <summary>是否由病人全部信息打开</summary>
        public bool IsPatientAllInfoOpenThis { get; set; }

        /// <summary>牙位图所在的画布（界面加载时送来）</summary>
        public Canvas ToothCanvas { get; private set; }

        /// <summary>牙位图画布加载</summary>
        public ICommand ToothCanvasLoadedCommand { get; private set; }
    }
}
