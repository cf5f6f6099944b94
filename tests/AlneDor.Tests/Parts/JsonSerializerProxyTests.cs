using System;
using JsonSerializerProxy;
using Xunit;

namespace AlneDor.Tests.Parts
{
    public class JsonSerializerProxyTests
    {
        public class Visit
        {
            public string Name { get; set; }
            public DateTime VisitTime { get; set; }
            public Visit Self { get; set; }
        }

        [Fact]
        public void SerializesDatesAsLocalTextAndReadsThemBack()
        {
            var serializer = new Serializer();
            var visit = new Visit { Name = "张三", VisitTime = new DateTime(2026, 3, 1, 8, 30, 0) };
            visit.Self = visit;

            string json = serializer.Serialize(visit);

            Assert.Contains("\"2026-03-01 08:30:00\"", json);
            var back = serializer.Deserialize<Visit>(json);
            Assert.Equal(visit.VisitTime, back.VisitTime);
            Assert.Equal("张三", ((Visit)serializer.Deserialize(json, typeof(Visit))).Name);
        }

        [Fact]
        public void BlankTextGivesDefault()
        {
            Assert.Null(new Serializer().Deserialize<Visit>("  "));
        }
    }
}
