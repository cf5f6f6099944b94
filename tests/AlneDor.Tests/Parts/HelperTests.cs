using System;
using AlneDor.AnyHelper;
using AlneDor.Config;
using AlneDor.Utilities;
using Xunit;

namespace AlneDor.Tests.Parts
{
    public class HelperTests
    {
        [Fact]
        public void TrimMiddleRemovesEverySpace()
        {
            Assert.Equal("abc", new StringHelper().StringToTrimMiddle("  a b  c "));
        }

        [Fact]
        public void NewbornMonthsCountAcrossTheYear()
        {
            DateTime born = DateTime.Now.AddMonths(-4);
            Assert.Equal(4, CommonMethod.GetAgeMonth(born));
            Assert.Equal(0, CommonMethod.GetAgeMonth(DateTime.Now.AddYears(-3)));
        }

        [Fact]
        public void AnAgeSplitFromABirthDateRebuildsThatDate()
        {
            DateTime now = new DateTime(2024, 3, 10);
            foreach (DateTime born in new[] { new DateTime(1985, 1, 15), new DateTime(1990, 1, 31) })
            {
                CalBirthday age = new CalBirthday(born, now);
                Assert.Equal(born, CalBirthday.CalculateBirthday(age.Age.ToString(), age.Months.ToString(), age.Days.ToString(), now));
            }
        }
    }
}
