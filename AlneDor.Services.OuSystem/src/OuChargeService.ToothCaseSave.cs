using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Common;
using AlneDor.Framework.Exceptions;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Services.Common;
using AlneDor.Utilities;

namespace AlneDor.Services.OuSystem
{
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        #region

        /// <summary>
        /// 牙医保存时,有的病历没有患者的信息
        /// </summary>
        public void SaveWithOutPatient(AlneDor.Model.ToothCaseHistory toothCaseHistoryInfo, List<AlneDor.Model.ToothImage> lstToothImage, AlneDor.Model.FollowPatient followPlan, bool IsfollowPlan, OuHosInfo hosinfo)
        {
            #region Operation
            // The patient record takes the case's PersonHistory, so the patient must already exist
            // under PatId.
            var patientInfo = this.GetModelByID<BsPatient>(toothCaseHistoryInfo.PatId);
            patientInfo.PersonHistory = toothCaseHistoryInfo.PersonHistory;
            patientInfo.IsModify = true;
            //基本信息
            this.Update(patientInfo);
            //牙医病历
            this.Add(toothCaseHistoryInfo);
            //跟进计划
            followPlan.ToothCaseID = toothCaseHistoryInfo.ID;
            // IsModify is set even when IsfollowPlan is false, but in that case the follow-up plan
            // is not saved.
            followPlan.IsModify = true;
            if (IsfollowPlan)
            {
                List<FollowPatient> tmp = new List<FollowPatient>();
                // A copy of the follow-up plan is saved beside it with FollowType 7 and
                // IsAutoCreate set. The IsAutoCreate flag is what SaveOrUpdate later uses to find
                // and replace this copy.
                var followPlan2 = followPlan.DeepClone() as FollowPatient;
                followPlan2.FollowType = (int)FollowPatientType.Dentistry;
                followPlan2.IsAutoCreate = true;
                tmp.Add(followPlan);
                tmp.Add(followPlan2);
                this.Save(tmp);
            }

            //机构联系信息
            if (hosinfo != null && hosinfo.PatId > 0)
            {
                List<OuHosInfo> lstHosInfo = new List<OuHosInfo>();
                // The pinyin and wubi codes are taken from Name in lower case, so they follow any
                // change of name on each save.
                hosinfo.PyCode = AlneDor.Utilities.PyWbHelper.SixBitPYCode(hosinfo.Name).ToLower();
                hosinfo.WbCode = AlneDor.Utilities.PyWbHelper.SixBitWBCode(hosinfo.Name).ToLower();
                lstHosInfo.Add(hosinfo);
                this.Save(lstHosInfo);
            }

            //删除图片
            this.Delete<AlneDor.Model.ToothImage>(t => t.ToothCaseHistoryId == toothCaseHistoryInfo.ID);
            //检查图片
            if (lstToothImage != null && lstToothImage.Count > 0)
            {
                lstToothImage.ForEach(t =>
                {
                    // Each image is bound to this case and patient before being added. The ID used
                    // here is the one the case gets from Add above.
                    t.ToothCaseHistoryId = toothCaseHistoryInfo.ID;
                    t.PatId = toothCaseHistoryInfo.PatId;
                });
                CommonService commonService = new CommonService();
                //循环保存
                foreach (var item in lstToothImage)
                {
                    this.Add(item);
                    // A row is added for every image, but only images that carry a bitmap are
                    // written to local storage.
                    if (item.BitmapImageSource != null)
                        commonService.SaveImageToLoc(item.ImgName, item.BitmapImageSource);
                }
            }
            #endregion
        }

        #endregion

        #region 保存

