using System;
using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
// ReSharper disable InconsistentNaming

namespace Proxy_AlneDor.IServices.OuSystem
{
    public partial class ProxyFor_IOuChargeService
    {
		public List<BsItem> GetTjPackageDtlToBsItem(int locationId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(locationId);
           string[] _pathParameters = null;
          return (List<BsItem>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetTjPackageDtlToBsItem", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		public List<TjItemRecord> GetLstTjItemRecordByCode(String tjCode)
		{
         List<object> _paras = new List<object>();
            _paras.Add(tjCode);
           string[] _pathParameters = null;
          return (List<TjItemRecord>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetLstTjItemRecordByCode", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		public List<OuInvoice> LoadChargePatientPrintInvoce(int patId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(patId);
           string[] _pathParameters = null;
          return (List<OuInvoice>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "LoadChargePatientPrintInvoce", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}

		public List<uspSettlementBill> GetSettlementBill(int invoID, Boolean IsVip, int patID, int locationId)
		{
         List<object> _paras = new List<object>();
            _paras.Add(invoID);
            _paras.Add(IsVip);
            _paras.Add(patID);
            _paras.Add(locationId);
           string[] _pathParameters = null;
          return (List<uspSettlementBill>)TheReQuseter.RequseteWeb(
                                                                ApiTypeMap.MapConfigKey,
                                                                           "AlneDor.IServices.OuSystem.IOuChargeService",
                                                                           "GetSettlementBill", 
                                                                           _paras, _pathParameters, GetOneUrl());

		}
    }
}
