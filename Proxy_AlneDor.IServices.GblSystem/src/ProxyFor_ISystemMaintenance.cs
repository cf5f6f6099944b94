/*
 * Implements ISystemMaintenance by handing every call to TheReQuseter.RequseteWeb instead of doing
 * any work locally. Each method packs its arguments into a new List<object>, in the order the
 * parameters are declared. It then passes ApiTypeMap.MapConfigKey, the fully qualified interface
 * name, its own method name as a string, that list, null, and a fresh GetOneUrl() value. The
 * returned object is cast straight to the method's return type, or dropped by the void methods.
 * These methods declare no fields and keep no state between calls; overloads send the same
 * method-name string and differ only in how many values the list holds.
 */
using System;
using System.Collections.Generic;
using AlneDor.IServices.GblSystem;
using System.Collections.ObjectModel;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Framework;
using WebBridgeEndpoint;


namespace Proxy_AlneDor.IServices.GblSystem
{
    public partial class ProxyFor_ISystemMaintenance : ProxyBase, ISystemMaintenance
    {
		/// <summary>
		/// Sends the item ID as the only value. The returned object is cast to a list of
		/// BsItemDrug: a null result passes through the cast as null, and an object of any other
		/// type throws InvalidCastException here rather than inside RequseteWeb.
		/// </summary>
		public List<AlneDor.Model.BsItemDrug> GetBsItemDrugQry(Int32 itemId)
		{
			// The list is a local created on every call, so two calls running at once never share
			// or overwrite each other's argument list.
			List<object> _paramValue_ = new List<object>();
			// The Int32 cast changes nothing about the value. The value is boxed as it is added,
			// because the list holds objects.
			_paramValue_.Add((Int32)(itemId));
			// The interface name and this method-name string are the only per-method values handed
			// to RequseteWeb besides the argument list. Renaming the C# method leaves the string
			// unchanged, so the two must be edited together. GetOneUrl is evaluated anew on each
			// call.
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsItemDrugQry",_paramValue_,null,this.GetOneUrl());
			 // An unchecked cast. If the returned object is not a List of this exact element type,
			 // the caller gets InvalidCastException, even when the elements themselves would fit.
			 return (List<AlneDor.Model.BsItemDrug>)_result;
		}
        /// <summary>
        /// Sends one location ID. The parameterless overload further down sends the same
        /// "GetBsItemDtlStockQry" name with an empty list, so only the value count tells the two
        /// requests apart.
        /// </summary>
        public List<AlneDor.Model.Custom.uspBsItemDtlStockQry> GetBsItemDtlStockQry(Int32 LocationId)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(LocationId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsItemDtlStockQry",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.Custom.uspBsItemDtlStockQry>)_result;
        }
        /// <summary>
        /// Sends a location ID and returns BsItem rows. This is the same element type that
        /// SaveSelectedLocationItem takes as its first argument.
        /// </summary>
        public List<AlneDor.Model.BsItem> GetBsItemPriceQry(Int32 locid)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(locid));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsItemPriceQry",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsItem>)_result;
        }
        /// <summary>
        /// Takes no arguments, so an empty list is sent. The result is cast to a single
        /// PMInitBsItemComboBox object, not to a list.
        /// </summary>
        public PMInitBsItemComboBox InitBsItemComboBox()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","InitBsItemComboBox",_paramValue_,null,this.GetOneUrl());
			 return (PMInitBsItemComboBox)_result;
        }
        /// <summary>
        /// Sends an empty list and returns the same List&lt;BsLocation&gt; type as GetAllLocation.
        /// Only the method-name string separates the two requests.
        /// </summary>
        public List<AlneDor.Model.BsLocation> GetBsLocationWithoutPicture()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsLocationWithoutPicture",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsLocation>)_result;
        }
        /// <summary>
        /// Sends an empty list and casts the result to a list of BsUser.
        /// </summary>
        public List<AlneDor.Model.BsUser> GetLstBsUser()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetLstBsUser",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsUser>)_result;
        }
        /// <summary>
        /// All IDs travel together as one String value. This code does not split, trim or check
        /// that string, so a null or empty value is sent exactly as given.
        /// </summary>
        public List<AlneDor.Model.BsSpecialist> GetSpecialist(String bsSpecialistIDs)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((String)(bsSpecialistIDs));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetSpecialist",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsSpecialist>)_result;
        }
        /// <summary>
        /// Returns a single BsUserPhoto rather than a list. A null result stays null after the
        /// cast, so callers must handle a user without a photo.
        /// </summary>
        public AlneDor.Model.BsUserPhoto GetBsUserPhoto(Int32 userId)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(userId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsUserPhoto",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.BsUserPhoto)_result;
        }
        /// <summary>
        /// The user ID is added first and the password second, and the receiving end sees them only
        /// in that order.
        /// </summary>
        public void UpdateUserPassword(Int32 userId,String passWord)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(userId));
			_paramValue_.Add((String)(passWord));
			// The method returns nothing, so the caller cannot see the object RequseteWeb hands
			// back. Success can be inferred only from the absence of an exception thrown by this
			// call.
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","UpdateUserPassword",_paramValue_,null,this.GetOneUrl());

        }
		/// <summary>
		/// Sends a role ID and returns the ReturnValue object unchanged; this code does not inspect
		/// it.
		/// </summary>
		public AlneDor.Model.Parameter.ReturnValue DeleteRole(Int32 roleId)
		{
			List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(roleId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","DeleteRole",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
		}
        /// <summary>
        /// This overload sends a location ID. The parameterless overload near the end sends the
        /// same "GetBsTjItemDtlStockQry" name with an empty list.
        /// </summary>
        public List<AlneDor.Model.BsTjItem> GetBsTjItemDtlStockQry(Int32 locationId)
		{
			List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(locationId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsTjItemDtlStockQry",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsTjItem>)_result;
		}
        /// <summary>
        /// Sends an empty list and returns uspTemplateNodes, the same element type that
        /// GetTemplateNodes returns under a different method-name string.
        /// </summary>
        public List<AlneDor.Model.Custom.uspTemplateNodes> GetPackageTreeView()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetPackageTreeView",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.Custom.uspTemplateNodes>)_result;
        }
        /// <summary>
        /// Four values are sent in this exact order: the item, the result rows, the group list and
        /// the flag. The remote side matches them by position.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveLstBsTjItem(AlneDor.Model.BsTjItem bsTjItem,List<AlneDor.Model.TjItemResultTmp> tjItemResultTmp,List<AlneDor.Model.BsTjGroup> BsTjItemList,Boolean isModiResult)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.BsTjItem)(bsTjItem));
			_paramValue_.Add((List<AlneDor.Model.TjItemResultTmp>)(tjItemResultTmp));
			_paramValue_.Add((List<AlneDor.Model.BsTjGroup>)(BsTjItemList));
			_paramValue_.Add((Boolean)(isModiResult));
			// The lists are added to the argument list as references, not copied element by
			// element. A null list still takes its own position, so the four positions never
			// shift.
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveLstBsTjItem",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends the item, then the rows to save, then the rows to delete. Both lists have the
        /// element type BsTjItemMaintenance, so a call site that swaps them still compiles, and
        /// only their position tells them apart in the request.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveLstBsTjItemMaintenance(AlneDor.Model.BsTjItem bsTjItem,List<AlneDor.Model.BsTjItemMaintenance> tjBsTjItemMaintenance,List<AlneDor.Model.BsTjItemMaintenance> delBsTjItemMaintenance)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.BsTjItem)(bsTjItem));
			_paramValue_.Add((List<AlneDor.Model.BsTjItemMaintenance>)(tjBsTjItemMaintenance));
			_paramValue_.Add((List<AlneDor.Model.BsTjItemMaintenance>)(delBsTjItemMaintenance));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveLstBsTjItemMaintenance",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends six values in order: the item, a List of BsRecipeLimit, an ObservableCollection of
        /// the same element type, the unit ratio, the drug record and the change log entry. The two
        /// recipe-limit collections are separated only by position and collection type.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveAllItemBase(AlneDor.Model.BsItem bsItemInfo,List<AlneDor.Model.BsRecipeLimit> recipeRomeList,ObservableCollection<AlneDor.Model.BsRecipeLimit> recipeLimitList,AlneDor.Model.BsUnitRatio bsUnitRatio,AlneDor.Model.BsItemDrug bsItemDrug,AlneDor.Model.LogFieldChanged logFieldChanged)
		{
			List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.BsItem)(bsItemInfo));
			_paramValue_.Add((List<AlneDor.Model.BsRecipeLimit>)(recipeRomeList));
			// The ObservableCollection is added as it is, without conversion to a List. Any
			// handling of the collection type is left to RequseteWeb.
			_paramValue_.Add((ObservableCollection<AlneDor.Model.BsRecipeLimit>)(recipeLimitList));
			_paramValue_.Add((AlneDor.Model.BsUnitRatio)(bsUnitRatio));
			_paramValue_.Add((AlneDor.Model.BsItemDrug)(bsItemDrug));
			_paramValue_.Add((AlneDor.Model.LogFieldChanged)(logFieldChanged));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveAllItemBase",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
		}
        /// <summary>
        /// Sends one code string. The parameterless overload below sends the same
        /// "GetBsTjGroupByCode" name with an empty list instead.
        /// </summary>
        public List<AlneDor.Model.BsTjItem> GetBsTjGroupByCode(String bsTjItemCode)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((String)(bsTjItemCode));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsTjGroupByCode",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsTjItem>)_result;
        }
        /// <summary>
        /// Sends six values. The Int32 selectIndex comes first, followed by two BsTjItem objects
        /// side by side, so swapping bsitem and bsTjItemInfo at a call site compiles unnoticed.
        /// SaveItemInfo, by contrast, takes its selectIndex as a string.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveItemList(Int32 selectIndex,AlneDor.Model.BsTjItem bsitem,AlneDor.Model.BsTjItem bsTjItemInfo,List<AlneDor.Model.BsTjItem> detailBsTjItemList,List<AlneDor.Model.BsTjItemMaintenance> tjBsTjItemMaintenance,List<AlneDor.Model.BsTjItemMaintenance> delBsTjItemMaintenance)
		{
			List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(selectIndex));
			_paramValue_.Add((AlneDor.Model.BsTjItem)(bsitem));
			_paramValue_.Add((AlneDor.Model.BsTjItem)(bsTjItemInfo));
			_paramValue_.Add((List<AlneDor.Model.BsTjItem>)(detailBsTjItemList));
			_paramValue_.Add((List<AlneDor.Model.BsTjItemMaintenance>)(tjBsTjItemMaintenance));
			_paramValue_.Add((List<AlneDor.Model.BsTjItemMaintenance>)(delBsTjItemMaintenance));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveItemList",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
		}
        /// <summary>
        /// Takes the same single string as GetBsTjGroupByCode. It is a distinct operation only
        /// because its method-name string ends in "tj".
        /// </summary>
        public List<AlneDor.Model.BsTjItem> GetBsTjGroupByCodetj(String bsTjItemCode)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((String)(bsTjItemCode));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsTjGroupByCodetj",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsTjItem>)_result;
        }
        /// <summary>
        /// Sends an Int32 and returns BsXdRpDtl rows. The similarly named GetXdRpDtlByXdRpID below
        /// returns OuRecipeDtl rows instead, so the two results are not interchangeable.
        /// </summary>
        public List<AlneDor.Model.BsXdRpDtl> GetXdRpDtlByLsOpenType(Int32 lsOpenType)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(lsOpenType));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetXdRpDtlByLsOpenType",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsXdRpDtl>)_result;
        }
        /// <summary>
        /// Sends one ID and casts the result to a list of OuRecipeDtl, not BsXdRpDtl.
        /// </summary>
        public List<AlneDor.Model.OuRecipeDtl> GetXdRpDtlByXdRpID(Int32 xdRpID)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(xdRpID));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetXdRpDtlByXdRpID",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.OuRecipeDtl>)_result;
        }
        /// <summary>
        /// Sends one ID and returns the ReturnValue object without inspecting it.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DeleteXdRpByID(Int32 id)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(id));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","DeleteXdRpByID",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// The header object is added first and its detail rows second.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveXdRpAndXdRpDtl(AlneDor.Model.BsXdRp xdRpInfo,List<AlneDor.Model.BsXdRpDtl> xdRpDtlList)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.BsXdRp)(xdRpInfo));
			_paramValue_.Add((List<AlneDor.Model.BsXdRpDtl>)(xdRpDtlList));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveXdRpAndXdRpDtl",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends an empty list and casts the result to a plain list of strings.
        /// </summary>
        public List<String> GetTableDescList()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetTableDescList",_paramValue_,null,this.GetOneUrl());
			 return (List<String>)_result;
        }
        /// <summary>
        /// The search condition goes across as one object rather than as separate fields. The
        /// result element type, LogFieldChanged, is the same type that SaveAllItemBase sends as its
        /// last argument.
        /// </summary>
        public List<AlneDor.Model.LogFieldChanged> SearchChangedLogListByCondition(uspChangedLogSearchCondition changedLogSearchCondition)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((uspChangedLogSearchCondition)(changedLogSearchCondition));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SearchChangedLogListByCondition",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.LogFieldChanged>)_result;
        }
        /// <summary>
        /// Sends five values. The start time comes before the end time, and both are DateTime, so a
        /// call site that swaps them still compiles. The two code strings follow, and the isGroup
        /// flag comes last.
        /// </summary>
        public List<AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemQuery(DateTime startTime,DateTime endTime,String sgroupCode,String sitemCode,Boolean isGroup)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((DateTime)(startTime));
			_paramValue_.Add((DateTime)(endTime));
			_paramValue_.Add((String)(sgroupCode));
			_paramValue_.Add((String)(sitemCode));
			_paramValue_.Add((Boolean)(isGroup));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetTjItemQuery",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.Custom.uspTjItemRecordResult>)_result;
        }
        /// <summary>
        /// The save list goes first and the list of IDs to delete second.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DealUsageItem(List<AlneDor.Model.BsUsageItem> saveList,List<int> deleteList)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((List<AlneDor.Model.BsUsageItem>)(saveList));
			// The List<int> is added as one object, not element by element. An empty or null
			// delete list therefore still fills the second position.
			_paramValue_.Add((List<int>)(deleteList));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","DealUsageItem",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends a single Int32 named uid and casts the result to a list of BsHospitalUnion.
        /// </summary>
        public List<AlneDor.Model.BsHospitalUnion> GetHospitalUnionList(Int32 uid)
        {
            List<object> _paramValue_ = new List<object>();
            _paramValue_.Add((Int32)(uid));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetHospitalUnionList",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsHospitalUnion>)_result;
        }
        /// <summary>
        /// Sends the selected items, then the user ID, then the location ID. The two Int32 values
        /// sit next to each other, so swapping them at a call site compiles but changes which value
        /// lands in which position.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveSelectedLocationItem(List<AlneDor.Model.BsItem> selectedItemPriceQry,Int32 userID,Int32 locationID)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((List<AlneDor.Model.BsItem>)(selectedItemPriceQry));
			_paramValue_.Add((Int32)(userID));
			_paramValue_.Add((Int32)(locationID));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveSelectedLocationItem",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends an empty list and returns every BsLocation the remote operation yields.
        /// </summary>
        public List<AlneDor.Model.BsLocation> GetAllLocation()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetAllLocation",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsLocation>)_result;
        }
        /// <summary>
        /// Sends a location ID. The result is cast to List&lt;BsItem&gt;, whereas
        /// GetBsItemDtlStockQry with the same argument returns uspBsItemDtlStockQry rows.
        /// </summary>
        public List<AlneDor.Model.BsItem> GetBsItemDtl(Int32 LocationId)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(LocationId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsItemDtl",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsItem>)_result;
        }
        /// <summary>
        /// Sends the template header, then the detail rows, then the rows to remove. Both detail
        /// lists are TmpRecipeEmrDtl, so position alone separates kept rows from removed rows.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveRecipeTemplate(AlneDor.Model.TmpRecipeEmr currentTmpRecipeEmr,List<AlneDor.Model.TmpRecipeEmrDtl> tepRecipeEmrDtl,List<AlneDor.Model.TmpRecipeEmrDtl> g_removeDtl)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.TmpRecipeEmr)(currentTmpRecipeEmr));
			_paramValue_.Add((List<AlneDor.Model.TmpRecipeEmrDtl>)(tepRecipeEmrDtl));
			_paramValue_.Add((List<AlneDor.Model.TmpRecipeEmrDtl>)(g_removeDtl));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveRecipeTemplate",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends four values. It shares the TmpRecipeEmr header type with SaveRecipeTemplate, but
        /// adds a MedicineChineseRecipe second and uses ChineseRecipeDtl for the kept list and the
        /// removed list.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveChineseRecipeTemplate(AlneDor.Model.TmpRecipeEmr currentTmpRecipeEmr,AlneDor.Model.MedicineChineseRecipe ChineseHerbChin,List<AlneDor.Model.ChineseRecipeDtl> tepChineseRecipeEmrDtl,List<AlneDor.Model.ChineseRecipeDtl> g_removeDtl)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.TmpRecipeEmr)(currentTmpRecipeEmr));
			_paramValue_.Add((AlneDor.Model.MedicineChineseRecipe)(ChineseHerbChin));
			_paramValue_.Add((List<AlneDor.Model.ChineseRecipeDtl>)(tepChineseRecipeEmrDtl));
			_paramValue_.Add((List<AlneDor.Model.ChineseRecipeDtl>)(g_removeDtl));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveChineseRecipeTemplate",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Takes the whole template object rather than an ID. The entire TmpRecipeEmr is placed in
        /// the argument list.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DeleteRecipeTemplate(AlneDor.Model.TmpRecipeEmr tre)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.TmpRecipeEmr)(tre));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","DeleteRecipeTemplate",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends one ID and returns the ReturnValue object unchanged.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DeleteTjPackById(Int32 tjID)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(tjID));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","DeleteTjPackById",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// The parameterless overload of GetBsTjGroupByCode. It sends the same method-name string
        /// with an empty argument list.
        /// </summary>
        public List<AlneDor.Model.BsTjItem> GetBsTjGroupByCode()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsTjGroupByCode",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsTjItem>)_result;
        }
        /// <summary>
        /// Sends a code string and returns a single TjPackage. A null result passes through the
        /// cast as null.
        /// </summary>
        public AlneDor.Model.TjPackage GetTjPackageByCode(String code)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((String)(code));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetTjPackageByCode",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.TjPackage)_result;
        }
        /// <summary>
        /// Sends a package ID as an Int32 and casts the result to a list of BsTjItem.
        /// </summary>
        public List<AlneDor.Model.BsTjItem> GetTjpackagedtl(Int32 tjPackageID)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(tjPackageID));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetTjpackagedtl",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsTjItem>)_result;
        }
        /// <summary>
        /// Sends the location object first and its item list second.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveLstBsTjLocationItem(AlneDor.Model.BsTjLocation bsTjLocation,List<AlneDor.Model.BsTjItem> lstBsTjItem)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.BsTjLocation)(bsTjLocation));
			_paramValue_.Add((List<AlneDor.Model.BsTjItem>)(lstBsTjItem));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveLstBsTjLocationItem",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends an empty list and casts the result to a list of BsTjLocation.
        /// </summary>
        public List<AlneDor.Model.BsTjLocation> GetLstBsTjLocation()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetLstBsTjLocation",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsTjLocation>)_result;
        }
        /// <summary>
        /// Sends one Int32 and returns BsTjItem rows, the same element type that
        /// SaveLstBsTjLocationItem sends as its second argument.
        /// </summary>
        public List<AlneDor.Model.BsTjItem> GetBsTjLocationItemtl(Int32 locationItemID)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(locationItemID));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsTjLocationItemtl",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsTjItem>)_result;
        }
        /// <summary>
        /// Sends the invoice rows, then the operator ID, then the invoice type string.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveInvoiceInfo(List<AlneDor.Model.GblInvReg> saveGblInvRegList,Int32 operID,String invType)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((List<AlneDor.Model.GblInvReg>)(saveGblInvRegList));
			_paramValue_.Add((Int32)(operID));
			_paramValue_.Add((String)(invType));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveInvoiceInfo",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends three Int32 values in the order open type, operator, node ID. All three have the
        /// same type, so the order in which the caller passes them is never checked. The method
        /// returns a list of TreeNodeTempate.
        /// </summary>
        public List<TreeNodeTempate> SetTreeViewNode(Int32 lsOpenType,Int32 operid,Int32 treeNodeId)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(lsOpenType));
			_paramValue_.Add((Int32)(operid));
			_paramValue_.Add((Int32)(treeNodeId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SetTreeViewNode",_paramValue_,null,this.GetOneUrl());
			 return (List<TreeNodeTempate>)_result;
        }
        /// <summary>
        /// Sends eleven values and casts the result to ReturnResult, not to the ReturnValue type
        /// used by the other save methods. Two BsItem objects lead the list, and unit1 and unit2
        /// are adjacent Int32 values, so swapped arguments compile silently.
        /// </summary>
        public ReturnResult SaveItemInfo(AlneDor.Model.BsItem compareItemInfo,AlneDor.Model.BsItem bsItemInfo,string selectIndex,List<AlneDor.Model.BsRecipeLimit> recipeRomeList,List<AlneDor.Model.BsMzFeety> bsMzFeetyList,AlneDor.Model.BsItemDrug bsItemDrug,Int32 unit1,Int32 unit2,AlneDor.Model.BsUnitRatio unitRatio,Int32 operID,string userName)
		{
			List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.BsItem)(compareItemInfo));
			_paramValue_.Add((AlneDor.Model.BsItem)(bsItemInfo));
			_paramValue_.Add((string)(selectIndex));
			_paramValue_.Add((List<AlneDor.Model.BsRecipeLimit>)(recipeRomeList));
			_paramValue_.Add((List<AlneDor.Model.BsMzFeety>)(bsMzFeetyList));
			_paramValue_.Add((AlneDor.Model.BsItemDrug)(bsItemDrug));
			_paramValue_.Add((Int32)(unit1));
			_paramValue_.Add((Int32)(unit2));
			_paramValue_.Add((AlneDor.Model.BsUnitRatio)(unitRatio));
			_paramValue_.Add((Int32)(operID));
			_paramValue_.Add((string)(userName));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveItemInfo",_paramValue_,null,this.GetOneUrl());
			 return (ReturnResult)_result;
		}
        /// <summary>
        /// The four trailing strings default to empty when the caller omits them, but they are
        /// still added. This overload therefore always sends seven values.
        /// </summary>
        public List<TreePropertyNodeItem> LoadTreeView(List<AlneDor.Model.EnumDefine.EnumStruct> enumStructList,List<AlneDor.Model.TmpRecipeEmr> tmpRecipeEmrList,Int32 locationID,String aMeunId = "",String bMeunId = "",String cMeunId = "",String expandedId = "")
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((List<AlneDor.Model.EnumDefine.EnumStruct>)(enumStructList));
			_paramValue_.Add((List<AlneDor.Model.TmpRecipeEmr>)(tmpRecipeEmrList));
			_paramValue_.Add((Int32)(locationID));
			_paramValue_.Add((String)(aMeunId));
			_paramValue_.Add((String)(bMeunId));
			_paramValue_.Add((String)(cMeunId));
			_paramValue_.Add((String)(expandedId));
			// Both LoadTreeView overloads send the identical "LoadTreeView" name. The requests
			// differ only in the number and types of values in the list, seven here and three
			// below.
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","LoadTreeView",_paramValue_,null,this.GetOneUrl());
			 return (List<TreePropertyNodeItem>)_result;
        }
        /// <summary>
        /// Sends the EMR list, then the user ID, then the location ID, and casts the result to a
        /// list of TreePropertyNodeItem.
        /// </summary>
        public List<TreePropertyNodeItem> LoadTreeView(List<AlneDor.Model.TmpOuEmr> lstEmr,Int32 userId,Int32 locationId)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((List<AlneDor.Model.TmpOuEmr>)(lstEmr));
			_paramValue_.Add((Int32)(userId));
			_paramValue_.Add((Int32)(locationId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","LoadTreeView",_paramValue_,null,this.GetOneUrl());
			 return (List<TreePropertyNodeItem>)_result;
        }
		/// <summary>
		/// Sends the doctor ID and the start date. The result is cast to a whole OuDaySchedule
		/// object, not to a bare ID value.
		/// </summary>
		public OuDaySchedule GetTimeSpanIdByOuDaySchedule(Int32 docId, DateTime startDate)
		{
			List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(docId));
			_paramValue_.Add((DateTime)(startDate));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance", "GetTimeSpanIdByOuDaySchedule", _paramValue_,null,this.GetOneUrl());
			return (OuDaySchedule)_result;
		}
        /// <summary>
        /// Sends the template list and then one template from the same TmpOuEmr type, followed by
        /// the operator and location IDs. The result is a single uspTreePropertyNodeItem.
        /// </summary>
        public uspTreePropertyNodeItem GetRecordTemplateTreeView(List<AlneDor.Model.TmpOuEmr> tmpOuEmrList,AlneDor.Model.TmpOuEmr tmpOuEmr,Int32 operId,Int32 locationId)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((List<AlneDor.Model.TmpOuEmr>)(tmpOuEmrList));
			_paramValue_.Add((AlneDor.Model.TmpOuEmr)(tmpOuEmr));
			_paramValue_.Add((Int32)(operId));
			_paramValue_.Add((Int32)(locationId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetRecordTemplateTreeView",_paramValue_,null,this.GetOneUrl());
			 return (uspTreePropertyNodeItem)_result;
        }
        /// <summary>
        /// Sends the node object followed by the template it belongs to, and returns the
        /// ReturnValue object unchanged.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DeleteTmpOuEmrTemplateNodes(AlneDor.Model.Custom.uspTemplateNodes uspTemplateNodes,AlneDor.Model.TmpOuEmr tmpOuEmr)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.Custom.uspTemplateNodes)(uspTemplateNodes));
			_paramValue_.Add((AlneDor.Model.TmpOuEmr)(tmpOuEmr));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","DeleteTmpOuEmrTemplateNodes",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// The detail list is added before the package object. This is the reverse of
        /// SaveXdRpAndXdRpDtl, where the header object comes first.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveBsTjPackage(List<AlneDor.Model.BsTjItem> LstDetailBsTjItem,AlneDor.Model.TjPackage TjPackage)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((List<AlneDor.Model.BsTjItem>)(LstDetailBsTjItem));
			_paramValue_.Add((AlneDor.Model.TjPackage)(TjPackage));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveBsTjPackage",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Sends four values: the role-module tree collection, the selected role, the modules to
        /// add, and the modules to remove. The add and remove lists share one element type, so only
        /// position separates them. The result is a list of strings.
        /// </summary>
        public List<String> GetListuspRoleModuleQry(Collection<AlneDor.Model.Custom.TreeClass<AlneDor.Model.Custom.uspRoleModuleQry>> roleModuleList,GblRole SelectGblRole,List<uspGblRoleModule> _addGblRoleModuleList,List<uspGblRoleModule> _deleteGblRoleModuleList)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Collection<AlneDor.Model.Custom.TreeClass<AlneDor.Model.Custom.uspRoleModuleQry>>)(roleModuleList));
			_paramValue_.Add((AlneDor.Model.GblRole)(SelectGblRole));
			_paramValue_.Add((List<uspGblRoleModule>)(_addGblRoleModuleList));
			_paramValue_.Add((List<uspGblRoleModule>)(_deleteGblRoleModuleList));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetListuspRoleModuleQry",_paramValue_,null,this.GetOneUrl());
			 return (List<String>)_result;
        }
        /// <summary>
        /// Sends the tree collection as one value. The method is void, so nothing from the result
        /// reaches the caller.
        /// </summary>
        public void ForeachRoleModule(Collection<AlneDor.Model.Custom.TreeClass<AlneDor.Model.Custom.uspRoleModuleQry>> TreeClassList)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Collection<AlneDor.Model.Custom.TreeClass<AlneDor.Model.Custom.uspRoleModuleQry>>)(TreeClassList));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","ForeachRoleModule",_paramValue_,null,this.GetOneUrl());

        }
        /// <summary>
        /// Sends the result rows and then the item they belong to. Anything RequseteWeb returns is
        /// not passed on to the caller.
        /// </summary>
        public void ForeachTjItemResultTmp(List<AlneDor.Model.TjItemResultTmp> LstTjItemResultTmp,AlneDor.Model.BsTjItem BsTjItemInfo)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((List<AlneDor.Model.TjItemResultTmp>)(LstTjItemResultTmp));
			_paramValue_.Add((AlneDor.Model.BsTjItem)(BsTjItemInfo));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","ForeachTjItemResultTmp",_paramValue_,null,this.GetOneUrl());

        }
        /// <summary>
        /// Sends the group list, the detail item list and the item, in that order. Only an
        /// exception from RequseteWeb reaches the caller.
        /// </summary>
        public void ForeachBsTjGroup(List<AlneDor.Model.BsTjGroup> lstBsTjGroup,List<AlneDor.Model.BsTjItem> LstDetailBsTjItem,AlneDor.Model.BsTjItem BsTjItemInfo)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((List<AlneDor.Model.BsTjGroup>)(lstBsTjGroup));
			_paramValue_.Add((List<AlneDor.Model.BsTjItem>)(LstDetailBsTjItem));
			_paramValue_.Add((AlneDor.Model.BsTjItem)(BsTjItemInfo));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","ForeachBsTjGroup",_paramValue_,null,this.GetOneUrl());

        }
        /// <summary>
        /// Sends an empty list and returns uspTemplateNodes, as GetPackageTreeView does under a
        /// different method-name string.
        /// </summary>
        public List<AlneDor.Model.Custom.uspTemplateNodes> GetTemplateNodes()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetTemplateNodes",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.Custom.uspTemplateNodes>)_result;
        }
        /// <summary>
        /// Sends the template object first and its content rows second.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveTemplateNodes(AlneDor.Model.TmpOuEmr tmpouemr,List<AlneDor.Model.ToothCaseContent> lstContent)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.TmpOuEmr)(tmpouemr));
			_paramValue_.Add((List<AlneDor.Model.ToothCaseContent>)(lstContent));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveTemplateNodes",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// The parameterless overload. It sends "GetBsItemDtlStockQry" with an empty list, while
        /// the overload near the top sends the same name with a location ID.
        /// </summary>
        public List<AlneDor.Model.Custom.uspBsItemDtlStockQry> GetBsItemDtlStockQry()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsItemDtlStockQry",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.Custom.uspBsItemDtlStockQry>)_result;
        }
        /// <summary>
        /// The parameterless overload. It sends "GetBsTjItemDtlStockQry" with an empty list.
        /// </summary>
        public List<AlneDor.Model.BsTjItem> GetBsTjItemDtlStockQry()
        {
            List<object> _paramValue_ = new List<object>();
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsTjItemDtlStockQry",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsTjItem>)_result;
        }
        /// <summary>
        /// Sends the restoration record and its price record as two separate values, in that order.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveRestoration(AlneDor.Model.BsRestoration bsRestoration,AlneDor.Model.BsRestorationPrice price)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.BsRestoration)(bsRestoration));
			_paramValue_.Add((AlneDor.Model.BsRestorationPrice)(price));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveRestoration",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        /// <summary>
        /// Despite the name, the result is cast to a list of BsRestoration, not to
        /// BsRestorationPrice.
        /// </summary>
        public List<AlneDor.Model.BsRestoration> GetBsRestorationPrice(Int32 itemId)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(itemId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsRestorationPrice",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsRestoration>)_result;
        }
        /// <summary>
        /// Sends one item ID and casts the result to a list of BsItemYb.
        /// </summary>
        public List<AlneDor.Model.BsItemYb> GetItemYb(Int32 itemid)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(itemid));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetItemYb",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.BsItemYb>)_result;
        }
	}
}
