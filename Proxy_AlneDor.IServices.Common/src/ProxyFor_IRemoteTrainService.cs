using System;
using WebBridgeEndpoint;
using System.Collections.Generic;
namespace Proxy_AlneDor.IServices.Common
{
	public class ProxyFor_IRemoteTrainService : ProxyBase,AlneDor.IServices.Common.IRemoteTrainService
	{
		public AlneDor.Model.Parameter.ReturnValue SaveCourse(AlneDor.Model.Custom.RtCourse rtCourse,int hosID,AlneDor.Model.RtPersonnel rtPersonnelInfo)
		{
			List<Object> lst=new List<Object>();
			lst.Add(rtCourse);
			lst.Add(hosID);
			lst.Add(rtPersonnelInfo);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","SaveCourse",lst,arg,GetOneUrl());
		}
		public AlneDor.Model.Parameter.ReturnValue ApplyCourse(int courseID,bool isFree,double payAmount,int payType,int hosID,AlneDor.Model.RtPersonnel rtPersonnelInfo)
		{
			List<Object> lst=new List<Object>();
			lst.Add(courseID);
			lst.Add(isFree);
			lst.Add(payAmount);
			lst.Add(payType);
			lst.Add(hosID);
			lst.Add(rtPersonnelInfo);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","ApplyCourse",lst,arg,GetOneUrl());
		}
		public AlneDor.Model.Parameter.ReturnValue CancelApplyCourse(int courseID,int hosID,int operaID)
		{
			List<Object> lst=new List<Object>();
			lst.Add(courseID);
			lst.Add(hosID);
			lst.Add(operaID);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","CancelApplyCourse",lst,arg,GetOneUrl());
		}
		public System.Collections.Generic.List<AlneDor.Model.Custom.RtApplyPerson> SearchApplyPerson(int courseID)
		{
			List<Object> lst=new List<Object>();
			lst.Add(courseID);
			string[] arg=null;
			return (System.Collections.Generic.List<AlneDor.Model.Custom.RtApplyPerson>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","SearchApplyPerson",lst,arg,GetOneUrl());
		}
		public System.Collections.Generic.List<AlneDor.Model.Custom.RtUserDetailInfo> GetLstUserDetailInfo(int courseID,int personID)
		{
			List<Object> lst=new List<Object>();
			lst.Add(courseID);
			lst.Add(personID);
			string[] arg=null;
			return (System.Collections.Generic.List<AlneDor.Model.Custom.RtUserDetailInfo>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","GetLstUserDetailInfo",lst,arg,GetOneUrl());
		}
		public int DeleteModelByID<T>(int id)where T : AlneDor.Model.BaseModel, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(id);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (int)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","DeleteModelByID<T>",lst,arg,GetOneUrl());
		}
		public T Get<T>(string where,params object[] arr)where T : AlneDor.Model.BaseModel, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(where);
			lst.Add(arr);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (T)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","Get<T>",lst,arg,GetOneUrl());
		}
		public int Add<T>(T entity)where T : AlneDor.Model.BaseModel, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(entity);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (int)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","Add<T>",lst,arg,GetOneUrl());
		}
		public System.Collections.Generic.List<T> GetList<T>(string where,params object[] arr)where T : class, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(where);
			lst.Add(arr);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (System.Collections.Generic.List<T>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","GetList<T>",lst,arg,GetOneUrl());
		}
		public bool Update<T>(T entity)where T : AlneDor.Model.BaseModel, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(entity);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (bool)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","Update<T>",lst,arg,GetOneUrl());
		}
		public T GetModelByID<T>(int id)where T : AlneDor.Model.BaseModel, new()
		{
			List<Object> lst=new List<Object>();
			lst.Add(id);
			string[] arg=new string[]{typeof(T).AssemblyQualifiedName};
			return (T)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.IRemoteTrainService","GetModelByID<T>",lst,arg,GetOneUrl());
		}
	}
}
