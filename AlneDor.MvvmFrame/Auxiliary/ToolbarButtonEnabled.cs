namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 工具栏按钮可用状态
    /// </summary>
    public class ToolbarButtonEnabled
    {
        /// <summary>
        /// 新增
        /// </summary>
        public bool Add { get; set; }

        /// <summary>
        /// 修改
        /// </summary>
        public bool Modify { get; set; }

        /// <summary>
        /// 删除
        /// </summary>
        public bool Delete { get; set; }

        /// <summary>
        /// 保存
        /// </summary>
        public bool Save { get; set; }

        /// <summary>
        /// 取消
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// 查询
        /// </summary>
        public bool Search { get; set; }

        /// <summary>
        /// 审核
        /// </summary>
        public bool Audit { get; set; }

        /// <summary>
        /// 取消审核
        /// </summary>
        public bool CancelAudit { get; set; }

        /// <summary>
        /// 打印
        /// </summary>
        public bool Print { get; set; }

        /// <summary>
        /// 导出
        /// </summary>
        public bool Export { get; set; }
    }
}
