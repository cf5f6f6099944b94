// 代替外部库 ESPlus 的基础消息通道。
using ESBasic;

namespace ESPlus.Application.Basic
{
    /// <summary>
    /// 基础消息通道
    /// </summary>
    public interface IBasicOutter
    {
        /// <summary>
        /// 同一帐号在别处登录，本连接被挤下线
        /// </summary>
        event CbGeneric BeingPushedOut;
    }
}
