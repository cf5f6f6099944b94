using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.GblSystem
{
    public partial class SystemMaintenance
    {
        /// <summary>
        /// 提交工作单元：成功时 ErrorCode 为 0，出错时为 -1 并带错误信息
        /// </summary>
        private ReturnValue CommitWork(Action ac)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                Commit(ac);
                rv.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }

        /// <summary>
        /// 变更日志：所选功能模块（空为全部）、操作时间在起止日期之间（含两端），新的在前
        /// </summary>
        public List<LogFieldChanged> SearchChangedLogListByCondition(uspChangedLogSearchCondition changedLogSearchCondition)
        {
            DateTime begin = changedLogSearchCondition.BeginDate.Date;
            DateTime end = changedLogSearchCondition.EndDate.Date.AddDays(1);
            string tableDesc = changedLogSearchCondition.TableDesc;
            // 权限设置、治疗方案写 OperDate，其余写 OperTime；列表统一以 OperTime 显示
            List<LogFieldChanged> list = DataRepository.GetQueryable<LogFieldChanged>()
                .Where(t => (string.IsNullOrEmpty(tableDesc) || t.TableDesc == tableDesc)
                    && ((t.OperTime >= begin && t.OperTime < end) || (t.OperDate >= begin && t.OperDate < end)))
                .OrderByDescending(t => t.ID).ToList();
            list.Where(t => t.OperTime < begin).ToList().ForEach(t => t.OperTime = t.OperDate);
            return list;
        }

        #region 系统管理-操作员、诊所、专家
        /// <summary>
        /// 全部操作员
        /// </summary>
        public List<BsUser> GetLstBsUser()
        {
            return DataRepository.GetQueryable<BsUser>().OrderBy(t => t.ID).ToList();
        }

        /// <summary>
        /// 全部诊所（科室）
        /// </summary>
        public List<BsLocation> GetAllLocation()
        {
            return DataRepository.GetQueryable<BsLocation>().OrderBy(t => t.OrderBy).ThenBy(t => t.ID).ToList();
        }

        /// <summary>
        /// 有效的专家；bsSpecialistIDs 为逗号分隔的编号，为空时取全部
        /// </summary>
        public List<BsSpecialist> GetSpecialist(string bsSpecialistIDs)
        {
            List<BsSpecialist> list = GetList<BsSpecialist>(t => t.IsActive).OrderBy(t => t.ID).ToList();
            if (string.IsNullOrWhiteSpace(bsSpecialistIDs))
                return list;
            List<string> ids = bsSpecialistIDs.Split(',').Select(t => t.Trim()).ToList();
            return list.FindAll(t => ids.Contains(t.ID.ToString()));
        }
        #endregion

        #region 系统管理-权限设置
        /// <summary>
        /// 比较模块树与角色已有的模块，填入要增加、要删除的角色模块，返回每项变更的日志内容
        /// </summary>
        public List<string> GetListuspRoleModuleQry(Collection<TreeClass<uspRoleModuleQry>> roleModuleList, GblRole SelectGblRole, List<uspGblRoleModule> _addGblRoleModuleList, List<uspGblRoleModule> _deleteGblRoleModuleList)
        {
            List<string> lstLog = new List<string>();
            List<int> owned = GetList<GblRoleModule>(t => t.RoleId == SelectGblRole.ID).Select(t => t.ModuleId).ToList();
            foreach (uspRoleModuleQry module in GetModules(roleModuleList))
            {
                if (module.IsChecked && !owned.Contains(module.ID))
                {
                    _addGblRoleModuleList.Add(new uspGblRoleModule { RoleId = SelectGblRole.ID, ModuleId = module.ID });
                    lstLog.Add("角色【" + SelectGblRole.Name + "】增加模块【" + module.Name + "】");
                }
                else if (!module.IsChecked && owned.Contains(module.ID))
                {
                    _deleteGblRoleModuleList.Add(new uspGblRoleModule { RoleId = SelectGblRole.ID, ModuleId = module.ID });
                    lstLog.Add("角色【" + SelectGblRole.Name + "】删除模块【" + module.Name + "】");
                }
            }
            return lstLog;
        }

        /// <summary>
        /// 遍历模块树：有选中子模块的模块也设为选中
        /// </summary>
        public void ForeachRoleModule(Collection<TreeClass<uspRoleModuleQry>> TreeClassList)
        {
            if (TreeClassList == null)
                return;
            foreach (TreeClass<uspRoleModuleQry> node in TreeClassList)
            {
                ForeachRoleModule(node.Value);
                if (node.Value != null && node.Value.Any(t => t.Key.IsChecked))
                    node.Key.IsChecked = true;
            }
        }

        private static IEnumerable<uspRoleModuleQry> GetModules(Collection<TreeClass<uspRoleModuleQry>> tree)
        {
            if (tree == null)
                yield break;
            foreach (TreeClass<uspRoleModuleQry> node in tree)
            {
                yield return node.Key;
                foreach (uspRoleModuleQry child in GetModules(node.Value))
                    yield return child;
            }
        }
        #endregion

        #region 系统管理-发票管理
        /// <summary>
        /// 保存发票登记：新行新增，已有的修改；新行的发票类型为当前类型，已有的保留自己的类型
        /// </summary>
        public ReturnValue SaveInvoiceInfo(List<GblInvReg> saveGblInvRegList, int operID, string invType)
        {
            DateTime time = GetServerTime();
            Action ac = () =>
            {
                foreach (GblInvReg item in saveGblInvRegList)
                {
                    if (string.IsNullOrEmpty(item.InvType)) item.InvType = invType;
                    item.OperId = operID;
                    item.OperTime = time;
                    item.IsModify = true;
                    Save(item);
                }
            };
            return CommitWork(ac);
        }
        #endregion

        #region 系统管理-价格维护（我的项目）
        /// <summary>
        /// 某诊所的有效收费项目
        /// </summary>
        public List<BsItem> GetBsItemPriceQry(int locid)
        {
            return GetList<BsItem>(t => t.LocationId == locid && t.IsActive).OrderBy(t => t.ID).ToList();
        }

        /// <summary>
        /// 把选中的项目复制到本诊所，并记入已选日志；成功时 ErrorCode 为 1（界面据此重新加载）
        /// </summary>
        public ReturnValue SaveSelectedLocationItem(List<BsItem> selectedItemPriceQry, int userID, int locationID)
        {
            ReturnValue rv = new ReturnValue();
            DateTime time = GetServerTime();
            Action ac = () =>
            {
                foreach (BsItem item in selectedItemPriceQry)
                {
                    BsItem copy = item.DeepClone() as BsItem;
                    copy.ID = 0;
                    copy.LocationId = locationID;
                    copy.IsCheck = false;
                    copy.ModiOperId = userID;
                    copy.ModiTime = time;
                    Add(copy);
                    Add(new BsSelectedLocItemLog { ItemId = item.ID, LocationID = locationID });
                }
            };
            try
            {
                Commit(ac);
                rv.ErrorCode = 1;
                rv.ErrorMsg = "保存成功！";
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = "保存出错！详细错误：" + ex.Message;
            }
            return rv;
        }
        #endregion

        #region 组合套餐维护
        /// <summary>
        /// 套餐树：一级为有效的收费大类，二级为该类中此开放类型的套餐（个人套餐只取本人的，科室套餐只取本人科室的）
        /// </summary>
        public List<TreeNodeTempate> SetTreeViewNode(int lsOpenType, int operid, int treeNodeId)
        {
            BsUser user = GetModelByID<BsUser>(operid);
            int locationId = user == null ? 0 : user.LocationId;
            List<BsXdRp> xdRps = GetList<BsXdRp>(t => t.LsOpenType == lsOpenType
                && (lsOpenType != 1 || t.UserID == operid)
                && (lsOpenType != 2 || t.LocationId == locationId));
            List<TreeNodeTempate> nodes = new List<TreeNodeTempate>();
            foreach (BsMzFeety feety in GetList<BsMzFeety>(t => t.IsActive).OrderBy(t => t.OrderBy))
            {
                TreeNodeTempate node = new TreeNodeTempate { ID = feety.ID, Name = feety.Name, NodeLv = 1 };
                foreach (BsXdRp xdRp in xdRps.Where(t => t.FeeMzId == feety.ID).OrderBy(t => t.OrderBy).ThenBy(t => t.ID))
                {
                    node.Children.Add(new TreeNodeTempate { ID = xdRp.ID, Name = xdRp.Name, NodeLv = 2 });
                }
                nodes.Add(node);
            }
            return nodes;
        }

        /// <summary>
        /// 套餐明细，按处方明细的形式（单价、单位取自收费项目）
        /// </summary>
        public List<OuRecipeDtl> GetXdRpDtlByXdRpID(int xdRpID)
        {
            var rows = from dtl in DataRepository.GetQueryable<BsXdRpDtl>()
                       join item in DataRepository.GetQueryable<BsItem>() on dtl.ItemId equals item.ID
                       where dtl.XdRpId == xdRpID
                       orderby dtl.ID
                       select new { dtl, item };
            List<OuRecipeDtl> list = new List<OuRecipeDtl>();
            foreach (var row in rows.ToList())
            {
                list.Add(new UspOuRecipeDtl
                {
                    RecipeDtlId = row.dtl.ID,
                    RecipeId = row.dtl.XdRpId,
                    ItemID = row.item.ID,
                    ItemName = row.item.Name,
                    Name = row.item.Name,
                    PriceDiag = row.item.PriceDiag,
                    UnitDiag = row.item.UnitDiag,
                    UnitDiagId = row.dtl.UnitId,
                    UnitDiagID = row.dtl.UnitId,
                    Totality = row.dtl.Dosage,
                    Amount = row.dtl.Dosage * row.item.PriceDiag,
                    Memo = row.dtl.Memo
                });
            }
            return list;
        }
        #endregion

        #region 组合套餐（估价单）维护
        /// <summary>
        /// 套餐明细，按收费明细的形式（数量存于 Dosage）
        /// </summary>
        public List<UspToothChargeRecipeDtl> GetBsXdRpRecipeDtl(int xdRpID)
        {
            var rows = from dtl in DataRepository.GetQueryable<BsXdRpDtl>()
                       join item in DataRepository.GetQueryable<BsItem>() on dtl.ItemId equals item.ID
                       where dtl.XdRpId == xdRpID
                       orderby dtl.ID
                       select new { dtl, item };
            return rows.ToList().Select(row => new UspToothChargeRecipeDtl
            {
                RecipeDtlId = row.dtl.ID,
                Xdrpid = row.dtl.XdRpId,
                ItemID = row.item.ID,
                Name = row.item.Name,
                PriceDiag = row.item.PriceDiag,
                UnitDiag = row.item.UnitDiag,
                UnitDiagID = row.dtl.UnitId,
                Amount = row.dtl.Dosage,
                Totality = row.dtl.Dosage,
                Usage = row.dtl.Memo
            }).ToList();
        }
        #endregion

        #region 体检套餐、体检项目
        /// <summary>
        /// 体检项目树：顶级节点，一级为有效的体检科室，二级为科室中的有效体检项目（节点编号为项目编号）
        /// </summary>
        public List<uspTemplateNodes> GetPackageTreeView()
        {
            List<BsTjItem> items = GetList<BsTjItem>(t => t.IsActive);
            uspTemplateNodes root = new uspTemplateNodes { Name = "体检项目", GroupMainName = "体检项目", ParentId = "go", GroupSubID = "0" };
            foreach (BsTjLocation location in GetList<BsTjLocation>(t => t.IsActive).OrderBy(t => t.OrderBy).ThenBy(t => t.ID))
            {
                uspTemplateNodes locationNode = new uspTemplateNodes
                {
                    ID = location.ID.ToString(),
                    Name = location.Name,
                    ParentId = "0",
                    GroupMainName = location.Name,
                    GroupSubID = location.ID.ToString()
                };
                foreach (BsTjItem item in items.Where(t => t.TjLocationID == location.ID).OrderBy(t => t.OrderBy).ThenBy(t => t.ID))
                {
                    locationNode.Children.Add(new uspTemplateNodes
                    {
                        ID = item.ID.ToString(),
                        Name = item.Name,
                        ParentId = location.ID.ToString(),
                        GroupMainName = location.Name,
                        GroupSubName = item.Name,
                        GroupSubID = location.ID.ToString(),
                        IsTemplate = true
                    });
                }
                root.Children.Add(locationNode);
            }
            return new List<uspTemplateNodes> { root };
        }

        /// <summary>
        /// 保存体检套餐：明细为所选体检项目
        /// </summary>
        public ReturnValue SaveBsTjPackage(List<BsTjItem> LstDetailBsTjItem, TjPackage TjPackage)
        {
            TjPackage.IsModify = true;
            List<TjPackageDtl> lstDtl = LstDetailBsTjItem.Select(t => new TjPackageDtl { TjItemCode = t.Code, TjPackageID = TjPackage.ID }).ToList();
            return SaveBsTjPackage(TjPackage, lstDtl, TjPackage.ID);
        }

        /// <summary>
        /// 组合项目中的体检项目
        /// </summary>
        public List<BsTjItem> GetBsTjGroupByCode(string bsTjItemCode)
        {
            return GetGroupItems(bsTjItemCode);
        }

        /// <summary>
        /// 组合项目中的体检项目（检验结果录入用）
        /// </summary>
        public List<BsTjItem> GetBsTjGroupByCodetj(string bsTjItemCode)
        {
            return GetGroupItems(bsTjItemCode);
        }

        /// <summary>
        /// 全部有效的组合体检项目
        /// </summary>
        public List<BsTjItem> GetBsTjGroupByCode()
        {
            return GetList<BsTjItem>(t => t.IsGroup && t.IsActive).OrderBy(t => t.OrderBy).ThenBy(t => t.ID).ToList();
        }

        private List<BsTjItem> GetGroupItems(string groupCode)
        {
            var rows = from g in DataRepository.GetQueryable<BsTjGroup>()
                       join item in DataRepository.GetQueryable<BsTjItem>() on g.TjItemCode equals item.Code
                       where g.GroupItemCode == groupCode
                       orderby g.ID
                       select item;
            return rows.ToList();
        }

        /// <summary>
        /// 体检项目记录查询：组合模式取此组合及其中的项目，项目模式取此项目；组合编号为空时取期间内全部
        /// </summary>
        public List<uspTjItemRecordResult> GetTjItemQuery(DateTime startTime, DateTime endTime, string sgroupCode, string sitemCode, bool isGroup)
        {
            return GetTjItemQuery(startTime, endTime, sgroupCode, sitemCode, isGroup, 0);
        }

        /// <summary>
        /// 体检项目记录查询，只取本诊所病人的记录（locationId 为 0 时不限）
        /// </summary>
        public List<uspTjItemRecordResult> GetTjItemQuery(DateTime startTime, DateTime endTime, string sgroupCode, string sitemCode, bool isGroup, int locationId)
        {
            var records = DataRepository.GetQueryable<TjItemRecord>().Where(t => t.OperTime >= startTime.Date && t.OperTime < endTime.Date.AddDays(1));
            if (isGroup && !string.IsNullOrEmpty(sgroupCode))
                records = records.Where(t => (t.IsGroup && t.TjItemCode == sgroupCode) || (!t.IsGroup && t.GroupItemCode == sgroupCode));
            else if (!isGroup)
                records = records.Where(t => t.TjItemCode == sitemCode && (string.IsNullOrEmpty(sgroupCode) || t.GroupItemCode == sgroupCode));
            var rows = from r in records
                       join p in DataRepository.GetQueryable<BsPatient>() on r.PatID equals p.ID
                       join u in DataRepository.GetQueryable<BsUser>() on r.DoctorId equals u.ID into us
                       from u in us.DefaultIfEmpty()
                       join l in DataRepository.GetQueryable<BsTjLocation>() on r.TjLocationID equals l.ID into ls
                       from l in ls.DefaultIfEmpty()
                       join s in DataRepository.GetQueryable<TjSummary>() on new { M = r.MzRegId, L = r.TjLocationID } equals new { M = s.MzRegId, L = s.TjLocationID } into ss
                       from s in ss.DefaultIfEmpty()
                       where locationId == 0 || p.LocationId == locationId
                       select new uspTjItemRecordResult
                       {
                           ID = r.ID,
                           mzRegID = r.MzRegId,
                           IsGroup = r.IsGroup,
                           IsCharge = r.IsCharge,
                           IsOver = r.IsOver,
                           IsApproval = r.IsApproval,
                           OperTime = r.OperTime,
                           OuRecipeDtlID = r.OuRecipeDtlID,
                           TjResult = r.TjResult,
                           TjLocationID = r.TjLocationID,
                           TjLocationName = l.Name,
                           DoctorName = u.Name,
                           Summary = s.Summary,
                           Suggestion = s.Suggestion,
                           SummaryOperTime = s.OperTime,
                           IsHideIllness = p.IsHideIllness
                       };
            return rows.ToList();
        }
        #endregion

        #region 模板维护
        /// <summary>
        /// 删除模板树节点：模板节点删除该模板；分类节点删除该分类、其子分类与其中的模板
        /// </summary>
        public ReturnValue DeleteTmpOuEmrTemplateNodes(uspTemplateNodes uspTemplateNodes, TmpOuEmr tmpOuEmr)
        {
            int id = int.Parse(uspTemplateNodes.ID);
            Action ac = () =>
            {
                if (uspTemplateNodes.IsTemplate)
                {
                    Delete<TmpOuEmr>(t => t.ID == id, false);
                    return;
                }
                List<int> typeIds = GetList<ToothCaseHistoryType>(t => t.ParentId == id).Select(t => t.ID).ToList();
                typeIds.Add(id);
                Delete<TmpOuEmr>(t => typeIds.Contains(t.ToothCaseContId), false);
                Delete<ToothCaseHistoryType>(t => typeIds.Contains(t.ID), false);
            };
            return CommitWork(ac);
        }
        #endregion

        #region 处方模板
        /// <summary>
        /// 保存西药处方模板：模板新增或修改，明细挂在模板下，移去的明细与改类型前的中药明细删除；Returns 为模板编号
        /// </summary>
        public ReturnValue SaveRecipeTemplate(TmpRecipeEmr currentTmpRecipeEmr, List<TmpRecipeEmrDtl> tepRecipeEmrDtl, List<TmpRecipeEmrDtl> g_removeDtl)
        {
            int id = 0;
            List<int> removeIds = (g_removeDtl ?? new List<TmpRecipeEmrDtl>()).Select(t => t.ID).ToList();
            ReturnValue rv = CommitWork(() =>
            {
                id = SaveTmpRecipeEmr(currentTmpRecipeEmr, tepRecipeEmrDtl);
                Delete<TmpRecipeEmrDtl>(t => t.TmpRecipeEmrId == id && removeIds.Contains(t.ID), false);
                Delete<ChineseRecipeDtl>(t => t.TmpRecipeEmrId == id, false);
            });
            rv.Returns = id;
            return rv;
        }

        /// <summary>
        /// 保存中药处方模板：模板、煎服信息（每个模板一条）与明细，移去的明细与改类型前的西药明细删除；Returns 为模板编号
        /// </summary>
        public ReturnValue SaveChineseRecipeTemplate(TmpRecipeEmr currentTmpRecipeEmr, MedicineChineseRecipe ChineseHerbChin, List<ChineseRecipeDtl> tepChineseRecipeEmrDtl, List<ChineseRecipeDtl> g_removeDtl)
        {
            int id = 0;
            List<int> removeIds = (g_removeDtl ?? new List<ChineseRecipeDtl>()).Select(t => t.ID).ToList();
            ReturnValue rv = CommitWork(() =>
            {
                id = SaveTmpRecipeEmr(currentTmpRecipeEmr, tepChineseRecipeEmrDtl);
                Delete<ChineseRecipeDtl>(t => t.TmpRecipeEmrId == id && removeIds.Contains(t.ID), false);
                Delete<TmpRecipeEmrDtl>(t => t.TmpRecipeEmrId == id, false);
                if (ChineseHerbChin == null)
                    return;
                ChineseHerbChin.TmpRecipeEmrID = id;
                ChineseHerbChin.IsModify = true;
                Save(ChineseHerbChin);
            });
            rv.Returns = id;
            return rv;
        }

        /// <summary>
        /// 模板与明细一并保存（已有的行都按修改保存），返回模板编号
        /// </summary>
        private int SaveTmpRecipeEmr<TDtl>(TmpRecipeEmr tmp, List<TDtl> lstDtl) where TDtl : BaseModel
        {
            tmp.IsModify = true;
            lstDtl = lstDtl ?? new List<TDtl>();
            lstDtl.ForEach(t => t.IsModify = true);
            return SaveChild(tmp, lstDtl, "TmpRecipeEmrId", false);
        }

        /// <summary>
        /// 删除处方模板及其西药明细、中药明细与煎服信息
        /// </summary>
        public ReturnValue DeleteRecipeTemplate(TmpRecipeEmr tre)
        {
            int id = tre.ID;
            return CommitWork(() =>
            {
                Delete<TmpRecipeEmrDtl>(t => t.TmpRecipeEmrId == id, false);
                Delete<ChineseRecipeDtl>(t => t.TmpRecipeEmrId == id, false);
                Delete<MedicineChineseRecipe>(t => t.TmpRecipeEmrID == id, false);
                Delete<TmpRecipeEmr>(t => t.ID == id, false);
            });
        }
        #endregion

        #region 排班
        /// <summary>
        /// 医生某日的有效排班（没有时为空排班，诊室为 0）
        /// </summary>
        public OuDaySchedule GetTimeSpanIdByOuDaySchedule(int docId, DateTime startDate)
        {
            DateTime begin = startDate.Date;
            DateTime end = begin.AddDays(1);
            OuDaySchedule schedule = DataRepository.GetQueryable<OuDaySchedule>()
                .Where(t => t.DoctorId == docId && t.ScheduleDate >= begin && t.ScheduleDate < end && t.IsActive && !t.IsStop)
                .OrderBy(t => t.TimeSpanId).FirstOrDefault();
            return schedule ?? new OuDaySchedule();
        }
        #endregion
    }
}
