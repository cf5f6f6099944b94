namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 处方限制类型（BsRecipeLimit.LimitType）
    /// </summary>
    public enum RecipeLimit
    {
        /// <summary>
        /// 警告，确认后可开
        /// </summary>
        warn = 1,
        /// <summary>
        /// 错误，不能开
        /// </summary>
        err = 2
    }
}
