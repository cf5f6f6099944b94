namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// Stored as marriage codes 1 to 7; the comments give each meaning.
    /// </summary>
    public enum EnumInHosInfoLsMarriage
    {
        /// <summary>
        /// 孩子
        /// </summary>
        Children=1,
        /// <summary>
        /// 待婚
        /// </summary>
        Spinsterhood=2,
        /// <summary>
        /// 初婚
        /// </summary>
        FirstTime=3,
        /// <summary>
        /// 再婚
        /// </summary>
        Remarry=4,
        /// <summary>
        /// 离婚
        /// </summary>
        Divorce=5,
        /// <summary>
        /// 丧偶
        /// </summary>
        Spouse=6,
        /// <summary>
        /// 其他
        /// </summary>
        Othor=7
    }
}
