using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;
using static AlneDor.Tests.OuCharge.OuChargeData;

namespace AlneDor.Tests.OuCharge
{
    /// <summary>
    /// 诊疗计划与收费信息：收费项目、组合与体检套餐、处方打印、体检记录
    /// </summary>
    [Collection("Bridge")]
    public class ChargeInfoTests
    {
        readonly ProxyFor_IOuChargeService proxy = new ProxyFor_IOuChargeService();

        [Fact]
        public void ChargeItemsAreTheActiveItemsOfTheFeeTypeForTheLocation()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            BsItem mine = NewItem(2, 5);
            Db.Update<BsItem>(new { LocationId = locationId, OrderBy = 2 }, t => t.ID == mine.ID);
            // 按项目的排序号列出，不按新增先后
            BsItem sortedFirst = NewItem(2, 5);
            Db.Update<BsItem>(new { LocationId = locationId, OrderBy = 1 }, t => t.ID == sortedFirst.ID);
            BsItem elsewhere = NewItem(2, 5);
            Db.Update<BsItem>(new { LocationId = locationId + 1000 }, t => t.ID == elsewhere.ID);
            BsItem inactive = NewItem(2, 5);
            Db.Update<BsItem>(new { IsActive = false }, t => t.ID == inactive.ID);
            BsItem tj = NewItem(5540, 5);
            // 只适用于另一性别的体检项目不列出
            string maleCode = NewNo();
            Db.Add(new BsTjItem { Code = maleCode, Name = NewNo(), Sex = "M", IsActive = true });
            BsItem maleOnly = NewItem(5540, 5);
            Db.Update<BsItem>(new { DefaultTjItemCode = maleCode }, t => t.ID == maleOnly.ID);
            BsItem tjStopped = NewItem(5540, 5);
            Db.Update<BsItem>(new { IsActive = false }, t => t.ID == tjStopped.ID);
            BsItem tjElsewhere = NewItem(5540, 5);
            int otherLocation = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            Db.Update<BsItem>(new { LocationId = otherLocation }, t => t.ID == tjElsewhere.ID);

            List<int> charge = proxy.GetChargeItems(2, locationId).Select(t => t.ID).ToList();
            List<int> treatment = proxy.GetTreatmentItems(0, locationId).Select(t => t.ID).ToList();

            Assert.Contains(mine.ID, charge);
            Assert.Contains(sortedFirst.ID, charge);
            Assert.True(charge.IndexOf(sortedFirst.ID) < charge.IndexOf(mine.ID));
            Assert.DoesNotContain(elsewhere.ID, charge);
            Assert.DoesNotContain(inactive.ID, charge);
            Assert.DoesNotContain(tj.ID, charge);
            Assert.Contains(mine.ID, treatment);
            Assert.Contains(tj.ID, treatment);
            Assert.Contains(tj.ID, proxy.GetTJItems("F", locationId).Select(t => t.ID));
            Assert.DoesNotContain(maleOnly.ID, proxy.GetTJItems("M", locationId).Select(t => t.ID));
            Assert.Contains(maleOnly.ID, proxy.GetTJItems("F", locationId).Select(t => t.ID));
            Assert.DoesNotContain(tjElsewhere.ID, proxy.GetTJItems("F", locationId).Select(t => t.ID));
            // 体检页只列体检类别的、在用的项目
            Assert.DoesNotContain(tjStopped.ID, proxy.GetTJItems("F", locationId).Select(t => t.ID));
            Assert.DoesNotContain(mine.ID, proxy.GetTJItems("F", locationId).Select(t => t.ID));
        }

