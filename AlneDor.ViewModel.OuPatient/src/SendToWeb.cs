/*
 * Uploads one outpatient registration's follow-up records and dental medical records to the web
 * service. It looks up the patient's web user code first, and when that code is blank it returns
 * before anything is sent. Each follow-up goes out in its own AddFollow call, and a failure is
 * shown to the user without stopping the loop. All tooth EMRs for the registration are then
 * assembled and sent together in one UploadEmr call. GetToothImage supplies each record's image
 * list and fills the upload map and file name lists that go with that call.
 */
using System;
using System.Collections.Generic;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.WebInterface;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Client.Base;
using dbClient = AlneDor.Config.Service.DBClientService;

namespace AlneDor.ViewModel.OuPatient
{
    public  class SendToWeb
    {
        /// <summary>
        /// 发送病历到Web前台接收服务器
        /// </summary>
        /// <param name="CurrentPatient"></param>
        public void SendCaseToWeb(uspHisOuPatientQry CurrentPatient)
        {
            List<FollowPatient> lstFollowPatient = dbClient.GetList<FollowPatient>("MzRegID = @0", new object[] { CurrentPatient.ID });
            #region 获取web的ID
            // A null or whitespace-only web code ends the method here, so no follow-ups or EMRs
            // are uploaded.
            string strWebUserCode = Service.DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).WebUserCode;

            if (strWebUserCode == null || strWebUserCode.Trim() == "")
            {
                return;
            }
            #endregion

            #region 发送病历方——发送牙医系统病历
            foreach (FollowPatient item in lstFollowPatient)
            {
                // IsFeedBack is sent as 1 or 0, and the local follow-up ID is passed along with
                // the record.
                ReturnValue rv = new CaseInterface().AddFollow(UserProfiles.ThirdUserCode, item.FollowTime, item.FollowContent, item.FollowType, strWebUserCode, item.IsFeedBack ? 1 : 0, item.ID, 0);
                if (rv.ErrorCode != 0)
                {
                    FrmMessageRemind.Show("上传回访记录失败" + rv.ErrorMsg);
                }
            }
            
