using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using Xunit;

namespace AlneDor.Tests.WebService
{
    /// <summary>
    /// 网络服务（022）经 HTTP：启动网站的宿主进程（AlneDor.ApiServiceWeb/bin/AlneDor.ApiServiceWeb.Host.exe，
    /// 地址取其配置 ApiServiceWebUrl），以 SOAP 调用一个网络方法。
    /// 宿主代替 xsp4：本机 Debian 的 mono-xsp4 4.2 在 Mono 6.8 上启动即失败（缺 Mono.Security.Protocol.Tls 的类型）。
    /// 放在 Bridge 集合中与其它服务测试依次运行（见 ClinicServiceTests）。
    /// </summary>
    [Collection("Bridge")]
    public class ApiServiceWebTests
    {
        static readonly DBServiceBase Db = new DBServiceBase(AppSettings.ConfigDB_Key);

        static string SiteRoot()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string root = Path.Combine(dir.FullName, "AlneDor.ApiServiceWeb");
                if (Directory.Exists(root))
                    return root;
            }
            throw new DirectoryNotFoundException("AlneDor.ApiServiceWeb");
        }

        static string Soap(string url, string method, string arguments, bool chunked = false)
        {
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + " xmlns=\"http://his-service.example/\">" + arguments + "</" + method + "></soap:Body></soap:Envelope>";
            if (chunked)
            {
                // 有的客户端（如 Java 的 SOAP 库）分块传送请求体
                HttpWebRequest post = (HttpWebRequest)WebRequest.Create(url);
                post.Method = "POST";
                post.SendChunked = true;
                post.ContentType = "text/xml; charset=utf-8";
                post.Headers["SOAPAction"] = "\"http://his-service.example/" + method + "\"";
                using (Stream body = post.GetRequestStream())
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(envelope);
                    body.Write(bytes, 0, bytes.Length);
                }
                using (WebResponse answer = post.GetResponse())
                using (StreamReader reader = new StreamReader(answer.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                client.Headers["SOAPAction"] = "\"http://his-service.example/" + method + "\"";
                return client.UploadString(url, envelope);
            }
        }

        /// <summary>答复中方法的结果元素（&lt;方法名Result&gt;）</summary>
        static XElement SoapResult(string url, string method, string arguments, bool chunked = false)
        {
            return XDocument.Parse(Soap(url, method, arguments, chunked)).Descendants().Single(e => e.Name.LocalName == method + "Result");
        }

        static XElement Child(XElement parent, string name)
        {
            return parent.Elements().Single(e => e.Name.LocalName == name);
        }

        [Fact]
        public void MobileCheckWebMethodFindsTheClinicsPatientOverHttp()
        {
            string mobile = ClinicServiceTests.NewPhone();
            BsPatient patient = new BsPatient { Name = "网络病人", Mobile = mobile, IdCardNo = "110101" + mobile + "X", IsActive = true, LocationId = 1, OperTime = DateTime.Now };
            patient.ID = Db.Add(patient);
            // 前台作废的档案（IsActive 为假）
            BsPatient voided = new BsPatient { Name = "作废病人", IdCardNo = "110102" + mobile + "X", IsActive = false, LocationId = 1, OperTime = DateTime.Now };
            Db.Add(voided);

            string hostExe = Path.Combine(SiteRoot(), "bin", "AlneDor.ApiServiceWeb.Host.exe");
            Assert.True(File.Exists(hostExe), "网站宿主未生成：" + hostExe);
            Uri url = new Uri(ConfigurationManager.OpenExeConfiguration(hostExe).AppSettings.Settings["ApiServiceWebUrl"].Value);
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + hostExe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process host = Process.Start(start))
            {
                try
                {
                    for (int i = 0; i < 100 && !Listening(url); i++)
                    {
                        if (host.HasExited)
                            Assert.Fail("网站宿主退出了：" + host.StandardOutput.ReadToEnd());
                        Thread.Sleep(300);
                    }

                    string patients = new Uri(url, "OneKeyForTreatService.asmx").ToString();
                    string signUps = new Uri(url, "GarriVikWebService.asmx").ToString();

                    XElement result = SoapResult(patients, "IsExistMobile", "<Mobile>" + mobile + "</Mobile><LocationID>1</LocationID>");
                    Assert.Equal("0", Child(result, "ErrorCode").Value);
                    Assert.Equal("true", Child(result, "Returns").Value);
                    // 分块传送的请求（不带 Content-Length）同样答得上
                    Assert.Equal("true", Child(SoapResult(patients, "IsExistMobile", "<Mobile>" + mobile + "</Mobile><LocationID>1</LocationID>", true), "Returns").Value);
                    // 身份证号查的是本诊所有效档案的身份证号
                    Func<string, int, string> idCardKnown = (idCard, clinic) => Child(SoapResult(patients, "IsExistIdCard", "<IdCardNo>" + idCard + "</IdCardNo><LocationID>" + clinic + "</LocationID>"), "Returns").Value;
                    Assert.Equal("true", idCardKnown(patient.IdCardNo, 1));
                    Assert.Equal("false", idCardKnown(patient.IdCardNo, 2));
                    Assert.Equal("false", idCardKnown(voided.IdCardNo, 1));
                    // 按病人ID与诊所取病人档案：本诊所的取得到，答的是这个病人
                    XElement found = Child(SoapResult(patients, "GetBsPatientById", "<patientId>" + patient.ID + "</patientId><locationId>1</locationId>"), "Returns");
                    Assert.Equal(mobile, Child(found, "Mobile").Value);
                    // 病人详细信息答的是所问病人
                    XElement details = Child(SoapResult(patients, "GetPatientDetails", "<patID>" + patient.ID + "</patID><locationID>1</locationID>"), "Returns");
                    Assert.Equal(new[] { patient.ID.ToString(), mobile }, new[] { Child(details.Elements().Single(), "ID").Value, Child(details.Elements().Single(), "Mobile").Value });
                    // 请求错了（诊所不是数字），答的是 SOAP 错误（HTTP 500），不是成功
                    WebException fault = Assert.Throws<WebException>(() => Soap(patients, "IsExistMobile", "<Mobile>" + mobile + "</Mobile><LocationID>x</LocationID>"));
                    Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)fault.Response).StatusCode);
                    Assert.StartsWith("text/xml", ((HttpWebResponse)fault.Response).ContentType);
                    // 诊所入驻申请（GarriVikWebService）：诊所名与管理员手机号各归其位
                    string clinicName = "网络诊所" + Guid.NewGuid().ToString("N").Substring(0, 8);
                    string adminPhone = ClinicServiceTests.NewPhone();
                    XElement request = SoapResult(signUps, "AddClinicRequest", "<certificate>证书</certificate><email>clinic@example.com</email><license>执照</license><userName>张医生</userName>"
                        + "<name>" + clinicName + "</name><provinceId>1</provinceId><regionId>2</regionId><areaId>3</areaId><address>中山路1号</address><phone>" + adminPhone + "</phone>");
                    BsLocation clinic = Db.GetModelByID<BsLocation>(int.Parse(Child(request, "Returns").Value));
                    Assert.Equal(new[] { clinicName, adminPhone }, new[] { clinic.Name, clinic.Phone });
                    Assert.Equal(new object[] { "clinic@example.com", 1, 2, 3, "中山路1号" }, new object[] { clinic.EMail, clinic.ProvinceId, clinic.RegionId, clinic.AreaId, clinic.Address });
                    // 专家入驻页按省、市县、区域列出有诊所在该处的医院联盟
                    int union = Db.Add(new BsHospitalUnion { IsActive = true });
                    clinic.BsHospitalUnionID = union;
                    Db.Update(clinic);
                    XElement unions = Child(SoapResult(signUps, "GetHospitalUnionList", "<provinceId>1</provinceId><regionId>2</regionId><areaId>3</areaId>"), "Returns");
                    Assert.Contains(union.ToString(), unions.Elements().Select(u => Child(u, "ID").Value));
                    // 网络诊疗查库存：所问诊所物资仓库中所问项目的数量
                    BsHouse house = Db.Get<BsHouse>(t => t.LocationID == clinic.ID);
                    Db.Add(new HuStores { ItemId = 1, HouseId = house.ID, LocationId = clinic.ID, StockNum = 4 });
                    Assert.Equal("4", Child(SoapResult(patients, "GetHuStores", "<ItemID>1</ItemID><LocationID>" + clinic.ID + "</LocationID>"), "Returns").Value);
                    // 专家入驻申请：电话、邮箱与医院各归其位
                    string expertPhone = ClinicServiceTests.NewPhone();
                    XElement expert = SoapResult(signUps, "AddExpertRequest", "<code>E" + expertPhone + "</code><name>网络专家" + expertPhone + "</name><sex>M</sex><provinceId>1</provinceId><regionId>2</regionId><areaId>3</areaId><address>中山路1号</address>"
                        + "<hospitalId>" + clinic.ID + "</hospitalId><hospitalName>" + clinicName + "</hospitalName><departMentId>5</departMentId><phone>" + expertPhone + "</phone><email>expert@example.com</email><manphoto>头像</manphoto>"
                        + "<birthDate>1970-01-01T00:00:00</birthDate><hospitalUnionId>" + union + "</hospitalUnionId><occupationCertificate>执业</occupationCertificate><hireCertificate>聘书</hireCertificate><docLevelId>6</docLevelId>");
                    BsSpecialist specialist = Db.GetModelByID<BsSpecialist>(int.Parse(Child(expert, "Returns").Value));
                    Assert.Equal(new object[] { expertPhone, "expert@example.com", clinic.ID }, new object[] { specialist.Phone, specialist.Email, specialist.HospitalId });
                    Assert.Equal(new object[] { "E" + expertPhone, "网络专家" + expertPhone, "M", 1, 2, 3, "中山路1号", 5, 6, union, new DateTime(1970, 1, 1) },
                        new object[] { specialist.Code, specialist.Name, specialist.Sex, specialist.ProvinceId, specialist.RegionId, specialist.AreaId, specialist.Address, specialist.DepartmentId, specialist.DocLevId, specialist.HospitalUnionId, specialist.BirthDate });
                    // 病人检索：按手机号找到本诊所的这个病人
                    XElement search = Child(SoapResult(patients, "GetPatient", "<LocationId>1</LocationId><Condition>" + mobile + "</Condition>"), "Returns");
                    Assert.Equal(new[] { patient.ID.ToString() }, search.Elements().Select(p => Child(p, "ID").Value));
                    // 网络建档：病人与其病史一并存下，按病人取得到病史
                    XElement filed = SoapResult(patients, "SavePatientEx", "<infoBsPatient><Name>网络建档" + mobile + "</Name><Mobile>" + mobile + "</Mobile><LocationId>1</LocationId></infoBsPatient>"
                        + "<infoBsFamily><BsPatDisease><DhName>高血压</DhName><DhType>1</DhType><DhDate>2020-01-01T00:00:00</DhDate></BsPatDisease></infoBsFamily>");
                    string filedId = Child(filed, "Returns").Value;
                    XElement history = Child(SoapResult(patients, "GetBsPatDisease", "<patientId>" + filedId + "</patientId>"), "Returns");
                    Assert.Equal(new[] { "高血压" }, history.Elements().Select(d => Child(d, "DhName").Value));
                    // 头像：更新时换下旧头像，病人只留新的一张
                    SoapResult(patients, "SavePhoto", "<patientId>" + filedId + "</patientId><photo>" + Convert.ToBase64String(new byte[] { 1, 2 }) + "</photo><isUpdate>false</isUpdate>");
                    SoapResult(patients, "SavePhoto", "<patientId>" + filedId + "</patientId><photo>" + Convert.ToBase64String(new byte[] { 3, 4 }) + "</photo><isUpdate>true</isUpdate>");
                    Assert.Equal(new[] { Convert.ToBase64String(new byte[] { 3, 4 }) }, Db.GetList<BsPatientPhoto>(t => t.PatientId == int.Parse(filedId)).Select(t => Convert.ToBase64String(t.Photo)));
                    Assert.Equal(Convert.ToBase64String(new byte[] { 3, 4 }), Child(SoapResult(patients, "GetPatientPhoto", "<patID>" + filedId + "</patID>"), "Returns").Value);
                    // 治法：按病症与病患类型取
                    int ill = Db.Add(new BsIll { Name = "网络病症" + mobile, PatientGroup = "网络病患" + mobile, Treatment = "清热" });
                    XElement treatments = Child(SoapResult(patients, "GetTreatMent", "<Disease>网络病症" + mobile + "</Disease><PatientGroup>网络病患" + mobile + "</PatientGroup>"), "Returns");
                    Assert.Equal(new[] { ill.ToString() }, treatments.Elements().Select(t => Child(t, "ID").Value));
                    // 就诊记录：答的是这个病人的就诊
                    int visit = Db.Add(new OuHosInfo { PatId = int.Parse(filedId), Name = "网络建档" + mobile, RegDept = 1, RegTime = DateTime.Now, PatTypeId = 1 });
                    XElement visits = Child(SoapResult(patients, "GetLstVistRecordByPatID", "<patID>" + filedId + "</patID>"), "Returns");
                    Assert.Equal(new[] { visit.ToString() }, visits.Elements().Select(v => Child(v, "ID").Value));
                }
                finally
                {
                    host.Kill();
                    host.WaitForExit();
                }
            }
        }

        static bool Listening(Uri url)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(url.Host, url.Port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
