namespace Proxy_AlneDor.IBusiness.OuSystem
{
    /// <summary>
    /// Implementing the interface lets code written against IOuScheduleBusiness receive this proxy
    /// unchanged, while ProxyBase supplies the ApiTypeMap and GetOneUrl used by every method below.
    /// </summary>
    public class ProxyFor_IOuScheduleBusiness : WebBridgeEndpoint.ProxyBase, AlneDor.IBusiness.OuSystem.IOuScheduleBusiness
    {
        /// <summary>
        /// Sends the BsDocRegType and its span list as two separate positional arguments, then
        /// hands back whatever ReturnValue the request yields.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveNewSchedule(AlneDor.Model.BsDocRegType bsDocRegType, System.Collections.Generic.List<AlneDor.Model.OuDocSpanSub> lstOuDocSpanSub)
        {
            // The list holds only values with no parameter names, so the order of the Add calls is
            // the only thing that tells the arguments apart; reordering them changes which value
            // lands in which slot.
            var _executer_in_params = new System.Collections.Generic.List<object>();
            // A null bsDocRegType is added as a null element, not skipped, so the positions of
            // later arguments do not shift.
            _executer_in_params.Add(bsDocRegType);
            _executer_in_params.Add(lstOuDocSpanSub);
            // Stays null because this signature has no out or ref parameters to read back.
            string[] _executer_out_params = null;
            // The interface and method names are plain string literals, not nameof expressions, so
            // renaming either in code will not update these strings. GetOneUrl() is called again
            // on every request rather than cached.
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"SaveNewSchedule", _executer_in_params , _executer_out_params, base.GetOneUrl());
            // A reference-type cast: a null result comes back as null, and an object of another
            // type throws InvalidCastException.
            return (AlneDor.Model.Parameter.ReturnValue)_ret;
        }


