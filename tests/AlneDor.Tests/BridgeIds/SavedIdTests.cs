using System;
using System.Collections.Generic;
using AlneDor.Config.Service;
using AlneDor.Model;
using Xunit;

namespace AlneDor.Tests.BridgeIds
{
    /// <summary>
    /// 经代理与桥保存新行后，服务端写入的新主键回到调用方的对象（如诊断建议保存后按其ID重读）
    /// </summary>
    [Collection("Bridge")]
    public class SavedIdTests
    {
        [Fact]
        public void ANewRowSavedInAListGetsItsNewIdOnTheCallersObject()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            TjSuggestion advice = new TjSuggestion { ClassId = 1, DiseaseCode = "S" + tag, Name = "病" + tag, Suggestion = "多喝水", IsActive = true, ModiTime = DateTime.Now, IsModify = true };

            Assert.True(DBClientService.Save(new List<TjSuggestion> { advice }, false));

            Assert.NotEqual(0, advice.ID);
            Assert.Equal("S" + tag, DBClientService.GetModelByID<TjSuggestion>(advice.ID).DiseaseCode);
        }
    }
}
