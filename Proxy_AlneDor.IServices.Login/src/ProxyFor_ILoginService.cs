/*
 * Acts as a client-side proxy for the login service interface, sending each call to a remote
 * endpoint. Each method builds a list of its arguments in declared order. It passes that list,
 * with the interface name, the method name, ApiTypeMap.MapConfigKey, a null methodNames array and
 * the URL from GetOneUrl(), to TheReQuseter.RequseteWeb. It then casts the returned object to its
 * return type. The members here keep no state between calls.
 */
namespace Proxy_AlneDor.IServices.Login
{
 	using System.Collections.Generic;
    using System.Collections;
    using System;
    using System.ServiceModel;
    using WebBridgeEndpoint;
    using AlneDor.Model;
    using AlneDor.Model.Custom;
	
	public partial class ProxyFor_ILoginService : ProxyBase , AlneDor.IServices.Login.ILoginService
  	{
    	public System.Collections.Generic.List<AlneDor.Model.ViewName> GetLocHouseRoomName(System.Int32 operId)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( operId);

    	  string[] methodNames = null;
    	  // The result is cast to List<ViewName>; any other runtime type throws
    	  // InvalidCastException, and null is returned as null.
    	  return (System.Collections.Generic.List<AlneDor.Model.ViewName>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "GetLocHouseRoomName",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Collections.Generic.List<AlneDor.Model.Custom.uspHuStoreExpireDateWarningQry> GetHuStoreExpireDateWarning(System.Int32 houseID)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( houseID);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.List<AlneDor.Model.Custom.uspHuStoreExpireDateWarningQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "GetHuStoreExpireDateWarning",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Collections.Generic.List<AlneDor.Model.Custom.uspRoleModuleQry> GetRoleModule(System.Int32 roleID)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( roleID);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.List<AlneDor.Model.Custom.uspRoleModuleQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "GetRoleModule",  paramList, methodNames,GetOneUrl());
    	}
    	/// <summary>
    	/// This sends the same argument as GetRoleModule and expects the same element type, so only
    	/// the method name string separates the two requests.
    	/// </summary>
    	public System.Collections.Generic.List<AlneDor.Model.Custom.uspRoleModuleQry> GetRoleChildModule(System.Int32 roleID)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( roleID);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.List<AlneDor.Model.Custom.uspRoleModuleQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "GetRoleChildModule",  paramList, methodNames,GetOneUrl());
    	}
    	/// <summary>
    	/// The cast target is the interface IList&lt;BsUser&gt;, so any response object that
    	/// implements it passes, for example a List&lt;BsUser&gt; or a BsUser[].
    	/// </summary>
    	public System.Collections.Generic.IList<AlneDor.Model.BsUser> GetHouseUser(System.Int32 houseID)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( houseID);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.IList<AlneDor.Model.BsUser>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "GetHouseUser",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Collections.Generic.IList<AlneDor.Model.BsUser> GetRoomUser(System.Int32 roomID)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( roomID);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.IList<AlneDor.Model.BsUser>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "GetRoomUser",  paramList, methodNames,GetOneUrl());
    	}
    	/// <summary>
    	/// Arguments are sent in declared order: user code, password, host name, then
    	/// _houseStoreManID. The password is added to paramList exactly as passed in, with no
    	/// change made here.
    	/// </summary>
    	public AlneDor.Model.BsUser Login(System.String _userCode, System.String _pwd, System.String _hostName, System.String _houseStoreManID)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( _userCode);
    	  paramList.Add( _pwd);
    	  paramList.Add( _hostName);
    	  paramList.Add( _houseStoreManID);

    	  string[] methodNames = null;
    	  // A null response passes the reference cast, so callers must handle a null BsUser
    	  // themselves; this method adds no check.
    	  return (AlneDor.Model.BsUser)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "Login",  paramList, methodNames,GetOneUrl());
    	}
    	public AlneDor.Model.BsUser GetUserInfo(System.String userCode)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( userCode);

    	  string[] methodNames = null;
    	  return (AlneDor.Model.BsUser)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "GetUserInfo",  paramList, methodNames,GetOneUrl());
    	}
    	/// <summary>
    	/// This is the only void method in these proxies. The result of RequseteWeb is discarded,
    	/// so the caller learns about the outcome only through an exception thrown by the call.
    	/// </summary>
    	public void InitQueryable()
    	{
    	  var paramList = new List<object>();

    	  string[] methodNames = null;
    	  TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "InitQueryable",  paramList, methodNames,GetOneUrl());
    	}
    	/// <summary>
    	/// Each of the three lists is added as a single element, giving paramList a count of 3
    	/// whatever their lengths. A null list is added as a null entry rather than skipped, so
    	/// positions stay fixed.
    	/// </summary>
    	public System.Boolean SaveGblRoleModule(System.Collections.Generic.List<AlneDor.Model.Custom.uspGblRoleModule> addLst, System.Collections.Generic.List<AlneDor.Model.Custom.uspGblRoleModule> deleteLst, System.Collections.Generic.List<AlneDor.Model.LogFieldChanged> logFieldChangedList)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( addLst);
    	  paramList.Add( deleteLst);
    	  paramList.Add( logFieldChangedList);

    	  string[] methodNames = null;
    	  // The (bool) cast unboxes, so a null response throws NullReferenceException and a
    	  // non-bool response throws InvalidCastException.
    	  return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "SaveGblRoleModule",  paramList, methodNames,GetOneUrl());
    	}
	}
}
