using System;
using System.Collections.Generic;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Model;


namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 胡医院房管理业务单据保存处理接口
    /// </summary>
    /// <typeparam name="Tmain">关联病人业务VM类型</typeparam>
    /// <typeparam name="Tdetail">关联明细VM类型</typeparam>
    public interface IHuRmBillOperatore<Tmain, Tdetail>
        where Tmain : BaseModel
        where Tdetail : BaseModel
    {
        /// <summary>
        /// 保存业务单据
        /// </summary>
        /// <param name="billTypeCode">业务单据类型</param>
        /// <param name="mainInfo">主体信息</param>
        /// <param name="detailList">项目明细列表</param>
        /// <returns>业务单据Id</returns>
        int SaveBill(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode,int houseRoomId);
        /// <summary>
        /// 修改业务单据
        /// </summary>
        /// <param name="billTypeCode">业务单据类型</param>
        /// <param name="mainInfo">主体信息</param>
        /// <param name="detailList">项目明细列表</param>
        /// <returns>业务单据Id</returns>
        int ModifyBill(Tmain mainInfo, List<Tdetail> detailList,EnumHuRmBillTypeCode billTypeCode);

        /// <summary>
        /// 删除业务单据
        /// </summary>
        /// <param name="mainInfo">主体信息</param>
        /// <param name="detailList">项目明细列表</param>
        /// <param name="billTypeCode">业务单据类型</param>
        /// <returns>受影响行数</returns>
        int RemoveBill(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode);

        /// <summary>
        /// 授权胡台
        /// </summary>
        /// <param name="mainInfo">主体信息</param>
        /// <param name="detailList">项目明细列表</param>
        /// <param name="billTypeCode">业务单据类型</param>        
        /// <param name="huActType">操作类型</param>
        /// <returns>受影响行数</returns>
        int HuAuthorizeBill(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, EnumHuActType huActType, bool isOutHu, string Memo);

        /// <summary>
        /// 授权房间
        /// </summary>
        /// <param name="mainInfo">主体信息</param>
        /// <param name="detailList">项目明细列表</param>
        /// <param name="billTypeCode">业务单据类型</param>        
        /// <param name="RmActType">操作类型</param>
        /// <returns>受影响行数</returns>
        int RmAuthorizeBill(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, EnumRmActType RmActType, bool isOutRm, string Memo);
        /// <summary>
        /// 获取下一个Id
        /// </summary>
        /// <param name="billTypeCode">业务单据类型</param>
        /// <param name="billID">当前病人Id</param>
        /// <returns>下一个病人Id</returns>
        int GetNextBillID(EnumHuRmBillTypeCode billTypeCode, KeyValuePair<int, int> TypeToId, int billID);
        /// <summary>
        /// 获取前一个Id
        /// </summary>
        /// <param name="billTypeCode">业务单据类型</param>
        /// <param name="billID">当前病人Id</param>
        /// <returns>前一个病人Id</returns>
        int GetPreviousBillID(EnumHuRmBillTypeCode billTypeCode, KeyValuePair<int, int> TypeToId, int billID);
        /// <summary>
        /// 获取最大Id
        /// </summary>
        /// <param name="billTypeCode">业务单据类型</param>      
        /// <returns>最大病人Id</returns>
        int GetMaxBillID(EnumHuRmBillTypeCode billTypeCode, int houseRoomID);
        /// <summary>
        /// 获取最小Id
        /// </summary>
        /// <param name="billTypeCode">业务单据类型</param> 
        /// <returns>最小病人Id</returns>
        int GetMinBillID(EnumHuRmBillTypeCode billTypeCode, int houseRoomID);
        /// <summary>
        /// 根据单据号获取单据ID
        /// </summary>
        /// <param name="billNo">单据号</param>
        /// <param name="billTypeCode">业务单据类型</param>
        /// <returns>单据ID</returns>
        int GetBillIDForBillNo(string billNo, EnumHuRmBillTypeCode billTypeCode);
    }

    /// <summary>
    /// 文本消息到达事件处理器
    /// </summary>
    /// <param name="hostName"></param>
    /// <param name="message"></param>
    internal delegate void TextMessageArrivedHandler(string hostName,
      string message);
    /// <summary>
    /// 文件接收事件处理器
    /// </summary>
    /// <param name="hostName">主机名</param>
    /// <param name="fileName">文件名</param>
    internal delegate void FileSendRequestedHandler(string hostName,
      string fileName);
    /// <summary>
    /// 接收文件请求事件处理器
    /// </summary>
    /// <param name="hostName"></param>
    /// <param name="fileName"></param>
    internal delegate void FileAcceptedHandler(string hostName,
      string fileName);
    /// <summary>
    /// 接入用户事件处理器
    /// </summary>
    /// <param name="hostName">主机名</param>
    /// <param name="ipAddress">IP地址</param>
    internal delegate void PeerAddedHandler(string hostName,
                               string ipAddress);
    /// <summary>
    /// 用户离开事件处理器
    /// </summary>
    /// <param name="hostName"></param>
    internal delegate void PeerRemovedHandler(string hostName);
    /// <summary>
    /// 用户离开事件处理器
    /// </summary>
    /// <param name="hostName"></param>
    internal delegate void PeerRemovedHandlerEx(string hostName, string ipAddress);
    /// <summary>
    /// 呼叫请求到达事件处理器
    /// </summary>
    /// <param name="hostName">主机名</param>
    internal delegate void IncomingCallHandler(string hostName);
    /// <summary>
    /// 呼叫接受事件处理器
    /// </summary>
    internal delegate void CallAcceptedHandler();
    /// <summary>
    /// 结束通话事件处理器
    /// </summary>
    internal delegate void EndCallRequestedHandler();
    /// <summary>
    /// 音频数据到达事件管理器
    /// </summary>
    /// <param name="data">音频数据</param>
    /// <param name="senderIP">该音频流的发送端IP</param>
    internal delegate void DataArrivedHandler(Byte[] data, string senderIP);
}