        /// <summary>
        /// 牙医病历保存
        /// </summary>
        /// <param name="toothCaseHistoryInfo">牙医病历</param>
        /// <param name="followPlan">计划跟进</param>
        public void SaveOrUpdate(AlneDor.Model.ToothCaseHistory toothCaseHistoryInfo, List<AlneDor.Model.ToothImage> lstToothImage, AlneDor.Model.FollowPatient followPlan, bool IsfollowPlan, OuHosInfo hosinfo)
        {
            #region Operation
            // Same flow as SaveWithOutPatient, except the case history is updated rather than
            // added.
            var patientInfo = this.GetModelByID<BsPatient>(toothCaseHistoryInfo.PatId);
            patientInfo.PersonHistory = toothCaseHistoryInfo.PersonHistory;
            patientInfo.IsModify = true;
            //基本信息
            this.Update(patientInfo);
            //牙医病历
            this.Update(toothCaseHistoryInfo);
            if (IsfollowPlan)
            {

                //跟进计划
                followPlan.IsModify = true;
                List<FollowPatient> tmp = new List<FollowPatient>();
                var followPlan2 = followPlan.DeepClone() as FollowPatient;
                followPlan2.IsAutoCreate = true;
                followPlan2.FollowType = (int)FollowPatientType.Dentistry;
                followPlan2.ID = 0;
                tmp.Add(followPlan);
                tmp.Add(followPlan2);
                // Only the auto-created follow-ups of this case are deleted before saving. The
                // clone gets ID 0 so it is saved as a new row and does not overwrite the plan it
                // was copied from.
                this.Delete<AlneDor.Model.FollowPatient>(t => t.ToothCaseID == toothCaseHistoryInfo.ID && t.IsAutoCreate);
                this.Save(tmp);
            }

            //联系机构
            if (hosinfo != null && hosinfo.PatId > 0)
            {
                List<OuHosInfo> lstHosInfo = new List<OuHosInfo>();
                hosinfo.PyCode = AlneDor.Utilities.PyWbHelper.SixBitPYCode(hosinfo.Name).ToLower();
                hosinfo.WbCode = AlneDor.Utilities.PyWbHelper.SixBitWBCode(hosinfo.Name).ToLower();
                lstHosInfo.Add(hosinfo);
                this.Save(lstHosInfo);
            }
            //删除图片
            this.Delete<AlneDor.Model.ToothImage>(t => t.ToothCaseHistoryId == toothCaseHistoryInfo.ID);
            //检查图片
            if (lstToothImage != null && lstToothImage.Count > 0)
            {
                lstToothImage.ForEach(t =>
                {
                    t.ToothCaseHistoryId = toothCaseHistoryInfo.ID;
                    t.PatId = toothCaseHistoryInfo.PatId;
                });
                CommonService commonService = new CommonService();
                //循环保存
                foreach (var item in lstToothImage)
                {
                    this.Add(item);
                    if (item.BitmapImageSource != null)
                        commonService.SaveImageToLoc(item.ImgName, item.BitmapImageSource);
                }
            }
            #endregion
        }

        #endregion

