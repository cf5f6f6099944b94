using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 标本提醒
    /// </summary>
    [Serializable]
    public class uspSampleAlert : BaseModel
    {
        public string BoldTxt { get; set; }
        public string FirstTxt { get; set; }
        public string LastTxt { get; set; }
        public int Number { get; set; }
        public string RTxt { get; set; }
        public string Title { get; set; }
        public string YTxt { get; set; }
    }
}
