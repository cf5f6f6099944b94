using System;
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
    }

    /// <summary>
    /// DBServiceBase 在本机 MariaDB 上的事务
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
                    db.DataRepository.ExecuteSql("create table if not exists FwItem (ID int auto_increment primary key, Code varchar(50), Name varchar(100))");
                    prepared = true;
                }
            }
        }

        static string NewCode()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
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
                // SQL run by a service inside the transaction is part of it too
                db.DataRepository.ExecuteSql("insert into FwItem (Code, Name) select Code, 'z' from FwItem where ID = LAST_INSERT_ID()");
                Assert.Equal(3, other.GetList<FwItem>(t => t.Code == code).Count);
                throw new InvalidOperationException();
            }));

            Assert.Empty(db.GetList<FwItem>(t => t.Code == code));

            // A list added with isTran: a row that fails (its ID is taken) undoes the rows added before it
            var kept = new FwItem { Code = NewCode(), Name = "kept" };
            kept.ID = db.Add(kept);
            string listCode = NewCode();
            Exception taken = Assert.ThrowsAny<Exception>(() => db.Add(new[] { new FwItem { Code = listCode, Name = "a" }, new FwItem { ID = kept.ID, Code = listCode, Name = "b" } }, true));
            // 抛出的是数据库自己的错误（桥把它的文字交给客户端），不是反射调用的外包异常
            Assert.Contains("Duplicate entry", taken.Message);
            Assert.Empty(db.GetList<FwItem>(t => t.Code == listCode));
        }

        [Fact]
        public void UpdatingARowThatIsGoneUpdatesNothing()
        {
            var item = new FwItem { Code = NewCode(), Name = "x" };
            item.ID = db.Add(item);
            Assert.Equal(1, db.Update(item));

            db.DeleteModelByID<FwItem>(item.ID);

            // 别处已删去的行：修改不成功（界面据此提示保存失败）
            Assert.Equal(0, db.Update(item));
            // 客户端修改一行（DBClientService.Update(entity)）：行已删去时得到 false
            Assert.False(((IDBClientBase)db).Update(item));

            // 客户端按列表修改（DBClientService.Update(list, isTran)）：其中一行已删去时不算成功
            var still = new FwItem { Code = NewCode(), Name = "y" };
            still.ID = db.Add(still);
            Assert.False(((IDBClientBase)db).Update(new System.Collections.Generic.List<FwItem> { still, item }, true));
            Assert.True(((IDBClientBase)db).Update(new System.Collections.Generic.List<FwItem> { still }, true));
        }
    }
}
