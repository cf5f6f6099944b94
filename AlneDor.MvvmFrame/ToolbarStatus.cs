namespace AlneDor.Config
{
    /// <summary>
    /// 工具栏（窗体）操作状态，视图模型基类的FormStatus用它；
    /// 同一状态有中英文几种写法，取值相同
    /// </summary>
    public enum ToolbarStatus
    {
        /// <summary>
        /// 查询
        /// </summary>
        查询 = 0,
        Search = 查询,
        Query = 查询,
        S = 查询,

        /// <summary>
        /// 查看
        /// </summary>
        查看 = 1,
        N = 查看,
        ReadOnly = 查看,
        browse = 查看,

        /// <summary>
        /// 新增
        /// </summary>
        新增 = 2,
        New = 新增,
        Add = 新增,

        /// <summary>
        /// 修改
        /// </summary>
        修改 = 3,
        编辑 = 修改,
        Modify = 修改,
        Edit = 修改,

        /// <summary>
        /// 修改时的新增
        /// </summary>
        修改的新增 = 4,

        /// <summary>
        /// 定位到单据
        /// </summary>
        定位 = 5,

        /// <summary>
        /// 已选中
        /// </summary>
        Selected = 6,

        /// <summary>
        /// 已选中查询单据
        /// </summary>
        HaveSelectQueryId = 7,

        /// <summary>
        /// 已取消
        /// </summary>
        Cancel = 8
    }
}
