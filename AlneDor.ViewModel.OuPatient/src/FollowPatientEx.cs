using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 回访记录卡片（回访记录及其录入中的回访内容、回访结果）
    /// </summary>
    public class FollowPatientEx : ObservableObject
    {
        private FollowPatient _followPatientInfo;
        /// <summary>
        /// 回访记录
        /// </summary>
        public FollowPatient FollowPatientInfo
        {
            get { return _followPatientInfo; }
            set { SetProperty(ref _followPatientInfo, value); }
        }

        private string _textFollowContent;
        /// <summary>
        /// 回访内容
        /// </summary>
        public string TextFollowContent
        {
            get { return _textFollowContent; }
            set { SetProperty(ref _textFollowContent, value); }
        }

        private string _textResult;
        /// <summary>
        /// 回访结果
        /// </summary>
        public string TextResult
        {
            get { return _textResult; }
            set { SetProperty(ref _textResult, value); }
        }
    }
}
