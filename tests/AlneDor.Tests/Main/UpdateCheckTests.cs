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
            db.Add(new VersionFile { UpVersionId = ids[11], DownLoadLocation = "a.dll", FileContent = new byte[] { 2 }, IsZip = true }); // 压缩上传：客户端下载后解压
            // 别的版本线（产品）的版本及其文件不给
            int otherLine = db.Add(new UpVersion { VersionId = versionId - 1, VersionNum = 20, OperTime = DateTime.Now });
            db.Add(new VersionFile { UpVersionId = otherLine, DownLoadLocation = "a.dll", FileContent = new byte[] { 9 } });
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
            Assert.True(files.Single().IsZip);
            server.AddCustomClient(new CustomClient { CustomId = customer.ID, LastVersionNum = versions.Max(t => t.VersionNum), DownLoadHostName = "pc-main", DownLoadIp = "10.0.0.9", DownLoadTime = DateTime.Now });

            Assert.Empty(server.GetUpdateVersion("pc-main", "10.0.0.9", customer.ID));
            // 别的机器（沿用这个 IP 的另一台、别的客户同名同 IP 的一台）仍从头更新
            db.Add(new CustomClient { CustomId = db.Add(new Customer { Code = "t", Name = "别的诊所", CustomerGuid = Guid.NewGuid().ToString(), VersionId = versionId, IsUpdate = true }), LastVersionNum = 12, DownLoadHostName = "pc-2", DownLoadIp = "10.0.0.9", DownLoadTime = DateTime.Now });
            Assert.NotEmpty(server.GetUpdateVersion("pc-2", "10.0.0.9", customer.ID));

            // 再发布的版本只给一次：按本机下载到的最新版本算
            db.Add(new UpVersion { VersionId = versionId, VersionNum = 13, OperTime = DateTime.Now });
            Assert.Equal(new[] { 13 }, server.GetUpdateVersion("pc-main", "10.0.0.9", customer.ID).Select(t => t.VersionNum).ToArray());
            server.AddCustomClient(new CustomClient { CustomId = customer.ID, LastVersionNum = 13, DownLoadHostName = "pc-main", DownLoadIp = "10.0.0.9", DownLoadTime = DateTime.Now });
            Assert.Empty(server.GetUpdateVersion("pc-main", "10.0.0.9", customer.ID));
        }
    }
}
