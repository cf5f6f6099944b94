/*
 * Acts as a client-side proxy for the auto-updater service interface: each method sends its call
 * to a remote endpoint instead of doing the work locally. Every method follows one pattern. It
 * copies its arguments into a list in declared order, then passes that list to
 * TheReQuseter.RequseteWeb together with ApiTypeMap.MapConfigKey, the interface name, the method
 * name, a null methodNames array and the URL from GetOneUrl(). It then casts the returned object
 * to the declared return type. The class declares no fields, so nothing is carried from one call
 * to the next here.
 */
namespace Proxy_AlneDor.IServices.Login
{
 	using System.Collections.Generic;
    using System;
    using System.ServiceModel;
    using WebBridgeEndpoint;
    using AlneDor.Model;
    using AlneDor.Model.Custom;
	
	public class ProxyFor_IAutoUpdaterServices : ProxyBase , AlneDor.IServices.Login.IAutoUpdaterServices
  	{
    	/// <summary>
    	/// The four GetUpdateVersion overloads all send the same method name string, so only
    	/// paramList tells them apart in the request: (string, string) here, then (string, string,
    	/// int), (string, string, int, int) and (int, int) below.
    	/// </summary>
    	public System.Collections.Generic.List<AlneDor.Model.UpVersion> GetUpdateVersion(System.String hostName, System.String hostIp)
    	{
    	  // The order of the Add calls fixes each value's position: hostName goes to index 0 and
    	  // hostIp to index 1, so swapping these lines would swap what the remote method receives.
    	  var paramList = new List<object>();
    	  paramList.Add( hostName);
    	  paramList.Add( hostIp);

    	  // methodNames is null on every call in this file; nothing here fills it.
    	  string[] methodNames = null;
    	  // The explicit cast throws InvalidCastException if the response object is of another
    	  // type; a null response passes the reference cast and is returned to the caller as null.
    	  return (System.Collections.Generic.List<AlneDor.Model.UpVersion>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetUpdateVersion",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Collections.Generic.List<AlneDor.Model.UpVersion> GetUpdateVersion(System.String hostName, System.String hostGuid, System.Int32 customerId)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( hostName);
    	  paramList.Add( hostGuid);
    	  // paramList holds object, so customerId is boxed as an Int32 when added.
    	  paramList.Add( customerId);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.List<AlneDor.Model.UpVersion>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetUpdateVersion",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Collections.Generic.List<AlneDor.Model.UpVersion> GetUpdateVersion(System.String hostName, System.String hostGuid, System.Int32 customerId, System.Int32 versionNum)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( hostName);
    	  paramList.Add( hostGuid);
    	  paramList.Add( customerId);
    	  paramList.Add( versionNum);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.List<AlneDor.Model.UpVersion>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetUpdateVersion",  paramList, methodNames,GetOneUrl());
    	}
    	/// <summary>
    	/// The values sent are the same as in the two-int GetUpdateVersionFileIds overload,
    	/// (customerId, versionNum), so the method name string is the only difference between those
    	/// two requests.
    	/// </summary>
    	public System.Collections.Generic.List<AlneDor.Model.UpVersion> GetUpdateVersion(System.Int32 customerId, System.Int32 versionNum)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( customerId);
    	  paramList.Add( versionNum);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.List<AlneDor.Model.UpVersion>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetUpdateVersion",  paramList, methodNames,GetOneUrl());
    	}
    	public AlneDor.Model.VersionFile GetUpdateVersionFile(System.Int32 versionFileId)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( versionFileId);

    	  string[] methodNames = null;
    	  // Returns a single VersionFile rather than a list; a null response comes back as null.
    	  return (AlneDor.Model.VersionFile)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetUpdateVersionFile",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Int32 AddCustomClient(AlneDor.Model.CustomClient client)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( client);

