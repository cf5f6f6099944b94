using System;
using System.Collections.Generic;

namespace AlneDor.IServices.Common
{
    /// <summary>
    /// 公共服务接口
    /// </summary>
    public interface ICommonServices
    {
        double GetRatio(int drugsID,int unitID1,int unitID2);
        System.Collections.Generic.IList<AlneDor.Model.GblSetting> SelectByKeyNum(string key);
        long GetSequenceNum(AlneDor.Model.EnumDefine.EnumSequenceNumType sequenceNumType);
        System.Collections.Generic.List<TChild> GetMutiChild<TChild>(int[] arrId,string relationKey)
            where TChild : AlneDor.Model.BaseModel, new();
        string GetColmnValue<TTable>(string colmnName,int whereID,string valueType)
            where TTable : AlneDor.Model.BaseModel, new();
        T GetModelByID<T>(int id)
            where T : AlneDor.Model.BaseModel, new();
        int DeleteModelByID<T>(int id)
            where T : AlneDor.Model.BaseModel, new();
        System.Collections.Generic.List<T> Find<T>(string ProcedureName,string where,string order)
            where T : class, new();
        System.Collections.Generic.List<T> Find<T>(string procName,string[] paras,string[] values)
            where T : class, new();
        string GetPersonMaxInvoNo(AlneDor.Model.EnumDefine.EnumGblInvType invoiceType,AlneDor.Model.EnumDefine.EnumGblInvType invoiceTypeInit,int userId);
        string GetPersonMaxInvoNo(AlneDor.Model.EnumDefine.GblInvTypeEnum invoiceType,AlneDor.Model.EnumDefine.GblInvTypeEnum invoiceTypeInit,int userId);
        byte[] GetFileStream(string path);
        string SaveFileStream(string name,byte[] fillBitmap);
        string SaveImageToLoc(string name,byte[] imgBitmap);
        string GetRtfFileStream(string path);
        string SaveVoiceFile(string name,byte[] Voicebyte);
        string SaveVideoFile(string name,byte[] Videobyte);
        System.Collections.ArrayList GetVoiceLst(string EmrId);
        System.Collections.ArrayList GetVideoLst(string EmrId);
        bool DeleteFile(System.Collections.ArrayList lst);
        AlneDor.Model.Parameter.ReturnDownloadResponse DownFileToStream(string Url,long seekBytes,int readBytes);
        byte[] DownFileToStream(string Url);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspWindowOperFunctionQry> GetUspWindowOperFunction(int menuId,int operId);
        string GenernateSequenceNo(string sequenceName,string dynamicContent);
        string GenernateSequenceNoLoactionID(string sequenceName,string dynamicContent,int locationID);
        string GenernateBillSequenceNo(string sequenceName,string dynamicContent);
        AlneDor.Model.Parameter.ReturnValue SendMessage(string phone,string content,string sign);
        AlneDor.Model.Parameter.ReturnValue GetMessageBalance();
        AlneDor.Model.Parameter.ReturnValue DelectTask(AlneDor.Model.TimingSendTask timingSendTask);
        AlneDor.Model.Parameter.ReturnValue GetFileInfoListByPatID(int patID);
        AlneDor.Model.Parameter.ReturnValue GetFileInfoListByMzregID(int patID,int mzregID);
        bool UpdateConfig();
        System.Collections.Generic.List<AlneDor.Model.Custom.OuHosInfoCache> SearchOuHosInfoByDate(System.DateTime beginDate,System.DateTime endDate);
        AlneDor.Model.Parameter.ReturnValue AppPost(string url,string jsonData);
        System.Collections.Generic.List<AlneDor.Model.Custom.BsPatientCache> GetAllPatientListCache(int ID,System.DateTime beginDate,System.DateTime endDate,int locationId);
        AlneDor.Model.Parameter.ReturnValue GetServerFileSystemList(int patId,string path);
        AlneDor.Model.BsHouse GetHousInfoByDeptByDiagn(int diagnDept);
        void UpdateStoreNum(int? storeId,int itemId,int houseId,double quantity,string inBatchNo,System.DateTime? limitDate,ref double stockPrice,out int station);
    }
}
