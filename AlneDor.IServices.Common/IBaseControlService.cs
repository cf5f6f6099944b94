using System;
using System.Collections.Generic;

namespace AlneDor.IServices.Common
{
    /// <summary>
    /// 基础控件服务接口
    /// </summary>
    public interface IBaseControlService
    {
        System.Collections.Generic.List<AlneDor.Model.Custom.uspBsItemSelectQry> GetUspBsItemSelect(int itemid);
    }
}
