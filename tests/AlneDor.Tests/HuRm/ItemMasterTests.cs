using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using Xunit;

namespace AlneDor.Tests.HuRm
{
    /// <summary>
    /// 字典项目调用（ItemMaster，门诊治疗界面取检查类型）：经客户端服务、代理与桥读数据字典（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class ItemMasterTests
    {
        [Fact]
        public void ItemContantsListTheActiveEntriesOfTheDictionaryType()
        {
            string code = HuRmScene.Tag("C");
            HuRmScene.Add(new BsDictionary { DictType = 8, Code = code, Code1 = "彩超", IsActive = true });
            HuRmScene.Add(new BsDictionary { DictType = 8, Code = code + "x", Code1 = "停用", IsActive = false });

            List<BsCmmonData> active = ItemMaster.GetItemContants("0008", false);

            Assert.Equal("彩超", active.Single(t => t.Code == code).Name);
            Assert.DoesNotContain(active, t => t.Code == code + "x");
            Assert.Contains(ItemMaster.GetItemContants("0008", true), t => t.Code == code + "x");
        }
    }
}
