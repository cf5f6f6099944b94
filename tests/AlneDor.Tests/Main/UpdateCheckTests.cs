using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IServices.Login;
using AlneDor.Model;
using Xunit;

namespace AlneDor.Tests.Main
{
    /// <summary>
    /// 启动时的更新检查（AutoUpdater.CheckUpdate 与更新窗口 UpdaterProcess）：经 ServiceTaker.GetRemoteService 取更新服务的代理，过桥调用
    /// </summary>
    [Collection("Bridge")]
    public class UpdateCheckTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigUpdateDB_Key);

        [Fact]
        public void TheStartupCheckOffersNewVersionsUntilTheyAreDownloaded()
        {
            int versionId = new Random().Next(100000, int.MaxValue);
            string guid = Guid.NewGuid().ToString();
            int customerId = db.Add(new Customer { Code = "t", Name = "测试诊所", CustomerGuid = guid, VersionId = versionId, IsUpdate = true });
            int[] ids = Enumerable.Range(1, 12).Select(n => db.Add(new UpVersion { VersionId = versionId, VersionNum = n, OperTime = DateTime.Now })).ToArray();
            db.Add(new VersionFile { UpVersionId = ids[10], DownLoadLocation = "a.dll", FileContent = new byte[] { 1 } });
            db.Add(new VersionFile { UpVersionId = ids[11], DownLoadLocation = "a.dll", FileContent = new byte[] { 2 } });
            IAutoUpdaterServices server = ServiceTaker.GetRemoteService<IAutoUpdaterServices>("");

            // 启动：按集团 guid 取客户，再取本机未下载的最新十个版本，从旧到新
            Customer customer = server.GetCustomer(guid);
            Assert.Equal(customerId, customer.ID);
            List<UpVersion> versions = server.GetUpdateVersion("pc-main", "10.0.0.9", customer.ID);
            Assert.Equal(Enumerable.Range(3, 10).ToArray(), versions.Select(t => t.VersionNum).ToArray());

            // 更新窗口：下载版本文件（同一文件取最后上传的），记下本机已下载到的版本
            List<VersionFile> files = server.GetUpdateVersionFileIds(versions.Select(t => t.ID).ToArray());
            Assert.Equal("a.dll", files.Single().DownLoadLocation);
            Assert.Equal(new byte[] { 2 }, files.Single().FileContent);
            server.AddCustomClient(new CustomClient { CustomId = customer.ID, LastVersionNum = versions.Max(t => t.VersionNum), DownLoadHostName = "pc-main", DownLoadIp = "10.0.0.9", DownLoadTime = DateTime.Now });

            Assert.Empty(server.GetUpdateVersion("pc-main", "10.0.0.9", customer.ID));
        }
    }
}
