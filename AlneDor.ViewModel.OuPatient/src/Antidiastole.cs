/*
 * Plain data holder for a title with symptom and check text. Each property reads and writes its
 * backing field directly with no validation, so any value, including null, is stored as given.
 */
namespace AlneDor.ViewModel.OuPatient
{
    public partial class Antidiastole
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
        /// 症状
        /// </summary>
        private string _symptom;

        public string Symptom
        {
            get { return _symptom; }
            set { _symptom = value; }
        }
        /// <summary>
        /// 检查
        /// </summary>
        private string _check;

        public string Check
        {
            get { return _check; }
            set { _check = value; }
        }

    }
}
