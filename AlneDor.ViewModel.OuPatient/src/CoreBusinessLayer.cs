using AlneDor.Client.Base;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 多媒体业务
    /// </summary>
    public static class CoreBusinessLayer
    {
        /// <summary>
        /// 多媒体接口
        /// </summary>
        public static class ClsMultiMediaInterface
        {
            /// <summary>
            /// 提示信息
            /// </summary>
            public static void InformationTips(string title, string message)
            {
                FrmMessageRemind.Show(message, string.IsNullOrEmpty(title) ? "提示" : title);
            }
        }
    }
}
