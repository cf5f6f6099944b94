/*
 * Implements IServicesOuPatient by sending each call as a request to a web URL instead of doing
 * any work in this class. Every method packs its arguments into an object list in the order of its
 * parameters. It then passes that list to TheReQuseter.RequseteWeb, together with the ApiTypeMap
 * key, the interface name, a method-name string and a URL from base.GetOneUrl(), and casts the
 * returned object to the interface's return type. The methods here keep no state of their own, so
 * they are independent of one another and can be called in any order. Exceptions from the request
 * or from the cast reach the caller unchanged.
 */
namespace Proxy_AlneDor.IServices.OuSystem {
    
    
    /// <summary>
    /// 门诊系统服务接口
    /// </summary>
    public partial class ProxyFor_IServicesOuPatient : WebBridgeEndpoint.ProxyBase, AlneDor.IServices.OuSystem.IServicesOuPatient {
        
        /// <summary>
        /// 根据卡类型的卡号，查询对应用户的信息
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.BsPatient> SelectByCardNo(string cardNo, bool isGetByIDcard) {
            #region Params
// The list is positional, so cardNo goes first and isGetByIDcard second, matching the interface
// signature. The bool is boxed when added, so later changes to the caller's variable do not affect
// this request.
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( cardNo);
_parameters.Add( isGetByIDcard);

// paramsName stays null in every method of this class, so nothing here attaches names to the
// values. Only their order in _parameters tells them apart, which is why the Add calls must follow
// the parameter order.
string[] paramsName = null;


#endregion
try {
// The literal "SelectByCardNo" is what the request names, not the C# method itself. Renaming this
// method without changing the string leaves the request carrying the old name.
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "SelectByCardNo", _parameters, paramsName, base.GetOneUrl());
	// A null result passes through this reference cast as null. A result of any other type throws
	// InvalidCastException here, before the caller sees it.
	return (System.Collections.Generic.List<AlneDor.Model.BsPatient>)_returnValue;
} catch {

// The bare throw rethrows the caught exception with its original stack trace. A failure in
// RequseteWeb or in the cast therefore reaches the caller just as it would with no try block, and
// the same holds for every method below.
throw;
}

        }
        