        [Fact]
        public void PackageLinesComeBackAsItemsOfTheirPackage()
        {
            BsItem item = NewItem(1, 9);
            int xdRpId = Db.Add(new BsXdRp { Name = NewNo(), IsActive = true, LsOpenType = (int)LsOpenType.ProjectADMIN });
            Db.Add(new BsXdRpDtl { XdRpId = xdRpId, ItemId = item.ID, Dosage = 2 });
            int packageId = Db.Add(new TjPackage { Name = NewNo(), IsActive = true });
            Db.Add(new TjPackageDtl { TjPackageID = packageId, TjItemCode = item.Code });
            // 另一科室的项目与只供另一科室的组合不列出
            BsItem elsewhere = NewItem(1, 9);
            Db.Update<BsItem>(new { LocationId = 9999 }, t => t.ID == elsewhere.ID);
            Db.Add(new TjPackageDtl { TjPackageID = packageId, TjItemCode = elsewhere.Code });
            // 本科室的项目列出
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            BsItem local = NewItem(1, 9);
            Db.Update<BsItem>(new { LocationId = locationId }, t => t.ID == local.ID);
            Db.Add(new TjPackageDtl { TjPackageID = packageId, TjItemCode = local.Code });
            int privateXdRp = Db.Add(new BsXdRp { Name = NewNo(), IsActive = true, LsOpenType = (int)LsOpenType.ClinicalADMIN, LocationId = 9999 });
            // 停用的组合、套餐与项目不列出
            int stoppedXdRp = Db.Add(new BsXdRp { Name = NewNo(), IsActive = false, LsOpenType = (int)LsOpenType.ProjectADMIN });
            Db.Add(new BsXdRpDtl { XdRpId = stoppedXdRp, ItemId = item.ID, Dosage = 1 });
            int stoppedPackage = Db.Add(new TjPackage { Name = NewNo(), IsActive = false });
            Db.Add(new TjPackageDtl { TjPackageID = stoppedPackage, TjItemCode = item.Code });
            BsItem stoppedItem = NewItem(1, 9);
            Db.Update<BsItem>(new { IsActive = false }, t => t.ID == stoppedItem.ID);
            Db.Add(new TjPackageDtl { TjPackageID = packageId, TjItemCode = stoppedItem.Code });

            BsItem xdRpLine = proxy.GetXdRpDtlToBsItem().Single(t => t.XdRpID == xdRpId);
            BsItem packageLine = proxy.GetTjPackageDtlToBsItem(1).Single(t => t.TpId == packageId);

            Assert.Equal(item.ID, xdRpLine.ID);
            Assert.Equal(2, xdRpLine.Totality);
            Assert.Equal(xdRpId, xdRpLine.BsXdRpID);
            Assert.Equal(item.ID, packageLine.ID);
            Assert.Equal(packageId, proxy.GetTjPackageDtlToBsItem().First(t => t.TpId == packageId).BsXdRpID);
            Assert.Equal(3, proxy.GetTjPackageDtlToBsItem().Count(t => t.TpId == packageId));
            Assert.Contains(local.ID, proxy.GetTjPackageDtlToBsItem(locationId).Where(t => t.TpId == packageId).Select(t => t.ID));
            Assert.Contains(xdRpId, proxy.GetlstBsXdRpItems(1).Select(t => t.ID));
            Assert.DoesNotContain(privateXdRp, proxy.GetlstBsXdRpItems(1).Select(t => t.ID));
            Assert.Contains(privateXdRp, proxy.GetlstBsXdRpItems(9999).Select(t => t.ID));
            Assert.DoesNotContain(stoppedXdRp, proxy.GetXdRpDtlToBsItem().Select(t => t.XdRpID));
            Assert.DoesNotContain(stoppedXdRp, proxy.GetlstBsXdRpItems(1).Select(t => t.ID));
            Assert.DoesNotContain(stoppedPackage, proxy.GetTjPackageDtlToBsItem().Select(t => t.TpId));
        }

        [Fact]
        public void APrescriptionPrintsItsOwnTypeOnly()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            BsItem item = NewItem(1, 3);
            OuRecipe recipe = NewRecipe(visit, 1);
            NewRecipeDtl(recipe, item, 4);
            NewRecipeDtl(NewRecipe(visit, 2), NewItem(2, 3), 1);
            // 作废的明细不打印
            int voided = NewRecipeDtl(recipe, NewItem(1, 3), 1);
            Db.Update<OuRecipeDtl>(new { IsVoid = true }, t => t.ID == voided);
            // 作废的处方不打印
            OuRecipe voidedRecipe = NewRecipe(visit, 1);
            NewRecipeDtl(voidedRecipe, NewItem(1, 3), 1);
            Db.Update<OuRecipe>(new { IsVoid = true }, t => t.ID == voidedRecipe.ID);

            uspOuInvoiceDtlQry line = proxy.GetRecipe(visit.ID, 1).Single();

