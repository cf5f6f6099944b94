/*
 * Client-side proxies that implement three service interfaces by forwarding each call to a remote
 * endpoint instead of doing the work locally. Every method copies its arguments, in declared
 * order, into a List<Object> and builds a type-argument array: null for non-generic methods, or
 * the type parameter's assembly-qualified name for generic ones. It then passes the config key
 * from ApiTypeMap, the interface's full name, the method name, both lists and a URL from GetOneUrl
 * to TheReQuseter.RequseteWeb. The returned object is cast to the declared return type.
 * TheReQuseter, ApiTypeMap and GetOneUrl come from ProxyBase, and the classes declare no fields of
 * their own.
 */
using System;
using WebBridgeEndpoint;
using System.Collections.Generic;
namespace Proxy_AlneDor.IServices.Common
{
	/// <summary>
	/// Proxy for IBaseControlService, with one forwarded query method built the same way as the
	/// proxy methods below.
	/// </summary>
	public class ProxyFor_IBaseControlService : ProxyBase,AlneDor.IServices.Common.IBaseControlService
	{
		/// <summary>
		/// Sends itemid as the only argument and casts the reply to a list of uspBsItemSelectQry; a
		/// null reply comes back as null because this is a reference cast.
		/// </summary>
		public System.Collections.Generic.List<AlneDor.Model.Custom.uspBsItemSelectQry> GetUspBsItemSelect(int itemid)
		{
			// The argument list carries no names, so only position pairs each value with a
			// parameter; the Add calls must keep the interface method's parameter order.
			List<Object> lst=new List<Object>();
			lst.Add(itemid);
			// A null type-argument array marks a non-generic call; the generic methods below fill
			// it with the type parameter's assembly-qualified name instead.
			string[] arg=null;
			// The interface and method names are plain strings, so renaming either on the
			// interface does not change what is sent here.
			return (System.Collections.Generic.List<AlneDor.Model.Custom.uspBsItemSelectQry>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IBaseControlService","GetUspBsItemSelect",lst,arg,GetOneUrl());
		}
	}

