/*
 * Implements the patient-business interface by forwarding each call instead of doing the work
 * locally. Every method copies its arguments, in declaration order, into a new List<object>. It
 * passes that list to TheReQuseter.RequseteWeb along with ApiTypeMap.MapConfigKey, the interface's
 * full name as a string literal, the method's own name as a string literal, a null specifiedUrl
 * and the value of GetOneUrl(). The returned object is cast straight to the declared return type,
 * so the type that comes back must match it exactly. No state is kept between calls, and the two
 * suppressed warnings are restored after the class, so the suppression covers this file only.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace Proxy_AlneDor.IBusiness.OuSystem
{
    using System.Collections.Generic;

    public partial class ProxyFor_IOuPatientBusiness : WebBridgeEndpoint.ProxyBase, global::AlneDor.IBusiness.OuSystem.IOuPatientBusiness
    {
        /// <summary>
        /// Sends two items: the patient at index 0 and the disease list at index 1. Both are
        /// references, so the list holds the caller's own objects rather than copies. A null result
        /// casts to a null ReturnValue without throwing.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SavePatientEx(global::AlneDor.Model.BsPatient infoBsPatient, System.Collections.Generic.List<global::AlneDor.Model.BsPatDisease> list)
        {
            // The argument list is local to this call, so two calls running at once never share or
            // overwrite each other's arguments.
            List<object> _Param = new List<object>();
            _Param.Add(infoBsPatient);
            _Param.Add(list);
            // No explicit URL list is passed here or in any other method of this class. The last
            // argument, GetOneUrl(), is evaluated again on every call rather than cached.
            string[] specifiedUrl = null;
            // The interface name and "SavePatientEx" are literals. Renaming the C# method or
            // interface does not change what is sent, so these strings must be kept in step with
            // the declarations by hand.
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SavePatientEx", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends [time, cardNo]. The DateTime is a value type and is boxed when added, so the list
        /// holds its own copy. A null cardNo is added as a null element, not skipped, so the list
        /// still has two items.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetPreOuHosInfoList(System.DateTime time, string cardNo)
        {
            List<object> _Param = new List<object>();
            _Param.Add(time);
            _Param.Add(cardNo);
            string[] specifiedUrl = null;
            // If the result is not exactly a List<OuHosInfo>, the cast throws
            // InvalidCastException. A null result casts to null, so callers have to handle a null
            // list as well as an empty one.
            return (List<AlneDor.Model.OuHosInfo>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetPreOuHosInfoList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Three items at indexes 0, 1 and 2: condition, time, locationId. The list carries no
        /// names, so only position identifies each value. Swapping two Add calls would still
        /// compile but would send the values in the wrong slots.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.BsPatient> GetNewAddBspatient(string condition, System.DateTime time, int locationId)
        {
            List<object> _Param = new List<object>();
            _Param.Add(condition);
            _Param.Add(time);
            _Param.Add(locationId);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.BsPatient>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetNewAddBspatient", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends a one-item list holding the query object. Any filter fields travel inside
        /// pmPatientQuery rather than as separate items.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspBsPatientQry> GetPatientList(global::AlneDor.Model.Parameter.PMPatientQuery pmPatientQuery)
        {
            List<object> _Param = new List<object>();
            _Param.Add(pmPatientQuery);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspBsPatientQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetPatientList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends [patID, regTime]. The int and the DateTime are both boxed into the list.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetOuHosInfoLstByPatID(int patID, System.DateTime regTime)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            _Param.Add(regTime);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.OuHosInfo>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetOuHosInfoLstByPatID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// A single patID is the only item, so _Param.Count is 1.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetHostotyCord(int patID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.OuHosInfo>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetHostotyCord", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// The element type sent back must be exactly IdToothCaseHistory from the Parameter
        /// namespace. A list of any other element type fails the cast.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Parameter.IdToothCaseHistory> GetTmpOuEmr(int patID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Parameter.IdToothCaseHistory>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetTmpOuEmr", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// First of three overloads named GetFollowPatientList. This one sends three items:
        /// beginDate, endDate and LocationID.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.FollowPatient> GetFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int LocationID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(beginDate);
            _Param.Add(endDate);
            _Param.Add(LocationID);
            string[] specifiedUrl = null;
            // The same method-name string is sent by the seven-item and six-item overloads further
            // down. Only the count and types of the items in _Param tell this three-item call
            // apart from them.
            return (List<AlneDor.Model.FollowPatient>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetFollowPatientList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Has the same parameter shape as the three-item GetFollowPatientList. The only difference
        /// in what is sent is the method-name string.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.FollowPatient> GetSpecialPatientList(System.DateTime beginDate, System.DateTime endDate, int LocationID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(beginDate);
            _Param.Add(endDate);
            _Param.Add(LocationID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.FollowPatient>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetSpecialPatientList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Seven items in this order: beginDate, endDate, followStatus, followType, patID, patName,
        /// LocationID. patID sits at index 4 and patName at index 5.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.FollowPatient> SearchFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int followStatus, int followType, int patID, string patName, int LocationID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(beginDate);
            _Param.Add(endDate);
            _Param.Add(followStatus);
            _Param.Add(followType);
            _Param.Add(patID);
            _Param.Add(patName);
            _Param.Add(LocationID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.FollowPatient>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SearchFollowPatientList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Second GetFollowPatientList overload, with seven items. The string
        /// searchFollowTimeQuantum sits at index 3 between ints. The other overloads with the same
        /// name send 3 and 6 items.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.FollowPatient> GetFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int searchFollowOperID, string searchFollowTimeQuantum, int searchFollowType, int searchFollowStatus, int searchFollowWay)
        {
            List<object> _Param = new List<object>();
            _Param.Add(beginDate);
            _Param.Add(endDate);
            _Param.Add(searchFollowOperID);
            _Param.Add(searchFollowTimeQuantum);
            _Param.Add(searchFollowType);
            _Param.Add(searchFollowStatus);
            _Param.Add(searchFollowWay);
            string[] specifiedUrl = null;
            // The string "GetFollowPatientList" is the same as in the other two overloads. What
            // distinguishes this call is the seven-item list with a string at index 3.
            return (List<AlneDor.Model.FollowPatient>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetFollowPatientList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends [bsUser, operID]. The user object goes by reference and the operator id is boxed.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveUser(global::AlneDor.Model.BsUser bsUser, int operID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(bsUser);
            _Param.Add(operID);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveUser", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends password at index 0 and userID at index 1. Both are passed on as received.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue ResetPassWord(string password, int userID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(password);
            _Param.Add(userID);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "ResetPassWord", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends four items. See the note below for their order.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue PayByRecharge(int patID, string cardNo, double amount, int operID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            _Param.Add(cardNo);
            // The order is patient id, card number, amount, operator. The card number is
            // a string and the rest are numbers, apart from the double amount.
            _Param.Add(amount);
            _Param.Add(operID);
            string[] specifiedUrl = null;
            // Returns the ReturnValue object as sent back. The balance itself is read through
            // GetRechargeBalance or GetRechargeBalanceByVipCardID, which return a plain double.
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "PayByRecharge", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends a single log object, so _Param.Count is 1.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveSmsOuCommunicateLogToDatabase(global::AlneDor.Model.OuCommunicateLog infoOuCommunicateLog)
        {
            List<object> _Param = new List<object>();
            _Param.Add(infoOuCommunicateLog);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveSmsOuCommunicateLogToDatabase", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one item, the patient id.
        /// </summary>
        public double GetRechargeBalance(int patID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            string[] specifiedUrl = null;
            // Unboxing with (double) works only if the object is a boxed double. A boxed 12.5
            // double returns 12.5, while a boxed int 12 throws InvalidCastException. A null result
            // throws NullReferenceException instead of returning 0.
            return (double) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetRechargeBalance", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends three items: phone, startTime, endTime. A null phone is still sent as an element
        /// at index 0.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.OuCommunicateLog> GetOuCommunicateLogToHistory(string phone, System.DateTime startTime, System.DateTime endTime)
        {
            List<object> _Param = new List<object>();
            _Param.Add(phone);
            _Param.Add(startTime);
            _Param.Add(endTime);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.OuCommunicateLog>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetOuCommunicateLogToHistory", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Both parameters have the same type, so swapping InformationTmp and DefaultInformationTmp
        /// compiles but reverses their positions. InformationTmp must stay at index 0 and
        /// DefaultInformationTmp at index 1.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveBsInformationTmpByUpdate(global::AlneDor.Model.BsInformationTmp InformationTmp, global::AlneDor.Model.BsInformationTmp DefaultInformationTmp)
        {
            List<object> _Param = new List<object>();
            _Param.Add(InformationTmp);
            _Param.Add(DefaultInformationTmp);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveBsInformationTmpByUpdate", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Takes the same query type as GetPatientList but expects a List&lt;UspOuHosInfoQry&gt;
        /// back. The casts differ, so results of one cannot satisfy the other.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspOuHosInfoQry> GetMedicalRecordList(global::AlneDor.Model.Parameter.PMPatientQuery pmPatientQuery)
        {
            List<object> _Param = new List<object>();
            _Param.Add(pmPatientQuery);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.UspOuHosInfoQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetMedicalRecordList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one emrID. A null result casts to null, so a missing record comes back as null
        /// here rather than as an exception.
        /// </summary>
        public global::AlneDor.Model.Custom.UspMedicalRecord GetMedicalRecordByID(int emrID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(emrID);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Custom.UspMedicalRecord) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetMedicalRecordByID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one ouHosInfoID and casts the result to a single UspOuHosInfoQry, not a list.
        /// </summary>
        public global::AlneDor.Model.Custom.UspOuHosInfoQry GetUspOuHosInfoByID(int ouHosInfoID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(ouHosInfoID);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Custom.UspOuHosInfoQry) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetUspOuHosInfoByID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Third GetFollowPatientList overload, with six items. It returns
        /// List&lt;uspFollowPatient&gt; rather than List&lt;FollowPatient&gt;, so the same
        /// method-name string is expected to yield a different element type here.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspFollowPatient> GetFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int followStatus, int followType, string patName, int LocationID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(beginDate);
            _Param.Add(endDate);
            _Param.Add(followStatus);
            _Param.Add(followType);
            _Param.Add(patName);
            _Param.Add(LocationID);
            string[] specifiedUrl = null;
            // A List<FollowPatient> would fail this cast even though the method name matches the
            // other overloads. The element type must be uspFollowPatient.
            return (List<AlneDor.Model.Custom.uspFollowPatient>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetFollowPatientList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends [patID, locationID] and casts the result to a single OuHosInfo.
        /// </summary>
        public global::AlneDor.Model.OuHosInfo GetOuHosInfoByID(int patID, int locationID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            _Param.Add(locationID);
            string[] specifiedUrl = null;
            return (AlneDor.Model.OuHosInfo) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetOuHosInfoByID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one patID and expects a List&lt;UspMedicalRecord&gt;. GetMedicalRecordByID returns
        /// one such record from an emrID.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspMedicalRecord> GetLstMedicalRecordByPatID(int patID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.UspMedicalRecord>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstMedicalRecordByPatID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one patID and expects a List&lt;uspFollowPatient&gt;.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspFollowPatient> GetLstFollowPatient(int patID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspFollowPatient>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstFollowPatient", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one followPatientID and casts the result to a single uspFollowPatient. A null
        /// result yields null.
        /// </summary>
        public global::AlneDor.Model.Custom.uspFollowPatient GetFollowPatientByID(int followPatientID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(followPatientID);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Custom.uspFollowPatient) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetFollowPatientByID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Four items: locationID, doctorID, beginDate, endDate. Two ints come first and two
        /// DateTimes follow, so swapping within either pair compiles unnoticed.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstOuHosInfoEx(int locationID, int doctorID, System.DateTime beginDate, System.DateTime endDate)
        {
            List<object> _Param = new List<object>();
            _Param.Add(locationID);
            _Param.Add(doctorID);
            _Param.Add(beginDate);
            _Param.Add(endDate);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspOuHosInfoEx>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstOuHosInfoEx", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// First GetLstQueueSystem overload, with three items. The four-item overload below sends
        /// the same method-name string with docId added at index 3.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstQueueSystem(int locationID, System.DateTime beginDate, System.DateTime endDate)
        {
            List<object> _Param = new List<object>();
            _Param.Add(locationID);
            _Param.Add(beginDate);
            _Param.Add(endDate);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspOuHosInfoEx>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstQueueSystem", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Same first four items as GetLstOuHosInfoEx, plus canSeeIllness boxed as a bool at index
        /// 4.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstOuHosInfoExByDate(int locationID, int doctorID, System.DateTime beginDate, System.DateTime endDate, bool canSeeIllness)
        {
            List<object> _Param = new List<object>();
            _Param.Add(locationID);
            _Param.Add(doctorID);
            _Param.Add(beginDate);
            _Param.Add(endDate);
            _Param.Add(canSeeIllness);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspOuHosInfoEx>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstOuHosInfoExByDate", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Seven items. timeBegin and timeEnd are strings at indexes 2 and 3, and regTime and
        /// confirmRegTime are DateTimes at indexes 4 and 5. Adjacent values of the same type can be
        /// swapped without a compile error, so this order needs care.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue UpdateOuHosInfo(int mzRegID, int doctorID, string timeBegin, string timeEnd, System.DateTime regTime, System.DateTime confirmRegTime, bool isPreReg)
        {
            List<object> _Param = new List<object>();
            _Param.Add(mzRegID);
            _Param.Add(doctorID);
            _Param.Add(timeBegin);
            _Param.Add(timeEnd);
            _Param.Add(regTime);
            _Param.Add(confirmRegTime);
            _Param.Add(isPreReg);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "UpdateOuHosInfo", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Four items: tjLocationID, mzRegID, age, sex. The sex string is last, at index 3.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjItemRecord> GetTjItemRecordByLocationIDAndMzRegID(int tjLocationID, int mzRegID, int age, string sex)
        {
            List<object> _Param = new List<object>();
            _Param.Add(tjLocationID);
            _Param.Add(mzRegID);
            _Param.Add(age);
            _Param.Add(sex);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspTjItemRecord>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetTjItemRecordByLocationIDAndMzRegID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends condition, startTime and endTime and expects a List&lt;ChildrenOral&gt;.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.ChildrenOral> GetLstChildren(string condition, System.DateTime startTime, System.DateTime endTime)
        {
            List<object> _Param = new List<object>();
            _Param.Add(condition);
            _Param.Add(startTime);
            _Param.Add(endTime);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.ChildrenOral>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstChildren", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// The whole list goes in as one element. Five ChildrenOral entries still give _Param.Count
        /// of 1, and an empty or null list is sent as that single element.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveChildrenIllness(global::System.Collections.Generic.List<global::AlneDor.Model.ChildrenOral> lstChildrenOral)
        {
            List<object> _Param = new List<object>();
            _Param.Add(lstChildrenOral);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveChildrenIllness", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Expects List&lt;TjItemRecord&gt;, not a list of TjSummary. The cast target has to match
        /// that element type.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> GetTjSummary(System.DateTime startdate, System.DateTime enddate, int LocationID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(startdate);
            _Param.Add(enddate);
            _Param.Add(LocationID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.TjItemRecord>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetTjSummary", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Four items: satTime, endTime, specimenCode, locationID. The string code sits at index 2
        /// between the dates and the int.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspTheSpecimenDtl> GetUspTheSpecimenDtl(System.DateTime satTime, System.DateTime endTime, string specimenCode, int locationID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(satTime);
            _Param.Add(endTime);
            _Param.Add(specimenCode);
            _Param.Add(locationID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.UspTheSpecimenDtl>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetUspTheSpecimenDtl", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Three items: satTime, endTime, loctionid.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspMachineSampleDtl> GetUspMachineSampleDtl(System.DateTime satTime, System.DateTime endTime, int loctionid)
        {
            List<object> _Param = new List<object>();
            _Param.Add(satTime);
            _Param.Add(endTime);
            _Param.Add(loctionid);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.UspMachineSampleDtl>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetUspMachineSampleDtl", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Three items: oureid, timeday, parmt. Each is boxed or passed by reference as its type
        /// requires.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveSpecimenDtl(int oureid, System.DateTime timeday, string parmt)
        {
            List<object> _Param = new List<object>();
            _Param.Add(oureid);
            _Param.Add(timeday);
            _Param.Add(parmt);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveSpecimenDtl", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends the sample object at index 0, then cKMId and cKMnume as boxed ints at indexes 1
        /// and 2.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveMachineSample(global::AlneDor.Model.CKMachineSample CKMachineSampleDtl, int cKMId, int cKMnume)
        {
            List<object> _Param = new List<object>();
            _Param.Add(CKMachineSampleDtl);
            _Param.Add(cKMId);
            _Param.Add(cKMnume);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveMachineSample", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends a single cKMSampleId and returns the ReturnValue as sent back.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue DeleteMachineSample(int cKMSampleId)
        {
            List<object> _Param = new List<object>();
            _Param.Add(cKMSampleId);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "DeleteMachineSample", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one mzRegID and expects a List&lt;TjSummary&gt;. GetTjTotalSummary returns a
        /// single uspTjTotalSummary for the same kind of id.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.TjSummary> GetTjSummaryByMzRegID(int mzRegID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(mzRegID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.TjSummary>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetTjSummaryByMzRegID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Seven items. The three ints mzRegID, tjLocationID and patID come first. Then come
        /// lstTjDisease at index 3, lstTjItemRecord at index 4, the tjSummary object at index 5 and
        /// lstResultImage at index 6. Each list counts as one item however many entries it has.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveTjItemResult(int mzRegID, int tjLocationID, int patID, global::System.Collections.Generic.List<global::AlneDor.Model.TjDisease> lstTjDisease, global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> lstTjItemRecord, global::AlneDor.Model.TjSummary tjSummary, global::System.Collections.Generic.List<global::AlneDor.Model.TjResultImage> lstResultImage)
        {
            List<object> _Param = new List<object>();
            _Param.Add(mzRegID);
            _Param.Add(tjLocationID);
            _Param.Add(patID);
            _Param.Add(lstTjDisease);
            _Param.Add(lstTjItemRecord);
            _Param.Add(tjSummary);
            _Param.Add(lstResultImage);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveTjItemResult", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// The parameter is a List&lt;TjItemRecord&gt; and goes as one element.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveTjSummary(global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> tjSummary)
        {
            List<object> _Param = new List<object>();
            _Param.Add(tjSummary);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveTjSummary", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one locationID and expects a List&lt;OuHosInfo&gt;.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetSpecialList(int locationID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(locationID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.OuHosInfo>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetSpecialList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends the TjItemRecord list as a single element, the same shape as SaveTjSummary with a
        /// different method-name string.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveTjItemRecord(global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> TjItemRecord)
        {
            List<object> _Param = new List<object>();
            _Param.Add(TjItemRecord);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveTjItemRecord", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends the OuHosInfo object at index 0 and the disease list at index 1.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SaveTjTotalResult(global::AlneDor.Model.OuHosInfo ouhosInfo, global::System.Collections.Generic.List<global::AlneDor.Model.TjDisease> lstTjDisease)
        {
            List<object> _Param = new List<object>();
            _Param.Add(ouhosInfo);
            _Param.Add(lstTjDisease);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveTjTotalResult", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one mzRegID. The four-item GetTjItemRecordResultBY returns the same element type.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemRecordResult(int mzRegID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(mzRegID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspTjItemRecordResult>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetTjItemRecordResult", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Four items: mzRegID, age, sex, LocationID. The sex string at index 2 separates the ints.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemRecordResultBY(int mzRegID, int age, string sex, int LocationID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(mzRegID);
            _Param.Add(age);
            _Param.Add(sex);
            _Param.Add(LocationID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspTjItemRecordResult>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetTjItemRecordResultBY", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one mzRegID and casts the result to a single uspTjTotalSummary, which may be null.
        /// </summary>
        public global::AlneDor.Model.Custom.uspTjTotalSummary GetTjTotalSummary(int mzRegID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(mzRegID);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Custom.uspTjTotalSummary) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetTjTotalSummary", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends the query object at index 0 and canSeeIllness at index 1. It expects
        /// List&lt;UspOuHosInfoQry&gt;, the same element type as GetMedicalRecordList.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspOuHosInfoQry> GetVisitRecordList(global::AlneDor.Model.Parameter.PMPatientQuery pmPatientQuery, bool canSeeIllness)
        {
            List<object> _Param = new List<object>();
            _Param.Add(pmPatientQuery);
            _Param.Add(canSeeIllness);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.UspOuHosInfoQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetVisitRecordList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one patID and expects a List&lt;uspPatVisitRecord&gt;.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspPatVisitRecord> GetLstVistRecordByPatID(int patID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspPatVisitRecord>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstVistRecordByPatID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Unboxing follows the same rule as GetRechargeBalance. Only a boxed double succeeds, a
        /// null result throws NullReferenceException, and a boxed integer throws
        /// InvalidCastException.
        /// </summary>
        public double GetRechargeBalanceByVipCardID(int vipCardID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(vipCardID);
            string[] specifiedUrl = null;
            return (double) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetRechargeBalanceByVipCardID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one patID and expects the same element type, uspPatVisitRecord, as
        /// GetLstVistRecordByPatID.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspPatVisitRecord> GetBookingRecordsByPatID(int patID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspPatVisitRecord>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetBookingRecordsByPatID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one patID and expects a list of the type GetTjTotalSummary returns singly.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjTotalSummary> GetTJRecordsByPatID(int patID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspTjTotalSummary>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetTJRecordsByPatID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Four items: patientInfo, hosInfo, hostName, ip. The two strings are adjacent at indexes
        /// 2 and 3, so their order cannot be checked by the compiler.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue SavePatAndHos(global::AlneDor.Model.BsPatient patientInfo, global::AlneDor.Model.OuHosInfo hosInfo, string hostName, string ip)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patientInfo);
            _Param.Add(hosInfo);
            _Param.Add(hostName);
            _Param.Add(ip);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SavePatAndHos", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Takes no arguments. _Param is still created and sent empty, with Count 0, rather than as
        /// null.
        /// </summary>
        public string GetNewSpecimanCode()
        {
            List<object> _Param = new List<object>();
            string[] specifiedUrl = null;
            // A reference-type cast, so a null result returns null. A non-string result throws
            // InvalidCastException.
            return (string) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetNewSpecimanCode", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one QuerySystem object and returns the ReturnValue as sent back.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue DeleteQueueSystem(global::AlneDor.Model.QuerySystem QuerySystem)
        {
            List<object> _Param = new List<object>();
            _Param.Add(QuerySystem);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "DeleteQueueSystem", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Unlike the other balance methods, this one casts to an OuRecharge object rather than
        /// unboxing a double. A null result returns null instead of throwing.
        /// </summary>
        public global::AlneDor.Model.OuRecharge GetRechargeBalancbyinvoid(int invoid)
        {
            List<object> _Param = new List<object>();
            _Param.Add(invoid);
            string[] specifiedUrl = null;
            return (AlneDor.Model.OuRecharge) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetRechargeBalancbyinvoid", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends [roomId, docId] and expects a List&lt;QuerySystem&gt;.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.QuerySystem> GetLstQueueSystemx(int roomId, int docId)
        {
            List<object> _Param = new List<object>();
            _Param.Add(roomId);
            _Param.Add(docId);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.QuerySystem>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstQueueSystemx", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Second GetLstQueueSystem overload. It matches the three-item one, with docId appended at
        /// index 3, and sends the same method-name string.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstQueueSystem(int locationID, System.DateTime beginDate, System.DateTime endDate, int docId)
        {
            List<object> _Param = new List<object>();
            _Param.Add(locationID);
            _Param.Add(beginDate);
            _Param.Add(endDate);
            _Param.Add(docId);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspOuHosInfoEx>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstQueueSystem", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends the OuHosInfo at index 0 and the QuerySystem at index 1, both by reference.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue VoiceQueueSystem(global::AlneDor.Model.OuHosInfo OuHosInfo, global::AlneDor.Model.QuerySystem QuerySystem)
        {
            List<object> _Param = new List<object>();
            _Param.Add(OuHosInfo);
            _Param.Add(QuerySystem);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "VoiceQueueSystem", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends the same three items in the same order as GetLstDocByDepId: depId, selectRegTime,
        /// timeSpanID.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuDoctorQry> FindLstDocByDepId(int depId, System.DateTime selectRegTime, int timeSpanID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(depId);
            _Param.Add(selectRegTime);
            _Param.Add(timeSpanID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspOuDoctorQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "FindLstDocByDepId", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Identical to FindLstDocByDepId in what it sends apart from the method-name string.
        /// </summary>
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuDoctorQry> GetLstDocByDepId(int depId, System.DateTime selectRegTime, int timeSpanID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(depId);
            _Param.Add(selectRegTime);
            _Param.Add(timeSpanID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspOuDoctorQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstDocByDepId", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends mzRegID at index 0 and the whole uspQueueSystem list as the single element at
        /// index 1.
        /// </summary>
        public global::AlneDor.Model.Parameter.ReturnValue UpdateQueueSystemScoure(int mzRegID, global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspQueueSystem> uspQueueSystemList)
        {
            List<object> _Param = new List<object>();
            _Param.Add(mzRegID);
            _Param.Add(uspQueueSystemList);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "UpdateQueueSystemScoure", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends one object. (int) unboxing succeeds only for a boxed int: a boxed long throws
        /// InvalidCastException and a null result throws NullReferenceException.
        /// </summary>
        public int SaveReferralOuHosInfo(global::AlneDor.Model.OuHosInfo ReferralOuHosInfo)
        {
            List<object> _Param = new List<object>();
            _Param.Add(ReferralOuHosInfo);
            string[] specifiedUrl = null;
            return (int) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveReferralOuHosInfo", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        /// <summary>
        /// Sends an empty list. The (bool) unboxing throws NullReferenceException on a null result
        /// and InvalidCastException on any non-bool value.
        /// </summary>
        public bool GetIsCanAddQuerySystem()
        {
            List<object> _Param = new List<object>();
            string[] specifiedUrl = null;
            return (bool) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetIsCanAddQuerySystem", _Param, specifiedUrl, this.GetOneUrl());
        }
    }
}
#pragma warning restore 108
#pragma warning restore 114