            bool bol = true;
            if (bol == true)
            {
                string emrFileName = string.Empty;

                List<ToothEmr> lstOuTeethHistory = dbClient.GetList<ToothEmr>("MzRegID = @0 ", new object[] { CurrentPatient.ID });

                // If the registration has no tooth EMR, no UploadEmr call is made.
                if (lstOuTeethHistory.Count > 0)
                {
                    string[] strarry = new string[lstOuTeethHistory.Count];
                    List<string> lstTemp = new List<string>();
                    Dictionary<string, string> dicUploadImg = new Dictionary<string, string>();

                    JsonSerializerProxy.Serializer objSerializer = new JsonSerializerProxy.Serializer();
                    string strPatientCaseHistoryDate = string.Empty;
                    string strPatientCaseHistoryID = string.Empty;
                    for (int j = 0; j < lstOuTeethHistory.Count; j++)
                    {
                        ToothEmr _ToothEmr = lstOuTeethHistory[j];

                        uspToothNewMedicalRecordQry _ToothCase = new uspToothNewMedicalRecordQry();
                        // 获取牙齿检查图片到_ToothCase实体中
                        string _emrFileName = string.Empty;

                        // The same dicUploadImg is passed for every record, so it gathers the
                        // images of all EMRs for the single upload.
                        _ToothCase.LstImgInfo.AddRange(GetToothImage(_ToothEmr.ID, ref _emrFileName, ref dicUploadImg));

                        // Removes the trailing comma GetToothImage leaves, e.g. "img_5_0,img_5_1,"
                        // becomes "img_5_0,img_5_1". An empty name stays empty.
                        if (_emrFileName.Length > 0) _emrFileName = _emrFileName.Substring(0, _emrFileName.Length - 1);
                        // lstTemp is filled in the same order as strarry, so index j in both lists
                        // refers to the same EMR.
                        lstTemp.Add(_emrFileName);
                        _ToothCase.AgeString = CurrentPatient.AgeString;
                        _ToothCase.PatientName = CurrentPatient.PatientName;
                        _ToothCase.Sex = CurrentPatient.Sex;
                        _ToothCase.LoctionName = CurrentPatient.LocationName;
                        _ToothCase.HospitalName = UserProfiles.HospitalName;
                        _ToothCase.BedName = "";
                        _ToothCase.InpatNo = "";
                        _ToothCase.MainToothEmr = _ToothEmr;
                        _ToothCase.MainToothEmr.PersonHistory = CurrentPatient.PersonHistory;
                        _ToothCase.ChildToothCheck = dbClient.GetList<ToothCheck>( "RecordId = @0", new object[] { _ToothEmr.ID });
                        _ToothCase.ChildToothXRay = dbClient.GetList<ToothXRay>( "RecordId = @0", new object[] { _ToothEmr.ID });
                        _ToothCase.ChildToothDiagnose = dbClient.GetList<ToothDiagnose>( "RecordId = @0", new object[] { _ToothEmr.ID });
                        _ToothCase.ChildToothTreatmentPlan = dbClient.GetList<ToothTreatmentPlan>( "RecordId = @0", new object[] { _ToothEmr.ID });
                        _ToothCase.ChildToothCoures = dbClient.GetList<ToothCoures>( "RecordId = @0", new object[] { _ToothEmr.ID });
                        // The last record gets no trailing comma, so IDs 3 and 7 give "3,7" and
                        // the dates line up with them by position.
                        if (j == lstOuTeethHistory.Count - 1)
                        {
                            strPatientCaseHistoryDate += _ToothEmr.OperTime.ToString("yyyy-MM-dd HH:mm:ss");
                            strPatientCaseHistoryID += _ToothEmr.ID.ToString();
                        }
                        else
                        {
                            strPatientCaseHistoryDate += _ToothEmr.OperTime.ToString("yyyy-MM-dd HH:mm:ss") + ",";
                            strPatientCaseHistoryID += _ToothEmr.ID.ToString() + ",";
                        }
                        // Each array element holds the JSON of a one-item list with this record,
                        // and the whole array is serialized again below.
                        strarry[j] = objSerializer.Serialize(new List<uspToothNewMedicalRecordQry> { _ToothCase });
                    }
                    string strPatientCaseHistoryArray = objSerializer.Serialize(strarry);
                    string strEmrFileList = objSerializer.Serialize(lstTemp);
                    //同时将病历的信息上传
                    ReturnValue value = new CaseInterface().UploadEmr(strPatientCaseHistoryArray, UserProfiles.ThirdUserCode,
                        strWebUserCode, 2, strPatientCaseHistoryDate, strPatientCaseHistoryID, dicUploadImg, strEmrFileList);

                    if (value.ErrorCode != 0)
                    {
                        FrmMessageRemind.Show("上传病历失败" + value.ErrorMsg);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 获取牙齿检查图片到_ToothCase实体中
        /// </summary>
        private List<string> GetToothImage(int emrid, ref string emrFileName, ref Dictionary<string, string> dicUploadImg)
        {
            List<string> lstTemp = new List<string>();
            List<ToothImage> lstToothImage = Service.DBClientService.GetList<ToothImage>( "ToothCaseHistoryId = @0", new object[] { emrid });

            for (int i = 0; i < lstToothImage.Count; i++)
            {
                ToothImage temp = lstToothImage[i];
                if (AppSettings.Debug)
                {
                    {
                        string fileName = AppDomain.CurrentDomain.BaseDirectory + temp.ImageTypePath;

                        // Dictionary.Add throws on a key that is already present, so this relies
                        // on each EMR ID being seen only once per upload.
                        dicUploadImg.Add(string.Format("img_{0}_{1}", emrid, i), fileName);

                        emrFileName += string.Format("img_{0}_{1},", emrid, i);

                        string str = string.Format("img_{0}_{1}{2}", emrid, i, System.IO.Path.GetExtension(fileName));

                        lstTemp.Add(str);
                    }
                }
                else
                {
                    lstTemp.Add(temp.ImageTypePath);
                }
            }
            return lstTemp;
        }
    }
}
