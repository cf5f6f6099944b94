namespace AlneDor.WebInterface
{
    /// <summary>
    /// 诊所接口
    /// </summary>
    public class ClinicInterface
    {
        HttpRequest _hr = new HttpRequest();

        /// <summary>
        /// 微信预约管理：医生在该院区的号源是否由微信预约统一管理
        /// </summary>
        /// <param name="doctorId">医生ID</param>
        /// <param name="locationId">院区ID</param>
        /// <returns>1 统一管理（显示全部时段）；其他（含调用失败）为 0</returns>
        public int WeiXinPreSubscribAdministrate(int doctorId, int locationId)
        {
            _hr.MethodName = "Clinic/WeiXinPreSubscribAdministrate";
            _hr.Params["DoctorId"] = doctorId.ToString();
            _hr.Params["LocationId"] = locationId.ToString();
            string data = _hr.Response();
            int value;
            if (data.IndexOf("failure") == 0 || !int.TryParse(data, out value))
                return 0;
            return value;
        }
    }
}
