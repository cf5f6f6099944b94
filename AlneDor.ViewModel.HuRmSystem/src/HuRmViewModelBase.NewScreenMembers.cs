using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库房界面基类：新写法界面所用的常量与名称（与原名称指向同一数据）
    /// </summary>
    public partial class HuRmViewModelBase
    {
        /// <summary>
        /// 0
        /// </summary>
        public const int INT_0 = 0;

        /// <summary>
        /// 1
        /// </summary>
        public const int INT_ONE = 1;

        /// <summary>
        /// -1
        /// </summary>
        public const int INT_MINUS_ONE = -1;

        /// <summary>
        /// 物品树中一级分组节点的父节点ID
        /// </summary>
        protected const string ItemNodeParentId = "G0";

        /// <summary>
        /// 物品控件查询的物品类型
        /// </summary>
        protected string _bsItemLsRpType = "1,2,3,9";

        /// <summary>
        /// 库房（同LstBsHouse）
        /// </summary>
        public List<BsHouse> BsHouseList
        {
            get { return LstBsHouse; }
            set { LstBsHouse = value; }
        }

        /// <summary>
        /// 人员（同LstBsUser）
        /// </summary>
        public List<BsUser> BsUserList
        {
            get { return LstBsUser; }
            set { LstBsUser = value; }
        }

        /// <summary>
        /// 药房（同LstBsLocation）
        /// </summary>
        public List<BsLocation> BsLocationList
        {
            get { return LstBsLocation; }
            set { LstBsLocation = value; }
        }

        /// <summary>
        /// 查询的单据头表信息（同QueryBillInfo）
        /// </summary>
        public List<BillInfoBase> BillInfoBaseList
        {
            get { return QueryBillInfo; }
            set { QueryBillInfo = value; }
        }

        /// <summary>
        /// 获取库房信息
        /// </summary>
        protected List<BsHouse> GetBsHouseList()
        {
            return GetBsHouse();
        }

        /// <summary>
        /// 获取所有人员
        /// </summary>
        protected List<BsUser> GetBsUserList()
        {
            return GetAllBsUser();
        }

        /// <summary>
        /// 浏览状态的工具栏：保存、取消不可用，其它可用
        /// </summary>
        protected void ViewButtonStatus()
        {
            SetButtonEnabled(false);
        }

        /// <summary>
        /// 新增、修改状态的工具栏：只能保存、取消
        /// </summary>
        protected void AddOrEditButtonStatus()
        {
            SetButtonEnabled(true);
        }

        private void SetButtonEnabled(bool isEdit)
        {
            _buttonEnabled.Save = isEdit;
            _buttonEnabled.Cancel = isEdit;
            _buttonEnabled.Add = !isEdit;
            _buttonEnabled.Modify = !isEdit;
            _buttonEnabled.Delete = !isEdit;
            _buttonEnabled.Search = !isEdit;
            _buttonEnabled.Audit = !isEdit;
            _buttonEnabled.CancelAudit = !isEdit;
            _buttonEnabled.Print = !isEdit;
            _buttonEnabled.Export = !isEdit;
            ButtonEnabled = _buttonEnabled;
        }
    }
}
