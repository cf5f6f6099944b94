/*
 * Fourteen consecutive codes, 1 through 14; the default value, zero, matches none of them.
 */
namespace AlneDor.Model.EnumDefine
{  
    /// <summary>
    /// 弛缓性瘫痪病例类型
    /// </summary>
    public enum EnumAFP
    {
        脊髓灰质炎=1,
        格林巴利综合征=2,
        脊髓炎=3,
        多神经病=4,
        神经根炎=5,
        外伤性神经炎=6,
        单神经炎=7,
        神经丛炎=8,
        周期性麻痹=9,
        肌病=10,
        急性多发性肌炎=11,
        肉毒中毒=12,
        四肢瘫截瘫和单瘫原因不明=13,
        短暂性肢体麻痹=14
    }
}