	public partial class ProxyFor_ICommonServices : ProxyBase,AlneDor.IServices.Common.ICommonServices
	{
		/// <summary>
		/// The reply is unboxed straight to double, so it must be a boxed double; a boxed int, for
		/// example, or null would make the cast throw.
		/// </summary>
		public double GetRatio(int drugsID,int unitID1,int unitID2)
		{
			List<Object> lst=new List<Object>();
			lst.Add(drugsID);
			lst.Add(unitID1);
			lst.Add(unitID2);
			string[] arg=null;
			return (double)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetRatio",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The key string is forwarded as is and the reply is cast to IList&lt;GblSetting&gt;, so
		/// any list type implementing that interface is accepted.
		/// </summary>
		public System.Collections.Generic.IList<AlneDor.Model.GblSetting> SelectByKeyNum(string key)
		{
			List<Object> lst=new List<Object>();
			lst.Add(key);
			string[] arg=null;
			return (System.Collections.Generic.IList<AlneDor.Model.GblSetting>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","SelectByKeyNum",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The enum value is boxed into the list as an enum, not converted to its number; the reply
		/// must unbox as long.
		/// </summary>
		public long GetSequenceNum(AlneDor.Model.EnumDefine.EnumSequenceNumType sequenceNumType)
		{
			List<Object> lst=new List<Object>();
			lst.Add(sequenceNumType);
			string[] arg=null;
			return (long)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetSequenceNum",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// For GetMutiChild&lt;Foo&gt;, the name sent is the literal "GetMutiChild&lt;TChild&gt;"
		/// and arg holds Foo's assembly-qualified name, so the concrete type travels only in arg;
		/// arrId goes as one array argument.
		/// </summary>
		public System.Collections.Generic.List<TChild> GetMutiChild<TChild>(int[] arrId,string relationKey)where TChild : AlneDor.Model.BaseModel, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(arrId);
			lst.Add(relationKey);
			string[] arg=new string[]{typeof(TChild).AssemblyQualifiedName};
			return (System.Collections.Generic.List<TChild>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetMutiChild<TChild>",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The column name, row id and valueType are forwarded as three separate arguments, with
		/// TTable identified only through arg, and the reply is cast to string.
		/// </summary>
		public string GetColmnValue<TTable>(string colmnName,int whereID,string valueType)where TTable : AlneDor.Model.BaseModel, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(colmnName);
			lst.Add(whereID);
			lst.Add(valueType);
			string[] arg=new string[]{typeof(TTable).AssemblyQualifiedName};
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetColmnValue<TTable>",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// T must derive from BaseModel, so it is a reference type and a null reply casts to a null
		/// T rather than throwing.
		/// </summary>
		public T GetModelByID<T>(int id)where T : AlneDor.Model.BaseModel, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(id);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (T)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetModelByID<T>",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The id and the type name are sent the same way as in GetModelByID; the reply must unbox
		/// as int.
		/// </summary>
		public int DeleteModelByID<T>(int id)where T : AlneDor.Model.BaseModel, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(id);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (int)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","DeleteModelByID<T>",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// This overload and the next one send the same name "Find&lt;T&gt;" with three arguments
		/// each, so only the argument types tell them apart: strings here, string arrays there.
		/// </summary>
		public System.Collections.Generic.List<T> Find<T>(string ProcedureName,string where,string order)where T : class, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(ProcedureName);
			lst.Add(where);
			lst.Add(order);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (System.Collections.Generic.List<T>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","Find<T>",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The paras and values arrays are each added as one argument, not spread into the list, so
		/// a call always carries exactly three arguments.
		/// </summary>
		public System.Collections.Generic.List<T> Find<T>(string procName,string[] paras,string[] values)where T : class, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(procName);
			lst.Add(paras);
			lst.Add(values);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (System.Collections.Generic.List<T>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","Find<T>",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Both enum values and the user id go as three arguments, invoiceType first, and the reply
		/// is cast to string.
		/// </summary>
		public string GetPersonMaxInvoNo(AlneDor.Model.EnumDefine.EnumGblInvType invoiceType,AlneDor.Model.EnumDefine.EnumGblInvType invoiceTypeInit,int userId)
		{
			List<Object> lst=new List<Object>();
			lst.Add(invoiceType);
			lst.Add(invoiceTypeInit);
			lst.Add(userId);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetPersonMaxInvoNo",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The path is forwarded as is, and the file contents come back as one byte array from a
		/// single call.
		/// </summary>
		public byte[] GetFileStream(string path)
		{
			List<Object> lst=new List<Object>();
			lst.Add(path);
			string[] arg=null;
			return (byte[])TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetFileStream",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The whole byte array is added as one argument next to the name; the reply string is
		/// returned unchanged.
		/// </summary>
		public string SaveFileStream(string name,byte[] fillBitmap)
		{
			List<Object> lst=new List<Object>();
			lst.Add(name);
			lst.Add(fillBitmap);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","SaveFileStream",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Same shape as SaveFileStream: the name and the image bytes go as two positional
		/// arguments.
		/// </summary>
		public string SaveImageToLoc(string name,byte[] imgBitmap)
		{
			List<Object> lst=new List<Object>();
			lst.Add(name);
			lst.Add(imgBitmap);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","SaveImageToLoc",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Unlike GetFileStream, the reply here is cast to string rather than to byte[].
		/// </summary>
		public string GetRtfFileStream(string path)
		{
			List<Object> lst=new List<Object>();
			lst.Add(path);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetRtfFileStream",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The voice bytes go as one argument after the name, in the same order as the other save
		/// methods.
		/// </summary>
		public string SaveVoiceFile(string name,byte[] Voicebyte)
		{
			List<Object> lst=new List<Object>();
			lst.Add(name);
			lst.Add(Voicebyte);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","SaveVoiceFile",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Video bytes are sent the same way as voice bytes; only the method name string differs.
		/// </summary>
		public string SaveVideoFile(string name,byte[] Videobyte)
		{
			List<Object> lst=new List<Object>();
			lst.Add(name);
			lst.Add(Videobyte);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","SaveVideoFile",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The reply is cast to the non-generic ArrayList, so element types are not checked here.
		/// </summary>
		public System.Collections.ArrayList GetVoiceLst(string EmrId)
		{
			List<Object> lst=new List<Object>();
			lst.Add(EmrId);
			string[] arg=null;
			return (System.Collections.ArrayList)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetVoiceLst",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Mirrors GetVoiceLst with a different method name; the same EmrId string is the only
		/// argument.
		/// </summary>
		public System.Collections.ArrayList GetVideoLst(string EmrId)
		{
			List<Object> lst=new List<Object>();
			lst.Add(EmrId);
			string[] arg=null;
			return (System.Collections.ArrayList)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetVideoLst",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The parameter already uses the name lst, so the argument list is called lstdata; the
		/// ArrayList is added as one element, not expanded.
		/// </summary>
		public bool DeleteFile(System.Collections.ArrayList lst)
		{
			List<Object> lstdata=new List<Object>();
			lstdata.Add(lst);
			string[] arg=null;
			return (bool)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","DeleteFile",lstdata,arg,GetOneUrl());
		}
		/// <summary>
		/// This overload and the next share the name "DownFileToStream" and differ by argument
		/// count: three here, one there.
		/// </summary>
		public AlneDor.Model.Parameter.ReturnDownloadResponse DownFileToStream(string Url,long seekBytes,int readBytes)
		{
			List<Object> lst=new List<Object>();
			lst.Add(Url);
			lst.Add(seekBytes);
			lst.Add(readBytes);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnDownloadResponse)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","DownFileToStream",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// With only the URL sent, the reply is cast to byte[] rather than to
		/// ReturnDownloadResponse.
		/// </summary>
		public byte[] DownFileToStream(string Url)
		{
			List<Object> lst=new List<Object>();
			lst.Add(Url);
			string[] arg=null;
			return (byte[])TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","DownFileToStream",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// menuId goes before operId, and the reply is cast to a list of uspWindowOperFunctionQry.
		/// </summary>
		public System.Collections.Generic.List<AlneDor.Model.Custom.uspWindowOperFunctionQry> GetUspWindowOperFunction(int menuId,int operId)
		{
			List<Object> lst=new List<Object>();
			lst.Add(menuId);
			lst.Add(operId);
			string[] arg=null;
			return (System.Collections.Generic.List<AlneDor.Model.Custom.uspWindowOperFunctionQry>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetUspWindowOperFunction",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The DateTime values are boxed into the list, followed by LocationId.
		/// </summary>
		public System.Collections.Generic.List<AlneDor.Model.Custom.BsPatientCache> GetPatientListByDate(System.DateTime beginDate,System.DateTime endDate,int LocationId)
		{
			List<Object> lst=new List<Object>();
			lst.Add(beginDate);
			lst.Add(endDate);
			lst.Add(LocationId);
			string[] arg=null;
			return (System.Collections.Generic.List<AlneDor.Model.Custom.BsPatientCache>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetPatientListByDate",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The sequence name and dynamic content go as two positional arguments, and the reply is
		/// cast to string.
		/// </summary>
		public string GenernateSequenceNo(string sequenceName,string dynamicContent)
		{
			List<Object> lst=new List<Object>();
			lst.Add(sequenceName);
			lst.Add(dynamicContent);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GenernateSequenceNo",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Same two arguments as GenernateSequenceNo, plus locationID as a third.
		/// </summary>
		public string GenernateSequenceNoLoactionID(string sequenceName,string dynamicContent,int locationID)
		{
			List<Object> lst=new List<Object>();
			lst.Add(sequenceName);
			lst.Add(dynamicContent);
			lst.Add(locationID);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GenernateSequenceNoLoactionID",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Same argument shape as GenernateSequenceNo under a different method name.
		/// </summary>
		public string GenernateBillSequenceNo(string sequenceName,string dynamicContent)
		{
			List<Object> lst=new List<Object>();
			lst.Add(sequenceName);
			lst.Add(dynamicContent);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GenernateBillSequenceNo",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Phone, content and sign go in that order, and the reply is cast to ReturnValue.
		/// </summary>
		public AlneDor.Model.Parameter.ReturnValue SendMessage(string phone,string content,string sign)
		{
			List<Object> lst=new List<Object>();
			lst.Add(phone);
			lst.Add(content);
			lst.Add(sign);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","SendMessage",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// No parameters, so an empty list is still sent; the remote call then gets zero arguments.
		/// </summary>
		public AlneDor.Model.Parameter.ReturnValue GetMessageBalance()
		{
			List<Object> lst=new List<Object>();
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetMessageBalance",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The TimingSendTask object is added as one argument, and the reply is cast to
		/// ReturnValue.
		/// </summary>
		public AlneDor.Model.Parameter.ReturnValue DelectTask(AlneDor.Model.TimingSendTask timingSendTask)
		{
			List<Object> lst=new List<Object>();
			lst.Add(timingSendTask);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","DelectTask",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// patID is the only argument, and the reply is cast to ReturnValue.
		/// </summary>
		public AlneDor.Model.Parameter.ReturnValue GetFileInfoListByPatID(int patID)
		{
			List<Object> lst=new List<Object>();
			lst.Add(patID);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetFileInfoListByPatID",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// patID goes before mzregID, matching the parameter order.
		/// </summary>
		public AlneDor.Model.Parameter.ReturnValue GetFileInfoListByMzregID(int patID,int mzregID)
		{
			List<Object> lst=new List<Object>();
			lst.Add(patID);
			lst.Add(mzregID);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetFileInfoListByMzregID",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Like GetMessageBalance, this sends an empty argument list; the reply must unbox as bool.
		/// </summary>
		public bool UpdateConfig()
		{
			List<Object> lst=new List<Object>();
			string[] arg=null;
			return (bool)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","UpdateConfig",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The two dates are boxed in order, and the reply is cast to a list of OuHosInfoCache.
		/// </summary>
		public System.Collections.Generic.List<AlneDor.Model.Custom.OuHosInfoCache> SearchOuHosInfoByDate(System.DateTime beginDate,System.DateTime endDate)
		{
			List<Object> lst=new List<Object>();
			lst.Add(beginDate);
			lst.Add(endDate);
			string[] arg=null;
			return (System.Collections.Generic.List<AlneDor.Model.Custom.OuHosInfoCache>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","SearchOuHosInfoByDate",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The target url and jsonData are forwarded as two plain string arguments; this proxy does
		/// not read or send to the url itself.
		/// </summary>
		public AlneDor.Model.Parameter.ReturnValue AppPost(string url,string jsonData)
		{
			List<Object> lst=new List<Object>();
			lst.Add(url);
			lst.Add(jsonData);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","AppPost",lst,arg,GetOneUrl());
		}
	}

	/// <summary>
	/// Proxy for IKeyLockSettingServices; every call, including the void ones, makes one
	/// RequseteWeb call.
	/// </summary>
	public class ProxyFor_IKeyLockSettingServices : ProxyBase,AlneDor.IServices.Common.IKeyLockSettingServices
	{
		/// <summary>
		/// Void method: whatever RequseteWeb returns is discarded.
		/// </summary>
		public void Lock(string key,string value)
		{
			List<Object> lst=new List<Object>();
			lst.Add(key);
			lst.Add(value);
			string[] arg=null;
			TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IKeyLockSettingServices","Lock",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The reply must unbox as bool; a null reply would throw.
		/// </summary>
		public bool CheckIsInLockDict(string key)
		{
			List<Object> lst=new List<Object>();
			lst.Add(key);
			string[] arg=null;
			return (bool)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IKeyLockSettingServices","CheckIsInLockDict",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Sends only the key, unlike Lock, which also sends a value.
		/// </summary>
		public void UnLock(string key)
		{
			List<Object> lst=new List<Object>();
			lst.Add(key);
			string[] arg=null;
			TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IKeyLockSettingServices","UnLock",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The reply is cast to string, so a null reply comes back as null.
		/// </summary>
		public string GetLockDictValue(string key)
		{
			List<Object> lst=new List<Object>();
			lst.Add(key);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IKeyLockSettingServices","GetLockDictValue",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// The single value string is forwarded as is, and the reply is discarded.
		/// </summary>
		public void ClearLockByUserId(string value)
		{
			List<Object> lst=new List<Object>();
			lst.Add(value);
			string[] arg=null;
			TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IKeyLockSettingServices","ClearLockByUserId",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// PatId goes before UserId, and the reply is discarded.
		/// </summary>
		public void AutoUnLock(int PatId,int UserId)
		{
			List<Object> lst=new List<Object>();
			lst.Add(PatId);
			lst.Add(UserId);
			string[] arg=null;
			TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IKeyLockSettingServices","AutoUnLock",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// Takes the same two ids as AutoUnLock, but casts the reply to LockInfoReturnResult.
		/// </summary>
		public AlneDor.Model.Parameter.LockInfoReturnResult AutoLockValue(int PatId,int UserId)
		{
			List<Object> lst=new List<Object>();
			lst.Add(PatId);
			lst.Add(UserId);
			string[] arg=null;
			return (AlneDor.Model.Parameter.LockInfoReturnResult)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IKeyLockSettingServices","AutoLockValue",lst,arg,GetOneUrl());
		}
	}
}
