// 代替外部临床决策支持服务器 Web 引用生成的数据类（gp*Model 与其中的段落、鉴别、检验）：只有调用方读取的成员，列表起始为空。
using System;

namespace AlneDor.WebReference.BP
{
    /// <summary>
    /// 段落：标题与正文 XML
    /// </summary>
    [Serializable]
    public class sectionTransport
    {
        public string sectionHeader { get; set; }

        public object sectionTextXml { get; set; }
    }

    /// <summary>
    /// 鉴别诊断
    /// </summary>
    [Serializable]
    public class assessmentDifferentialTransport
    {
        public string dxxName { get; set; }

        public object historyXml { get; set; }

        public bool common { get; set; }

        public object examXml { get; set; }

        public assessmentTestTransport[] assessmentTestsTransport { get; set; } = new assessmentTestTransport[0];
    }

    /// <summary>
    /// 鉴别诊断的检验
    /// </summary>
    [Serializable]
    public class assessmentTestTransport
    {
        public string result { get; set; }

        public object commentsXml { get; set; }

        public string first { get; set; }

        public string name { get; set; }
    }

    /// <summary>
    /// 紧急考虑
    /// </summary>
    [Serializable]
    public class gpUrgentConsiderationsModel
    {
        public sectionTransport[] urgentConsiderations { get; set; } = new sectionTransport[0];
    }

    /// <summary>
    /// 评估总结
    /// </summary>
    [Serializable]
    public class gpAssessmentSummaryModel
    {
        public sectionTransport[] summary { get; set; } = new sectionTransport[0];

        public assessmentDifferentialTransport[] differential { get; set; } = new assessmentDifferentialTransport[0];
    }

    /// <summary>
    /// 归纳总结
    /// </summary>
    [Serializable]
    public class gpSummaryModel
    {
    }

    /// <summary>
    /// 病史与检查
    /// </summary>
    [Serializable]
    public class gpHistoryExaminationModel
    {
    }

    /// <summary>
    /// 推荐检验
    /// </summary>
    [Serializable]
    public class gpTestsModel
    {
    }

    /// <summary>
    /// 诊断步骤
    /// </summary>
    [Serializable]
    public class gpDiagnosisStepByStepModel
    {
    }

    /// <summary>
    /// 治疗时间框架
    /// </summary>
    [Serializable]
    public class gpTimeframesModel
    {
    }

    /// <summary>
    /// 评估步骤
    /// </summary>
    [Serializable]
    public class gpAssessmentStepByStepModel
    {
    }

    /// <summary>
    /// 评估鉴别
    /// </summary>
    [Serializable]
    public class gpAssessmentDifferentialModel
    {
    }

    /// <summary>
    /// 诊断鉴别
    /// </summary>
    [Serializable]
    public class gpDiagnosisDifferentialModel
    {
    }
}
