/*
 * Simple data holder for one step, carrying a title, detail text and summary as strings. The
 * properties pass values straight to and from their backing fields, so null or empty strings are
 * kept unchanged.
 */
namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 步骤
    /// </summary>
    public class Step
    {
        /// <summary>
        /// 标题
        /// </summary>
        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        /// <summary>
        /// 明细
        /// </summary>
        private string _detail;

        public string Detail
        {
            get { return _detail; }
            set { _detail = value; }
        }
        /// <summary>
        /// 小结
        /// </summary>
        private string _summary;

        public string Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }
    }
}
