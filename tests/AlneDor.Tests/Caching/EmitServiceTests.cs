using System.Collections.Generic;
using AlneDor.Framework.Services;
using Xunit;

namespace AlneDor.Tests.Caching
{
    public class EmitRow
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public string Code { get; set; }
        public string Note { get; set; } = "默认";
    }

    public class EmitData
    {
        public string Name { get; set; }
        public string Count { get; set; }
        public string code { get; set; }
        public string Note { get; set; }
        public double Price { get; set; }
    }

    /// <summary>
    /// 对象转换服务（048 EmitService）：按同名属性转换，合并时生成带别名属性的新类型
    /// </summary>
    public class EmitServiceTests
    {
        readonly IEmitService emit = new AlneDor.EmitService.EmitService();

        [Fact]
        public void OnlySameNamedValuesThatFitAreCopied()
        {
            EmitRow row = emit.ConvertTo<EmitData, EmitRow>(new EmitData { Name = "甲", Count = "3", code = "x", Note = null });

            Assert.Equal("甲", row.Name);
            Assert.Equal(0, row.Count);
            Assert.Null(row.Code);
            Assert.Equal("默认", row.Note);
        }

        [Fact]
        public void MergeAddsAliasedPropertiesByKey()
        {
            var rows = new List<EmitRow> { new EmitRow { Name = "甲" }, new EmitRow { Name = "乙" } };
            var prices = new List<EmitData> { new EmitData { Name = "甲", Price = 2.5 } };

            List<object> merged = emit.Merge(rows, prices, new[] { "Price" }, new[] { "UnitPrice" }, r => r.Name, p => p.Name, true);

            Assert.Equal(2.5, emit.GetPropertyValue(merged[0], "UnitPrice"));
            Assert.Equal("甲", emit.GetPropertyValue(merged[0], "Name"));
            Assert.Equal(0.0, emit.GetPropertyValue(merged[1], "UnitPrice"));
            Assert.True(emit.HasProperty(merged[1], "UnitPrice"));
            Assert.IsNotType<EmitRow>(merged[0]);
        }

        [Fact]
        public void MergeAgainWithAnotherAliasAddsThatAlias()
        {
            var rows = new List<EmitRow> { new EmitRow { Name = "甲" } };
            var prices = new List<EmitData> { new EmitData { Name = "甲", Price = 2.5 } };

            emit.Merge(rows, prices, new[] { "Price" }, new[] { "CostA" }, r => r.Name, p => p.Name, true);
            List<object> merged = emit.Merge(rows, prices, new[] { "Price" }, new[] { "CostB" }, r => r.Name, p => p.Name, true);

            Assert.Equal(2.5, emit.GetPropertyValue(merged[0], "CostB"));
        }
    }
}
