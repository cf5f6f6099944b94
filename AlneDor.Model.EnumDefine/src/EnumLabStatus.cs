/*
 * Eight codes from 1 to 8; 部分发布 is 7 and 全部发布 is 8.
 */
namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 检验报告状态
   /// </summary>
    public enum EnumLabStatus
    {
        未打印条码=1,
        未采集=2,
        未接收=3,
        未匹配=4,
        未审批=5,
        未发布=6,
		部分发布=7,
		全部发布=8
    }
}
