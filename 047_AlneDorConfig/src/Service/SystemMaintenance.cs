using AlneDor.IServices.GblSystem;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using Proxy_AlneDor.IServices.GblSystem;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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

        public static ReturnValue DeleteXdRpByID(int id)
        {
            return Proxy.DeleteXdRpByID(id);
        }

        public static void ForeachRoleModule(Collection<TreeClass<uspRoleModuleQry>> TreeClassList)
        {
            Proxy.ForeachRoleModule(TreeClassList);
        }

        public static List<BsLocation> GetAllLocation()
        {
            return Proxy.GetAllLocation();
        }

        public static BsUserPhoto GetBsUserPhoto(int userId)
        {
            return Proxy.GetBsUserPhoto(userId);
        }

        public static List<string> GetListuspRoleModuleQry(Collection<TreeClass<uspRoleModuleQry>> roleModuleList, GblRole SelectGblRole, List<uspGblRoleModule> _addGblRoleModuleList, List<uspGblRoleModule> _deleteGblRoleModuleList)
        {
            return Proxy.GetListuspRoleModuleQry(roleModuleList, SelectGblRole, _addGblRoleModuleList, _deleteGblRoleModuleList);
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
    }
}
