/*
 * Answers a patient-source query by reading patients through one repository shared by all
 * instances and projecting each into a report row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using AlneDor.IServices.GblSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Services.GblSystem
{
    /// <summary>
    /// 数据分析服务类
    /// </summary>
    public partial class DataAnalysis : IDataAnalysis
    {
        /// <summary>
        /// Static, so every DataAnalysis instance uses the same DBServiceBase.
        /// </summary>
        private static DBServiceBase _db = new DBServiceBase();

        public List<uspPatientSource> GetPatientSource(DateTime begintime, DateTime endtime)
        {
            // Both bounds are inclusive and compare the full timestamp, so an endtime at midnight
            // leaves out patients added later that day; hidden or inactive patients are excluded.
            var patients = _db.DataRepository.GetQueryable<BsPatient>().Where(pat => pat.OperTime >= begintime && pat.OperTime <= endtime && pat.IsHide == false && pat.IsActive);
            var r = patients.Select(pat => new uspPatientSource
            {
                PatName = pat.Name,
                Date = pat.OperTime.Date,
                PatientSource = pat.PatientSource,
                IsHideIllness = pat.IsHideIllness
            });
            return r.ToList();
        }

    }
}
