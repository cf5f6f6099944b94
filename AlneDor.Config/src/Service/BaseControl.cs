using AlneDor.IServices.Common;
using AlneDor.Model.Custom;
using Proxy_AlneDor.IServices.Common;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 基础控件服务（IBaseControlService）的客户端调用
    /// </summary>
    public static class BaseControl
    {
        static readonly IBaseControlService Proxy = new ProxyFor_IBaseControlService();

        public static List<uspBsItemSelectQry> GetUspBsItemSelect(int itemid)
        {
            return Proxy.GetUspBsItemSelect(itemid);
        }
    }
}
