namespace Proxy_AlneDor.IServices.Login
{
 	using System.Collections.Generic;
    using System;
    using WebBridgeEndpoint;
    using AlneDor.Model;
    using AlneDor.Model.Custom;
	
	public partial class ProxyFor_ILoginService
  	{
    	public System.Collections.ObjectModel.Collection<AlneDor.Model.Custom.TreeClass<AlneDor.Model.Custom.uspRoleModuleQry>> GetTreeClassList(System.Int32 roleID)
    	{
    	  var paramList = new List<object>();
    	  paramList.Add( roleID);

    	  string[] methodNames = null;
    	  return (System.Collections.ObjectModel.Collection<AlneDor.Model.Custom.TreeClass<AlneDor.Model.Custom.uspRoleModuleQry>>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.Login.ILoginService", "GetTreeClassList",  paramList, methodNames,GetOneUrl());
    	}
	}
}