        /// <summary>
        /// The int ID is boxed into the argument list; no range check happens here, so zero or
        /// negative IDs are forwarded as given.
        /// </summary>
        public bool DeleteScheduleByID(int bsDocRegTypeID)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(bsDocRegTypeID);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"DeleteScheduleByID", _executer_in_params , _executer_out_params, base.GetOneUrl());
            // Unboxing to bool means a null result throws NullReferenceException instead of
            // reading as false.
            return (bool)_ret;
        }


        /// <summary>
        /// The parameter object travels as one element, so any filtering it describes is left
        /// entirely to the receiving side.
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.OuDocRegType> GetOuDocRegTypeData(AlneDor.Model.Parameter.PMOuDocRegType para)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(para);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"GetOuDocRegTypeData", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (System.Collections.Generic.List<AlneDor.Model.OuDocRegType>)_ret;
        }


        /// <summary>
        /// The whole list is added as a single element with Add, not spread out with AddRange, so
        /// the request carries one argument regardless of how many entries the list has.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveOuDocRegType(System.Collections.Generic.List<AlneDor.Model.OuDocRegType> lstSpecialReg)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(lstSpecialReg);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"SaveOuDocRegType", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (AlneDor.Model.Parameter.ReturnValue)_ret;
        }


        /// <summary>
        /// Header and detail rows go as two arguments in this fixed order: schedule first, detail
        /// list second.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveOuDayScheduleAndDtl(AlneDor.Model.OuDaySchedule ouDayScheduleInfo, System.Collections.Generic.List<AlneDor.Model.OuDayScheduleDtl> lstOuDayScheduleDtl)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(ouDayScheduleInfo);
            _executer_in_params.Add(lstOuDayScheduleDtl);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"SaveOuDayScheduleAndDtl", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (AlneDor.Model.Parameter.ReturnValue)_ret;
        }


        /// <summary>
        /// The DateTime values are boxed as-is, including their Kind, and no check that startTime
        /// precedes endTime happens here. For example, start 10:00 and end 09:00 would be forwarded
        /// unchanged.
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.uspOuDayScheduleQry> SearchOuDayScheduleQry(System.DateTime startTime, System.DateTime endTime, int locationId, int doctorId)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(startTime);
            _executer_in_params.Add(endTime);
            _executer_in_params.Add(locationId);
            _executer_in_params.Add(doctorId);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"SearchOuDayScheduleQry", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (System.Collections.Generic.List<AlneDor.Model.Custom.uspOuDayScheduleQry>)_ret;
        }


        /// <summary>
        /// weekday is forwarded as a raw int, third after locationId and doctorId; the proxy itself
        /// assigns no meaning to its range.
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.uspBsDocRegTypeQry> SearchBsDocRegTypeQry(int locationId, int doctorId, int weekday)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(locationId);
            _executer_in_params.Add(doctorId);
            _executer_in_params.Add(weekday);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"SearchBsDocRegTypeQry", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (System.Collections.Generic.List<AlneDor.Model.Custom.uspBsDocRegTypeQry>)_ret;
        }


        /// <summary>
        /// Takes a single date rather than a range, sent before locationId.
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.uspNursesScheduleQry> SearchNursesDayScheduleQry(System.DateTime scheduleDate, int locationId)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(scheduleDate);
            _executer_in_params.Add(locationId);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"SearchNursesDayScheduleQry", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (System.Collections.Generic.List<AlneDor.Model.Custom.uspNursesScheduleQry>)_ret;
        }


        /// <summary>
        /// Like SaveOuDocRegType, the list is one positional argument, so an empty list is still
        /// sent as one element rather than omitted.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveNursesSchedule(System.Collections.Generic.List<AlneDor.Model.OuDaySchedule> lstNursesOuDaySchedule)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(lstNursesOuDaySchedule);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"SaveNursesSchedule", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (AlneDor.Model.Parameter.ReturnValue)_ret;
        }


        /// <summary>
        /// Six arguments are sent in this order. isDoctor is an int here, not a bool, so any
        /// nonzero value passes through untouched.
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.OuDaySchedule> GetOuDayScheduleByDate(System.DateTime startTime, System.DateTime endTime, int locationId, int doctorId, int timeSpanId, int isDoctor)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(startTime);
            _executer_in_params.Add(endTime);
            _executer_in_params.Add(locationId);
            _executer_in_params.Add(doctorId);
            _executer_in_params.Add(timeSpanId);
            _executer_in_params.Add(isDoctor);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"GetOuDayScheduleByDate", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (System.Collections.Generic.List<AlneDor.Model.OuDaySchedule>)_ret;
        }


        /// <summary>
        /// Unlike GetOuDayScheduleByDate, this takes one date and ends with a bool isStop, giving
        /// six slots whose types differ at the last position.
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.OuDaySchedule> GetOuScheduleByDate(System.DateTime scheduleDate, int locationId, int doctorId, int timeSpanId, int isDoctor, bool isStop)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(scheduleDate);
            _executer_in_params.Add(locationId);
            _executer_in_params.Add(doctorId);
            _executer_in_params.Add(timeSpanId);
            _executer_in_params.Add(isDoctor);
            _executer_in_params.Add(isStop);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"GetOuScheduleByDate", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (System.Collections.Generic.List<AlneDor.Model.OuDaySchedule>)_ret;
        }


        /// <summary>
        /// Sends the same date, location, doctor and time-span quartet used by GetOuScheduleByDate,
        /// minus isDoctor and isStop.
        /// </summary>
        public bool CheckBookedOfDoctor(System.DateTime scheduleDate, int locationId, int doctorId, int timeSpanId)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(scheduleDate);
            _executer_in_params.Add(locationId);
            _executer_in_params.Add(doctorId);
            _executer_in_params.Add(timeSpanId);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"CheckBookedOfDoctor", _executer_in_params , _executer_out_params, base.GetOneUrl());
            // As with DeleteScheduleByID, a null result throws on unboxing rather than yielding
            // false.
            return (bool)_ret;
        }


        /// <summary>
        /// The date range and doctor are sent without validation; for example, startDate after
        /// endDate still produces a request.
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.OuAdviserSchedule> SearchAdviserScheduleQry(System.DateTime startDate, System.DateTime endDate, int doctorId)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(startDate);
            _executer_in_params.Add(endDate);
            _executer_in_params.Add(doctorId);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"SearchAdviserScheduleQry", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (System.Collections.Generic.List<AlneDor.Model.OuAdviserSchedule>)_ret;
        }


        /// <summary>
        /// Save rows and delete IDs travel as two separate list arguments. An ID present in both
        /// lists is sent unchanged, since nothing here compares them.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveAdviserSchedule(System.Collections.Generic.List<AlneDor.Model.OuAdviserSchedule> saveList, System.Collections.Generic.List<int> deleteList)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(saveList);
            _executer_in_params.Add(deleteList);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"SaveAdviserSchedule", _executer_in_params , _executer_out_params, base.GetOneUrl());
            return (AlneDor.Model.Parameter.ReturnValue)_ret;
        }


        /// <summary>
        /// dealType is a bare int forwarded with date and userId; nothing in the proxy limits which
        /// values are accepted.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DealAdviserSchedule(System.DateTime date, int userId, int dealType)
        {
            var _executer_in_params = new System.Collections.Generic.List<object>();
            _executer_in_params.Add(date);
            _executer_in_params.Add(userId);
            _executer_in_params.Add(dealType);
            string[] _executer_out_params = null;
            var _ret = TheReQuseter.RequseteWeb(base.ApiTypeMap.MapConfigKey, @"AlneDor.IBusiness.OuSystem.IOuScheduleBusiness", @"DealAdviserSchedule", _executer_in_params , _executer_out_params, base.GetOneUrl());
            // Any ReturnValue or null produced by the request comes straight back to the caller
            // through this cast.
            return (AlneDor.Model.Parameter.ReturnValue)_ret;
        }


}
}
