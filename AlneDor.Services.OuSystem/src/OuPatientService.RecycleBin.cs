/*
 * Moves outpatient client records into and out of a recycle bin by toggling their IsHide flag, and
 * purges them permanently. Records form a hierarchy: a BsPatient owns OuHosInfo visit rows through
 * PatId, and each visit owns OuInvoice rows whose MzRegId equals the visit ID. Hiding or restoring
 * a record carries the change down to its dependents. Hide stamps the operator and server time on
 * every affected row. Permanent deletion removes the same cascade physically.
 */
using System;
using System.Collections.Generic;
using AlneDor.Framework.Services;
using AlneDor.IServices;
using AlneDor.Model;
using AlneDor.EmitService;
using AlneDor.IServices.Common;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.OuSystem;
using AlneDor.Services.Common;
using AlneDor.Utilities;

namespace AlneDor.Services.OuSystem
{
    public partial class OuPatientService : IServicesOuPatient
    {
        /// <summary>
        /// 客人还原
        /// </summary>
        /// <param name="LstReductionRecycle">要还原的回收站记录</param>
        public void OuPatientReduction(List<UspRecycleItem> LstReductionRecycle)
        {
            // Each item is dispatched on its TableType label. An item whose label matches none of
            // the four values is silently skipped.
            foreach (var item in LstReductionRecycle)
            {
                if (item.TableType == "客人基本信息")
                {
                    // Restoring a patient unhides every visit and invoice carrying its PatId. This
                    // includes rows that were hidden individually before the patient was, not just
                    // those hidden with it.
                    var patientmodel = db.GetModelByID<BsPatient>(item.ID);

                    patientmodel.IsHide = false;
                    db.Update(patientmodel);

                    // Each loaded row is flagged IsModify before the batch Save.
                    var ouHoslist = db.GetList<OuHosInfo>(t => t.PatId == item.ID);
                    ouHoslist.ForEach(t =>
                    {
                        t.IsHide = false;
                        t.IsModify = true;
                    });
                    db.Save(ouHoslist, false);

                    var ouInvoicelist = db.GetList<OuInvoice>(t => t.PatId == item.ID);
                    ouInvoicelist.ForEach(t =>
                    {
                        t.IsHide = false;
                        t.IsModify = true;
                    });
                    db.Save(ouInvoicelist, false);
                }
                if (item.TableType == "客人就诊信息")
                {
                    var ouhosmodel = db.GetModelByID<OuHosInfo>(item.ID);
                    ouhosmodel.IsHide = false;
                    db.Update(ouhosmodel);

                    // Invoices belong to a visit when their MzRegId equals the visit's ID, so only
                    // that visit's charges are restored.
                    var ouInvoicelist = db.GetList<OuInvoice>(t => t.MzRegId == item.ID);
                    ouInvoicelist.ForEach(t =>
                    {
                        t.IsHide = false;
                        t.IsModify = true;
                    });
                    db.Save(ouInvoicelist, false);
                }
                // Appointment records live in the same OuHosInfo table as visits, so this branch
                // restores them exactly like the visit branch.
                if (item.TableType == "客人预约信息")
                {
                    var ouhosmodel = db.GetModelByID<OuHosInfo>(item.ID);
                    ouhosmodel.IsHide = false;
                    db.Update(ouhosmodel);

                    var ouInvoicelist = db.GetList<OuInvoice>(t => t.MzRegId == item.ID);
                    ouInvoicelist.ForEach(t =>
                    {
                        t.IsHide = false;
                        t.IsModify = true;
                    });
                    db.Save(ouInvoicelist, false);
                }
                // An invoice has no dependents, so only the one row is unhidden.
                if (item.TableType == "客人收费信息")
                {
                    var ouInvoice = db.GetModelByID<OuInvoice>(item.ID);
                    ouInvoice.IsHide = false;
                    db.Update(ouInvoice);
                }

            }
        }
        /// <summary>
        /// Permanently removes recycled items, using the same label-to-table mapping and cascade as
        /// restore. Children are deleted by PatId or MzRegId in the same iteration as their parent.
        /// </summary>
        public void DeleteOuPatientReduction(List<UspRecycleItem> LstUspRecycleItem)
        {
            foreach (var item in LstUspRecycleItem)
            {
                if (item.TableType == "客人基本信息")
                {
                    int patId = db.DeleteModelByID<BsPatient>(item.ID);
                    db.Delete<OuHosInfo>(t => t.PatId == item.ID, false);
                    db.Delete<OuInvoice>(t => t.PatId == item.ID, false);
                }
                else if (item.TableType == "客人就诊信息")
                {
                    db.DeleteModelByID<OuHosInfo>(item.ID);
                    db.Delete<OuInvoice>(t => t.MzRegId == item.ID, false);
                }
                else if (item.TableType == "客人预约信息")
                {
                    db.DeleteModelByID<OuHosInfo>(item.ID);
                    db.Delete<OuInvoice>(t => t.MzRegId == item.ID, false);
                }
                else if (item.TableType == "客人收费信息")
                {
                    db.DeleteModelByID<OuInvoice>(item.ID);
                }
            }
        }

