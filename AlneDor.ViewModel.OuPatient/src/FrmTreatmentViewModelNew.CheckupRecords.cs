    /*
     * Handles checkup item records and their images for the current patient visit, and keeps
     * prescription execution entries and usage add-on items in line with the prescription details.
     * Choosing a checkup type narrows the item list, and choosing an item loads that item's
     * records and images through AddLstTjRecord and GetImageLstByTjCode. Those methods read
     * LstTjItemRecordAll and LstToothImageAll, which GetAllLstRecord fills for the current visit.
     * SaveTjRecord stamps the edited records and converted images with visit, patient, operator
     * and type data, sends them to the service and reloads on success. The prescription part turns
     * PREPARATION details into day-by-frequency execution entries and recomputes usage add-on rows
     * from their parent items.
     */
    using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Parameter;
using System.Collections.ObjectModel;
using AlneDor.ViewModel.Presenter;
using AlneDor.Framework.Services;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Common;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
        /// <summary>
        /// 肌酐检查网址
        /// </summary>
        public string evaluateUri
        {
            get { return _evaluateUri; }
            set { SetProperty(ref _evaluateUri, value); }
        }

        /// <summary>
        /// 体检组合或项目
        /// </summary>
        public List<BsTjItem> LstBsTjItem
        {
            get { return _lstBsTjItem; }
            set
            {
                SetProperty(ref _lstBsTjItem, value);
            }
        }
        /// <summary>
        /// 体检大组类型
        /// </summary>
        public BsCmmonData SelectedType
        {
            get
            {
                return _selectedType;
            }
            set
            {
                SetProperty(ref _selectedType, value);
                // Clearing the record list first means a type change never leaves the previous
                // type's records on screen, even when no item is then chosen.
                TjItemRecordlist = new ObservableCollection<TjItemRecord>();
                // Only items whose TjLocationID equals the chosen type's ID are offered, so the
                // type ID (1 for single items, 2 for combinations in the code below) also decides
                // which lookup AddLstTjRecord uses.
                LstBsTjItem = LstBsTjItemAll.FindAll(t => t.TjLocationID == _selectedType.ID);
            }
        }

        /// <summary>
        /// 体检单个组合或项目
        /// </summary>
        public BsTjItem SelectedBsTjItem
        {
            get
            {
                return _selectedBsTjItem;
            }
            set
            {
                // The value is stored before the patient check, so the selection stays set even
                // when nothing is loaded for it.
                SetProperty(ref _selectedBsTjItem, value);
                if (CurrentPatient == null)
                {
                    FrmMessageRemind.Show("请先选择病人！");
                    return;
                }
                // Records must be loaded before images, and both depend on SelectedType and
                // CurrentPatient being set.
                AddLstTjRecord(_selectedBsTjItem);
                GetImageLstByTjCode();
            }
        }

        /// <summary>
        /// 获取所有记录
        /// </summary>
        private void GetAllLstRecord()
        {
            // Data is loaded only while tab index 2 is active; on any other tab this call does
            // nothing and the cached lists keep their old contents.
            if (ConTabIndex == 2)
            {
                LstTjItemRecordAll = Service.OuCharge.GetLstTjItemRecordByMzRegId(CurrentPatient.ID);

                LstToothImageAll = Service.DBClientService.GetList<ToothImage>("MzRegId=@0", CurrentPatient.ID);

                // After a reload, the current selection is run again so the screen shows the saved
                // data instead of the earlier template rows.
                AddLstTjRecord(_selectedBsTjItem);

                GetImageLstByTjCode();
            }
        }

        /// <summary>
        /// 添加记录
        /// </summary>
        private void AddLstTjRecord(BsTjItem tjItem)
        {
            if (tjItem == null) return;

            // Type 1 records are matched by TjCode and edited through the single TjItemRecord,
            // whose LastTjResult and TjResult are copied from the first matching record.
            if (SelectedType.ID == 1)
            {
                var LstTarget = LstTjItemRecordAll.FindAll(t => t.TjCode == tjItem.Code);
                if (LstTarget.Count == 0)
                {
                    // When this visit has no saved record for the item, template records are
                    // fetched by item code; if that returns nothing, TjItemRecordlist and
                    // TjItemRecord are left unchanged.
                    var lstTjItemRecord = Service.OuCharge.GetLstTjItemRecordByCode(tjItem.Code);
                    if (lstTjItemRecord.Count > 0)
                    {
                        TjItemRecordlist = lstTjItemRecord.ToObservableCollection();
                        TjItemRecord.LastTjResult = lstTjItemRecord.FirstOrDefault().LastTjResult;
                        TjItemRecord.TjResult = lstTjItemRecord.FirstOrDefault().TjResult;
                    }
                }
                else
                {
                    TjItemRecordlist = LstTarget.ToObservableCollection();
                    TjItemRecord.LastTjResult = LstTarget.FirstOrDefault().LastTjResult;
                    TjItemRecord.TjResult = LstTarget.FirstOrDefault().TjResult;
                }
            }
            else if (SelectedType.ID == 2)
            {
                // Type 2 records are matched by ZuHeCode, so every row of a saved combination is
                // shown at once.
                var LstTarget = LstTjItemRecordAll.FindAll(t => t.ZuHeCode == tjItem.Code);
                if (LstTarget.Count == 0)
                {
                    // An unsaved combination is fetched by combination code and the patient's sex,
                    // which lets the service return the rows that apply to that sex.
                    var lstTjItemRecord = Service.OuCharge.GetLstTjItemRecordByZuHeId(tjItem.Code, CurrentPatient.Sex);
                    TjItemRecordlist = lstTjItemRecord.ToObservableCollection();
                }
                else
                {
                    TjItemRecordlist = LstTarget.ToObservableCollection();
                }
            }
        }

        /// <summary>
        /// 根据体检项目获取影像资料集合
        /// </summary>
        private void GetImageLstByTjCode()
        {
            if (LstToothImageAll == null) return;
            if (SelectedBsTjItem == null) return;

            // Images are matched on type ID and on the item's ID as a string, the same TjCode
            // value SaveTjRecord writes for images, not on the item's Code.
            var toothImageSource = LstToothImageAll.FindAll(t => t.TjLocationId == SelectedType.ID && t.TjCode == SelectedBsTjItem.ID.ToString());
            var lstToothImageSource = new ObservableCollection<ToothImageSource>();

            foreach (var item in toothImageSource)
            {
                var tisItem = new ToothImageSource();

                // Each image is opened twice: once as a BitmapImage for display and once as raw
                // bytes through a blocking WebClient download using the default credentials.
                var uri = new Uri(item.ImageTypePath);
                var image = new System.Windows.Media.Imaging.BitmapImage(uri);

                tisItem.BitmapImageSource = image;
                tisItem.ImgPath = item.ImageTypePath;
                // Tag 1 marks an image that came from the server, so GetToothImageList reuses the
                // downloaded bytes instead of reading a local file.
                tisItem.tag = 1;

                var webclient = new System.Net.WebClient();
                webclient.Credentials = System.Net.CredentialCache.DefaultCredentials;
                var fileStream = webclient.DownloadData(item.ImageTypePath);
                if (fileStream != null)
                    tisItem.Steam = fileStream;

                webclient.Dispose();
                lstToothImageSource.Add(tisItem);
            }
            // The whole collection is replaced in one assignment, so the bound list changes once
            // and not once per image.
            LstToothImageSourceX = lstToothImageSource;
        }

        /// <summary>
        /// 保存记录
        /// </summary>
        private void SaveTjRecord()
        {
            // An empty record list means no item has been loaded, so nothing is saved and the user
            // is asked to pick one.
            if (TjItemRecordlist.Count > 0)
            {
                var LstTjItemRecordAdd = TjItemRecordlist.ToList();
                if (SelectedType.ID == 1)
                {
                    // For single items only the first record carries the results, matching how
                    // AddLstTjRecord filled TjItemRecord from the first record.
                    LstTjItemRecordAdd.FirstOrDefault().TjResult = TjItemRecord.TjResult;
                    LstTjItemRecordAdd.FirstOrDefault().LastTjResult = TjItemRecord.LastTjResult;
                }
                else
                {
                    // Combination rows get the selected item's ID and name so every row of the
                    // group points back to it.
                    LstTjItemRecordAdd.Fill("ChemicId", SelectedBsTjItem.ID);
                    LstTjItemRecordAdd.Fill("ItemName", SelectedBsTjItem.Name);
                }
                LstTjItemRecordAdd.Fill("IsModify", true);
                // ID 0 on every row makes the service treat them as new rows, even ones that were
                // loaded from earlier saves.
                LstTjItemRecordAdd.Fill("ID", 0);
                LstTjItemRecordAdd.Fill("MzRegId", CurrentPatient.ID);
                LstTjItemRecordAdd.Fill("PatID", CurrentPatient.PatId);
                LstTjItemRecordAdd.Fill("OperId", UserProfiles.DoctorID);
                LstTjItemRecordAdd.Fill("OperTime", DateTime.Now);
                LstTjItemRecordAdd.Fill("TjLocationID", SelectedType.ID);

                var LstToothImageAdd = new List<ToothImage>();

                // Images are passed with type 1; GetToothImageList always returns a list, possibly
                // empty, so the AddRange below is reached either way.
                var lstMedical = GetToothImageList(LstToothImageSourceX.ToList(), 1);
                if (lstMedical != null && lstMedical.Count > 0)
                {
                    lstMedical.Fill("MzRegId", CurrentPatient.ID);
                    lstMedical.Fill("TjLocationId", SelectedType.ID);
                    lstMedical.Fill("TjCode", SelectedBsTjItem.ID.ToString());
                    lstMedical.Fill("PatId", CurrentPatient.PatId);
                }
                LstToothImageAdd.AddRange(lstMedical);

                // The visit ID and item ID are passed next to the lists, letting the service scope
                // the save to this visit and item.
                ReturnValue resultResult = Service.OuCharge.SaveLstTjItemRecord(LstTjItemRecordAdd, LstToothImageAdd, CurrentPatient.ID, SelectedBsTjItem.ID);
                if (resultResult.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("保存成功！");

                    // A successful save reloads all records and images so the screen shows the
                    // stored state.
                    GetAllLstRecord();
                }
                else
                {
                    FrmMessageRemind.Show("保存失败！");
                }
            }
            else
            {
               FrmMessageRemind.Show("请选择一个组合或项目！");
            }
        }

        /// <summary>
        /// 获取影像资料集合
        /// </summary>
        /// <param name="lstToothImageSource"></param>
        /// <returns></returns>
        private List<ToothImage> GetToothImageList(List<ToothImageSource> lstToothImageSource, int type)
        {
            List<ToothImage> lstToothImage = new List<ToothImage>();
            if (lstToothImageSource != null && lstToothImageSource.Count > 0)
            {
                for (int i = 0; i < lstToothImageSource.Count; i++)
                {
                    // Video and audio entries, recognised by a case-sensitive .mp4 or .wav ending,
                    // are left out of the returned list altogether.
                    if (!lstToothImageSource[i].ImgPath.EndsWith(".mp4") && !lstToothImageSource[i].ImgPath.EndsWith(".wav"))
                    {
                        if (lstToothImageSource[i].BitmapImageSource != null)
                        {
                            // The original path is kept before ImgPath is overwritten below,
                            // because the local-file branch still has to read from it.
                            var fileStr = lstToothImageSource[i].ImgPath;
                            // The name joins "Img", the visit ID, a timestamp down to milliseconds
                            // and the loop index, so two images saved in the same millisecond
                            // still get different names.
                            string guid = "Img" + CurrentPatient.ID + DateTime.Now.ToString("yyyyMMddHHmmssfff") + i.ToString();
                            var guidFile = guid + ".jpg";
                            var tmpAppPath = @"Image\" + guidFile;
                            ToothImage toothImage = new ToothImage();
                            toothImage.ImgName = guidFile;
                            // The server address is built by removing "Handler.api" from the IIS
                            // server URL and adding the Image folder and the new file name.
                            toothImage.ImageTypePath = Environments.IISServerUrl.Replace("Handler.api", "") + tmpAppPath;
                            // The source entry is pointed at its future server path, so the
                            // displayed list already refers to where the file will be stored.
                            lstToothImageSource[i].ImgPath = toothImage.ImageTypePath;
                            if (lstToothImageSource[i].tag == 1)
                            {
                                // Images downloaded from the server reuse the bytes already held
                                // in Steam; any other entry is read from its local path.
                                toothImage.BitmapImageSource = lstToothImageSource[i].Steam;
                            }
                            else
                            {
                                toothImage.BitmapImageSource = AlneDor.Config.Common.FileHelper.FileContentToByteArray(fileStr);
                            }
                            toothImage.Type = type;
                            toothImage.ImageDate = DateTime.Now;
                            lstToothImage.Add(toothImage);
                        }
                        else
                        {
                            // Entries with no bitmap keep their current path and carry no image
                            // bytes.
                            ToothImage toothImage = new ToothImage();
                            toothImage.ImageTypePath = lstToothImageSource[i].ImgPath;
                            toothImage.Type = type;
                            toothImage.ImageDate = DateTime.Now;
                            lstToothImage.Add(toothImage);
                        }
                    }

                }
            }
            return lstToothImage;
        }

        private void DealExecuteDtl()
        { //变更发药时，变更对应的医嘱执行信息
            // Only PREPARATION details that are not usage add-on rows produce execution entries;
            // add-on rows are handled by CheckAndCorrectUsageItem.
            var lstExecute = TreatmentPlanInfo.RecipeDtlList.FindAll(t => t.LsRepType == (int)LisRepType.PREPARATION && !t.IsUsageItem);
            foreach (var item in lstExecute)
            {
                //如果表中存在执行项就删除未执行项重新添加
                if (item.ID > 0)
                {
                    // For a recipe row that is already saved, execution entries whose RecipeId equals
                    // the row's ID are queued in DelExecuteIDs (the service reads these as line IDs).
                    TreatmentPlanInfo.DelExecuteIDs.AddRange(OuExecuteList.FindAll(t => t.RecipeId == item.ID).Select(t => t.ID).ToList());
                }
                //需要做皮试
                if (!string.IsNullOrEmpty(item.SkinTestCondition) && item.SkinTestCondition.Trim() == "需要皮试")
                {
                    //检查医嘱执行表有没有皮试记录
                    if (OuExecuteList.FindAll(t => t.RecipeDtlId == item.ID && t.Status == (int)LisStatus.SKINTEST).Count == 0)
                    {
                        // A skin-test entry is added only when the execution list has no SKINTEST
                        // entry whose RecipeDtlId equals this detail's ID, using 1 for both day
                        // and count and true for the last flag.
                        TreatmentPlanInfo.ExecuteList.Add(GetOuExecute(item.ItemId, item.RecipeNum, 1, 1, true));
                    }
                }
                // Execution entries are generated only for details whose usage is in BsUsageList.
                if (BsUsageList.Any(t => t.ID == item.UsageId))
                {//写入执行表
                    // SingleOrDefault yields null when no frequency matches and throws if two
                    // frequencies share the ID.
                    var BsFrequencyInfo = BsFrequencyList.SingleOrDefault(t => t.ID == item.FrequencyId);
                    //插入执行表天数
                    for (int i = 1; i < item.Days + 1; i++)
                    {
                        if (BsFrequencyInfo != null && BsFrequencyInfo.ID > 0)
                        {
                            //插入执行表次数
                            for (int j = 1; j < BsFrequencyInfo.Times + 1; j++)
                            {
                                // Entries are made for every day and every time in that day; for
                                // example, Days 3 with a frequency of Times 2 adds six entries,
                                // day 1 times 1 and 2 through day 3 times 1 and 2.
                                TreatmentPlanInfo.ExecuteList.Add(GetOuExecute(item.ItemId, item.RecipeNum, i, j, false));
                            }
                        }
                        else
                        {
                            // Without a usable frequency, one entry is made per day, so Days 3
                            // gives three entries.
                            TreatmentPlanInfo.ExecuteList.Add(GetOuExecute(item.ItemId, item.RecipeNum, i, 1, false));
                        }
                    }
                }
            }

            //处方明细删除已执行项不能删除
            foreach (var item in TreatmentPlanInfo.DelRecipeDtlIDs)
            {
                // A deleted detail ID is added to DelExecuteIDs only when at least one of its
                // execution entries has a status at or above HaveExecuted.
                if (OuExecuteList.Any(t => t.RecipeDtlId == item && t.Status >= (int)LisStatus.HaveExecuted))
                    TreatmentPlanInfo.DelExecuteIDs.Add(item);
            }
        }

        private void SearchUsageItemList(object param)
        {
            if (param is int)
            {
                // Because param has already been checked as an int, parsing its string form cannot
                // fail.
                int id = int.Parse(param.ToString());

                // The Memo values of the usage items under this parent are collected without
                // duplicates.
                var memoList = BsUsageItemList.FindAll(t => t.ParentId == id).CopyTo<BsUsageItem>("Memo").Distinct().ToList();
                var memo = new List<KeyValuePair<int, string>>();
                if (memoList.Count > 0)
                {
                    foreach (string s in memoList)
                    {
                        memo.Add(new KeyValuePair<int, string>(id, s));
                    }
                }
                else
                {
                    // When there are no memos, one empty entry keyed by the parent ID is added, so
                    // the bound list never ends up empty.
                    memo.Add(new KeyValuePair<int, string>(id, ""));
                }

                AddMemoList = memo.OrderBy(t => t.Value).ToObservableCollection();
            }
        }

        private void UsageItemSelectionChanged(object param)
        {
            if (param is int)
            {
                // The stored index is later read by CheckAndCorrectUsageItem, which shows its
                // change notice only while ChangeIndex is 0 or more.
                ChangeIndex = int.Parse(param.ToString());
            }
        }


        private void CheckAndCorrectUsageItem(int index)
        {
            //若修改过医嘱则提示用户查看用法附加项目
            if (index >= 0 && WesternHerbList.Count > index)
            {
                bool changeUsageItem = false;

                //获取当前处方明细数
                var lstUsageItem = WesternHerbList[index].WestHerbDtl.Where(t => t.IsUsageItem).ToList();
                //处方明细
                var lstWestHerbDtl = WesternHerbList[index].WestHerbDtl.Where(t => !t.IsUsageItem);
                //获取处方中的用法附加项目类型
                var lstUsageItemType = new List<KeyValuePair<int, double>>();
                //遍历基础项目获取对应的用法明细
                foreach (var dtlItem in lstWestHerbDtl)
                {
                    // Each ordinary detail contributes its child usage items, so the required
                    // quantity of each add-on item is totalled over all parents.
                    var childItems = BsUsageItemList.Where(t => t.ParentId == dtlItem.ItemId);
                    foreach (var item in childItems)
                    {
                        var itemInfo = lstUsageItemType.SingleOrDefault(t => t.Key == item.ItemId);

                        // A default KeyValuePair has Key 0, so a key above 0 means the add-on is
                        // already listed; its entry is replaced with the increased total, keeping
                        // one entry per item ID.
                        if (itemInfo.Key > 0)
                        {
                            double sum = itemInfo.Value + item.Totality;
                            lstUsageItemType.Remove(itemInfo);
                            lstUsageItemType.Add(new KeyValuePair<int, double>(item.ItemId, sum));
                        }
                        else
                        {
                            lstUsageItemType.Add(new KeyValuePair<int, double>(item.ItemId, item.Totality));
                        }
                    }
                }
                //先获取修改的用法附加项目
                if (lstUsageItem != null && lstUsageItem.Count > 0)
                {
                    //待删除的集合
                    List<UspOuRecipeDtl> lstDelData = new List<UspOuRecipeDtl>();
                    //遍历更改
                    for (int i = 0; i < WesternHerbList[index].WestHerbDtl.Count; i++)
                    {
                        // Every existing add-on row is compared with the required total for its
                        // item, and rows whose item no longer appears are queued for removal.
                        if (WesternHerbList[index].WestHerbDtl[i].IsUsageItem)
                        {
                            //因为医嘱可能有多个项目对同一个项目的用量，所以需要计算数量
                            var temp = WesternHerbList[index].WestHerbDtl[i];
                            var itemInfo = lstUsageItemType.SingleOrDefault(t => t.Key == temp.ItemId);
                            if (itemInfo.Key > 0)
                            {
                                //数量不对了说明基础项目有变化
                                if (temp.Totality != itemInfo.Value)
                                {                                    
                                    //获取最大天数
                                    int maxDay = 0;
                                    //查询病人是否有欠费
                                    var vipRecInfo = LstVipReckoningCharge.Find(t => t.BsItemId == temp.ItemId);
                                    //没这项就清0，否则计算剩余量
                                    if (vipRecInfo != null)
                                    {
                                        //剩余数
                                        var residue = vipRecInfo.TotalCount - vipRecInfo.ConsumeCount;
                                        //其他项目和
                                        var otherCountSum = Convert.ToInt32(WesternHerbList[index].WestHerbDtl.Where(t => t.ItemId == temp.ItemId).Sum(t => t.Totality) - temp.Totality);
                                        //有的项目为负数
                                        maxDay = Math.Abs(residue - otherCountSum);
                                    }
                                    //减免
                                    double discount = 100;

                                    discount = CurrentPatient.VipDiscount;

                                    // The row is removed and later put back at the same index, so
                                    // the loop index and the order of the list stay unchanged.
                                    WesternHerbList[index].WestHerbDtl.Remove(WesternHerbList[index].WestHerbDtl[i]);

                                    temp.Totality = itemInfo.Value;
                                    //重新赋总数
                                    if (maxDay > 0)
                                    {
                                        // Up to maxDay units are free; for example, Totality 5,
                                        // maxDay 2 and PriceDiag 10 give AmountPay 30 and
                                        // AmountDiscount 20.
                                        temp.AmountPay = (temp.Totality - maxDay > 0 ? temp.Totality - maxDay : 0) * temp.PriceDiag;
                                        temp.AmountDiscount = temp.Totality * temp.PriceDiag - temp.AmountPay;
                                    }
                                    else
                                    {
                                        temp.AmountPay = temp.Totality * temp.PriceDiag;
                                        temp.AmountDiscount = temp.Totality * temp.PriceDiag;
                                    }
                                    temp.Amount = temp.Totality * temp.PriceDiag; 
                                    
                                    WesternHerbList[index].WestHerbDtl.Insert(i, temp);
                                    // The corrected row is also passed to AddOuRecipeDtl, which
                                    // receives the same row and type as new rows get below.
                                    AddOuRecipeDtl(temp, (int)LisRepType.PREPARATION);
                                    changeUsageItem = true;
                                }
                            }
                            else
                            {
                                lstDelData.Add(temp);
                            }
                        }
                    }

                    //移除
                    foreach (var item in lstDelData)
                    {          
                        // Removal happens after the loop so that deleting rows does not shift the
                        // indexes the loop is still walking through.
                        RemoveUspOuRecipeDtl(WesternHerbList[index].WestHerbDtl, item);
                    }
                }
                // The add-on rows are read again because the steps above may have removed some of
                // them.
                lstUsageItem = WesternHerbList[index].WestHerbDtl.Where(t => t.IsUsageItem).ToList();
                //查找新增的用法附加项目
                foreach (var item in lstUsageItemType)
                {
                    if (!lstUsageItem.Any(t => t.ItemId == item.Key))
                    {
                        var itemInfo = UtilsLocCache.GetCacheByID<BsItem>(item.Key);
                        // An ID of 0 or less from the local cache means the item was not cached,
                        // so it is fetched from the database.
                        if (itemInfo.ID <= 0)
                            itemInfo = Service.DBClientService.GetModelByID<BsItem>(item.Key);
                        // Only add-on items belonging to the user's current location are added;
                        // for other locations the entry is skipped without a message.
                        if (itemInfo.LocationId == UserProfiles.LocationID)
                        {
                            if (itemInfo.ID > 0)
                            {
                                // A required total of 0 or less keeps the item's own Totality.
                                if (item.Value > 0)
                                {
                                    itemInfo.Totality = item.Value;
                                }
                                var tempID = SetUspOuRecipeDtl(itemInfo, 0, (int)LisRepType.PREPARATION
                                    , WesternHerbList[index].WestHerbDtl.Where(t => t.IsUsageItem).Sum(t => t.Totality)
                                    , WesternHerbList[index].HerbOuRecipe.RecipeNum, 0, true);

                                tempID.DoctorID = UserProfiles.UserID;
                                tempID.DoctorName = UserProfiles.UserName;
                                tempID.InputTime = DateTime.Now;
                                WesternHerbList[index].WestHerbDtl.Add(tempID);
                                AddOuRecipeDtl(tempID, (int)LisRepType.PREPARATION);
                            }
                            else
                            {
                                FrmMessageRemind.Show("没找到该用法附加项目！", "系统提示");
                            }
                        }
                    }
                }
                // The notice is shown only when an existing row's quantity was corrected; rows
                // only added or removed do not trigger it.
                if (changeUsageItem&&ChangeIndex>=0)
                    FrmMessageRemind.Show("用法附加项目已更改，如没有特殊要求请无视，否则请重新确认！", "系统提示");
            }
            // ChangeIndex is reset to -1 on every call, including an out-of-range index, so the
            // next notice needs a fresh selection.
            ChangeIndex = -1;
        }
    }
}
