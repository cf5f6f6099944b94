using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.Base.BaseForm.ViewModel.FrmSchedule
{
    /// <summary>
    /// 医嘱加入排班
    /// </summary>
    public class FrmScheduleViewModel : ViewModelBase
    {
        private readonly int _patID;
        private readonly int _mzregID;
        private readonly int _itemID;
        private readonly int _recipeDtlID;
        private readonly int _days;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="patID">病人编号</param>
        /// <param name="mzregID">挂号编号</param>
        /// <param name="itemID">项目编号</param>
        /// <param name="recipeDtlID">医嘱明细编号</param>
        /// <param name="days">天数</param>
        public FrmScheduleViewModel(int patID, int mzregID, int itemID, int recipeDtlID, int days)
        {
            _patID = patID;
            _mzregID = mzregID;
            _itemID = itemID;
            _recipeDtlID = recipeDtlID;
            _days = days;
        }
    }
}