    	  string[] methodNames = null;
    	  // The (int) cast unboxes, so it succeeds only if the response is a boxed Int32: a null
    	  // response throws NullReferenceException, and a boxed value of another numeric type,
    	  // such as a long, throws InvalidCastException.
    	  return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "AddCustomClient",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Boolean IsRunUpdate()
    	{
    	  // With no arguments, an empty list is still sent rather than null.
    	  var paramList = new List<object>();

    	  string[] methodNames = null;
    	  // The (bool) unbox follows the same null and type rules as the (int) in AddCustomClient.
    	  return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "IsRunUpdate",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Collections.Generic.List<AlneDor.Model.VersionFile> GetUpdateVersionFileIds(System.Int32[] versionIds)
    	{
    	  var paramList = new List<object>();
    	  // The whole array is added as one element, so paramList has a count of 1 however many
    	  // ids it holds; for example, new[] {3, 5, 8} becomes one entry, not three.
    	  paramList.Add( versionIds);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.List<AlneDor.Model.VersionFile>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetUpdateVersionFileIds",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Collections.Generic.List<AlneDor.Model.VersionFile> GetUpdateVersionFileIds(System.Int32 customerId, System.Int32 versionNum)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( customerId);
    	  paramList.Add( versionNum);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.List<AlneDor.Model.VersionFile>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetUpdateVersionFileIds",  paramList, methodNames,GetOneUrl());
    	}
    	/// <summary>
    	/// This overload shares the GetUpdateVersionFileIds name and its first two argument types
    	/// with the one above. It adds lstVersion as a third element and casts the result to
    	/// ViewVersionFileConent items instead of VersionFile.
    	/// </summary>
    	public System.Collections.Generic.List<AlneDor.Model.ViewVersionFileConent> GetUpdateVersionFileIds(System.Int32 customerId, System.Int32 versionNum, System.Collections.Generic.List<AlneDor.Model.ViewFileVersionInfo> lstVersion)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( customerId);
    	  paramList.Add( versionNum);
    	  paramList.Add( lstVersion);

    	  string[] methodNames = null;
    	  return (System.Collections.Generic.List<AlneDor.Model.ViewVersionFileConent>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetUpdateVersionFileIds",  paramList, methodNames,GetOneUrl());
    	}
    	public AlneDor.Model.Customer GetCustomerInfo()
    	{
    	  // The empty list means the request carries only the names and the URL, with no
    	  // arguments.
    	  var paramList = new List<object>();

    	  string[] methodNames = null;
    	  return (AlneDor.Model.Customer)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetCustomerInfo",  paramList, methodNames,GetOneUrl());
    	}
    	public AlneDor.Model.Customer GetCustomer(System.String customerGuid)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( customerGuid);

    	  string[] methodNames = null;
    	  return (AlneDor.Model.Customer)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetCustomer",  paramList, methodNames,GetOneUrl());
    	}
    	public AlneDor.Model.ViewCustomer GetViewCustomer(System.String customerGuid)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( customerGuid);

    	  string[] methodNames = null;
    	  return (AlneDor.Model.ViewCustomer)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "GetViewCustomer",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Int32 AddLoginLog(AlneDor.Model.LoginLog logInfo)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( logInfo);

    	  string[] methodNames = null;
    	  // The result is unboxed as an int, so it follows the same null and type rules as
    	  // AddCustomClient.
    	  return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "AddLoginLog",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Boolean UpdateLoginLogQuitDate(System.Int32 id, System.DateTime quitDate)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( id);
    	  // quitDate is a DateTime struct and is boxed as it is added.
    	  paramList.Add( quitDate);

    	  string[] methodNames = null;
    	  // The bool unbox throws on a null response, as in IsRunUpdate.
    	  return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "UpdateLoginLogQuitDate",  paramList, methodNames,GetOneUrl());
    	}
    	public System.Boolean IsNewDataBaseAndIIS(System.Int32 customerId)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( customerId);

    	  string[] methodNames = null;
    	  // customerId is the only value sent; the bool result is unboxed with the same rules as
    	  // IsRunUpdate.
    	  return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.IAutoUpdaterServices", "IsNewDataBaseAndIIS",  paramList, methodNames,GetOneUrl());
    	}
	}
}
