/*
 * Provides the queries and saves behind the system-maintenance screens. These cover generic paged
 * reads, drop-down lists, prescription templates, operators and roles, hospital details, record
 * templates, check-up items, packages, departments and usage rules. Reads go through
 * DataRepository.GetQueryable, using LINQ joins and projections into model objects, or through
 * GetList. Most writes collect their steps in an Action and pass it to Commit, then report through
 * ReturnValue: ErrorCode 0 once Commit returns, and -1 with the exception text when it throws.
 * Several saves replace child rows by deleting the stored set for a parent key before saving the
 * new list. UpdateUserPassword and SaveBsLocation call the write helpers without Commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlneDor.IServices.GblSystem;
using System.Linq.Expressions;
using AlneDor.Framework.Services.Utility;
using AlneDor.Framework.Services;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using System.Linq.Dynamic.Core;

namespace AlneDor.Services.GblSystem
{
    public partial class SystemMaintenance : DBServiceBase, ISystemMaintenance
    {
        #region 公共调用查询接口
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="startIndex"></param>
        /// <param name="stopIndex"></param>
        /// <param name="where"></param>
        /// <param name="arr"></param>
        /// <returns></returns>
        public StringBuilder GetModelList<T>(int startIndex, int stopIndex, string where, string[] arr) where T : class, new()
        {
            // Reads a page of any entity type and returns it as text. A non-empty where is a
            // Dynamic LINQ predicate whose @0, @1 … placeholders are filled from arr in order. For
            // example, where "Code=@0" with arr {"A1"} keeps only the rows whose Code equals "A1".
            // A null or empty where skips filtering entirely. Skip drops the first startIndex
            // rows, and Take is given stopIndex.
            IQueryable<T> queryable = null;

            if (string.IsNullOrEmpty(where))
                queryable = DataRepository.GetQueryable<T>().Skip<T>(startIndex).Take<T>(stopIndex).OrderBy("ID");
            else
                queryable = DataRepository.GetQueryable<T>().Where(where, arr).Skip<T>(startIndex).Take<T>(stopIndex).OrderBy("ID");

            StringBuilder sb = new StringBuilder();
            // The query runs here at ToList. The text is the type's full name, a colon, then the
            // serialized list, so a receiver can tell which type to deserialize it as.
            sb.AppendFormat("{0}:{1}", typeof(T).FullName, StringSerializeHelper.Serialize(queryable.ToList<T>()));
            return sb;
        }

        /// <summary>
        /// 获取BsItemDrug
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public List<BsItemDrug> GetBsItemDrugQry(int itemId)
        {
            // Returns the drug rows of one item, each rebuilt with only the listed columns, so any
            // other BsItemDrug property keeps its default value. An item with no drug rows gives
            // an empty list, not null.
            return DataRepository.GetQueryable<BsItemDrug>().Where(bsitemdrug => bsitemdrug.ItemId == itemId).Select(bsitemdrug => new BsItemDrug()
           {
               ID = bsitemdrug.ID,
               ItemId = bsitemdrug.ItemId,
               AheadAlert = bsitemdrug.AheadAlert,
               UperlineKc = bsitemdrug.UperlineKc,
               UnderlineKc = bsitemdrug.UnderlineKc,
               ChemName = bsitemdrug.ChemName,
               NormalLineKc = bsitemdrug.NormalLineKc,
               FormId = bsitemdrug.FormId,
               UnitKc = bsitemdrug.UnitKc,
               StockPriceKc = bsitemdrug.StockPriceKc,
               RetailPriceKc = bsitemdrug.RetailPriceKc
           }).ToList();
        }

        /// <summary>
        /// 获取维护需要用到的ComboBox
        /// </summary>
        /// <returns></returns>
        public AlneDor.Model.Parameter.PMInitBsItemComboBox InitBsItemComboBox()
        {
            // Fills every drop-down list the same way. GetList returns only the rows whose
            // IsActive is true, as a List. The OrderBy calls then sort that list in memory by each
            // row's OrderBy value, so inactive entries never reach the combo boxes.
            return new AlneDor.Model.Parameter.PMInitBsItemComboBox()
            {
                LstBsUnit = GetList<BsUnit>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList(),
                LstBsMzFeety = GetList<BsMzFeety>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList(),
                LstBsGfxe = GetList<BsGfxe>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList(),
                LstBsGroup = GetList<BsGroup>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList(),
                LstBsGroupSub = GetList<BsGroupSub>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList()
            };
        }
        #endregion 公共调用查询接口
        #region 系统维护处方设置
        /// <summary>
        /// 修改系统院设置
        /// </summary>
        /// <param name="xdrpInfo">院处方主记录</param>
        /// <param name="lstXdrp">院处方记录明细</param>
        /// <returns>ReturnValue</returns>
        public ReturnValue ModifyBsXdrp(BsXdRp xdrpInfo, List<BsXdRpDtl> lstXdrp)
        {
            // Replaces a prescription template's details. Every stored detail row for the master's
            // ID is deleted, then the master is updated and the new list saved, so a detail left
            // out of lstXdrp disappears. All three steps run in one Commit.
            ReturnValue rv = new ReturnValue();
            Action ac = () =>
            {
                // The delete has to come first: if it ran after the save, it would also remove any
                // freshly saved detail that carries this XdRpId.
                Delete<BsXdRpDtl>(t => t.XdRpId == xdrpInfo.ID);
                Update(xdrpInfo);
                Save(lstXdrp);
            };
            try
            {
                Commit(ac);
                rv.ErrorCode = 0;
                return rv;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
                return rv;
            }
        }
        #endregion 系统维护处方设置
        #region 系统管理编辑角色和编辑岗位操作员
        /// <summary>
        /// 添加和修改操作员
        /// </summary>
        /// <param name="lstUser">操作员集合</param>
        /// <returns>操作结果</returns>
        public ReturnValue SaveUser(List<BsUser> lstUser)
        {
            // Saves each operator and rewrites its links, so the operator ends with one location
            // row and one role row. These rows are built from the user's LocationId and RoleId,
            // with IconIndex fixed at 0.
            ReturnValue returnvalue = new ReturnValue();
            Action ac = () =>
                {
                    foreach (var itemUser in lstUser)
                    {
                        BsUserLocation buLocation = new BsUserLocation();
                        BsUserRole buRole = new BsUserRole();
                        // A positive ID marks an existing operator. It is updated, and its old
                        // location and role links are deleted before the replacements are added,
                        // so repeated saves do not pile up links.
                        if (itemUser.ID > 0)
                        {
                            buLocation.OperId = buRole.OperId = itemUser.ID;
                            buLocation.LocationId = itemUser.LocationId;
                            buLocation.IconIndex = 0;
                            buRole.RoleId = itemUser.RoleId;
                            Update(itemUser);
                            Delete<BsUserLocation>(t => t.OperId == itemUser.ID, false);
                            Add<BsUserLocation>(buLocation);
                            Delete<BsUserRole>(t => t.OperId == itemUser.ID, false);
                            Add<BsUserRole>(buRole);
                        }
                        else
                        {
                            // For a new operator, Add returns the generated ID, which both link
                            // rows need as OperId. The user must therefore be added before either
                            // link.
                            int ID = Add(itemUser);
                            buLocation.OperId = buRole.OperId = ID;
                            buLocation.LocationId = itemUser.LocationId;
                            buLocation.IconIndex = 0;
                            buRole.RoleId = itemUser.RoleId;
                            Add<BsUserLocation>(buLocation);
                            Add<BsUserRole>(buRole);
                        }
                    }
                };
            try
            {
                Commit(ac); //提交工作单元中的所有操作 
                returnvalue.ErrorCode = 0;
                return returnvalue;
            }
            catch (Exception ex)
            {
                returnvalue.ErrorCode = -1;
                returnvalue.ErrorMsg = ex.Message;
                return returnvalue;
            }

        }
        #endregion 系统管理编辑角色和编辑岗位操作员

        #region 系统管理-基础字典-编辑当前院区
        public ReturnValue SaveCurrentHospital(uspBsHospitalQry CurrentHospital)
        {
            // Copies the editable fields of the posted hospital onto the stored row and updates
            // it. Fields not copied here keep their stored values.
            ReturnValue returnvalue = new ReturnValue();

            Action ac = () =>
            {
                // A zero or negative ID does nothing, yet Commit still runs the empty action and
                // the method reports ErrorCode 0.
                if (CurrentHospital.ID > 0)
                {
                    // Loads the stored row first, so the update writes that record with only these
                    // eight fields changed.
                    BsHospital bshospital = GetModelByID<BsHospital>(CurrentHospital.ID);
                    bshospital.Phone = CurrentHospital.Phone;
                    bshospital.Name = CurrentHospital.Name;
                    bshospital.Address = CurrentHospital.Address;
                    bshospital.Email = CurrentHospital.Email;
                    bshospital.UserId = CurrentHospital.UserId;
                    bshospital.ClinicLat = CurrentHospital.ClinicLat;
                    bshospital.ClinicLng = CurrentHospital.ClinicLng;
                    bshospital.LogoIcon = CurrentHospital.LogoIcon;
                    Update(bshospital);
                }
            };
            try
            {
                Commit(ac); //提交工作单元中的所有操作 
                returnvalue.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                returnvalue.ErrorCode = -1;
                returnvalue.ErrorMsg = ex.Message;
            }
            return returnvalue;
        }
        #endregion 系统管理-基础字典-编辑当前院区

        #region 系统管理-操作员管理-修改登录密码
        /// <summary>
        /// 根据userId获取BsUserPhoto
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public BsUserPhoto GetBsUserPhoto(int userId)
        {
            // Returns the first photo row of the user. When none exists it returns a new empty
            // BsUserPhoto, so callers get an object rather than null.
            List<BsUserPhoto> result = GetList<BsUserPhoto>(t => t.UserID==userId);
            return result.Count > 0 ? result.FirstOrDefault() : new BsUserPhoto();
        }
         
        public void UpdateUserPassword(int userId, string passWord)
        {
            // Sets only the Password column, on the BsUser rows whose ID equals userId; an unknown
            // userId matches no row. The call is not wrapped in Commit or try, so it returns
            // nothing and any exception reaches the caller.
            Update<BsUser>(new { Password = passWord }, m => m.ID == userId);
        }   

        #endregion 系统管理-操作员管理-修改登录密码

        #region 系统管理-编辑角色后的删除
        /// <summary>
        /// 编辑角色后的删除
        /// </summary>
        /// <param name="roleId">角色Id</param>
        /// <returns></returns>
        public ReturnValue DeleteRole(int roleId)
        {

            // Removes a role. The references held by operators and by the link table are cleared
            // before the GblRole row itself is deleted.
            ReturnValue returnvalue = new ReturnValue();
            Action ac = () =>
            {
                // A roleId of 0 is skipped, so the call changes nothing and still returns
                // ErrorCode 0.
                if (roleId != 0)
                {
                    Update<BsUser>(new { RoleId = "0" }, t => t.RoleId == roleId);  //设置基础字典中相应岗位操作员的角色Id为0
                    Delete<BsUserRole>(t => t.RoleId == roleId); //删除基础字典中操作员角色中间表中相应的数据
                    Delete<GblRole>(t => t.ID == roleId); //删除相应的角色            
                }
            };
            try
            {
                Commit(ac); //提交工作单元中的所有操作 
                returnvalue.ErrorCode = 0;
                return returnvalue;
            }
            catch (Exception ex)
            {
                returnvalue.ErrorCode = -1;
                returnvalue.ErrorMsg = ex.Message;
                return returnvalue;
            }

        }
        #endregion

        #region 加载模版设置树形节点
        /// <summary>
        /// 加载模板设置的树形节点
        /// </summary>
        /// <returns></returns>
        public List<uspTemplateNodes> GetTemplateNodes()
        {
            // Builds a three-level tree under a single root node. Types are left-joined to
            // templates, so every type appears at least once, paired with a null template when it
            // has none. A type with several templates appears once per template.
            List<uspTemplateNodes> treeNodes = new List<uspTemplateNodes>();
            var tmpouemr = DataRepository.GetQueryable<TmpOuEmr>();
            var toothType = DataRepository.GetQueryable<ToothCaseHistoryType>();
            var groupTemp = from tooth in toothType
                            join tmp in tmpouemr
                            on tooth.ID equals tmp.ToothCaseContId
                            into TmpOuEmrTypeEmpty
                            from tmp in TmpOuEmrTypeEmpty.DefaultIfEmpty()
                            select new { tooth, tmp };
            // The root has ParentId "go" and GroupSubID "0". First-level nodes refer to it with
            // ParentId "0".
            uspTemplateNodes treeNode = new uspTemplateNodes()
            {
                Name = "模板维护",
                GroupMainName = "模板维护",
                ParentId = "go",
                GroupSubID = "0",
            };
            // The first level holds the types whose ParentId is 0. Each node's ID is the type ID
            // turned into a string.
            foreach (var firstItem in groupTemp.Where(t => t.tooth.ParentId == 0).Distinct().ToList())
            {
                uspTemplateNodes itemNode = new uspTemplateNodes()
                {
                    ID = firstItem.tooth.ID.ToString(),
                    Name = firstItem.tooth.Name,

                    ParentId = "0",
                    GroupMainName = firstItem.tooth.Name,
                    GroupSubID = "0",
                    IsTemplate = false,
                };

                // The second level holds the types whose ParentId equals the first-level type's
                // ID. Selecting the type alone before Distinct collapses the repeats that the join
                // makes for a type with several templates.
                foreach (var secondItem in groupTemp.Where(t => t.tooth.ParentId == firstItem.tooth.ID).Select(t => t.tooth).Distinct().ToList())
                {
                    uspTemplateNodes groupSubNode = new uspTemplateNodes()
                    {
                        ID = secondItem.ID.ToString(),
                        Name = secondItem.Name,

                        ParentId = firstItem.tooth.ID.ToString(),
                        GroupMainName = firstItem.tooth.Name,
                        GroupSubName = secondItem.Name,
                        GroupSubID = secondItem.ID.ToString(),
                        IsTemplate = false
                    };

                    // The third level holds the templates whose ToothCaseContId equals the
                    // second-level type ID, each marked IsTemplate true. Only templates attached
                    // to a second-level type become leaves. Every pass of these loops issues its
                    // own query against groupTemp. For example, type 3 with ParentId 0, its child
                    // type 7, and two templates pointing at 7 give root → 3 → 7 → two leaves.
                    foreach(var tmp in groupTemp.Where(t=>t.tmp.ToothCaseContId==secondItem.ID).Select(t=>t.tmp).Distinct())
                    {
                        uspTemplateNodes itemSubNode = new uspTemplateNodes()
                        {
                            ID = tmp.ID.ToString(),
                            Name = tmp.Name,

                            ParentId = secondItem.ID.ToString(),
                            GroupMainName = firstItem.tooth.Name,
                            GroupSubName = secondItem.Name,
                            GroupSubID = secondItem.ID.ToString(),
                            IsTemplate = true,
                        };
                        groupSubNode.Children.Add(itemSubNode);
                    }
                    itemNode.Children.Add(groupSubNode);
                }
                treeNode.Children.Add(itemNode);
            }
            treeNodes.Add(treeNode);
            return treeNodes;
        }
        #endregion

        #region 保存模版中心的选项

        /// <summary>
        /// 保存模版设置的选项
        /// </summary>
        /// <returns></returns>
        public ReturnValue SaveTemplateNodes(TmpOuEmr tmpouemr,List<ToothCaseContent>lstContent)
        {
            // ErrorCode starts at -1 and becomes 0 only after Commit returns.
            ReturnValue rv = new ReturnValue();
            rv.ErrorCode = -1;
            Action ac = () =>
            {
                // A template that has a Name is updated when its ID is positive and added
                // otherwise. The content list is saved in every branch, including when tmpouemr is
                // null or has no Name.
                if (tmpouemr != null && tmpouemr.Name!=null)
                {
                    if (tmpouemr.ID > 0)
                    {
                        Update(tmpouemr);
                        Save(lstContent);
                    }
                    else
                    {
                        Add(tmpouemr);
                        Save(lstContent);
                    }
                }
                else
                {
                    Save(lstContent);
                }
            };
            try
            {
                Commit(ac); //提交工作单元中的所有操作 
                rv.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }
        #endregion

        #region 获取套餐设置中体检项目记录
        /// <summary>
        /// 获取体检项目记录集合
        /// </summary>
        /// <returns></returns>
        public List<BsTjItem> GetBsTjItemDtlStockQry()
        {
            // Lists every check-up item, ordered by ID. The left join on Code keeps items that
            // have no BsItem with the same Code, and every projected field comes from BsTjItem.
            var bstjDtlstock = DataRepository.GetQueryable<BsTjItem>();
            var user = DataRepository.GetQueryable<BsUser>();
            var bstjStockQry = from bstj in bstjDtlstock
                                join item in DataRepository.GetQueryable<BsItem>()
                                 on bstj.Code equals item.Code
                                into itemEmpty
                                from item in itemEmpty.DefaultIfEmpty()
                                select new BsTjItem()
                          {
                              ID = bstj.ID,
                              Code = bstj.Code,
                              ZdyCode = bstj.ZdyCode,
                              Name = bstj.Name,
                              ItemUnit = bstj.ItemUnit,
                              Sex = bstj.Sex,
                              ItemPrice = bstj.ItemPrice,
                              VIPPrice = bstj.VIPPrice,
                              DefaultResult = bstj.DefaultResult,
                              DataType = bstj.DataType,
                              ReferType = bstj.ReferType,
                              ReferLowerLimit = bstj.ReferLowerLimit,
                              ReferTopLimit = bstj.ReferTopLimit,
                              HigherTips = bstj.HigherTips,
                              LowerTips = bstj.LowerTips,
                              MinValue = bstj.MinValue,
                              MaxValue = bstj.MaxValue,
                              ClassId = bstj.ClassId,
                              IsGroup = bstj.IsGroup,
                              Comments = bstj.Comments,
                              GuideTips = bstj.GuideTips,
                              LISCode = bstj.LISCode,
                              PyCode = bstj.PyCode,
                              WbCode = bstj.WbCode,
                              ModiTime = bstj.ModiTime,
                              ModiOperId = bstj.ModiOperId,
                              OrderBy = bstj.OrderBy,
                              IsActive = bstj.IsActive,
                              TjLocationID = bstj.TjLocationID,
                              IsAutoOver = bstj.IsAutoOver,
                              IsDiscounts = bstj.IsDiscounts,
                              EngDesc = bstj.EngDesc,
                              IsPrintName = bstj.IsPrintName,
                              SourceId = bstj.SourceId,
                              TubeTypeId = bstj.TubeTypeId,
                              ItemInterface = bstj.ItemInterface,
                              SamlingType = bstj.SamlingType,
                              PrintTagType = bstj.PrintTagType,
                              CKMachineID = bstj.CKMachineID,
                              VeryLowLimit = bstj.VeryLowLimit,
                              VeryLowTips = bstj.VeryLowTips,
                              VeryTopLimit = bstj.VeryTopLimit,
                              VeryTopTips = bstj.VeryTopTips,
                              Commentary = bstj.Commentary,
                              CommonProblem = bstj.CommonProblem,
                              TestIllustration = bstj.TestIllustration,
                              TestMethod = bstj.TestMethod
                          };
            return bstjStockQry.OrderBy(t => t.ID).ToList();
        }
        #endregion
        #region 保存体检项目设置
        /// <summary>
        /// 保存体检项目设置，须要判断是否勾选数据至字典
        /// </summary>
        /// <param name="BsTjItem">体检项</param>
        /// <param name="lstTjItemResultTmp">判断值</param>
        /// <param name="lstBsTjGroup">分组</param>
        /// <param name="flag">是否同步至字典</param>
        public ReturnValue SaveLstBsTjItem(BsTjItem BsTjItem, List<TjItemResultTmp> lstTjItemResultTmp, List<BsTjGroup> lstBsTjGroup, bool flag)
        {
            // Saves a check-up item and, when flag is true, mirrors it into the BsItem dictionary
            // by Code. It then saves the item's result values and replaces its group rows, all in
            // one Commit.
            ReturnValue rv = new ReturnValue();
            rv.ErrorCode = -1;

            Action ac = () =>
            {
                // Builds the dictionary row up front from the item's fields. Name also fills
                // LongDesc, ItemPrice becomes PriceDiag, and ZdyCode becomes ProvinceCode, while
                // LsGroupType 3 and FeeMzId 24 are fixed values. This row is used only when a
                // BsItem has to be added.
                BsItem bsitem = new BsItem()
                {
                    Code = BsTjItem.Code,
                    WbCode = BsTjItem.WbCode,
                    PyCode = BsTjItem.PyCode,
                    Name = BsTjItem.Name,
                    LongDesc = BsTjItem.Name,
                    PriceDiag = BsTjItem.ItemPrice,
                    VIPPrice = BsTjItem.VIPPrice,
                    ModiOperId = BsTjItem.ModiOperId,
                    ModiTime = BsTjItem.ModiTime,
                    IsDiscounts = BsTjItem.IsDiscounts,
                    IsActive = BsTjItem.IsActive,
                    LsGroupType = 3,
                    FeeMzId = 24,
                    ProvinceCode = BsTjItem.ZdyCode,
                    EngDesc = BsTjItem.EngDesc,
                    IsPrintName = BsTjItem.IsPrintName,
                    SamlingType = BsTjItem.SamlingType,
                };
                if (BsTjItem.ID > 0)
                {
                    Update(BsTjItem);
                    if (flag)
                    {
                        // An existing item syncs with the dictionary by Code. If a BsItem with
                        // that Code exists, only the listed columns are overwritten; otherwise the
                        // prepared row is added.
                        if (GetList<BsItem>("Code=@0", BsTjItem.Code).Count != 0)
                        {
                            Update<BsItem>(new
                            {
                                Name = BsTjItem.Name,
                                LongDesc = BsTjItem.Name,
                                EngDesc = BsTjItem.EngDesc,
                                WbCode = BsTjItem.WbCode,
                                PyCode = BsTjItem.PyCode,
                                PriceDiag = BsTjItem.ItemPrice,
                                VIPPrice = BsTjItem.VIPPrice,
                                ModiOperId = BsTjItem.ModiOperId,
                                ModiTime = BsTjItem.ModiTime,
                                IsDiscounts = BsTjItem.IsDiscounts,
                                IsActive = BsTjItem.IsActive,
                                IsPrintName = BsTjItem.IsPrintName,
                                ProvinceCode = BsTjItem.ZdyCode,
                                SamlingType = BsTjItem.SamlingType,
                            }, t => t.Code == BsTjItem.Code);
                        }
                        else
                        {
                            Add<BsItem>(bsitem);
                        }
                    }
                }
                else
                {
                    // A new item adds its dictionary row without first looking for an existing
                    // BsItem with the same Code.
                    Add(BsTjItem);
                    if (flag)
                    {
                        Add<BsItem>(bsitem);
                    }
                }
                // Every result value is flagged IsModify true before Save. An empty list skips
                // both steps.
                if (lstTjItemResultTmp.Count > 0)
                {
                    lstTjItemResultTmp.Fill("IsModify", true);
                    Save(lstTjItemResultTmp);
                }
                // Old group rows for this item's Code are removed only when new ones are supplied.
                // An empty lstBsTjGroup therefore leaves the stored groups as they were, and Save
                // is called with the empty list.
                if (lstBsTjGroup.Count > 0)
                {
                    Delete<BsTjGroup>(t => t.GroupItemCode == BsTjItem.Code);
                }
                Save(lstBsTjGroup);
            };

            try
            {
                Commit(ac); //提交工作单元中的所有操作 
                rv.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }
        #endregion
        #region 保存体检项目维护(检验项目)
        /// <summary>
        /// 保存体检项目维护(检验项目)
        /// </summary>
        /// <param name="BsTjItem">体检项目</param>
        /// <param name="lstBsTjItemMaintenance">保存体检项目维护(修改和新增用这个)</param>
        /// <param name="delBsTjItemMaintenance">删除体检项目维护</param>
        public ReturnValue SaveLstBsTjItemMaintenance(BsTjItem BsTjItem, List<BsTjItemMaintenance> lstBsTjItemMaintenance, List<BsTjItemMaintenance> delBsTjItemMaintenance)
        {
            // Adds or updates the item depending on its ID, then saves the changed or new
            // maintenance rows and deletes the removed ones. Each list is touched only when it is
            // non-empty.
            ReturnValue rv = new ReturnValue();
            rv.ErrorCode = -1;
            Action ac = () =>
            {
                if (BsTjItem.ID > 0)
                {
                    Update(BsTjItem);
                }
                else
                {
                    Add(BsTjItem);
                }
                if (lstBsTjItemMaintenance.Count > 0)
                {
                    Save(lstBsTjItemMaintenance);
                }
                if (delBsTjItemMaintenance.Count > 0)
                {
                    Delete(delBsTjItemMaintenance);
                }
            };
            try
            {
                Commit(ac); //提交工作单元中的所有操作 
                rv.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }
        #endregion
        #region 获取套餐设置中体检套餐记录
        /// <summary>
        /// 获取套餐记录集合
        /// </summary>
        /// <returns></returns>
        public TjPackage GetTjPackageByCode(string code)
        {
            // Finds the package with the given Code, together with the name of its last modifier.
            // The inner join on ModiOperId drops any package whose ModiOperId matches no BsUser.
            var tjpackage = DataRepository.GetQueryable<TjPackage>();
            var users = DataRepository.GetQueryable<BsUser>();

            var bsTjList = (from pack in tjpackage
                            join user in users
                            on pack.ModiOperId equals user.ID
                            select new { pack, user } into item
                            where item.pack.Code == code
                            select new TjPackage()
                            {
                                ID = item.pack.ID,
                                Code = item.pack.Code,
                                Name = item.pack.Name,
                                PackagePrice = item.pack.PackagePrice,
                                ZdyCode = item.pack.ZdyCode,
                                PyCode = item.pack.PyCode,
                                WbCode = item.pack.WbCode,
                                Sex = item.pack.Sex,
                                ModiOperId = item.pack.ModiOperId,
                                ModiOperName = item.user.Name,
                                ModiTime = item.pack.ModiTime,
                                Comments = item.pack.Comments,
                                UseRange = item.pack.UseRange,
                                IsActive = item.pack.IsActive,
                                OrderBy = item.pack.OrderBy
                            }).ToList();

            // An unmatched code gives null from FirstOrDefault. When several rows match, the first
            // one is returned.
            return bsTjList != null ? bsTjList.FirstOrDefault() : new TjPackage();
        }
        #endregion
        #region 保存体检套餐设置
        /// <summary>
        /// 保存体检套餐设置
        /// </summary>
        /// <param name="tjPackage">套餐实体</param>
        /// <param name="lstTjPackageDtl">套餐条目集合</param>
        /// <param name="tjPackageId">套餐ID</param>
        public ReturnValue SaveBsTjPackage(TjPackage tjPackage, List<TjPackageDtl> lstTjPackageDtl, int tjPackageId)
        {
            // Replaces a package's details. Rows whose TjPackageID equals tjPackageId are deleted.
            // SaveChild then gets the package, the new details, and "TjPackageID" as the detail
            // column that refers to the package. tjPackageId arrives separately from tjPackage, so
            // the caller must pass the ID of the package being saved.
            ReturnValue rv = new ReturnValue();
            rv.ErrorCode = -1;
            Action ac = () =>
            {
                Delete<TjPackageDtl>(t => t.TjPackageID == tjPackageId);
                SaveChild(tjPackage, lstTjPackageDtl, "TjPackageID", true); //保存部门套餐记录 
            };
            try
            {
                Commit(ac); //提交工作单元中的所有操作 
                rv.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }
        #endregion
        #region 获取套餐设置中体检套餐项目
        /// <summary>
        /// 获取体检套餐项目集合
        /// </summary>
        /// <returns></returns>
        public List<BsTjItem> GetTjpackagedtl(int tjPackageID)
        {
            // Returns the items of one package by matching item Code to TjItemCode through an
            // inner join. Only ID, Name, Code, ItemPrice and OrderBy are filled, and a package
            // with no matches gives an empty list.
            var bstj = DataRepository.GetQueryable<BsTjItem>();
            var tjpack = DataRepository.GetQueryable<TjPackageDtl>();
            var bsTjList = (from item in bstj
                            join pack in tjpack
                            on item.Code equals pack.TjItemCode
                            select new { item, pack } into result
                            where result.pack.TjPackageID == tjPackageID
                            select new BsTjItem()
                            {
                                ID = result.item.ID,
                                Name = result.item.Name,
                                Code = result.item.Code,
                                ItemPrice = result.item.ItemPrice,
                                OrderBy = result.item.OrderBy
                            }).ToList();
            if (bsTjList.Count > 0)
                return bsTjList;
            else
                return new List<BsTjItem>();
        }
        #endregion 获取套餐设置中的体检套餐项目

        #region 获取科室设置中的体检科室记录
        /// <summary>
        /// 获取体检科室记录集合
        /// </summary>
        /// <returns></returns>
        public List<BsTjItem> GetBsTjLocationItemtl(int locationItemID)
        {
            // Returns the items assigned to one department. OrderBy comes from the link row, not
            // from the item, so the list carries the department's own ordering; ID, Name and Code
            // come from the item. No links give an empty list.
            var bstj = DataRepository.GetQueryable<BsTjItem>();
            var tjpack = DataRepository.GetQueryable<BsTjLocationItem>();
            var bsTjList = (from item in tjpack
                            join pack in bstj
                             on item.TjItemCode equals pack.Code
                            select new { item, pack } into result
                            where result.item.TjLocationID == locationItemID
                            select new BsTjItem()
                            {
                                ID = result.pack.ID,
                                Name = result.pack.Name,
                                Code = result.pack.Code,
                                OrderBy = result.item.OrderBy,
                            }).ToList();
            if (bsTjList.Count > 0)
                return bsTjList;
            else
                return new List<BsTjItem>();
        }
        #endregion
        #region 获取科室集合
        /// <summary>
        /// 获取科室集合
        /// </summary>
        /// <returns></returns>
        public List<BsTjLocation> GetLstBsTjLocation()
        {
            // Lists every department ordered by ID. IsTrueOrFalse carries IsActive as yes/no
            // display text, "是" when true and "否" otherwise.
            var locations = DataRepository.GetQueryable<BsTjLocation>();
            var bstj = locations.Select(location => new BsTjLocation
            {
                ID = location.ID,
                Name = location.Name,
                GuideTips = location.GuideTips,
                IsAutoSummary = location.IsAutoSummary,
                IsActive = location.IsActive,
                LocationType = location.LocationType,
                ModiOperId = location.ModiOperId,
                ModiTime = location.ModiTime,
                OrderBy = location.OrderBy,
                IsTrueOrFalse = location.IsActive == true ? "是" : "否",
            });
            var bsTjList = (from t in bstj
                           orderby t.ID
                           select t).ToList();
            if (bsTjList.Count > 0)
            {
                return bsTjList;
            }
            else
            {
                return new List<BsTjLocation>();
            }
        }
        #endregion
        #region 保存体检科室设置
        /// <summary>
        /// 保存体检科室设置
        /// </summary>
        /// <param name="bsTjLocation">科室记录</param>
        /// <param name="lstBsTjItem">科室条目记录</param>
        public ReturnValue SaveLstBsTjLocationItem(BsTjLocation bsTjLocation, List<BsTjItem> lstBsTjItem)
        {
            // Saves a department, then replaces its item links with one BsTjLocationItem per entry
            // in lstBsTjItem. Each link carries the item's Code and OrderBy.
            ReturnValue rv = new ReturnValue();
            rv.ErrorCode = -1;
            Action ac = () =>
            {
                // An ID of 0 marks a new department to add; any other value updates the stored
                // one.
                if (bsTjLocation.ID == 0)
                {
                    Add(bsTjLocation);
                }
                else
                {
                    Update(bsTjLocation);
                }
                List<BsTjLocationItem> lst = new List<BsTjLocationItem>();
                foreach (var item in lstBsTjItem)
                {
                    BsTjLocationItem blItem = new BsTjLocationItem();
                    blItem.TjItemCode = item.Code;
                    // Each link takes bsTjLocation.ID as it stands after the Add or Update above.
                    blItem.TjLocationID = bsTjLocation.ID;
                    blItem.OrderBy = item.OrderBy;
                    lst.Add(blItem);
                }
                // Existing links are looked up first and deleted only if any exist. The delete
                // predicate is passed as text; for example, ID 5 gives "t => t.TjLocationID ==5".
                List<BsTjLocationItem> lstLoction = GetList<BsTjLocationItem>("TjLocationID=@0", bsTjLocation.ID);
                if (lstLoction.Count > 0)
                {
                    Delete<BsTjLocationItem>("t => t.TjLocationID ==" + bsTjLocation.ID, null);
                }
                // The new list is saved after the delete, so the stored links end up matching
                // lstBsTjItem. An empty list leaves the department with no links.
                Save(lst);
            };
            try
            {
                Commit(ac); //提交工作单元中的所有操作 
                rv.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }
        #endregion
        #region 获取日志中DISTINCT表名
        /// <summary>
        /// 获取日志中DISTINCT表名
        /// </summary>
        /// <returns></returns>
        public List<string> GetTableDescList()
        {
            // Returns each distinct TableDesc value in the field-change log, in no set order.
            // Duplicates are collapsed by the query itself.
            var logFieldChanged = DataRepository.GetQueryable<LogFieldChanged>();
            var tables = (from log in logFieldChanged
                          select log.TableDesc).Distinct();
            return tables.ToList();
        }
        #endregion
        #region 删除体检套餐设置中的体检套餐记录
        /// <summary>
        /// 删除体检套餐设置中的体检套餐记录
        /// </summary>
        /// <param name="tjID">体检套餐ID</param>
        public ReturnValue DeleteTjPackById(int tjID)
        {
            // Deletes the package row and every detail row that points to it, in one Commit. On
            // failure, ErrorMsg joins a fixed prefix, the exception message and the exception
            // source.
            ReturnValue rv = new ReturnValue();
            Action ac = () =>
            {
                Delete<TjPackage>(t => t.ID == tjID);
                Delete<TjPackageDtl>(t => t.TjPackageID == tjID);
            };
            try
            {
                Commit(ac); //提交工作单元中的所有操作 
                rv.ErrorCode = 0;
                return rv;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = "保存出错！详细错误：" + ex.Message + @"/r/n" + ex.Source;
                return rv;
            }
        }
        #endregion
        #region 强制使用摆药机规则-保存
        /// <summary>
        /// 强制使用摆药机规则-保存
        /// </summary>
        /// <param name="saveList">要保存的对象集合</param>
        /// <param name="deleteList">要删除的对象集合</param>
        /// <returns>返回操作结果</returns>
        public ReturnValue DealUsageItem(List<BsUsageItem> saveList, List<int> deleteList)
        {
            // Starts from a failure result, so success is reported only once Commit has returned.
            ReturnValue rv = new ReturnValue();
            rv.ErrorCode = -1;
            rv.ErrorMsg = "保存失败！";
            // Every item in saveList gets the same ModiTime, read once from the local clock before
            // the work starts.
            DateTime time = DateTime.Now;
            saveList.ForEach(t => t.ModiTime = time);
            Action ac = () =>
            {
                // Deletions by ID run only when Save returns zero or more. A negative result skips
                // them without throwing, and the method still reports success.
                if (Save(saveList, true) >= 0)
                {
                    foreach (int ID in deleteList)
                    {
                        DeleteModelByID<BsUsageItem>(ID);
                    }
                }
            };
            try
            {
                Commit(ac);
                rv.ErrorCode = 0;
                rv.ErrorMsg = "保存成功！";
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = "保存出错！详细错误：" + ex.Message + @"/r/n" + ex.Source;
            }
            return rv;
        }
        #endregion

        #region 基础字典-库存参数设置-取药报表参数维护
        /// <summary>
        /// 基础字典-库存参数设置-取药报表参数维护-保存
        /// </summary>
        /// <param name="saveList">要保存的bslocation集合</param>
        /// <returns>返回一个操作结果集</returns>
        public ReturnValue SaveBsLocation(List<BsLocation> saveList)
        {
            // Saves the location rows directly rather than through Commit. All rows share one
            // local ModiTime. A Save result of zero or more gives ErrorCode 0, and a negative one
            // gives ErrorCode 1. An exception gives -1 with its message and source.
            ReturnValue rv = new ReturnValue();
            DateTime time = DateTime.Now;
            saveList.ForEach(t => t.ModiTime = time);
            try
            {
                if (Save(saveList, true) >= 0)
                    rv.ErrorCode = 0;
                else
                    rv.ErrorCode = 1;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = "保存出错！详细错误：" + ex.Message + @"/r/n" + ex.Source;
            }
            return rv;
        }
        #endregion
        #region 探头检查设置
        public ReturnValue DeleteXdRpByID(int id)
        {
            // Deletes a prescription's details, then its master row.
            ReturnValue returnValue = new ReturnValue();
            Action ac = () =>
            {
                Delete<BsXdRpDtl>(t => t.XdRpId == id,true);
                // The result is decided inside the action. ErrorCode is 0 when DeleteModelByID
                // reports a removed row and -1 when it reports none. That value is returned once
                // Commit finishes, so a missing ID yields -1 without an exception.
                if (DeleteModelByID<BsXdRp>(id) > 0)
                {
                    returnValue.ErrorCode = 0;
                    returnValue.ErrorMsg = "删除成功！";
                }
                else
                {
                    returnValue.ErrorCode = -1;
                    returnValue.ErrorMsg = "删除失败！";
                }
            };

            try
            {
                Commit(ac);
                return returnValue;
            }
            catch (Exception ex)
            {
                returnValue.ErrorCode = -1;
                returnValue.ErrorMsg = "删除出错！详细错误：" + ex.Message + @"/r/n" + ex.Source;
                return returnValue;
            }
        }

        /// <summary>
        /// 保存新对象
        /// </summary>
        /// <param name="xdRpInfo"></param>
        /// <param name="xdRpDtlList"></param>
        /// <returns></returns>
        public ReturnValue SaveXdRpAndXdRpDtl(BsXdRp xdRpInfo, List<BsXdRpDtl> xdRpDtlList)
        {
            ReturnValue returnValue = new ReturnValue();
            // One server timestamp is read before the work, so the master and all details share
            // the same ModiTime.
            DateTime dt = GetServerTime();
            Action ac = () =>
            {
                // A positive ID marks an edit. The stored details are removed, so the list saved
                // below becomes the complete detail set.
                if (xdRpInfo.ID > 0)
                {
                    Delete<BsXdRpDtl>(t => t.XdRpId == xdRpInfo.ID,true);
                    xdRpDtlList.ForEach(t => t.ID = 0); //明细已删除，按新明细重新添加
                    xdRpInfo.IsModify = true; //修改套餐主表
                }
                else
                {
                    // Only a new master gets its OperTime set here.
                    xdRpInfo.OperTime = dt;
                }
                xdRpInfo.ModiTime = dt;
                xdRpDtlList.Fill("ModiTime", dt);
                // SaveChild receives "XdRpId" as the detail column that refers to the master. A
                // result above zero is reported as success. Zero or less gives ErrorCode -1
                // without throwing, and Commit still runs.
                if (SaveChild<BsXdRp, BsXdRpDtl>(xdRpInfo, xdRpDtlList, "XdRpId",true) > 0)
                {
                    returnValue.ErrorCode = 0;
                    returnValue.ErrorMsg = "保存成功！";
                }
                else
                {
                    returnValue.ErrorCode = -1;
                    returnValue.ErrorMsg = "保存失败！";
                }
            };

            try
            {
                Commit(ac);
                return returnValue;
            }
            catch (Exception ex)
            {
                returnValue.ErrorCode = -1;
                returnValue.ErrorMsg = "保存出错！详细错误：" + ex.Message + @"/r/n" + ex.Source;
                return returnValue;
            }
        }
        #endregion 探头检查设置
    }
}
