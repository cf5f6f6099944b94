namespace Proxy_AlneDor.IServices.OuSystem {
    
    
    /// <summary>
    /// 门诊系统服务接口：界面调用而原代理中没有的方法
    /// </summary>
    public partial class ProxyFor_IServicesOuPatient {
        
        /// <summary>
        /// 回收站彻底删除
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DelectRecycle(System.Collections.Generic.List<AlneDor.Model.Custom.UspRecycleItem> LstUspRecycleItem) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( LstUspRecycleItem);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "DelectRecycle", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 回收站还原
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue ReductionRecycle(System.Collections.Generic.List<AlneDor.Model.Custom.UspRecycleItem> LstReductionRecycle) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( LstReductionRecycle);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "ReductionRecycle", _parameters, paramsName, base.GetOneUrl());
	return (AlneDor.Model.Parameter.ReturnValue)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 诊室排班医生
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.uspOuDoctorQry> GetBsUserWitnGroup(int locationID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( locationID);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetBsUserWitnGroup", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.Custom.uspOuDoctorQry>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 病人充值记录
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.OuRecharge> GetOuRechargeListByPatID(int patID) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( patID);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetOuRechargeListByPatID", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.OuRecharge>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 挂号费用标准
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.uspBsRegPatAmountQry> GetBsRegPatAmount() {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetBsRegPatAmount", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.Custom.uspBsRegPatAmountQry>)_returnValue;
} catch {

throw;
}

        }
        
        /// <summary>
        /// 一次就诊所收药品的处方
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.UspDistributeMedicine> GetMedicineDetailsByRecipeIdlist(int hosid) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( hosid);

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
        /// 一次就诊所收的药品明细
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.UspOuRecipeDtl> GetByRecipeId(int mzRegId) {
            #region Params
System.Collections.Generic.List<object> _parameters = new System.Collections.Generic.List<object>();
_parameters.Add( mzRegId);

string[] paramsName = null;


#endregion
try {
var _returnValue = TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IServicesOuPatient", "GetByRecipeId", _parameters, paramsName, base.GetOneUrl());
	return (System.Collections.Generic.List<AlneDor.Model.Custom.UspOuRecipeDtl>)_returnValue;
} catch {

throw;
}

        }
        
    }
}
