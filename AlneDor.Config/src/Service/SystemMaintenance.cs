using AlneDor.IServices.GblSystem;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using Proxy_AlneDor.IServices.GblSystem;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 系统维护服务（ISystemMaintenance）的客户端调用
    /// </summary>
    public static class SystemMaintenance
    {
        static readonly ISystemMaintenance Proxy = new ProxyFor_ISystemMaintenance();

        public static ReturnValue DeleteRole(int roleId)
        {
            return Proxy.DeleteRole(roleId);
        }

        public static ReturnValue DeleteTjPackById(int tjID)
        {
            return Proxy.DeleteTjPackById(tjID);
        }

        public static ReturnValue DeleteTmpOuEmrTemplateNodes(uspTemplateNodes uspTemplateNodes, TmpOuEmr tmpOuEmr)
        {
            return Proxy.DeleteTmpOuEmrTemplateNodes(uspTemplateNodes, tmpOuEmr);
        }

        public static ReturnValue DeleteRecipeTemplate(TmpRecipeEmr tre)
        {
            return Proxy.DeleteRecipeTemplate(tre);
        }

        public static ReturnValue SaveRecipeTemplate(TmpRecipeEmr currentTmpRecipeEmr, List<TmpRecipeEmrDtl> tepRecipeEmrDtl, List<TmpRecipeEmrDtl> g_removeDtl)
        {
            return Proxy.SaveRecipeTemplate(currentTmpRecipeEmr, tepRecipeEmrDtl, g_removeDtl);
        }

        public static ReturnValue SaveChineseRecipeTemplate(TmpRecipeEmr currentTmpRecipeEmr, MedicineChineseRecipe ChineseHerbChin, List<ChineseRecipeDtl> tepChineseRecipeEmrDtl, List<ChineseRecipeDtl> g_removeDtl)
        {
            return Proxy.SaveChineseRecipeTemplate(currentTmpRecipeEmr, ChineseHerbChin, tepChineseRecipeEmrDtl, g_removeDtl);
        }

        public static ReturnValue DeleteXdRpByID(int id)
        {
            return Proxy.DeleteXdRpByID(id);
        }

        /// <summary>
        /// 遍历模块树：有选中子模块的模块也设为选中（在传入的树上修改，本机执行）
        /// </summary>
        public static void ForeachRoleModule(Collection<TreeClass<uspRoleModuleQry>> TreeClassList)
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

        public static List<string> GetTableDescList()
        {
            return Proxy.GetTableDescList();
        }

        public static List<LogFieldChanged> SearchChangedLogListByCondition(uspChangedLogSearchCondition condition)
        {
            return Proxy.SearchChangedLogListByCondition(condition);
        }

        public static List<BsLocation> GetAllLocation()
        {
            return Proxy.GetAllLocation();
        }

        public static BsUserPhoto GetBsUserPhoto(int userId)
        {
            return Proxy.GetBsUserPhoto(userId);
        }

        public static void UpdateUserPassword(int userId, string passWord)
        {
            Proxy.UpdateUserPassword(userId, passWord);
        }

        /// <summary>
        /// 比较模块树与角色已有的模块（取自登录服务），把要增加、要删除的角色模块填入传入的两个列表，返回每项变更的日志内容
        /// </summary>
        public static List<string> GetListuspRoleModuleQry(Collection<TreeClass<uspRoleModuleQry>> roleModuleList, GblRole SelectGblRole, List<uspGblRoleModule> _addGblRoleModuleList, List<uspGblRoleModule> _deleteGblRoleModuleList)
        {
            List<string> lstLog = new List<string>();
            List<int> owned = LoginServices.GetRoleModule(SelectGblRole.ID).Where(t => t.IsChecked).Select(t => t.ID).ToList();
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

        public static List<BsUser> GetLstBsUser()
        {
            return Proxy.GetLstBsUser();
        }

        public static List<uspTemplateNodes> GetPackageTreeView()
        {
            return Proxy.GetPackageTreeView();
        }

        public static List<BsSpecialist> GetSpecialist(string bsSpecialistIDs)
        {
            return Proxy.GetSpecialist(bsSpecialistIDs);
        }

        public static List<uspTemplateNodes> GetTemplateNodes()
        {
            return Proxy.GetTemplateNodes();
        }

        public static TjPackage GetTjPackageByCode(string code)
        {
            return Proxy.GetTjPackageByCode(code);
        }

        public static List<BsTjItem> GetTjpackagedtl(int tjPackageID)
        {
            return Proxy.GetTjpackagedtl(tjPackageID);
        }

        public static List<OuRecipeDtl> GetXdRpDtlByXdRpID(int xdRpID)
        {
            return Proxy.GetXdRpDtlByXdRpID(xdRpID);
        }

        public static ReturnValue SaveBsTjPackage(List<BsTjItem> LstDetailBsTjItem, TjPackage TjPackage)
        {
            return Proxy.SaveBsTjPackage(LstDetailBsTjItem, TjPackage);
        }

        public static ReturnValue SaveCurrentHospital(uspBsHospitalQry CurrentHospital)
        {
            return Proxy.SaveCurrentHospital(CurrentHospital);
        }

        public static ReturnValue SaveInvoiceInfo(List<GblInvReg> saveGblInvRegList, int operID, string invType)
        {
            return Proxy.SaveInvoiceInfo(saveGblInvRegList, operID, invType);
        }

        public static ReturnValue SaveTemplateNodes(TmpOuEmr tmpouemr, List<ToothCaseContent> lstContent)
        {
            return Proxy.SaveTemplateNodes(tmpouemr, lstContent);
        }

        public static ReturnValue SaveXdRpAndXdRpDtl(BsXdRp xdRpInfo, List<BsXdRpDtl> xdRpDtlList)
        {
            return Proxy.SaveXdRpAndXdRpDtl(xdRpInfo, xdRpDtlList);
        }

        public static List<TreeNodeTempate> SetTreeViewNode(int lsOpenType, int operid, int treeNodeId)
        {
            return Proxy.SetTreeViewNode(lsOpenType, operid, treeNodeId);
        }

        public static List<BsItem> GetBsItemPriceQry(int locid)
        {
            return Proxy.GetBsItemPriceQry(locid);
        }

        public static PMInitBsItemComboBox InitBsItemComboBox()
        {
            return Proxy.InitBsItemComboBox();
        }

        public static List<BsItemDrug> GetBsItemDrugQry(int itemId)
        {
            return Proxy.GetBsItemDrugQry(itemId);
        }

        public static ReturnValue SaveSelectedLocationItem(List<BsItem> selectedItemPriceQry, int userID, int locationID)
        {
            return Proxy.SaveSelectedLocationItem(selectedItemPriceQry, userID, locationID);
        }

        public static List<BsTjItem> GetBsTjGroupByCode(string bsTjItemCode)
        {
            return Proxy.GetBsTjGroupByCode(bsTjItemCode);
        }

        public static List<BsTjItem> GetBsTjGroupByCode()
        {
            return Proxy.GetBsTjGroupByCode();
        }

        public static List<BsTjItem> GetBsTjGroupByCodetj(string bsTjItemCode)
        {
            return Proxy.GetBsTjGroupByCodetj(bsTjItemCode);
        }

        public static List<UspToothChargeRecipeDtl> GetBsXdRpRecipeDtl(int xdRpID)
        {
            return Proxy.GetBsXdRpRecipeDtl(xdRpID);
        }

        public static ReturnValue ModifyBsXdrp(BsXdRp xdrpInfo, List<BsXdRpDtl> lstXdrp)
        {
            return Proxy.ModifyBsXdrp(xdrpInfo, lstXdrp);
        }

        public static OuDaySchedule GetTimeSpanIdByOuDaySchedule(int docId, DateTime startDate)
        {
            return Proxy.GetTimeSpanIdByOuDaySchedule(docId, startDate);
        }

        public static List<uspTjItemRecordResult> GetTjItemQuery(DateTime startTime, DateTime endTime, string sgroupCode, string sitemCode, bool isGroup)
        {
            return Proxy.GetTjItemQuery(startTime, endTime, sgroupCode, sitemCode, isGroup);
        }

        public static List<uspTjItemRecordResult> GetTjItemQuery(DateTime startTime, DateTime endTime, string sgroupCode, string sitemCode, bool isGroup, int locationId)
        {
            return Proxy.GetTjItemQuery(startTime, endTime, sgroupCode, sitemCode, isGroup, locationId);
        }
    }
}
