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
                Assert.Equal(2, other.GetList<FwItem>(t => t.Code == code).Count);
                throw new InvalidOperationException();
            }));

            Assert.Empty(db.GetList<FwItem>(t => t.Code == code));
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
        }
    }
}