        /// <summary>
        /// 判断发票号是否被中断了
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue CheckInvoNoHasBeenUse(AlneDor.Model.EnumDefine.GblInvTypeEnum InvoiceType, string invoNo) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// InvoiceType is boxed as its enum type GblInvTypeEnum, not as a plain int, so the list element
// keeps the enum type.
_parameters.Add( InvoiceType);
_parameters.Add( invoNo);

string[] paramsName = null;


#endregion
try {
// base.GetOneUrl() is called again on every request rather than stored by this method, so
// whichever URL the base class returns at call time is the one used.
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "CheckInvoNoHasBeenUse", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 取医生列表
        /// 来自usp_ouDoctor_qry
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.uspOuDoctorQry> GetOuDoctorList(int hospitalID, System.DateTime scheduleDate, int timeSpanID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( hospitalID);
// scheduleDate is a DateTime struct that is copied when boxed, so its time-of-day part and Kind
// are sent exactly as passed. This method does not cut the value down to a date.
_parameters.Add( scheduleDate);
_parameters.Add( timeSpanID);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetOuDoctorList", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.Custom.uspOuDoctorQry>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 门诊挂号查询，按医生挂号类型
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.uspGetDocRegTypeQry> GetUspGetDocRegType(int locationID, int timeSpanID, int doctorID, int regTypeID, System.Nullable<int> weekday, bool addRoomName) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( locationID);
_parameters.Add( timeSpanID);
_parameters.Add( doctorID);
_parameters.Add( regTypeID);
// weekday is Nullable<int>. With no value, boxing adds a null reference to the list; holding 3, it
// adds a boxed int 3, never a boxed Nullable.
_parameters.Add( weekday);
// addRoomName is the sixth and last value. The list holds six entries for this call even when
// weekday is null, because the null still takes its slot.
_parameters.Add( addRoomName);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetUspGetDocRegType", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.Custom.uspGetDocRegTypeQry>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 获取患者信息（加密，代卡类型）
        /// </summary>
        /// <param name="patID">患者id</param>
        /// <returns>患者信息</returns>
        public AlneDor.Model.Custom.uspBsPatient GetUspBsPatient(int patID, int locationID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// This two-value form and the three-value overload further down both send the method name
// "GetUspBsPatient" with the same key and a null paramsName. The count of values (2 here, 3 there)
// is the only difference between the two requests.
_parameters.Add( patID);
_parameters.Add( locationID);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetUspBsPatient", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Custom.uspBsPatient)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 检测线上预约重复预约
        /// </summary>
        /// <returns>-1:您已有预约</returns>
        public int CheckPatientRepeatBooking(int patID, int TimeSpanId, int doctorID, System.DateTime PreRegTime) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( patID);
_parameters.Add( TimeSpanId);
_parameters.Add( doctorID);
_parameters.Add( PreRegTime);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "CheckPatientRepeatBooking", _parameters, paramsName, base.GetOneUrl());
	// The (int) cast unboxes, so the result must be a boxed int exactly. A null result throws
	// NullReferenceException, and a boxed long or a string throws InvalidCastException, so there
	// is no fallback value on failure.
	return (int)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 回收站
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.UspRecycleItem> GetUspRecycleItem(System.DateTime begingTime, System.DateTime endTime, string patientName, int doctorId, string category) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( begingTime);
_parameters.Add( endTime);
// patientName and category may be null. A null string is still added as a null element, so
// doctorId and category keep their fourth and fifth positions.
_parameters.Add( patientName);
_parameters.Add( doctorId);
_parameters.Add( category);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetUspRecycleItem", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.Custom.UspRecycleItem>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 删除门诊预约
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DelectOuHosInfo(int ouHosID, int userID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( ouHosID);
_parameters.Add( userID);

string[] paramsName = null;


#endregion
try {
// The ReturnValue comes back as the server produced it, and this method does not inspect it.
// Reading success or failure from that object is left to the caller.
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "DelectOuHosInfo", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 删除患者信息
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DelectBsPatient(int bstID, int userID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( bstID);
_parameters.Add( userID);

string[] paramsName = null;


#endregion
try {
// Same shape as DelectOuHosInfo above, two ints in the same order, but the distinct name string
// keeps the two requests apart even when the IDs are equal.
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "DelectBsPatient", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 使用patId 查询会员账户充值信息
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.UspVIPCardQry> GetuspOuRechargeQryListByPatID(int patID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// A one-element list: patID alone at position 0.
_parameters.Add( patID);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetuspOuRechargeQryListByPatID", _parameters, paramsName, base.GetOneUrl());
	// A cast to List<UspVIPCardQry> succeeds only if the returned object is that list type itself.
	// For example, a List<object> whose items are all UspVIPCardQry still throws
	// InvalidCastException, because generic lists are not converted by a cast.
	return (System.Collections.Generic.List<AlneDor.Model.Custom.UspVIPCardQry>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 根据VipCardID获取相应的积分信息
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.VipIntegral> GetLstVipIntegralListByCardID(int cardId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( cardId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetLstVipIntegralListByCardID", _parameters, paramsName, base.GetOneUrl());
	// Returns a list of VipIntegral objects for the given cardId. An empty list and a null result
	// both pass the cast, so callers may need to handle both.
	return (System.Collections.Generic.List<AlneDor.Model.VipIntegral>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 保存VIP会员数据
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveVipInfo(AlneDor.Model.VipCard vipCard, System.Collections.Generic.List<AlneDor.Model.VipReckoningCharge> lstVipReckoningCharge, AlneDor.Model.OuRecharge ouRecharge, AlneDor.Model.VipIntegral myVipIntegral, AlneDor.Model.VipIntegral introVipIntegral, AlneDor.Model.BsPatient bsPatient, AlneDor.Model.BsPatient currentPatient, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>> delBindingList, System.Collections.Generic.List<AlneDor.Model.VipBinding> saveBindingList, System.Collections.Generic.List<AlneDor.Model.VipCard> lstSaveVipCard, int userID, string userName, string hostName, string ip) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// Fourteen values are sent in this exact order. Objects such as vipCard, bsPatient and
// currentPatient are added as references, and one that is null still takes its slot, so no later
// value shifts position.
_parameters.Add( vipCard);
_parameters.Add( lstVipReckoningCharge);
_parameters.Add( ouRecharge);
_parameters.Add( myVipIntegral);
_parameters.Add( introVipIntegral);
_parameters.Add( bsPatient);
_parameters.Add( currentPatient);
// delBindingList holds KeyValuePair<int, string> items. Add stores the list reference itself, so
// the caller's own list object is what RequseteWeb receives.
_parameters.Add( delBindingList);
_parameters.Add( saveBindingList);
_parameters.Add( lstSaveVipCard);
// userID, userName, hostName and ip come last, after all ten data arguments, at positions 10 to 13
// counting from zero.
_parameters.Add( userID);
_parameters.Add( userName);
_parameters.Add( hostName);
_parameters.Add( ip);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "SaveVipInfo", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 当前会员卡的结转信息
        /// </summary>
        /// <param name="vccId">卡id</param>
        public System.Collections.Generic.List<AlneDor.Model.VipReckoningCharge> GetVipReckoningChargeListByVccID(int vccId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// Sends vccId under the name "GetVipReckoningChargeListByVccID". GetVipReckoningChargeListByCardId
// below has the same argument and result types but its own name string, so the same int can mean a
// different lookup on each.
_parameters.Add( vccId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetVipReckoningChargeListByVccID", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.VipReckoningCharge>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 获取结转信息
        /// </summary>
        /// <param name="cardId">会员VIPCartId</param>
        public System.Collections.Generic.List<AlneDor.Model.VipReckoningCharge> GetVipReckoningChargeListByCardId(int cardId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// Same single-int list as GetVipReckoningChargeListByVccID; only the method-name string in the
// request differs.
_parameters.Add( cardId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetVipReckoningChargeListByCardId", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.VipReckoningCharge>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 根据vipCardId获取会员卡信息
        /// </summary>
        public AlneDor.Model.VipCard GetLstVipCardInfo(int cardId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( cardId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetLstVipCardInfo", _parameters, paramsName, base.GetOneUrl());
	// The result is cast to one VipCard, not a list. If a list comes back, this cast throws
	// InvalidCastException.
	return (AlneDor.Model.VipCard)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 保存会员收费与使用配置
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveVipChargeConfig(AlneDor.Model.VipChargeConfig vipChargeConfig, System.Collections.Generic.List<AlneDor.Model.VipChargeItem> lstVipChargeItem) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// vipChargeConfig comes before lstVipChargeItem; both are sent in one request.
_parameters.Add( vipChargeConfig);
_parameters.Add( lstVipChargeItem);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "SaveVipChargeConfig", _parameters, paramsName, base.GetOneUrl());
	// The ReturnValue is passed back without checks, so a save failure reported in that object
	// goes unnoticed unless the caller reads it.
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 返回会员卡某次的消费或者充值记录
        /// </summary>
        public AlneDor.Model.Parameter.PMVIPConsumingRecords GetVIPConsumingRecordsByVIPCardID(int vipCardID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( vipCardID);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetVIPConsumingRecordsByVIPCardID", _parameters, paramsName, base.GetOneUrl());
	// The result is cast to the single PMVIPConsumingRecords type, so one object comes back for
	// the card rather than a list.
	return (AlneDor.Model.Parameter.PMVIPConsumingRecords)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 保存新卡（补换卡）
        /// </summary>
        /// <param name="vipCard">会员卡信息</param>
        /// <param name="vipCardLog">卡日志</param>
        /// <returns>返回操作</returns>
        public AlneDor.Model.Parameter.ReturnValue SaveNewCard(AlneDor.Model.VipCard vipCard, AlneDor.Model.VipCardLog vipCardLog) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// vipCard precedes vipCardLog. Both objects go into the list by reference, in one request.
_parameters.Add( vipCard);
_parameters.Add( vipCardLog);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "SaveNewCard", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 获取会员卡充值消费充返记录，要使用
        /// 来自usp_ouRecharge_upd
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.OuRecharge> GetOuRechargeListByVipCardID(int vipCardID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// vipCardID alone at position 0. Although the result holds OuRecharge rows, the request name here
// differs from any recharge save call, so it only reads.
_parameters.Add( vipCardID);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetOuRechargeListByVipCardID", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.OuRecharge>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 根据VipCardID或patID获取会员卡
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.VipCard> GetLstVipCardByPatIDOrVipCardID(int patID, int vipCardID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// Both IDs are always sent, patID first and vipCardID second. This method does not choose between
// them, so a 0 passed for either is sent as 0, and any choice is left to the receiving side.
_parameters.Add( patID);
_parameters.Add( vipCardID);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetLstVipCardByPatIDOrVipCardID", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.VipCard>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 更新VIPCard表状态(调用了存储过程进行身份验证，可能会抛出异常)
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue UpdateVipCardStatus(int vipCardID, int operID, int cardStatus) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// cardStatus is sent as a raw int in third place, after vipCardID and operID. This method does no
// range check on it.
_parameters.Add( vipCardID);
_parameters.Add( operID);
_parameters.Add( cardStatus);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "UpdateVipCardStatus", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 发送短信
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SendLstTimingMessage(AlneDor.Model.TimingSendTask timingSendTask, System.Collections.Generic.List<AlneDor.Model.TimingMessage> lstTimingMessage) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// The task object goes first and the message list second. An empty lstTimingMessage is still sent
// as an empty list, not as null.
_parameters.Add( timingSendTask);
_parameters.Add( lstTimingMessage);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "SendLstTimingMessage", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 删除结转
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DeleteVipReckoningCharge(AlneDor.Model.VipCard vipCard, AlneDor.Model.VipReckoningCharge info, AlneDor.Model.LogFieldChanged log) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// Three objects in order: the card, the reckoning record, then the log entry. A null log is added
// as a null element and keeps the third slot.
_parameters.Add( vipCard);
_parameters.Add( info);
_parameters.Add( log);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "DeleteVipReckoningCharge", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 获取时间段内，该科室的发药记录  20161121 
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.OuDrugDistribute> GetOuDrugDistributeListByDate(System.DateTime startDate, System.DateTime endDate, int locationid) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// Dates are sent as passed. A reversed range, where startDate is later than endDate, goes out
// unchanged, since no comparison is made here.
_parameters.Add( startDate);
_parameters.Add( endDate);
_parameters.Add( locationid);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetOuDrugDistributeListByDate", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.OuDrugDistribute>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 门诊发药查询(药品相关查询都在这个存储过程里)
        /// </summary>
        public AlneDor.Model.Custom.DrugDistributeAll GetDrugDistributeAll(System.DateTime startDate, System.DateTime endDate, int locationId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// Same three values in the same order as GetOuDrugDistributeListByDate, but a different name
// string and a single DrugDistributeAll result instead of a list.
_parameters.Add( startDate);
_parameters.Add( endDate);
_parameters.Add( locationId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetDrugDistributeAll", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Custom.DrugDistributeAll)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 发药的药品明细
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.UspDistributeMedicine> GetMedicineDetailsByRecipeIdlist(int hosid, int InvoId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// hosid at position 0 and InvoId at position 1. Swapping the arguments at a call site swaps them
// in the request, since both are plain ints.
_parameters.Add( hosid);
_parameters.Add( InvoId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetMedicineDetailsByRecipeIdlist", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.Custom.UspDistributeMedicine>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 返回详情列表
        /// </summary>
        /// <param name="recipeId">门诊处方ID</param>
        public System.Collections.Generic.List<AlneDor.Model.OuRecipeDtl> GetByRecipeId(int recipeId, int InvoId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// recipeId first, then InvoId. As with the call above, two ints of the same type are told apart
// only by their order.
_parameters.Add( recipeId);
_parameters.Add( InvoId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetByRecipeId", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.OuRecipeDtl>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 保存发药记录，修改门诊处方明细状态  20161118  保存发药
        /// </summary>
        /// <param name="isDistributed">true代表发药，false代表退药</param>
        public AlneDor.Model.Parameter.ReturnValue DealOuDrugDistribute(bool isDistributed, System.Collections.Generic.List<AlneDor.Model.OuDrugDistribute> lstOuDrugDistribute, int userID, int DiagnDept) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// The flag leads the list. The same name string serves both directions, so the value at position 0
// is all that separates a dispensing request from a return.
_parameters.Add( isDistributed);
_parameters.Add( lstOuDrugDistribute);
_parameters.Add( userID);
_parameters.Add( DiagnDept);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "DealOuDrugDistribute", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 获得单个单据的明细
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.QSBillInfoQry> GetStockReqdtlByBillId(int BillId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// BillId alone at position 0. The result type QSBillInfoQry must match exactly for the list cast
// to succeed.
_parameters.Add( BillId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetStockReqdtlByBillId", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.Custom.QSBillInfoQry>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 门诊执行查询
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.UspOuExecute> GetExecuteDtlList(int mzRegId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// mzRegId alone at position 0, sent as passed with no check for 0 or negative values.
_parameters.Add( mzRegId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetExecuteDtlList", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.Custom.UspOuExecute>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 门诊处方执行
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DealOuExecute(AlneDor.Model.OuExecute info, string memo) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// info goes first and memo second. A null memo is still added, so the list always has two entries.
_parameters.Add( info);
_parameters.Add( memo);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "DealOuExecute", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 门诊检验数据存储
        /// </summary>
        /// <param name="id">处方或明细id</param>
        /// <param name="status">0:保存，1停止，2取消停止，4作废，8确认，9取消确认，5打印，6取消打印</param>
        /// <param name="userId">操作员</param>
        public AlneDor.Model.Parameter.ReturnValue SaveOrderStatus(int id, int status, int userId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( id);
// status is sent as a raw int. A value outside the documented codes, such as 3 or 7, is not
// rejected here and reaches the request unchanged.
_parameters.Add( status);
_parameters.Add( userId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "SaveOrderStatus", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 诊疗模板表
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.DiagnosisTempate> GetDiagnosisList(int mzRegId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// Sends the same single mzRegId shape as GetExecuteDtlList, but under the name "GetDiagnosisList",
// with a DiagnosisTempate list expected back.
_parameters.Add( mzRegId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetDiagnosisList", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.DiagnosisTempate>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 保存处方执行表
        /// </summary>
        /// <param name="recipeExecuteDtl">execuState：0未执行，1已执行</param>
        public string SaveOuRecipeDtl(System.Collections.Generic.List<AlneDor.Model.OuRecipeDtl> recipeExecuteDtl, int operID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// The list reference is added as is, so any changes the caller makes to the list before
// RequseteWeb runs would be visible in the request. operID follows in second place.
_parameters.Add( recipeExecuteDtl);
_parameters.Add( operID);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "SaveOuRecipeDtl", _parameters, paramsName, base.GetOneUrl());
	// The (string) cast lets null through as null. Any non-string result, such as a boxed int,
	// throws InvalidCastException.
	return (string)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 获取患者信息（加密，代卡类型）
        /// </summary>
        /// <param name="patID">患者id</param>
        /// <returns>患者信息</returns>
        public AlneDor.Model.Custom.uspBsPatient GetUspBsPatient(int patID, int locationID, int mzregid) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( patID);
_parameters.Add( locationID);
// mzregid is the third value, which is the only difference from the two-value GetUspBsPatient
// request, since both use the same method-name string.
_parameters.Add( mzregid);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetUspBsPatient", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Custom.uspBsPatient)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 插入两条OuRecharge记录
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue AddDoubleOuRecharge(AlneDor.Model.OuRecharge fromOuRecharge, AlneDor.Model.OuRecharge toOuRecharge) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
// fromOuRecharge is sent before toOuRecharge. Both share the OuRecharge type, so swapping them at
// a call site swaps their roles in the request without any error here.
_parameters.Add( fromOuRecharge);
_parameters.Add( toOuRecharge);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "AddDoubleOuRecharge", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
    }
}
