using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Framework;

namespace AlneDor.IServices.GblSystem
{
    /// <summary>
    /// 系统维护服务接口
    /// </summary>
    public interface ISystemMaintenance
    {
        List<AlneDor.Model.BsItemDrug> GetBsItemDrugQry(Int32 itemId);
        List<AlneDor.Model.BsItem> GetBsItemPriceQry(Int32 locid);
        PMInitBsItemComboBox InitBsItemComboBox();
        List<AlneDor.Model.BsUser> GetLstBsUser();
        List<AlneDor.Model.BsSpecialist> GetSpecialist(String bsSpecialistIDs);
        AlneDor.Model.BsUserPhoto GetBsUserPhoto(Int32 userId);
        void UpdateUserPassword(Int32 userId,String passWord);
        AlneDor.Model.Parameter.ReturnValue DeleteRole(Int32 roleId);
        List<AlneDor.Model.Custom.uspTemplateNodes> GetPackageTreeView();
        AlneDor.Model.Parameter.ReturnValue SaveLstBsTjItem(AlneDor.Model.BsTjItem bsTjItem,List<AlneDor.Model.TjItemResultTmp> tjItemResultTmp,List<AlneDor.Model.BsTjGroup> BsTjItemList,Boolean isModiResult);
        AlneDor.Model.Parameter.ReturnValue SaveLstBsTjItemMaintenance(AlneDor.Model.BsTjItem bsTjItem,List<AlneDor.Model.BsTjItemMaintenance> tjBsTjItemMaintenance,List<AlneDor.Model.BsTjItemMaintenance> delBsTjItemMaintenance);
        List<AlneDor.Model.BsTjItem> GetBsTjGroupByCode(String bsTjItemCode);
        List<AlneDor.Model.BsTjItem> GetBsTjGroupByCodetj(String bsTjItemCode);
        List<AlneDor.Model.OuRecipeDtl> GetXdRpDtlByXdRpID(Int32 xdRpID);
        AlneDor.Model.Parameter.ReturnValue DeleteXdRpByID(Int32 id);
        AlneDor.Model.Parameter.ReturnValue SaveXdRpAndXdRpDtl(AlneDor.Model.BsXdRp xdRpInfo,List<AlneDor.Model.BsXdRpDtl> xdRpDtlList);
        List<String> GetTableDescList();
        List<AlneDor.Model.LogFieldChanged> SearchChangedLogListByCondition(AlneDor.Model.Custom.uspChangedLogSearchCondition changedLogSearchCondition);
        List<AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemQuery(DateTime startTime,DateTime endTime,String sgroupCode,String sitemCode,Boolean isGroup);
        AlneDor.Model.Parameter.ReturnValue DealUsageItem(List<AlneDor.Model.BsUsageItem> saveList,List<int> deleteList);
        AlneDor.Model.Parameter.ReturnValue SaveSelectedLocationItem(List<AlneDor.Model.BsItem> selectedItemPriceQry,Int32 userID,Int32 locationID);
        List<AlneDor.Model.BsLocation> GetAllLocation();
        AlneDor.Model.Parameter.ReturnValue DeleteTjPackById(Int32 tjID);
        List<AlneDor.Model.BsTjItem> GetBsTjGroupByCode();
        AlneDor.Model.TjPackage GetTjPackageByCode(String code);
        List<AlneDor.Model.BsTjItem> GetTjpackagedtl(Int32 tjPackageID);
        AlneDor.Model.Parameter.ReturnValue SaveLstBsTjLocationItem(AlneDor.Model.BsTjLocation bsTjLocation,List<AlneDor.Model.BsTjItem> lstBsTjItem);
        List<AlneDor.Model.BsTjLocation> GetLstBsTjLocation();
        List<AlneDor.Model.BsTjItem> GetBsTjLocationItemtl(Int32 locationItemID);
        AlneDor.Model.Parameter.ReturnValue SaveInvoiceInfo(List<AlneDor.Model.GblInvReg> saveGblInvRegList,Int32 operID,String invType);
        List<TreeNodeTempate> SetTreeViewNode(Int32 lsOpenType,Int32 operid,Int32 treeNodeId);
        OuDaySchedule GetTimeSpanIdByOuDaySchedule(Int32 docId, DateTime startDate);
        AlneDor.Model.Parameter.ReturnValue SaveRecipeTemplate(AlneDor.Model.TmpRecipeEmr currentTmpRecipeEmr,List<AlneDor.Model.TmpRecipeEmrDtl> tepRecipeEmrDtl,List<AlneDor.Model.TmpRecipeEmrDtl> g_removeDtl);
        AlneDor.Model.Parameter.ReturnValue SaveChineseRecipeTemplate(AlneDor.Model.TmpRecipeEmr currentTmpRecipeEmr,AlneDor.Model.MedicineChineseRecipe ChineseHerbChin,List<AlneDor.Model.ChineseRecipeDtl> tepChineseRecipeEmrDtl,List<AlneDor.Model.ChineseRecipeDtl> g_removeDtl);
        AlneDor.Model.Parameter.ReturnValue DeleteRecipeTemplate(AlneDor.Model.TmpRecipeEmr tre);
        AlneDor.Model.Parameter.ReturnValue DeleteTmpOuEmrTemplateNodes(AlneDor.Model.Custom.uspTemplateNodes uspTemplateNodes,AlneDor.Model.TmpOuEmr tmpOuEmr);
        AlneDor.Model.Parameter.ReturnValue SaveBsTjPackage(List<AlneDor.Model.BsTjItem> LstDetailBsTjItem,AlneDor.Model.TjPackage TjPackage);
        List<String> GetListuspRoleModuleQry(Collection<AlneDor.Model.Custom.TreeClass<AlneDor.Model.Custom.uspRoleModuleQry>> roleModuleList,GblRole SelectGblRole,List<uspGblRoleModule> _addGblRoleModuleList,List<uspGblRoleModule> _deleteGblRoleModuleList);
        void ForeachRoleModule(Collection<AlneDor.Model.Custom.TreeClass<AlneDor.Model.Custom.uspRoleModuleQry>> TreeClassList);
        List<AlneDor.Model.Custom.uspTemplateNodes> GetTemplateNodes();
        AlneDor.Model.Parameter.ReturnValue SaveTemplateNodes(AlneDor.Model.TmpOuEmr tmpouemr,List<AlneDor.Model.ToothCaseContent> lstContent);
        List<AlneDor.Model.BsTjItem> GetBsTjItemDtlStockQry();
        AlneDor.Model.Parameter.ReturnValue SaveCurrentHospital(AlneDor.Model.Custom.uspBsHospitalQry CurrentHospital);
        AlneDor.Model.Parameter.ReturnValue ModifyBsXdrp(AlneDor.Model.BsXdRp xdrpInfo,List<AlneDor.Model.BsXdRpDtl> lstXdrp);
        List<AlneDor.Model.Custom.UspToothChargeRecipeDtl> GetBsXdRpRecipeDtl(Int32 xdRpID);
        List<AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemQuery(DateTime startTime,DateTime endTime,String sgroupCode,String sitemCode,Boolean isGroup,Int32 locationId);
    }
}