            Assert.Equal(item.Name, line.Name);
            Assert.Equal(4, line.Totality);
            Assert.Equal(visit.Name, line.PatName);
        }

        [Fact]
        public void SavingCheckUpRecordsReplacesTheItemsEarlierRecordsOfTheVisitOnly()
        {
            BsPatient patient = NewPatient();
            OuHosInfo visit = NewVisit(patient, 1);
            OuHosInfo earlierVisit = NewVisit(patient, 1);
            string code = NewNo();
            int tjItemId = Db.Add(new BsTjItem { Code = code, Name = NewNo(), DefaultResult = "正常", IsActive = true });
            List<TjItemRecord> blank = proxy.GetLstTjItemRecordByCode(code);
            Assert.Equal("正常", blank.Single().TjResult);

            blank[0].PatID = visit.PatId;
            List<ToothImage> earlierImage = new List<ToothImage> { new ToothImage { PatId = patient.ID, TjCode = tjItemId.ToString() } };
            Assert.Equal(0, proxy.SaveLstTjItemRecord(blank, earlierImage, earlierVisit.ID, tjItemId).ErrorCode);
            // 本次就诊另一体检项目的影像不受影响
            int otherTjItemId = Db.Add(new BsTjItem { Code = NewNo(), Name = NewNo(), IsActive = true });
            Db.Add(new ToothImage { PatId = patient.ID, MzRegId = visit.ID, TjCode = otherTjItemId.ToString() });
            blank[0].TjResult = "第一次";
            Assert.Equal(0, proxy.SaveLstTjItemRecord(blank, new List<ToothImage> { new ToothImage { PatId = patient.ID, TjCode = tjItemId.ToString() } }, visit.ID, tjItemId).ErrorCode);
            blank[0].TjResult = "第二次";
            ReturnValue rv = proxy.SaveLstTjItemRecord(blank, new List<ToothImage> { new ToothImage { PatId = patient.ID, TjCode = tjItemId.ToString() } }, visit.ID, tjItemId);

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            TjItemRecord saved = proxy.GetLstTjItemRecordByMzRegId(visit.ID).Single();
            Assert.Equal("第二次", saved.TjResult);
            Assert.Equal(code, saved.TjCode);
            Assert.Single(Db.GetList<ToothImage>(t => t.MzRegId == earlierVisit.ID));
            Assert.Single(proxy.GetLstTjItemRecordByMzRegId(earlierVisit.ID));
            Assert.Equal(2, Db.GetList<ToothImage>(t => t.MzRegId == visit.ID).Count);
            Assert.Single(Db.GetList<ToothImage>(t => t.MzRegId == visit.ID && t.TjCode == otherTjItemId.ToString()));
        }

        [Fact]
        public void AGroupTemplateLeavesOutItemsForTheOtherSex()
        {
            string group = NewNo();
            string both = NewNo();
            string female = NewNo();
            Db.Add(new BsTjItem { Code = both, Name = NewNo(), IsActive = true, DefaultResult = "阴性", ReferLowerLimit = "3.5", ReferTopLimit = "5.5" });
            Db.Add(new BsTjItem { Code = female, Name = NewNo(), IsActive = true });
            Db.Add(new BsTjGroup { GroupItemCode = group, TjItemCode = both, sex = "" });
            Db.Add(new BsTjGroup { GroupItemCode = group, TjItemCode = female, sex = "F" });

            List<TjItemRecord> male = proxy.GetLstTjItemRecordByZuHeId(group, "M");

            Assert.Equal(new[] { both }, male.Select(t => t.TjItemCode));
            Assert.Equal(group, male[0].ZuHeCode);
            // 空白记录带上项目的默认结果与参考范围
            Assert.Equal("阴性", male[0].TjResult);
            Assert.Equal("3.5", male[0].ReferLowT);
            Assert.Equal("5.5", male[0].ReferTopT);
            Assert.Equal(2, proxy.GetLstTjItemRecordByZuHeId(group, "F").Count);
            // 没填性别的组合明细男女都适用
            string unsetGroup = NewNo();
            Db.Add(new BsTjGroup { GroupItemCode = unsetGroup, TjItemCode = both });
            Assert.Equal(new[] { both }, proxy.GetLstTjItemRecordByZuHeId(unsetGroup, "M").Select(t => t.TjItemCode));
            // 组合项目的记录再次保存时替换该就诊原有的记录
            int groupItemId = Db.Add(new BsTjItem { Code = group, Name = NewNo(), IsActive = true, IsGroup = true });
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            Assert.Equal(0, proxy.SaveLstTjItemRecord(male, null, visit.ID, groupItemId).ErrorCode);
            Assert.Equal(0, proxy.SaveLstTjItemRecord(male, null, visit.ID, groupItemId).ErrorCode);
            Assert.Single(proxy.GetLstTjItemRecordByMzRegId(visit.ID));
        }
    }
}
