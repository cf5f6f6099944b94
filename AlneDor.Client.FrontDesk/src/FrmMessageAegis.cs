using AlneDor.Client.Base.BaseForm;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 短信、微信模板维护
    /// </summary>
    public class FrmMessageAegis : FrmBasicList
    {
        public FrmMessageAegis()
            : base("BsInformationTmp", "IsActive", new object[] { string.Empty }, "短信模板")
        {
        }
    }
}
