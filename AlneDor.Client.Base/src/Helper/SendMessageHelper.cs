using System;
using System.Security.Cryptography;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model.Parameter;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// 短信验证码
    /// </summary>
    public static class SendMessageHelper
    {
        /// <summary>
        /// 向手机号发送六位验证码并返回该验证码；发送失败时抛出异常，异常信息为失败原因
        /// </summary>
        /// <param name="phone">手机号</param>
        public static string SendMessage(string phone)
        {
            byte[] bytes = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            string code = (BitConverter.ToUInt32(bytes, 0) % 1000000).ToString("000000");
            ReturnValue rtn = CommonServices.SendMessage(phone, string.Format("验证码：【{0}】", code), UserProfiles.LocationName);
            if (rtn == null || rtn.ErrorCode != 0)
                throw new Exception(rtn == null || string.IsNullOrEmpty(rtn.ErrorMsg) ? "短信发送失败！" : rtn.ErrorMsg);
            return code;
        }
    }
}