        #region 保存复诊病历记录



#if false // 与 OuChargeService.InvoiceAndStore.cs 的 SaveRecord 重复，留那一个
        /// <summary>
        /// 保存复诊病历记录
        /// </summary>
        public void SaveRecord(PMSaveRecordInfo parameter)
        {
            #region Operation

            //症状检查
            List<ToothCheck> tmpChildToothCheck = new List<ToothCheck>();
            //影像检查
            List<ToothXRay> tmpChildToothXRay = new List<ToothXRay>();
            //诊断描述
            List<ToothDiagnose> tmpChildToothDiagnose = new List<ToothDiagnose>();
            //方案项目
            List<ToothCoures> tmpChildToothCoures = new List<ToothCoures>();
            //治疗计划
            List<ToothTreatmentPlan> tmpChildToothTreatmentPlan = new List<ToothTreatmentPlan>();

            BsPatient tmppatient = parameter.patient;///患者信息
            if (parameter.baseModel == null)
            {
                parameter.baseModel = new ToothCaseHistory();
            }
            // SearchMemo joins the code strings of diagnose type, symptom and description with
            // "-". TreatmentPlanDiag and SymptomCheck must not be null here.
            parameter.baseModel.SearchMemo = AlneDor.Utilities.PyWbHelper.SixBitPYCode(parameter.TreatmentPlanDiag.Diagnosetype) + "-" +
                                AlneDor.Utilities.PyWbHelper.SixBitPYCode(parameter.SymptomCheck.Symptom) + "-" +
                                AlneDor.Utilities.PyWbHelper.SixBitWBCode(parameter.SymptomCheck.Symptom) + "-" +
                                AlneDor.Utilities.PyWbHelper.SixBitPYCode(parameter.TreatmentPlanDiag.Describe) + "-" +   ///搜索用的编码汇总
                                AlneDor.Utilities.PyWbHelper.SixBitWBCode(parameter.TreatmentPlanDiag.Describe);
            parameter.baseModel.IsModify = true;
            // The case history is saved before its children so that its ID can be stamped onto the
            // images and all detail rows below.
            this.Save(parameter.baseModel); ///牙医病历
            if (parameter.lstTimage != null && parameter.lstTimage.Count > 0)
            {
                // Each image is saved with the case ID in the first loop; the second loop's Save
                // finds it saved (ID set) and adds no second row, and writes its bitmap to local
                // storage.
                foreach (var t in parameter.lstTimage)
                {
                    t.ToothCaseHistoryId = parameter.baseModel.ID;
                    this.Save(t);
                }
                CommonService commonService = new CommonService();
                //循环保存
                foreach (var t in parameter.lstTimage)
                {
                    this.Save(t);
                    if (t.BitmapImageSource != null)
                    {
                        commonService.SaveImageToLoc(t.ImgName, t.BitmapImageSource);
                    }
                }
            }

            //疗程
            if (tmppatient.Treatment != null)
            {
                // Treatment is replaced by the entry with the highest Id before the patient is
                // updated. A null Treatment aborts the save with an exception, after the case
                // history and images have already been saved.
                tmppatient.Treatment = tmppatient.Treatment.OrderByDescending(t => t.Id).FirstOrDefault();
                this.Update(tmppatient);
            }
            else
            {
                throw new ApplicationException("糟糕！诊断失败了，请您重试!");
            }

            this.Save(parameter.proposal);
            //症状检查
            if (parameter.lstChildToothCheck != null && parameter.lstChildToothCheck.Count > 0)
            {
                // Only rows with Id 0 are treated as new, and each one is tied to this case,
                // queue, patient and treatment plan.
                tmpChildToothCheck = parameter.lstChildToothCheck.Where(t => t.Id == 0).ToList(); ;
                tmpChildToothCheck.ForEach(t =>
                {
                    t.DiagnoseID = parameter.baseModel.ID;
                    t.QueueId = parameter.baseModel.QueueId;
                    t.PatId = parameter.baseModel.PatId;
                    t.TreatmentId = parameter.TreatmentPlan.Id;
                    this.Save(t);
                }
                );

                // Check rows that already have an Id are left as they are; only new rows (Id 0)
                // are saved above. Existing checks for this case and treatment whose Id is not in
                // the incoming list are then deleted, so the list passed in is the full set to
                // keep.
                Expression<Func<ToothCheck, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && t.TreatmentId == parameter.TreatmentPlan.Id && !parameter.lstChildToothCheck.Select(p => p.Id).Contains(t.Id);
                this.Delete(predicate);
            }
            else
            {
                // An empty or null check list removes every check stored for this case under the
                // current treatment plan.
                Expression<Func<ToothCheck, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && t.TreatmentId == parameter.TreatmentPlan.Id;
                this.Delete(predicate);
            }


            //影像检查
            if (parameter.lstChildToothXRay != null && parameter.lstChildToothXRay.Count > 0)
            {
                tmpChildToothXRay = parameter.lstChildToothXRay.Where(t => t.Id == 0).ToList(); ;
                tmpChildToothXRay.ForEach(t =>
                {
                    t.DiagnoseID = parameter.baseModel.ID;
                    t.QueueId = parameter.baseModel.QueueId;
                    t.PatId = parameter.baseModel.PatId;
                    t.TreatmentId = parameter.TreatmentPlan.Id;
                    this.Save(t);
                }
                );
                // The X-ray delete is scoped by the treatment ids carried on the incoming rows,
                // not by the current treatment plan id. New rows have already been given the plan
                // id above, so their treatment is included.
                Expression<Func<ToothXRay, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && parameter.lstChildToothXRay.Select(p => p.TreatmentId).Contains(t.TreatmentId) && !parameter.lstChildToothXRay.Select(p => p.Id).Contains(t.Id);
                this.Delete(predicate);
            }
            else
            {
                Expression<Func<ToothXRay, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && t.TreatmentId == parameter.TreatmentPlan.Id;
                this.Delete(predicate);
            }



            //诊断描述
            if (parameter.lstChildToothDiagnose != null && parameter.lstChildToothDiagnose.Count > 0)
            {
                tmpChildToothDiagnose = parameter.lstChildToothDiagnose.Where(t => t.Id == 0).ToList(); ;
                tmpChildToothDiagnose.ForEach(t =>
                {
                    t.TreatmentId = parameter.TreatmentPlan.Id;
                    t.PatId = parameter.baseModel.PatId;
                    t.DiagnoseID = parameter.baseModel.ID;
                    this.Save(t);
                }
                );
                Expression<Func<ToothDiagnose, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && t.TreatmentId == parameter.TreatmentPlan.Id && !parameter.lstChildToothDiagnose.Select(p => p.Id).Contains(t.Id);
                this.Delete(predicate);
            }
            else
            {
                Expression<Func<ToothDiagnose, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && t.TreatmentId == parameter.TreatmentPlan.Id;
                this.Delete(predicate);
            }


            //方案项目
            if (parameter.lstChildToothCoures != null && parameter.lstChildToothCoures.Count > 0)
            {
                tmpChildToothCoures = parameter.lstChildToothCoures.Where(t => t.Id == 0).ToList(); ;
                tmpChildToothCoures.ForEach(t =>
                {
                    t.TreatmentId = parameter.TreatmentPlan.Id;
                    t.PatId = parameter.baseModel.PatId;
                    t.DiagnoseID = parameter.baseModel.ID;
                    this.Save(t);
                }
                );
                // Stored treatment items are pruned only when the incoming list holds at least one
                // row with Id above 0. If every row is new, older items for this case and
                // treatment are kept.
                if (parameter.lstChildToothCoures.Count(t => t.Id > 0) > 0)
                {
                    Expression<Func<ToothCoures, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && t.TreatmentId == parameter.TreatmentPlan.Id && !parameter.lstChildToothCoures.Select(p => p.Id).Contains(t.Id);
                    this.Delete(predicate);
                }
            }
            else
            {
                Expression<Func<ToothCoures, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && t.TreatmentId == parameter.TreatmentPlan.Id;
                this.Delete(predicate);
            }




            //治疗计划
            if (parameter.lstToothTreatmentPlan != null && parameter.lstToothTreatmentPlan.Count > 0)
            {
                tmpChildToothTreatmentPlan = parameter.lstToothTreatmentPlan.Where(t => t.Id == 0).ToList(); ;
                tmpChildToothTreatmentPlan.ForEach(t =>
                {
                    t.TreatmentId = parameter.TreatmentPlan.Id;
                    t.PatId = parameter.baseModel.PatId;
                    t.DiagnoseID = parameter.baseModel.ID;
                    this.Save(t);
                }
                );
                Expression<Func<ToothTreatmentPlan, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && t.TreatmentId == parameter.TreatmentPlan.Id && !parameter.lstToothTreatmentPlan.Select(p => p.Id).Contains(t.Id);
                this.Delete(predicate);
            }
            else
            {
                Expression<Func<ToothTreatmentPlan, bool>> predicate = t => t.DiagnoseID == parameter.baseModel.ID && t.TreatmentId == parameter.TreatmentPlan.Id;
                this.Delete(predicate);
            }




            #endregion
        }
#endif



        #endregion

    }
}
