using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库存警报：本库房低于库存下限的物品；选中的物品导入采购计划（QSViewModel）
    /// </summary>
    public class StockAlarmViewModel : HuRmViewModelBase
    {
        private readonly IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(StockAlarmViewModel));
        private List<uspHuStoreUnderLineWarningQry> _huStoreUnderLineWarningList;
        private bool _canExport;

        /// <summary>
        /// 警报界面是否打开
        /// </summary>
        public bool IsOpen { get; set; }

        /// <summary>
        /// 是否可以导入采购计划
        /// </summary>
        public bool CanExport
        {
            get { return _canExport; }
            set { SetProperty(ref _canExport, value); }
        }

        /// <summary>
        /// 低于库存下限的物品
        /// </summary>
        public List<uspHuStoreUnderLineWarningQry> HuStoreUnderLineWarningList
        {
            get { return _huStoreUnderLineWarningList; }
            set { SetProperty(ref _huStoreUnderLineWarningList, value); }
        }

        /// <summary>
        /// 选中导入采购计划的物品
        /// </summary>
        public List<uspHuStoreUnderLineWarningQry> Lst { get; set; }

        /// <summary>
        /// 导入采购计划
        /// </summary>
        public ICommand ImportCommand { get; private set; }

        /// <summary>
        /// 返回上一界面
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }

        /// <summary>
        /// 导入后关闭界面
        /// </summary>
        public Action ExportAndClose { private get; set; }

        /// <summary>
        /// 清空物品控件
        /// </summary>
        public Action ReSetubsItem { private get; set; }

        protected override void InitCommand()
        {
            base.InitCommand();
            ImportCommand = new ViewModelCommand(parameter => PublishInit());
        }

        /// <summary>
        /// 查询本库房低于库存下限的物品
        /// </summary>
        protected override void Search()
        {
            List<uspHuStoreUnderLineWarningQry> lst = HuRmCommon.GetuspHuStoreUnderLineWarning(HoueseID) ?? new List<uspHuStoreUnderLineWarningQry>();
            HuStoreUnderLineWarningList = lst.FindAll(t => t.IsOnlyForSys).OrderBy(t => t.ItemName).ToList();
        }

        /// <summary>
        /// 选中的物品须是同一供应商的，关闭界面后发给采购计划
        /// </summary>
        private void PublishInit()
        {
            Lst = (HuStoreUnderLineWarningList ?? new List<uspHuStoreUnderLineWarningQry>()).FindAll(t => t.Selected);
            if (Lst.Select(t => t.CompId).Where(t => t > 0).Distinct().Count() > 1)
            {
                FrmMessageRemind.Show("请选择同一供应商的药品导出！", "系统提示");
                return;
            }
            if (ExportAndClose != null)
                ExportAndClose();
            if (Lst.Count == 0)
                return;
            SelfEventAggregator.Publish<IList<uspHuStoreUnderLineWarningQry>>(Lst);
        }

        protected override void End()
        {
            if (ReturnPrewWindow != null)
                ReturnPrewWindow();
        }
    }
}
