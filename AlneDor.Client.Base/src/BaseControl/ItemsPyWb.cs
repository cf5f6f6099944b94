namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// Item类，列表数据搜索
    /// </summary>
    public class ItemsPyWb
    {
        /// <summary>
        /// 当前显示数据
        /// </summary>
        private AlneDor.Model.BaseModel item;

        /// <summary>
        /// 当前显示数据的五笔
        /// </summary>
        private string wbCode;

        /// <summary>
        /// 当前显示数据的拼音
        /// </summary>
        private string pyCode;

        /// <summary>
        /// 当前显示数据的名字
        /// </summary>
        private string name;
        /// <summary>
        /// 当前显示数据
        /// </summary>
        public AlneDor.Model.BaseModel Item { get => item; set => item = value; }

        /// <summary>
        /// 当前显示数据的五笔
        /// </summary>
        public string WbCode { get => wbCode; set => wbCode = value; }

        /// <summary>
        /// 当前显示数据的拼音
        /// </summary>
        public string PyCode { get => pyCode; set => pyCode = value; }

        /// <summary>
        /// 当前显示数据的名字
        /// </summary>
        public string Name { get => name; set => name = value; }
    }
}
