using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Framework.Services.Utility;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.Common;
using Xunit;

namespace AlneDor.Tests.Common
{
    /// <summary>
    /// 界面常用的公共服务：经代理与桥调用 CommonService、KeyLockSettingService、BaseControlService 与本机 MariaDB
    /// </summary>
    [Collection("Bridge")]
    public class CommonProxyTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);
        readonly ProxyFor_ICommonServices common = new ProxyFor_ICommonServices();
        readonly ProxyFor_IKeyLockSettingServices locks = new ProxyFor_IKeyLockSettingServices();

        int NewUser(string name, int roleId)
        {
            return db.Add(new BsUser { Code = "t" + Guid.NewGuid().ToString("N").Substring(0, 10), Name = name, Password = Security.MD5_Encrypt("x"), IsActive = true, RoleId = roleId });
        }

        [Fact]
        public void ALockedKeyIsHeldUntilUnlocked()
        {
            string key = Guid.NewGuid().ToString("N");

            locks.Lock(key, "7");
            Assert.True(locks.CheckIsInLockDict(key));
            Assert.Equal("7", locks.GetLockDictValue(key));

            locks.UnLock(key);
            Assert.False(locks.CheckIsInLockDict(key));
            Assert.Equal("", locks.GetLockDictValue(key));
        }

        [Fact]
        public void ClearingAUsersLocksLeavesOtherUsersLocks()
        {
            string mine = Guid.NewGuid().ToString("N"), theirs = Guid.NewGuid().ToString("N");
            locks.Lock(mine, "-71");
            locks.Lock(theirs, "-72");

            locks.ClearLockByUserId("-71");

            Assert.False(locks.CheckIsInLockDict(mine));
            Assert.True(locks.CheckIsInLockDict(theirs));
        }

        [Fact]
        public void APatientLockedByAnotherUserIsReadOnlyUntilThatUserUnlocks()
        {
            int patId = -new Random().Next(1000, int.MaxValue);
            int owner = NewUser("乙", 1), other = NewUser("丙", 1);

            Assert.True(locks.AutoLockValue(patId, owner).CanModify);
            // 再次打开自己锁定的病人仍可修改
            Assert.True(locks.AutoLockValue(patId, owner).CanModify);
            LockInfoReturnResult blocked = locks.AutoLockValue(patId, other);
            Assert.False(blocked.CanModify);
            Assert.Contains("乙", blocked.Message);

            locks.AutoUnLock(patId, other);
            Assert.False(locks.AutoLockValue(patId, other).CanModify);
            locks.AutoUnLock(patId, owner);
            Assert.True(locks.AutoLockValue(patId, other).CanModify);
            locks.AutoUnLock(patId, other);
        }

        [Fact]
        public void LockingAnotherPatientReleasesTheUsersPreviousPatient()
        {
            int first = -new Random().Next(1000, int.MaxValue), second = first - 1, taken = first - 2;
            int user = NewUser("丁", 1), other = NewUser("戊", 1);

            locks.AutoLockValue(first, user);
            locks.AutoLockValue(second, user);

            Assert.False(locks.CheckIsInLockDict(first.ToString()));
            Assert.True(locks.CheckIsInLockDict(second.ToString()));

            // 换到别人正在用的病人（只能查看）时，也放开自己原来的病人
            locks.AutoLockValue(taken, other);
            Assert.False(locks.AutoLockValue(taken, user).CanModify);
            Assert.False(locks.CheckIsInLockDict(second.ToString()));
            locks.AutoUnLock(taken, other);
        }

        [Fact]
        public void AFileOutsideTheFolderIsNotRead()
        {
            Assert.Null(common.GetFileStream("../AlneDor.Tests.dll"));
        }

        [Fact]
        public void APatientsReportFilesAreListedFromTheServerFolder()
        {
            int patId = 900000 + new Random().Next(99999);
            string folder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PatientFile", patId.ToString(), "ReportFile");
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "血常规.pdf"), "x");

            ReturnValue result = common.GetFileInfoListByPatID(patId);

            Assert.Equal(0, result.ErrorCode);
            Assert.Equal("血常规.pdf", ((PMFileReturnValue)result.Returns).FileList.Single().Name);
        }

        [Fact]
        public void OnlyTheShareFilesNamedForThePatientAreTakenIn()
        {
            string share = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "share" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(share);
            foreach (string name in new[] { "张三-男-血常规.pdf", "李张三-男-CT.pdf", "张三丰-男-尿检.pdf", "张三-女-B超.pdf" })
                System.IO.File.WriteAllText(System.IO.Path.Combine(share, name), "x");
            int patId = db.Add(new BsPatient { Name = "张三", Sex = "M", IsActive = true });
            int configId = db.Add(new BsFileConfig { LinkType = 0, FilePath = share, ServerPath = AppDomain.CurrentDomain.BaseDirectory, IsActive = true });
            // 停用的共享配置不再取文件
            string stoppedShare = share + "x";
            System.IO.Directory.CreateDirectory(stoppedShare);
            System.IO.File.WriteAllText(System.IO.Path.Combine(stoppedShare, "张三-男-心电图.pdf"), "x");
            int stoppedId = db.Add(new BsFileConfig { LinkType = 0, FilePath = stoppedShare, ServerPath = AppDomain.CurrentDomain.BaseDirectory, IsActive = false });
            // 另一个共享目录存到同一服务器目录：服务器上的文件只列一次
            int sameServerId = db.Add(new BsFileConfig { LinkType = 0, FilePath = share + "y", ServerPath = AppDomain.CurrentDomain.BaseDirectory, IsActive = true });
            try
            {
                ReturnValue result = common.GetFileInfoListByPatID(patId);

                Assert.Equal("张三-男-血常规.pdf", ((PMFileReturnValue)result.Returns).FileList.Single().Name);
                // 共享目录里的报告改过（更新）后再打开，服务器上的副本随之更新
                string report = System.IO.Path.Combine(share, "张三-男-血常规.pdf");
                System.IO.File.WriteAllText(report, "y");
                System.IO.File.SetLastWriteTime(report, DateTime.Now.AddHours(1));
                common.GetFileInfoListByPatID(patId);
                Assert.Equal("y", System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PatientFile", patId.ToString(), "ReportFile", "张三-男-血常规.pdf")));
                // 服务器文件列表同样只列同名同性别病人的文件
                Assert.EndsWith("张三-男-血常规.pdf", ((List<FileSystemTempate>)common.GetServerFileSystemList(patId, share).Returns).Single().Name);
            }
            finally
            {
                db.DeleteModelByID<BsFileConfig>(configId);
                db.DeleteModelByID<BsFileConfig>(stoppedId);
                db.DeleteModelByID<BsFileConfig>(sameServerId);
            }
        }

        [Fact]
        public void APatientsFileIsDownloadedWholeInChunks()
        {
            // 病人全部信息/文件管理的下载：按块续读，直到读完
            string name = "down" + Guid.NewGuid().ToString("N") + ".bin";
            byte[] content = Enumerable.Range(0, 2500).Select(i => (byte)(i % 251)).ToArray();
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), content);
            var got = new List<byte>();
            long position = 0;
            for (int i = 0; i < 10; i++)
            {
                ReturnDownloadResponse chunk = common.DownFileToStream(name, position, 1024);
                if (chunk.IsComplete) break;
                // 下载进度按文件总长计算
                Assert.Equal(content.Length, chunk.TotalBytesToReceive);
                got.AddRange(chunk.ReadBuffer.Take(chunk.ReadNumber));
                position = chunk.BytesReceived;
            }

            Assert.Equal(content, got.ToArray());
        }

        [Fact]
        public void DeletingATimedTaskDeletesItsMessages()
        {
            int taskId = db.Add(new TimingSendTask { Name = "复诊提醒", CreateDate = DateTime.Now, SendTime = DateTime.Now });
            db.Add(new TimingMessage { TaskID = taskId, Mobile = "13800000000", CreateDate = DateTime.Now, SendTime = DateTime.Now });

            Assert.Equal(0, common.DelectTask(new TimingSendTask { ID = taskId }).ErrorCode);

            Assert.Null(db.GetModelByID<TimingSendTask>(taskId));
            Assert.Empty(db.GetList<TimingMessage>(t => t.TaskID == taskId));
        }

        [Fact]
        public void TheUnitRatioIsReadEitherWay()
        {
            // 开药总量由用量单位换算为取药单位：1 箱 = 10 盒，反查为 1/10
            var random = new Random();
            int itemId = -random.Next(1000, int.MaxValue), box = -random.Next(1000, int.MaxValue), piece = box - 1;
            db.Add(new BsUnitRatio { ItemId = itemId, UnitId1 = box, UnitId2 = piece, DrugRatio = 10 });
            // 别的药品设的 盒→箱 换算不借用
            db.Add(new BsUnitRatio { ItemId = itemId - 1, UnitId1 = piece, UnitId2 = box, DrugRatio = 4 });

            Assert.Equal(10, common.GetRatio(itemId, box, piece));
            Assert.Equal(0.1, common.GetRatio(itemId, piece, box), 6);
        }

        [Fact]
        public void WithoutAnSmsGatewayAMessageIsReportedNotSent()
        {
            ReturnValue result = common.SendMessage("13800000000", "复诊提醒", "诊所");

            Assert.Equal(-1, result.ErrorCode);
            Assert.Equal("短信发送失败！", result.ErrorMsg);
        }

        [Fact]
        public void WindowFunctionsFollowTheOperatorsRole()
        {
            int admin = NewUser("戊", 1), stranger = NewUser("己", -1);

            Assert.Contains(common.GetUspWindowOperFunction(41, admin), f => f.FunctionId == 1);
            // 管理员的功能 4 只授予诊室窗口（433），不算在别的窗口上
            Assert.Contains(common.GetUspWindowOperFunction(433, admin), f => f.FunctionId == 4);
            Assert.DoesNotContain(common.GetUspWindowOperFunction(41, admin), f => f.FunctionId == 4);
            Assert.Empty(common.GetUspWindowOperFunction(41, stranger));
        }

        [Fact]
        public void PatientCacheHoldsTheLocationsPatientsFiledInThePeriod()
        {
            int locationId = db.Add(new BsLocation { Code = "t", Name = "测试科室", IsActive = true });
            string cardNo = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int recent = db.Add(new BsPatient { Name = "阿依古丽·买买提", IsActive = true, LocationId = locationId, OperTime = DateTime.Today.AddDays(-10), IsHideIllness = true, Phone = "88886666", CardNo = cardNo, IdCardNo = "650102199001011234" });
            db.Add(new BsPatient { Name = "李四", IsActive = true, LocationId = locationId, OperTime = DateTime.Today.AddYears(-2) });
            db.Add(new BsPatient { Name = "王五", IsActive = true, IsHide = true, LocationId = locationId, OperTime = DateTime.Today });
            db.Add(new BsPatient { Name = "赵六", IsActive = false, LocationId = locationId, OperTime = DateTime.Today.AddDays(-5) });
            int today = db.Add(new BsPatient { Name = "钱七", IsActive = true, LocationId = locationId, OperTime = DateTime.Now, Mobile = "13900001111", Phone = "0571-2222" });

            List<BsPatientCache> cache = common.GetAllPatientListCache(0, DateTime.Today.AddMonths(-3), DateTime.Today, locationId);

            // 今天建档的也在内（结束日整天），停用的不在
            Assert.Equal(new[] { today, recent }, cache.Select(p => p.ID).ToArray());
            BsPatientCache patient = cache.Single(p => p.ID == recent);
            Assert.Equal(recent, patient.ID);
            Assert.True(patient.IsHideIllness);
            // 检索用的简码：每字取首码，间隔号略去，最多六位
            Assert.Equal("AYGLMM", patient.PyCode);
            Assert.Equal("BWDGNN", patient.WbCode);
            Assert.Equal("88886666", patient.Mobile);
            // 检索框列出并按档案编号、身份证号检索
            Assert.Equal(cardNo, patient.CardNo);
            Assert.Equal("650102199001011234", patient.IdCardNo);
            // 有手机的病人列他的手机，不列电话
            Assert.Equal("13900001111", cache.Single(p => p.ID == today).Mobile);
        }

        [Fact]
        public void VisitSearchOfTheDayCarriesEachVisitsClinic()
        {
            var s = new OuClinic.OuClinicScene();
            DateTime day = DateTime.Today;
            OuHosInfo booked = s.NewVisit(s.NewPatient(), day.AddHours(9));
            booked.BookingTel = "0571-1234";
            // 挂号前两天约的：列的是挂号时间，不是操作时间
            booked.OperTime = day.AddDays(-2);
            OuClinic.OuClinicScene.Db.Update(booked);
            // 没留电话、也没有手机的病人，列他的电话
            BsPatient noMobile = s.NewPatient();
            noMobile.Name = "王小明";
            noMobile.Mobile = null;
            noMobile.Phone = "0571-8888";
            OuClinic.OuClinicScene.Db.Update(noMobile);
            OuHosInfo ofNoMobile = s.NewVisit(noMobile, day.AddHours(9));
            OuHosInfo deleted = s.NewVisit(s.NewPatient(), day.AddHours(9));
            deleted.IsHide = true;
            OuClinic.OuClinicScene.Db.Update(deleted);
            BsPatient stopped = s.NewPatient();
            stopped.IsActive = false;
            OuClinic.OuClinicScene.Db.Update(stopped);
            OuHosInfo ofStopped = s.NewVisit(stopped, day.AddHours(9));
            OuHosInfo cancelled = s.NewVisit(s.NewPatient(), DateTime.Now);
            cancelled.IsCancel = 1;
            OuClinic.OuClinicScene.Db.Update(cancelled);
            OuHosInfo yesterday = s.NewVisit(s.NewPatient(), day.AddDays(-1).AddHours(10));
            BsPatient hidden = s.NewPatient();
            hidden.IsHide = true;
            OuClinic.OuClinicScene.Db.Update(hidden);
            OuHosInfo ofHidden = s.NewVisit(hidden, DateTime.Now);

            List<OuHosInfoCache> visits = common.SearchOuHosInfoByDate(day, day);

            Assert.Equal(s.Location.ID, visits.Single(t => t.ID == s.Visit.ID).LocationId);
            // 挂号时留的电话优先于病人档案的手机
            Assert.Equal("0571-1234", visits.Single(t => t.ID == booked.ID).BookingTel);
            Assert.Equal(OuClinic.OuClinicScene.Reload<OuHosInfo>(booked.ID).RegTime, visits.Single(t => t.ID == booked.ID).RegTime);
            OuHosInfoCache plain = visits.Single(t => t.ID == ofNoMobile.ID);
            Assert.Equal("0571-8888", plain.BookingTel);
            // 检索框按流水号、拼音码、五笔码、档案编号检索：没有流水号的为空串
            Assert.Equal("", plain.MzRegNo);
            Assert.Equal("WXM", plain.PyCode);
            Assert.Equal("GIJ", plain.WbCode);
            Assert.Equal(noMobile.CardNo, plain.CardNo);
            // 删除的挂号、停用病人的挂号不列
            Assert.DoesNotContain(visits, t => t.ID == deleted.ID || t.ID == ofStopped.ID);
            // 退号的、前一天的、回收站病人的挂号都不列
            Assert.DoesNotContain(visits, t => t.ID == cancelled.ID || t.ID == yesterday.ID || t.ID == ofHidden.ID);
        }

        [Fact]
        public void DispensingFromAnotherPharmacyTakesTheEarliestExpiringStockFirst()
        {
            int locationId = db.Add(new BsLocation { Code = "t", Name = "测试科室", IsActive = true });
            // 先建的停用药房不取
            db.Add(new BsHouse { Code = "t", Name = "停用药房", LocationID = locationId, IsActive = false });
            int houseId = db.Add(new BsHouse { Code = "t", Name = "测试药房", LocationID = locationId, IsActive = true });
            int itemId = db.Add(new BsItem { Code = "t", Name = "测试药", IsActive = true });
            // 停用的批次（有效期最早）不扣
            int stopped = db.Add(new HuStores { HouseId = houseId, ItemId = itemId, LimitDate = DateTime.Today.AddDays(10), StockNum = 4, StockPrice = 5, FlagStop = true });
            int late = db.Add(new HuStores { HouseId = houseId, ItemId = itemId, LimitDate = DateTime.Today.AddDays(90), StockNum = 10, StockPrice = 2 });
            int soon = db.Add(new HuStores { HouseId = houseId, ItemId = itemId, LimitDate = DateTime.Today.AddDays(30), StockNum = 3, StockPrice = 1 });
            // 已扣完的批次不取（也不取它的成本价），别的药房的库存不扣
            db.Add(new HuStores { HouseId = houseId, ItemId = itemId, LimitDate = DateTime.Today.AddDays(5), StockNum = 0, StockPrice = 9 });
            int elsewhere = db.Add(new HuStores { HouseId = db.Add(new BsHouse { Code = "t", Name = "别的药房", IsActive = true }), ItemId = itemId, LimitDate = DateTime.Today.AddDays(1), StockNum = 6, StockPrice = 7 });
            // 门诊发药（OuPatientService）在服务端经 ServiceTaker 取公共服务
            var service = ServiceTaker.GetService<AlneDor.IServices.Common.ICommonServices>();
            double stockPrice = 0;
            int station;

            Assert.Equal(houseId, service.GetHousInfoByDeptByDiagn(locationId).ID);
            service.UpdateStoreNum(null, itemId, houseId, 5, null, null, ref stockPrice, out station);

            Assert.Equal(0, station);
            Assert.Equal(1, stockPrice);
            Assert.Equal(0, db.GetModelByID<HuStores>(soon).StockNum);
            Assert.Equal(8, db.GetModelByID<HuStores>(late).StockNum);
            Assert.Equal(4, db.GetModelByID<HuStores>(stopped).StockNum);
            Assert.Equal(6, db.GetModelByID<HuStores>(elsewhere).StockNum);
            service.UpdateStoreNum(null, itemId, houseId, 20, null, null, ref stockPrice, out station);
            Assert.Equal(-1, station);

            // 有效期相同的批次，先入库的先扣
            int other = db.Add(new BsItem { Code = "t", Name = "测试药2", IsActive = true });
            DateTime limit = DateTime.Today.AddDays(60);
            db.Add(new HuStores { HouseId = houseId, ItemId = other, LimitDate = limit, StockNum = 2, StockPrice = 3 });
            int newer = db.Add(new HuStores { HouseId = houseId, ItemId = other, LimitDate = limit, StockNum = 2, StockPrice = 6 });
            service.UpdateStoreNum(null, other, houseId, 1, null, null, ref stockPrice, out station);
            Assert.Equal(3, stockPrice);
            Assert.Equal(2, db.GetModelByID<HuStores>(newer).StockNum);
        }

        [Fact]
        public void ThePersonsMaxInvoiceNumberIsHisLatestInvoice()
        {
            // 本人先后两张发票，取后开的那张的号
            int user = NewUser("己", 1);
            string No(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
            // 换了新一本发票，号码反而小了
            string first = No("T9"), latest = No("T1");
            db.Add(new OuInvoice { InvoNo = first, OperId = user });
            db.Add(new OuInvoice { InvoNo = latest, OperId = user });
            // 别人后开的发票不算
            db.Add(new OuInvoice { InvoNo = No("T"), OperId = NewUser("辛", 1) });
            // 作废隐藏的与 X 开头的（红冲）发票不算
            db.Add(new OuInvoice { InvoNo = No("T"), OperId = user, IsHide = true });
            db.Add(new OuInvoice { InvoNo = No("X"), OperId = user });

            Assert.Equal(latest, common.GetPersonMaxInvoNo(EnumGblInvType.inp, EnumGblInvType.reg, user));
            // 前台发票窗口按收费发票取
            Assert.Equal(latest, common.GetPersonMaxInvoNo(GblInvTypeEnum.Fee, GblInvTypeEnum.Fee, user));

            // 挂号发票取本人挂号发票表里后开的那张，别人的不算
            string regLatest = No("R1");
            db.Add(new OulInvoiceReg { InvoNo = No("R9"), OperId = user });
            db.Add(new OulInvoiceReg { InvoNo = regLatest, OperId = user });
            db.Add(new OulInvoiceReg { InvoNo = No("R"), OperId = NewUser("庚", 1) });
            db.Add(new OulInvoiceReg { InvoNo = No("X"), OperId = user });
            Assert.Equal(regLatest, common.GetPersonMaxInvoNo(EnumGblInvType.reg, EnumGblInvType.reg, user));
        }

        [Fact]
        public void ItemSelectReadsTheItemWithItsManufacturerUnitAndDrugPrices()
        {
            int manuId = db.Add(new BsManufacturer { Name = "测试厂家", IsActive = true });
            int unitId = db.Add(new BsUnit { Name = "盒", IsActive = true });
            int itemId = db.Add(new BsItem { Code = "t1", Name = "测试项目", ManuId = manuId, UnitDiagId = unitId, IsActive = true });
            db.Add(new BsItemDrug { ItemId = itemId, StockPriceKc = 8, RetailPriceKc = 10, UnderlineKc = 5 });

            uspBsItemSelectQry item = new ProxyFor_IBaseControlService().GetUspBsItemSelect(itemId).Single();

            Assert.Equal("测试项目", item.Name);
            // 库存单据的项目框（IsCode）显示编码
            Assert.Equal("t1", item.Code);
            Assert.Equal("测试厂家", item.ManufacturerName);
            Assert.Equal("盒", item.UnitDiagName);
            Assert.Equal(8, item.StockPriceKc);
            Assert.Equal(10, item.RetailPriceKc);
            Assert.Equal("5", item.UnderLineKc);
            // 没有厂家、单位与药品信息的项目（如治疗项目）也取得到
            int plainId = db.Add(new BsItem { Code = "t2", Name = "测试治疗", IsActive = true });
            Assert.Equal("测试治疗", new ProxyFor_IBaseControlService().GetUspBsItemSelect(plainId).Single().Name);
        }
    }
}