        /// <summary>
        /// 客人删除
        /// </summary>
        /// <param name="bstID">客人主键ID</param>
        /// <param name="userID">操作员ID（删除客人）</param>
        public void OuPatientRecycleDelete(int bstID, int userID)
        {
            // One server timestamp is read up front. The patient, its visits and its invoices then
            // share an identical HideOperTime for this deletion.
            DateTime delectTime = db.GetServerTime();
            BsPatient patientmodel = db.GetModelByID<BsPatient>(bstID);
            patientmodel.IsHide = true;
            patientmodel.HideOperTime = delectTime;
            patientmodel.HideOperID = userID;
            db.Update(patientmodel);

            // The visits and invoices are hidden in two separate queries, both matched directly on
            // PatId. Invoices therefore do not depend on the visit query.
            List<OuHosInfo> ouhosList = db.GetList<OuHosInfo>(t => t.PatId == bstID);
            ouhosList.ForEach(t =>
            {
                t.IsHide = true;
                t.IsModify = true;
                t.HideOperTime = delectTime;
                t.HideOperID = userID;
            });
            db.Save(ouhosList, false);

            List<OuInvoice> ouinvoiceList = db.GetList<OuInvoice>(t => t.PatId == bstID);
            ouinvoiceList.ForEach(t =>
            {
                t.IsHide = true;
                t.IsModify = true;
                t.HideOperTime = delectTime;
                t.HideOperID = userID;
            });
            db.Save(ouinvoiceList, false);

        }

        /// <summary>
        /// 就诊信息删除
        /// </summary>
        /// <param name="ouHosID">【OuHos表】主键</param>
        /// <param name="userID">当前操作员ID</param>
        public void OuPatientHosDelete(int ouHosID, int userID)
        {
            // Deleting a visit hides only that visit and its invoices. The owning patient stays
            // visible.
            DateTime delectTime = db.GetServerTime();
            OuHosInfo model = db.GetModelByID<OuHosInfo>(ouHosID);
            model.IsHide = true;
            model.HideOperID = userID;
            model.HideOperTime = delectTime;
            db.Update(model);

            // Invoices are matched by MzRegId equal to the visit's key and stamped with the same
            // time and operator as the visit.
            List<OuInvoice> ouinvoiceList = db.GetList<OuInvoice>(t => t.MzRegId == ouHosID);
            ouinvoiceList.ForEach(t =>
            {
                t.IsHide = true;
                t.IsModify = true;
                t.HideOperTime = delectTime;
                t.HideOperID = userID;
            });
            db.Save(ouinvoiceList, false);
        }
    }
}
