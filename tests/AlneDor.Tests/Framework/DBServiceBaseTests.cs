using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using Xunit;

namespace AlneDor.Tests.Framework
{
    /// <summary>
    /// 测试用实体（表 FwItem 由测试自己建立）
    /// </summary>
    public class FwItem : AlneDor.Model.BaseModel
    {
        public int ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public decimal Amount { get; set; }
        public DateTime? CreateTime { get; set; }
        public bool IsModify { get; set; }
    }

    /// <summary>
    /// DBServiceBase 与 DataRepository 在本机 MariaDB 上的存取、事务与 SQL 执行
    /// </summary>
    public class DBServiceBaseTests
    {
        static readonly object locker = new object();
        static bool prepared;

        readonly DBServiceBase db;

        public DBServiceBaseTests()
        {
            db = new DBServiceBase(AppSettings.ConfigDB_Key);
            lock (locker)
            {
                if (!prepared)
                {
                    db.DataRepository.ExecuteSql("create table if not exists FwItem (ID int auto_increment primary key, Code varchar(50), Name varchar(100), IsActive tinyint(1) not null default 0, Amount decimal(18,2) not null default 0, CreateTime datetime null)");
                    db.DataRepository.ExecuteSql("create or replace procedure fw_addone(v_a IN int, v_b OUT int) as begin v_b := v_a + 1; end;");
                    db.DataRepository.ExecuteSql("create or replace procedure fw_rows(v_a IN int) as begin select v_a as A, v_a + 1 as B from dual; end;");
                    prepared = true;
                }
            }
        }

        static string NewCode()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        [Fact]
        public void SaveListInsertsNewRowsAndUpdatesOnlyModifiedOnes()
        {
            string code = NewCode();
            var first = new FwItem { Code = code, Name = "旧" };
            var second = new FwItem { Code = code, Name = "旧" };
            db.Add(first);
            db.Add(second);
            first.Name = "改";
            first.IsModify = true;
            second.Name = "未标记";
            var third = new FwItem { Code = code, Name = "新" };

            db.Save(new List<FwItem> { first, second, third }, false);

            List<FwItem> rows = db.GetList<FwItem>(t => t.Code == code).OrderBy(t => t.ID).ToList();
            Assert.Equal(new[] { "改", "旧", "新" }, rows.Select(t => t.Name).ToArray());
        }

        [Fact]
        public void UpdateByConditionSetsTheGivenFields()
        {
            string code = NewCode();
            db.Add(new FwItem { Code = code, Name = "a" });
            db.Add(new FwItem { Code = code, Name = "b" });

            int count = db.Update<FwItem>(new { Name = "c", Amount = 3m }, t => t.Code == code);

            Assert.Equal(2, count);
            Assert.All(db.GetList<FwItem>(t => t.Code == code), t => Assert.Equal("c", t.Name));
        }

        [Fact]
        public void CommitRollsBackAllWorkWhenTheActionFails()
        {
            string code = NewCode();
            var other = new DBServiceBase(AppSettings.ConfigDB_Key);

            Assert.Throws<InvalidOperationException>(() => db.Commit(() =>
            {
                db.Add(new FwItem { Code = code, Name = "x" });
                other.Add(new FwItem { Code = code, Name = "y" });
                Assert.Equal(2, other.GetList<FwItem>(t => t.Code == code).Count);
                throw new InvalidOperationException();
            }));

            Assert.Empty(db.GetList<FwItem>(t => t.Code == code));
        }

        [Fact]
        public void SqlHelperBindsColonParametersAndReadsOutputs()
        {
            ISqlHelper helper = db.DataRepository.SqlHelper;
            helper.AddParameter(":v_a", 41);
            helper.AddOutParameter("v_b", 112);

            helper.ExecuteNonQuery("begin fw_addone(:v_a, :v_b); end;", helper.Parameters);

            Assert.Equal(42, Convert.ToInt32(helper.GetParameterValue("v_b")));
        }

        [Fact]
        public void StoredProcedureResultBecomesAList()
        {
            var rows = db.Query<ProcRow>("fw_rows", new { v_a = 5 });
            Assert.Equal(6, rows.Single().B);
        }

        public class ProcRow
        {
            public int A { get; set; }
            public int B { get; set; }
        }
    }
}
