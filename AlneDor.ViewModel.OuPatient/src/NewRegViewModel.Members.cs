using System;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 建档：建档界面（040 Newarchives）用到的状态与操作
    /// </summary>
    public partial class NewRegViewModel
    {
        /// <summary>是否在修改已有病人的档案（界面返回、关闭时复位）</summary>
        public bool _isEditState
        {
            get { return _EditState; }
            set { _EditState = value; }
        }

        /// <summary>档案是否已保存（界面关闭时复位）</summary>
        public bool _isSaveState
        {
            get { return _SaveState; }
            set { _SaveState = value; }
        }

        /// <summary>服务器的今天（按它算年龄）</summary>
        public DateTime _currentDate
        {
            get { return _CurrentDate; }
        }

        /// <summary>由界面提供：按出生日期显示年龄（出生日期改变时调用）</summary>
        public Action<DateTime> SetAgeYearMonth { get; set; }

        /// <summary>
        /// 按当前病人重建病史各栏（新病人为空白行）
        /// </summary>
        public void CreaterBsPatDiseaseList()
        {
            Arrangement();
        }

        /// <summary>
        /// 界面移除后取消建档
        /// </summary>
        public void RemoveControlCancelThePage()
        {
            CancelThePage();
        }
    }
}
