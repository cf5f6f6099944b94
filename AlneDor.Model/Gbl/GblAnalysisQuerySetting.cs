using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 分析查询参数设置
    /// </summary>
    [Serializable]
    public class GblAnalysisQuerySetting : BaseModel
    {
        /// <summary>
        /// 参数类型
        /// </summary>
        public int ParameterType { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string ParmName { get; set; }

        /// <summary>
        /// 设置
        /// </summary>
        public int SettingID { get; set; }

        /// <summary>
        /// 设置值
        /// </summary>
        public string SetValue { get; set; }
    }
}
