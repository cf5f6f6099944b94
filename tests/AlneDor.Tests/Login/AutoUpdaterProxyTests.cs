using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using Proxy_AlneDor.IServices.Login;
using Xunit;

namespace AlneDor.Tests.Login
{
    /// <summary>
    /// 升级检查：经代理与桥调用自动更新服务（AutoUpdaterServices）
    /// </summary>
    [Collection("Bridge")]
    public class AutoUpdaterProxyTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigUpdateDB_Key);
        readonly ProxyFor_IAutoUpdaterServices proxy = new ProxyFor_IAutoUpdaterServices();
        readonly int versionId = new Random().Next(100000, int.MaxValue);

        int NewCustomer()
        {
            return db.Add(new Customer { Code = "t", Name = "测试诊所", VersionId = versionId, IsUpdate = true });
        }

        int NewVersion(int num)
        {
            return db.Add(new UpVersion { VersionId = versionId, VersionNum = num, OperTime = DateTime.Now });
        }

        [Fact]
        public void AHostNeverUpdatedGetsTheNewestTenInOrder()
        {
            int customerId = NewCustomer();
            for (int i = 1; i <= 12; i++)
                NewVersion(i);

            List<UpVersion> versions = proxy.GetUpdateVersion("pc-new", "guid-new", customerId);

            Assert.Equal(Enumerable.Range(3, 10).ToArray(), versions.Select(v => v.VersionNum).ToArray());
        }

        [Fact]
        public void AnUnknownCustomerGetsNoUpdate()
        {
            Assert.Empty(proxy.GetUpdateVersion("pc1", "guid1", -1));
        }

        [Fact]
        public void UpdateFilesKeepOnlyTheLatestUploadOfEachFile()
        {
            int v1 = NewVersion(1);
            int v2 = NewVersion(2);
            db.Add(new VersionFile { UpVersionId = v1, DownLoadLocation = "a.dll", FileContent = new byte[] { 1 } });
            db.Add(new VersionFile { UpVersionId = v1, DownLoadLocation = "b.dll", FileContent = new byte[] { 2 } });
            db.Add(new VersionFile { UpVersionId = v2, DownLoadLocation = "a.dll", FileContent = new byte[] { 3 } });

            List<VersionFile> files = proxy.GetUpdateVersionFileIds(new[] { v1, v2 });

            Assert.Equal(new byte[] { 3 }, files.Single(f => f.DownLoadLocation == "a.dll").FileContent);
            Assert.Equal(new byte[] { 2 }, files.Single(f => f.DownLoadLocation == "b.dll").FileContent);
            Assert.Equal(2, files.Count);
        }
    }
}
