using System.Collections.Generic;
using System.Linq;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using SystemMaintenanceService = AlneDor.Config.Service.SystemMaintenance;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 病历模板维护：把病历存为模板（一级、二级分组取自模板树）
    /// </summary>
    public class FrmRecordTemplateViewModel : ViewModelBase
    {
        private TmpOuEmr _currentTmpOuEmr;
        private bool _canChange;
        private bool _canEditButton = true;
        private List<string> _lstGroupMain = new List<string>();
        private List<string> _lstGroupSub = new List<string>();
        private List<uspTemplateNodes> _templateNodes = new List<uspTemplateNodes>();

        public FrmRecordTemplateViewModel()
        {
            InitCommand();
            _templateNodes = SystemMaintenanceService.GetTemplateNodes();
            uspTemplateNodes top = _templateNodes.FirstOrDefault();
            if (top != null)
                LstGroupMain = top.Children.Select(t => t.Name).Distinct().ToList();
        }

        /// <summary>
        /// 当前模板
        /// </summary>
        public TmpOuEmr CurrentTmpOuEmr
        {
            get { return _currentTmpOuEmr; }
            set
            {
                SetProperty(ref _currentTmpOuEmr, value);
                GroupMainChangedExecute();
            }
        }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool CanChange
        {
            get { return _canChange; }
            set { SetProperty(ref _canChange, value); }
        }

        /// <summary>
        /// 编辑按钮是否可用
        /// </summary>
        public bool CanEditButton
        {
            get { return _canEditButton; }
            set { SetProperty(ref _canEditButton, value); }
        }

        /// <summary>
        /// 一级分组
        /// </summary>
        public List<string> LstGroupMain
        {
            get { return _lstGroupMain; }
            set { SetProperty(ref _lstGroupMain, value); }
        }

        /// <summary>
        /// 当前一级分组下的二级分组
        /// </summary>
        public List<string> LstGroupSub
        {
            get { return _lstGroupSub; }
            set { SetProperty(ref _lstGroupSub, value); }
        }

        /// <summary>
        /// 一级分组改变：取其下的二级分组
        /// </summary>
        public void GroupMainChangedExecute()
        {
            uspTemplateNodes top = _templateNodes.FirstOrDefault();
            uspTemplateNodes main = (top == null || CurrentTmpOuEmr == null) ? null : top.Children.FirstOrDefault(t => t.Name == CurrentTmpOuEmr.GroupMain);
            LstGroupSub = main == null ? new List<string>() : main.Children.Select(t => t.Name).Distinct().ToList();
        }

        /// <summary>
        /// 编辑
        /// </summary>
        protected override void Modify()
        {
            CanChange = CurrentTmpOuEmr != null;
        }

        /// <summary>
        /// 保存模板：分组与名称必填，二级分组对应的节点号记入模板
        /// </summary>
        protected override bool Save()
        {
            if (CurrentTmpOuEmr == null)
                return false;
            if (string.IsNullOrWhiteSpace(CurrentTmpOuEmr.GroupMain) || string.IsNullOrWhiteSpace(CurrentTmpOuEmr.GroupSub))
            {
                FrmMessageRemind.Show("一级分组、二级分组不能为空！", "系统提示");
                return false;
            }
            if (string.IsNullOrWhiteSpace(CurrentTmpOuEmr.Name))
            {
                FrmMessageRemind.Show("模板名称不能为空！", "系统提示");
                return false;
            }
            CurrentTmpOuEmr.OperId = UserProfiles.UserID;
            CurrentTmpOuEmr.LocationId = UserProfiles.LocationID;
            CurrentTmpOuEmr.OperTime = DBClientService.GetServerTime();
            uspTemplateNodes top = _templateNodes.FirstOrDefault();
            uspTemplateNodes main = top == null ? null : top.Children.FirstOrDefault(t => t.Name == CurrentTmpOuEmr.GroupMain);
            uspTemplateNodes sub = main == null ? null : main.Children.FirstOrDefault(t => t.Name == CurrentTmpOuEmr.GroupSub);
            if (sub != null)
                CurrentTmpOuEmr.ToothCaseContId = int.Parse(sub.GroupSubID);
            ReturnValue result = SystemMaintenanceService.SaveTemplateNodes(CurrentTmpOuEmr, new List<ToothCaseContent>());
            if (result.ErrorCode != 0)
            {
                FrmMessageRemind.Show("保存失败！" + result.ErrorMsg);
                return false;
            }
            FrmMessageRemind.Show("保存成功！");
            CanChange = false;
            return true;
        }
    }
}
