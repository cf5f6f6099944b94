using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.WebServerInterface
{
    public partial class ClinicService
    {
        /// <summary>
        /// 取医院联盟：有诊所位于该省、市县、区域的有效联盟
        /// </summary>
        /// <returns>Returns 为联盟列表</returns>
        public ReturnValue GetHospitalUnionList(int provinceId, int regionId, int areaId)
        {
            ReturnValue returnValue = new ReturnValue();

            try
            {
                var query = from union in DataRepository.GetQueryable<BsHospitalUnion>()
                            where union.IsActive && DataRepository.GetQueryable<BsLocation>().Any(location => location.BsHospitalUnionID == union.ID
                                && location.ProvinceId == provinceId && location.RegionId == regionId && location.AreaId == areaId)
                            select union;

                returnValue.ErrorCode = (int)ErrorCode.Success;
                returnValue.Returns = query.ToList();
            }
            catch (Exception e)
            {
                AppLogger.Log(e.Message);
                returnValue.ErrorCode = (int)ErrorCode.Error;
                returnValue.Returns = null;
                returnValue.ErrorMsg = e.Message;
            }

            return returnValue;
        }
    }
}
