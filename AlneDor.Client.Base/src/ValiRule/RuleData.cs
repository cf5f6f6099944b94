namespace AlneDor.Client.Base.ValiRule
{
    /// <summary>
    /// When MatchIsPass is true, the text must match RegPat. When it is false, a match makes
    /// validation fail with ErrorMsg.
    /// </summary>
    public class RuleData
    {
        /// <summary>
        /// 规则表达式
        /// </summary>
        public string RegPat { get; set; }

        /// <summary>
        /// 验证错误信息
        /// </summary>
        public string ErrorMsg { get; set; }

        /// <summary>
        /// 符合规则是否验证通过
        /// </summary>
        public bool MatchIsPass { get; set; }
    }
}
