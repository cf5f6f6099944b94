using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 门诊诊疗界面：命令与问诊、体检属性
    /// </summary>
    public partial class FrmTreatmentViewMode
    {
        #region 命令
        /// <summary>打开预约窗口</summary>
        public ICommand OperBookingWindowCommand { get; private set; }
        /// <summary>打开建档窗口</summary>
        public ICommand OperNewarchivesWindowCommand { get; private set; }
        /// <summary>删除项目</summary>
        public ICommand BtnDeleteItemCommand { get; private set; }
        /// <summary>双击编辑模板药方</summary>
        public ICommand DrgEditRecipeCommand { get; private set; }
        /// <summary>选择中药处方tab</summary>
        public ICommand TabAddHerbRecipeCommand { get; private set; }
        /// <summary>天数改变</summary>
        public ICommand TxtHowManyChangedCommand { get; private set; }
        /// <summary>用药改变</summary>
        public ICommand CmbUsageItemSelectionChangedCommand { get; private set; }
        /// <summary>检索项目</summary>
        public ICommand SearchAllBsItemControlSearchItemCommand { get; private set; }
        /// <summary>查看图片</summary>
        public ICommand LstViewPhotoCommand { get; private set; }
        /// <summary>删除图片</summary>
        public ICommand BtnDeleteImageCommand { get; private set; }
        /// <summary>添加图片</summary>
        public ICommand BtnPictureOpenFileDialogClickCommand { get; private set; }
        /// <summary>体检单元格编辑结束</summary>
        public ICommand TxtTjRecordCellEditEndingCommand { get; private set; }
        /// <summary>返回</summary>
        public ICommand BtnGoBackCommand { get; private set; }
        /// <summary>诊疗保存</summary>
        public ICommand TreatmentSaveDataCommand { get; private set; }
        /// <summary>删除病历</summary>
        public ICommand BtnDeleteClickCommand { get; private set; }
        /// <summary>打开治疗套餐</summary>
        public ICommand BtnOpenTreatmentPaclageCommand { get; private set; }
        /// <summary>诊断检索（BP）</summary>
        public ICommand SearchBsDisControlBpInfoCommand { get; private set; }
        /// <summary>保存病历模板</summary>
        public ICommand BtnSaveTemplateCommand { get; private set; }
        /// <summary>保存处方模板</summary>
        public ICommand BtnSaveRecipeTemplateCommand { get; private set; }
        /// <summary>应用模板</summary>
        public ICommand TvwApplyTemplateCommand { get; private set; }
        /// <summary>操作病历模板</summary>
        public ICommand BtnOperTemplateClickCommand { get; private set; }
        /// <summary>操作中药模板</summary>
        public ICommand BtnOperChineseTemplateClickCommand { get; private set; }
        /// <summary>BP信息</summary>
        public ICommand TabShowBPInfoCommand { get; private set; }
        /// <summary>检查系统</summary>
        public ICommand LstSearchItemInfoCommand { get; private set; }
        /// <summary>诊断</summary>
        public ICommand BtnDiagnoseCommand { get; private set; }
        /// <summary>删除诊断</summary>
        public ICommand BtnDeleteDiagnoseCommand { get; private set; }
        /// <summary>打开声明</summary>
        public ICommand HyperlinkOpenFrmDisclaimerCommand { get; private set; }
        /// <summary>评估检索</summary>
        public ICommand SearchAssessmentCommand { get; private set; }
        /// <summary>关闭病历模板面板</summary>
        public ICommand BtnCloseTemplateClickCommand { get; private set; }
        /// <summary>关闭处方模板面板</summary>
        public ICommand BtnCloseRecipeTemplateClickCommand { get; private set; }
        /// <summary>保存体检项目</summary>
        public ICommand BtnSaveTjItemCommand { get; private set; }
        /// <summary>双击处方模板节点</summary>
        public ICommand TreeRecipeItmeDoubleCheckCommand { get; private set; }
        /// <summary>处方文本失去焦点</summary>
        public ICommand TxtRecipeLostFocusCommand { get; private set; }
        /// <summary>诊断检索</summary>
        public ICommand SearchBsDisCommand { get; private set; }
        #endregion

        #region 属性
        /// <summary>诊断检索关键字</summary>
        public string TxtDisKeyword { get { return _txtDisKeyword; } set { SetProperty(ref _txtDisKeyword, value); } }

        /// <summary>BP诊断信息</summary>
        public BPInfo HypothesisDisInfo { get { return _hypothesisDisInfo; } set { SetProperty(ref _hypothesisDisInfo, value); } }

        /// <summary>男</summary>
        public bool PatientSexM { get { return _patientSexM; } set { SetProperty(ref _patientSexM, value); } }

        /// <summary>女</summary>
        public bool PatientSexF { get { return _patientSexF; } set { SetProperty(ref _patientSexF, value); } }

        /// <summary>体检大组类型</summary>
        public BsCmmonData SelectedType { get { return _selectedType; } set { SetProperty(ref _selectedType, value); } }

        /// <summary>当前体检记录</summary>
        public TjItemRecord TjItemRecord { get { return _tjItemRecord; } set { SetProperty(ref _tjItemRecord, value); } }

        /// <summary>体检图片</summary>
        public ObservableCollection<ToothImageSource> ToothImageSourceXList { get { return _toothImageSourceXList; } set { SetProperty(ref _toothImageSourceXList, value); } }

        /// <summary>问诊记录可编辑</summary>
        public bool IsEnabledHealth { get { return _isEnabledHealth; } set { SetProperty(ref _isEnabledHealth, value); } }

        /// <summary>症状</summary>
        public ObservableCollection<BsSymptom> BsSymptomCollection { get { return _bsSymptomCollection; } set { SetProperty(ref _bsSymptomCollection, value); } }

        /// <summary>问诊记录</summary>
        public OuHealthCheckBase HealthCheckBase { get { return _healthCheckBase; } set { SetProperty(ref _healthCheckBase, value); } }

        /// <summary>体格检查</summary>
        public OuAuxiliaryCheck AuxiliaryCheck { get { return _auxiliaryCheck; } set { SetProperty(ref _auxiliaryCheck, value); } }

        /// <summary>外伤手术</summary>
        public OuHealthCheckHit HealthCheckHit { get { return _healthCheckHit; } set { SetProperty(ref _healthCheckHit, value); } }

        /// <summary>住院（院内）</summary>
        public ObservableCollection<OuHospitalization> HospitalizationCourtyard { get { return _hospitalizationCourtyard; } set { SetProperty(ref _hospitalizationCourtyard, value); } }

        /// <summary>住院（家庭病床）</summary>
        public ObservableCollection<OuHospitalization> HospitalizationBed { get { return _hospitalizationBed; } set { SetProperty(ref _hospitalizationBed, value); } }

        /// <summary>用药史</summary>
        public OuHealthCheckUse HealthCheckUse { get { return _healthCheckUse; } set { SetProperty(ref _healthCheckUse, value); } }

        /// <summary>用药</summary>
        public ObservableCollection<OuUseDrug> UseDrugQryCollection { get { return _useDrugQryCollection; } set { SetProperty(ref _useDrugQryCollection, value); } }

        /// <summary>过敏史</summary>
        public ObservableCollection<OuAntiHistory> AntiHistoriesCollection { get { return _antiHistoriesCollection; } set { SetProperty(ref _antiHistoriesCollection, value); } }
        #endregion

        #region 方法
        /// <summary>
        /// 按处方类型校正用法附加项目：西药处方（类型5）按处方序号校正
        /// </summary>
        private void CheckAndCorrectUsageItem(int index, int lsRepType, bool isDelete = false)
        {
            if (lsRepType == (int)EnumLsRepType.西药)
                CheckAndCorrectUsageItem(index);
        }

        /// <summary>
        /// 重新取当前病人当前套餐项目的体检记录
        /// </summary>
        private void GetAllLstRecord()
        {
            TjItemRecordAllList = DBClientService.GetList<TjItemRecord>("MzRegId=@0", CurrentPatient.ID);
            AddTjRecordList(SelectedBsTjItem);
        }

        /// <summary>
        /// 影像资料转为待保存的牙位图（视频、录音不保存）
        /// </summary>
        private List<ToothImage> GetToothImageList(List<ToothImageSource> lstToothImageSource, int type)
        {
            List<ToothImage> lstToothImage = new List<ToothImage>();
            if (lstToothImageSource == null)
                return lstToothImage;
            for (int i = 0; i < lstToothImageSource.Count; i++)
            {
                ToothImageSource source = lstToothImageSource[i];
                if (source.ImgPath.EndsWith(".mp4") || source.ImgPath.EndsWith(".wav") || source.BitmapImageSource == null)
                    continue;
                string guidFile = "Img" + CurrentPatient.ID + DateTime.Now.ToString("yyyyMMddHHmmssfff") + i + ".jpg";
                ToothImage toothImage = new ToothImage();
                toothImage.ImgName = guidFile;
                toothImage.ImageTypePath = @"Image\" + guidFile;
                toothImage.BitmapImageSource = source.tag == 1 ? source.Steam : AlneDor.Config.Common.FileHelper.FileContentToByteArray(source.ImgPath);
                source.ImgPath = toothImage.ImageTypePath;
                toothImage.Type = type;
                toothImage.ImageDate = DateTime.Now;
                lstToothImage.Add(toothImage);
            }
            return lstToothImage;
        }
        #endregion
    }
}
