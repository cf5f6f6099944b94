/*
 * Implements the charge service interface on the client side by turning every call into one remote
 * request. Each method copies its arguments, in declaration order, into a new List<object> and
 * sets the path-parameter array to null. It passes both to TheReQuseter.RequseteWeb with
 * ApiTypeMap.MapConfigKey, the fully qualified interface name as a string, the method's own name
 * as a string and the URL from GetOneUrl(). Whatever comes back is cast straight to the declared
 * return type, with no validation, retry or exception handling, so any failure from the request or
 * the cast reaches the caller unchanged. Overloads send the same operation name string and differ
 * only in the length and order of their argument list.
 */
using System;
using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.IServices.OuSystem;
using System.ServiceModel;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model.EnumDefine;
// ReSharper disable InconsistentNaming

namespace Proxy_AlneDor.IServices.OuSystem
{
    public partial class ProxyFor_IOuChargeService : ProxyBase, AlneDor.IServices.OuSystem.IOuChargeService
    {
		/// <summary>
		/// Sends the time range and four integer filters as six positional values: beginTime at
		/// index 0, endTime at 1, then loc, doctorId, operId and staId at indexes 2 to 5. The
		/// DateTime values are boxed as they are, and the proxy does not check that beginTime comes
		/// before endTime.
		/// </summary>
		public List<FollowPatientQuery> GetFollowPatientQuery(DateTime beginTime, DateTime endTime, int loc, int doctorId, int operId, int staId)
		{
         // A new list is built on every call, so concurrent calls on the same proxy instance never
         // share argument storage. The list holds values only, not parameter names, so the order
         // of the Add calls is all that ties each value to its parameter.
         List<object> _paras = new List<object>();
            _paras.Add(beginTime);
            _paras.Add(endTime);
            _paras.Add(loc);
            _paras.Add(doctorId);
            _paras.Add(operId);
            _paras.Add(staId);
           // Every method in this class passes null here, so all arguments travel in _paras alone.
           string[] _pathParameters = null;
          // A null result passes through this cast as a null list. A result of any other type
          // makes the cast itself fail, so a mismatch with the service surfaces here rather than
          // later in the caller.
          return (List<FollowPatientQuery>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetFollowPatientQuery", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Sends one invoice id as the only element of the list. Zero or negative ids are forwarded
		/// as they are, because the proxy does no range checking.
		/// </summary>
		public List<uspOuInvoiceDtlQry> GetUspOuInvoiceDtl(int invoId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(invoId);
           string[] _pathParameters = null;
          return (List<uspOuInvoiceDtlQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetUspOuInvoiceDtl", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// This overload shares its operation name with the four-argument GetChargeItems further
		/// down. Here the list is [feeMzId, LocationId] and there it is [feeMzId, houseId, kcUp,
		/// kcDown], so the only difference in what the proxy sends is the length and content of
		/// _paras.
		/// </summary>
		public List<BsItem> GetChargeItems(int feeMzId, int LocationId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(feeMzId);
            _paras.Add(LocationId);
           string[] _pathParameters = null;
          return (List<BsItem>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetChargeItems", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Returns a single record, not a list, and a null response comes back as null without an
		/// exception, so callers must handle that case themselves. A null or empty InvoNo is
		/// forwarded unchanged as the list's one element.
		/// </summary>
		public uspHisOuPatientQry LoaduspHisOuPatientByInvoice(String InvoNo)
		{
         List<object> _paras = new List<object>();
            _paras.Add(InvoNo);
           string[] _pathParameters = null;
          return (uspHisOuPatientQry)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "LoaduspHisOuPatientByInvoice", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Takes no arguments, so _paras goes out as an empty list, not as null.
		/// </summary>
		public List<uspHisOuPatientQry> LoadChargePatientInvoce()
		{
         List<object> _paras = new List<object>();
           string[] _pathParameters = null;
          return (List<uspHisOuPatientQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "LoadChargePatientInvoce", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Sends ouHosInfoID as the only element. GetRecipeChargeInfo and LoadRecipeChargeInfo2
		/// build the identical one-element list and expect the same result type, so the operation
		/// name string is the only thing separating the three requests.
		/// </summary>
		public List<uspOuInvoiceDtlQry> LoadRecipeByInvoceId(int ouHosInfoID)
		{
         List<object> _paras = new List<object>();
            _paras.Add(ouHosInfoID);
           string[] _pathParameters = null;
          return (List<uspOuInvoiceDtlQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "LoadRecipeByInvoceId", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Because this method's argument shape and result type match LoadRecipeByInvoceId's, a
		/// wrong operation name string here would still compile and pass the cast.
		/// </summary>
		public List<uspOuInvoiceDtlQry> GetRecipeChargeInfo(int ouHosInfoID)
		{
         List<object> _paras = new List<object>();
            _paras.Add(ouHosInfoID);
           string[] _pathParameters = null;
          return (List<uspOuInvoiceDtlQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetRecipeChargeInfo", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// SaveCharge builds the identical one-element list from the same PMSaveBalanceInfo type
		/// and also expects ReturnValue, so the cast cannot tell whether a request reached the
		/// intended one of the two operations; only the operation name string decides.
		/// </summary>
		public ReturnValue SaveOuBalance(PMSaveBalanceInfo BalanceInfo)
		{
         List<object> _paras = new List<object>();
            _paras.Add(BalanceInfo);
           string[] _pathParameters = null;
          // The ReturnValue is handed back as received and never inspected for success or failure,
          // so that check belongs to the caller.
          return (ReturnValue)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "SaveOuBalance", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// The return type is a value type, so the cast unboxes: a null result throws at the cast
		/// instead of becoming 0.
		/// </summary>
		public Double GetRechargeIntegral(int patID)
		{
         List<object> _paras = new List<object>();
            _paras.Add(patID);
           string[] _pathParameters = null;
          return (Double)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetRechargeIntegral", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// The invoice number is sent as given, without trimming or case change, so " 123" and
		/// "123" reach the service as different values.
		/// </summary>
		public PMFindInvoiceByInvoNo FindInvoiceByInvoNo(String invoNo)
		{
         List<object> _paras = new List<object>();
            _paras.Add(invoNo);
           string[] _pathParameters = null;
          return (PMFindInvoiceByInvoNo)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "FindInvoiceByInvoNo", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// This overload includes LocationID and sends six positional values: the detail list at 0,
		/// the invoice at 1, userID at 2, hospitalID at 3, LocationID at 4 and cancelMemo at 5. The
		/// five-argument overload below omits LocationID, which moves cancelMemo from index 5 to
		/// index 4, so the two lists cannot be read with the same positions.
		/// </summary>
		public ReturnValue CancelInvoice(List<uspOuInvoiceDtlQry> lstOuInvoiceDtlQry, OuInvoice ouInvoiceInfo, int userID, int hospitalID, int LocationID, String cancelMemo)
		{
         List<object> _paras = new List<object>();
            // The whole detail list goes in as one element rather than being spread into _paras,
            // so a list of three rows still takes a single slot at index 0.
            _paras.Add(lstOuInvoiceDtlQry);
            _paras.Add(ouInvoiceInfo);
            _paras.Add(userID);
            _paras.Add(hospitalID);
            _paras.Add(LocationID);
            _paras.Add(cancelMemo);
           string[] _pathParameters = null;
          return (ReturnValue)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "CancelInvoice", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// One-argument overload. Its six-argument namesake further down sends the same operation
		/// name with six separate values, so a request from this method is told apart only by
		/// having a single element.
		/// </summary>
		public ReturnValue SaveToothCase(PMSaveRecordInfo parameter)
		{
         List<object> _paras = new List<object>();
            _paras.Add(parameter);
           string[] _pathParameters = null;
          return (ReturnValue)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "SaveToothCase", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Returns one OuInvoice for the patient and location. A null response is passed back as
		/// null with no exception.
		/// </summary>
		public OuInvoice GetOuInvoiceMax(int patId, int locationid)
		{
         List<object> _paras = new List<object>();
            _paras.Add(patId);
            _paras.Add(locationid);
           string[] _pathParameters = null;
          return (OuInvoice)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetOuInvoiceMax", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Same argument shape as GetUspOuInvoiceDtl but with a different result type. A wrong
		/// operation name here would show up only as a failing cast at runtime, not as a compile
		/// error.
		/// </summary>
		public List<uspOuInvoiceInvItemGoupSumQry> GetOuInvoiceInvItemGoupSum(int invoID)
		{
         List<object> _paras = new List<object>();
            _paras.Add(invoID);
           string[] _pathParameters = null;
          return (List<uspOuInvoiceInvItemGoupSumQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetOuInvoiceInvItemGoupSum", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Overloaded with a four-argument method under the same operation name string. Here the
		/// list is [PatId, LocationId], there it is [PatId, BeginTime, EndTime, InvoNo], so index 1
		/// holds an int in one request and a DateTime in the other.
		/// </summary>
		public List<UspPatInvoiceInfo> GetPatInvoiceInfoByPatId(int PatId, int LocationId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(PatId);
            _paras.Add(LocationId);
           string[] _pathParameters = null;
          return (List<UspPatInvoiceInfo>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetPatInvoiceInfoByPatId", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// InvoNo may be null or empty and is forwarded unchanged. BeginTime and EndTime are
		/// likewise sent in whatever order the caller supplies them.
		/// </summary>
		public List<UspPatInvoiceInfo> GetPatInvoiceInfoByPatId(int PatId, DateTime BeginTime, DateTime EndTime, String InvoNo)
		{
         List<object> _paras = new List<object>();
            _paras.Add(PatId);
            _paras.Add(BeginTime);
            _paras.Add(EndTime);
            _paras.Add(InvoNo);
           string[] _pathParameters = null;
          return (List<UspPatInvoiceInfo>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetPatInvoiceInfoByPatId", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// All filters travel inside the single PMArrearageInvoice object. GetChargeInvoiceOftally
		/// sends the same object type plus a Boolean as a second element.
		/// </summary>
		public List<uspHisOuPatientQry> GetChargeInvoiceOfArrearage(PMArrearageInvoice param)
		{
         List<object> _paras = new List<object>();
            _paras.Add(param);
           string[] _pathParameters = null;
          return (List<uspHisOuPatientQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetChargeInvoiceOfArrearage", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// The cast unboxes to Boolean, so a null result throws instead of reading as false. A
		/// false return and an exception are therefore distinct outcomes for the caller.
		/// </summary>
		public Boolean UpdateOuInvoice(int invoceId, int userId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(invoceId);
            _paras.Add(userId);
           string[] _pathParameters = null;
          return (Boolean)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "UpdateOuInvoice", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// The four Boolean flags are boxed and appended after the query object in the order
		/// canSeeIllness, isObsolete, isVerify, isNoVerify. They share one type, so swapping two at
		/// a call site compiles and passes the cast yet puts the flags in the wrong positions.
		/// </summary>
		public List<uspOuInvoiceQry> GetOuInvoiceList(PMDocumentQuery pmDocumentQuery, Boolean canSeeIllness, Boolean isObsolete, Boolean isVerify, Boolean isNoVerify)
		{
         List<object> _paras = new List<object>();
            _paras.Add(pmDocumentQuery);
            _paras.Add(canSeeIllness);
            _paras.Add(isObsolete);
            _paras.Add(isVerify);
            _paras.Add(isNoVerify);
           string[] _pathParameters = null;
          return (List<uspOuInvoiceQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetOuInvoiceList", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Uses the same PMDocumentQuery type as GetOuInvoiceList but sends it alone, without the
		/// four flags, so the list has one element instead of five.
		/// </summary>
		public List<uspOuInvoiceDtlQry> LoadOuInvoiceDtl(PMDocumentQuery pmDocumentQuery)
		{
         List<object> _paras = new List<object>();
            _paras.Add(pmDocumentQuery);
           string[] _pathParameters = null;
          return (List<uspOuInvoiceDtlQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "LoadOuInvoiceDtl", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Returns the same uspHisOuPatientQry type as LoaduspHisOuPatientByInvoice, but keyed by
		/// an int, not by a string. A null response comes back as null.
		/// </summary>
		public uspHisOuPatientQry GetHisOuPatientByMzRegID(int mzregId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(mzregId);
           string[] _pathParameters = null;
          return (uspHisOuPatientQry)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetHisOuPatientByMzRegID", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// The name is sent unchanged: the proxy adds no wildcard, trimming or length limit, and a
		/// null name becomes a null element at index 0.
		/// </summary>
		public List<uspHisOuPatientQry> GetPatientByName(String name)
		{
         List<object> _paras = new List<object>();
            _paras.Add(name);
           string[] _pathParameters = null;
          return (List<uspHisOuPatientQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetPatientByName", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Takes the invoice number as a string, the same kind of key FindInvoiceByInvoNo sends,
		/// and returns the BsPayWay list exactly as received.
		/// </summary>
		public List<BsPayWay> GetPayWayByInvoId(String invoNo)
		{
         List<object> _paras = new List<object>();
            _paras.Add(invoNo);
           string[] _pathParameters = null;
          return (List<BsPayWay>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetPayWayByInvoId", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Casting does not copy, so the caller receives the list object produced by RequseteWeb.
		/// This proxy keeps no reference to it afterwards.
		/// </summary>
		public List<OuCommunicateLog> GetPatientCommunicateLog(int PatId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(PatId);
           string[] _pathParameters = null;
          return (List<OuCommunicateLog>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetPatientCommunicateLog", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Sends [invoId, payWay] and unboxes the result to double, so a null result throws at the
		/// cast. payWay is a free string and is not checked against the list GetPayWayByInvoId
		/// returns.
		/// </summary>
		public Double GetAmountByInvoIDPayWayName(int invoId, String payWay)
		{
         List<object> _paras = new List<object>();
            _paras.Add(invoId);
            _paras.Add(payWay);
           string[] _pathParameters = null;
          return (Double)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetAmountByInvoIDPayWayName", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Two-argument overload of GetTreatmentItems. The one-argument overload near the end of
		/// the class sends only feeMzId, so the list here is [feeMzId, locationId] and there it is
		/// [feeMzId].
		/// </summary>
		public List<BsItem> GetTreatmentItems(int feeMzId, int locationId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(feeMzId);
            _paras.Add(locationId);
           string[] _pathParameters = null;
          return (List<BsItem>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetTreatmentItems", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// sex is a string forwarded as is. The one-argument overload sends [sex] alone, so locid
		/// at index 1 is what separates the two requests.
		/// </summary>
		public List<BsItem> GetTJItems(String sex, int locid)
		{
         List<object> _paras = new List<object>();
            _paras.Add(sex);
            _paras.Add(locid);
           string[] _pathParameters = null;
          return (List<BsItem>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetTJItems", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Sends four values in this order: locationID, isCharge, beginDate, endDate.
		/// GetFollowPatientQuery puts its dates first and its location after them, so code that
		/// builds requests for both methods cannot reuse one ordering.
		/// </summary>
		public List<uspHisOuPatientQry> LoadAllChargePatient(int locationID, Boolean isCharge, DateTime beginDate, DateTime endDate)
		{
         List<object> _paras = new List<object>();
            _paras.Add(locationID);
            _paras.Add(isCharge);
            _paras.Add(beginDate);
            _paras.Add(endDate);
           string[] _pathParameters = null;
          return (List<uspHisOuPatientQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "LoadAllChargePatient", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// One-argument overload. The two-argument overload further down appends vipCardID at index
		/// 1 under the same operation name.
		/// </summary>
		public List<OuInvoiceDtl> GetSaveLstOuInvoiceDtl(int mzregid)
		{
         List<object> _paras = new List<object>();
            _paras.Add(mzregid);
           string[] _pathParameters = null;
          return (List<OuInvoiceDtl>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetSaveLstOuInvoiceDtl", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Same parameter type, list shape and result type as SaveOuBalance; only the operation
		/// name string differs.
		/// </summary>
		public ReturnValue SaveCharge(PMSaveBalanceInfo BalanceInfo)
		{
         List<object> _paras = new List<object>();
            _paras.Add(BalanceInfo);
           string[] _pathParameters = null;
          return (ReturnValue)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "SaveCharge", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// One-argument overload. The three-argument overload sends [invoID, IsVip, patID], so this
		/// request differs only by leaving out the last two elements.
		/// </summary>
		public List<uspSettlementBill> GetSettlementBill(int invoID)
		{
         List<object> _paras = new List<object>();
            _paras.Add(invoID);
           string[] _pathParameters = null;
          return (List<uspSettlementBill>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetSettlementBill", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// lsRepType is a plain int with no enum or range check in this proxy. Any value, including
		/// zero or a negative, goes out at index 1.
		/// </summary>
		public List<uspOuInvoiceDtlQry> GetRecipe(int mzregID, int lsRepType)
		{
         List<object> _paras = new List<object>();
            _paras.Add(mzregID);
            _paras.Add(lsRepType);
           string[] _pathParameters = null;
          return (List<uspOuInvoiceDtlQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetRecipe", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Takes the same PMArrearageInvoice as GetChargeInvoiceOfArrearage, with IsCheckedtally
		/// added at index 1, and sends it under its own operation name.
		/// </summary>
		public List<uspHisOuPatientQry> GetChargeInvoiceOftally(PMArrearageInvoice param, Boolean IsCheckedtally)
		{
         List<object> _paras = new List<object>();
            _paras.Add(param);
            _paras.Add(IsCheckedtally);
           string[] _pathParameters = null;
          return (List<uspHisOuPatientQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetChargeInvoiceOftally", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// All cancellation details travel inside one PMCancelCharge object. The CancelInvoice
		/// overloads instead spread theirs over five or six positional values.
		/// </summary>
		public ReturnValue CancelChargeNew(PMCancelCharge pMCancelCharge)
		{
         List<object> _paras = new List<object>();
            _paras.Add(pMCancelCharge);
           string[] _pathParameters = null;
          return (ReturnValue)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "CancelChargeNew", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Looks up TjItemRecord rows by one int. GetLstTjItemRecordByZuHeId returns the same type
		/// from two strings.
		/// </summary>
		public List<TjItemRecord> GetLstTjItemRecordByMzRegId(int mzregID)
		{
         List<object> _paras = new List<object>();
            _paras.Add(mzregID);
           string[] _pathParameters = null;
          return (List<TjItemRecord>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetLstTjItemRecordByMzRegId", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Both arguments are strings, zuHeId first and sex second. Because they share a type,
		/// reversing them at a call site compiles without warning.
		/// </summary>
		public List<TjItemRecord> GetLstTjItemRecordByZuHeId(String zuHeId, String sex)
		{
         List<object> _paras = new List<object>();
            _paras.Add(zuHeId);
            _paras.Add(sex);
           string[] _pathParameters = null;
          return (List<TjItemRecord>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetLstTjItemRecordByZuHeId", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Takes no inputs and sends an empty list, the same pattern as LoadChargePatientInvoce.
		/// </summary>
		public List<BsSpecialist> GetLstBsSpecialist()
		{
         List<object> _paras = new List<object>();
           string[] _pathParameters = null;
          return (List<BsSpecialist>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetLstBsSpecialist", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Sends four elements: records at 0, images at 1, mzregid at 2 and code at 3. Each list
		/// takes one slot whatever its length, and an empty lstImages goes out as an empty list,
		/// not as null.
		/// </summary>
		public ReturnValue SaveLstTjItemRecord(List<TjItemRecord> lstTjRecord, List<ToothImage> lstImages, int mzregid, int code)
		{
         List<object> _paras = new List<object>();
            _paras.Add(lstTjRecord);
            _paras.Add(lstImages);
            _paras.Add(mzregid);
            _paras.Add(code);
           string[] _pathParameters = null;
          return (ReturnValue)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "SaveLstTjItemRecord", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Takes one location id and returns BsXdRp. GetXdRpDtlToBsItem, near the end of the class,
		/// takes no location and returns BsItem.
		/// </summary>
		public List<BsXdRp> GetlstBsXdRpItems(int locaId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(locaId);
           string[] _pathParameters = null;
          return (List<BsXdRp>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetlstBsXdRpItems", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// The default of 0 converts implicitly to the enum's zero value, so GetOuInvoiceAccount(5)
		/// sends [5, (EnumGetArrearsType)0]. A caller holding an IOuChargeService reference gets
		/// the interface declaration's default instead, because C# takes optional values from the
		/// call's static type. A null double result throws at the cast.
		/// </summary>
		public Double GetOuInvoiceAccount(int patId, EnumGetArrearsType type = 0)
		{
         List<object> _paras = new List<object>();
            _paras.Add(patId);
            // The enum value is boxed with its enum type, not as int.
            _paras.Add(type);
           string[] _pathParameters = null;
          return (Double)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetOuInvoiceAccount", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Returns UspMedicalRecord rows for one patient id. The id is not checked for being
		/// positive, so 0 is sent as it is.
		/// </summary>
		public List<UspMedicalRecord> GetMyMedicalRecord(int patid)
		{
         List<object> _paras = new List<object>();
            _paras.Add(patid);
           string[] _pathParameters = null;
          return (List<UspMedicalRecord>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetMyMedicalRecord", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Takes the same single PatId as GetBeforePatHistory but returns ToothEmr rather than
		/// ToothCaseHistory. The cast on the list type is the only runtime check that the service
		/// answered with the expected type.
		/// </summary>
		public List<ToothEmr> GetBeforeHistory(int PatId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(PatId);
           string[] _pathParameters = null;
          return (List<ToothEmr>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetBeforeHistory", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// The ToothCaseHistory type returned here is also the type the six-argument SaveToothCase
		/// takes as its second argument.
		/// </summary>
		public List<ToothCaseHistory> GetBeforePatHistory(int PatId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(PatId);
           string[] _pathParameters = null;
          return (List<ToothCaseHistory>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetBeforePatHistory", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Returns a FollowPatient from the response and copies nothing from it back into the
		/// followPatient argument, so callers must read the return value. lstVoice is typed
		/// List&lt;ToothImage&gt; and goes at index 1.
		/// </summary>
		public FollowPatient SaveFollowPatient(FollowPatient followPatient, List<ToothImage> lstVoice)
		{
         List<object> _paras = new List<object>();
            _paras.Add(followPatient);
            _paras.Add(lstVoice);
           string[] _pathParameters = null;
          return (FollowPatient)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "SaveFollowPatient", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// kcUp and kcDown are two ints side by side at indexes 2 and 3. Swapping them compiles and
		/// passes the cast, so their order must be kept by hand.
		/// </summary>
		public List<BsItem> GetChargeItems(int feeMzId, int houseId, int kcUp, int kcDown)
		{
         List<object> _paras = new List<object>();
            _paras.Add(feeMzId);
            _paras.Add(houseId);
            _paras.Add(kcUp);
            _paras.Add(kcDown);
           string[] _pathParameters = null;
          return (List<BsItem>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetChargeItems", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Takes a single PatId. A null response passes through the cast as a null list, as in the
		/// other list queries.
		/// </summary>
		public List<uspWorkSheetQry> GetUspWorkSheetQryList(int PatId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(PatId);
           string[] _pathParameters = null;
          return (List<uspWorkSheetQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetUspWorkSheetQryList", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Sends six values at indexes 0 to 5: isAdd, the case history, its images, the follow
		/// plan, IsfollowPlan and hosinfo. The two Booleans at 0 and 4 keep their meaning only by
		/// position. followPlan is added whatever IsfollowPlan is, and a null followPlan becomes a
		/// null element.
		/// </summary>
		public ReturnValue SaveToothCase(Boolean isAdd, ToothCaseHistory toothCaseHistoryInfo, List<ToothImage> lstToothImage, FollowPatient followPlan, Boolean IsfollowPlan, OuHosInfo hosinfo)
		{
         List<object> _paras = new List<object>();
            _paras.Add(isAdd);
            _paras.Add(toothCaseHistoryInfo);
            _paras.Add(lstToothImage);
            _paras.Add(followPlan);
            _paras.Add(IsfollowPlan);
            _paras.Add(hosinfo);
           string[] _pathParameters = null;
          return (ReturnValue)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "SaveToothCase", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// IsVip at index 1 and patID at 2 extend the one-argument request. Passing false and 0
		/// still sends three elements, a different request from the one-argument overload.
		/// </summary>
		public List<uspSettlementBill> GetSettlementBill(int invoID, Boolean IsVip, int patID)
		{
         List<object> _paras = new List<object>();
            _paras.Add(invoID);
            _paras.Add(IsVip);
            _paras.Add(patID);
           string[] _pathParameters = null;
          return (List<uspSettlementBill>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetSettlementBill", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Five-value form without a location; the six-argument overload above shows how the
		/// positions shift. cancelMemo may be null or empty and is forwarded unchanged.
		/// </summary>
		public ReturnValue CancelInvoice(List<uspOuInvoiceDtlQry> lstOuInvoiceDtlQry, OuInvoice ouInvoiceInfo, int userID, int hospitalID, String cancelMemo)
		{
         List<object> _paras = new List<object>();
            _paras.Add(lstOuInvoiceDtlQry);
            _paras.Add(ouInvoiceInfo);
            _paras.Add(userID);
            _paras.Add(hospitalID);
            _paras.Add(cancelMemo);
           string[] _pathParameters = null;
          return (ReturnValue)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "CancelInvoice", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// The third method that sends a lone ouHosInfoID and expects
		/// List&lt;uspOuInvoiceDtlQry&gt;. It differs from LoadRecipeByInvoceId and
		/// GetRecipeChargeInfo only in its operation name.
		/// </summary>
		public List<uspOuInvoiceDtlQry> LoadRecipeChargeInfo2(int ouHosInfoID)
		{
         List<object> _paras = new List<object>();
            _paras.Add(ouHosInfoID);
           string[] _pathParameters = null;
          return (List<uspOuInvoiceDtlQry>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "LoadRecipeChargeInfo2", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// vipCardID is appended after mzregid. With mzregid 42, passing 0 for vipCardID still
		/// yields [42, 0], not the one-argument request [42].
		/// </summary>
		public List<OuInvoiceDtl> GetSaveLstOuInvoiceDtl(int mzregid, int vipCardID)
		{
         List<object> _paras = new List<object>();
            _paras.Add(mzregid);
            _paras.Add(vipCardID);
           string[] _pathParameters = null;
          return (List<OuInvoiceDtl>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetSaveLstOuInvoiceDtl", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Sends sex alone, without the location the two-argument overload adds at index 1.
		/// </summary>
		public List<BsItem> GetTJItems(String sex)
		{
         List<object> _paras = new List<object>();
            _paras.Add(sex);
           string[] _pathParameters = null;
          return (List<BsItem>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetTJItems", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Sends [feeMzId] only, without the locationId the two-argument overload appends.
		/// </summary>
		public List<BsItem> GetTreatmentItems(int feeMzId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(feeMzId);
           string[] _pathParameters = null;
          return (List<BsItem>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetTreatmentItems", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Takes no parameters and returns BsItem, the same element type as GetChargeItems and
		/// GetTJItems, so callers can combine these results with theirs without conversion.
		/// </summary>
		public List<BsItem> GetTjPackageDtlToBsItem()
		{
         List<object> _paras = new List<object>();
           string[] _pathParameters = null;
          return (List<BsItem>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetTjPackageDtlToBsItem", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		/// <summary>
		/// Parameterless counterpart of GetlstBsXdRpItems that returns BsItem instead of BsXdRp,
		/// sending an empty list and no location filter.
		/// </summary>
		public List<BsItem> GetXdRpDtlToBsItem()
		{
         List<object> _paras = new List<object>();
           string[] _pathParameters = null;
          return (List<BsItem>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetXdRpDtlToBsItem", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

    }
}
