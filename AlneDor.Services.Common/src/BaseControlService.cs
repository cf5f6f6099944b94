/*
 * Answers lookup queries in two styles. The procedure-based methods build an anonymous PL/SQL
 * block that calls one stored procedure with named arguments. They add each input and a single
 * cv_1 out parameter to DataRepository.SqlHelper, run the block with ExecuteDataTable, and map the
 * table to model objects with TableToList; GetUspGetTmpEmrGroupTree instead returns the table
 * itself. The LINQ-based methods start from DataRepository.GetQueryable, combine string predicates
 * parsed by System.Linq.Dynamic.Core with typed lambdas, and apply the caller's dynamic sort key
 * before materialising the results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Linq.Dynamic.Core;
using                                                                                                                                                                                                                                                                                                                                                                                      AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Utilities;

namespace AlneDor.Services.Common
{
    public partial class BaseControlService : DBServiceBase, AlneDor.IServices.Common.IBaseControlService
    {
        /// <summary>
        /// Type code passed to AddOutParameter for every cv_1 out parameter in this class; cv_1 is
        /// the only out parameter each block declares.
        /// </summary>
        private const int RefCursorType = 121;

        /// <summary>
        /// Passes all eight fields of para straight through to uspbsitemminidynamic with no checks
        /// or defaults, so the procedure alone decides how each value filters.
        /// </summary>
        public List<AlneDor.Model.Custom.uspBsItemMiniQry> GetUspBsItemMiniQry(AlneDor.Model.Parameter.PMBsItemMini para)
        {
            // Named notation (name => :bind) ties each argument to a procedure parameter by name,
            // so the order inside the block need not follow the procedure's declaration.
            string strSpecialSql= @"begin
                        uspbsitemminidynamic(v_lsrptype => :v_lsrptype,
                       v_lsinout => :v_lsinout,
                       v_isstore => :v_isstore,
                       v_roomid => :v_roomid,
                       v_houseid => :v_houseid,
                       v_isshowctrf => :v_isshowctrf,
                       v_isactive => :v_isactive,
                       v_isrpforbid => :v_isrpforbid,
                       cv_1 => :cv_1);
                        end;";
            // Parameters accumulate on the helper and are handed back through sqlHelper.Parameters
            // at execution, so every input and the out parameter must be added before
            // ExecuteDataTable runs.
            var sqlHelper = DataRepository.SqlHelper;
              sqlHelper.AddParameter(":v_LsRpType", para.LsRpType);
              sqlHelper.AddParameter(":v_LsInOut", para.LsInOut);
              sqlHelper.AddParameter(":v_IsStore", para.IsStore);
              sqlHelper.AddParameter(":v_RoomId", para.RoomID);
              sqlHelper.AddParameter(":v_HouseId", para.HouseID);
              sqlHelper.AddParameter(":v_IsShowCtrF", para.IsShowCtrF);
              sqlHelper.AddParameter(":v_IsActive", para.IsActive);
              sqlHelper.AddParameter(":v_IsRpForbid", para.IsRpForbid);
                sqlHelper.AddOutParameter(":cv_1", RefCursorType);
                DataTable result = sqlHelper.ExecuteDataTable(strSpecialSql, sqlHelper.Parameters);
                return result.TableToList<AlneDor.Model.Custom.uspBsItemMiniQry>();
        }

        #region GetUspBsPatientDynamicQry
        /// <summary>
        /// Unlike the item queries, this checks the row count itself and builds a new empty list
        /// when the procedure returns no rows.
        /// </summary>
        public List<AlneDor.Model.Custom.uspHisOuPatientQry> GetUspBsPatientDynamicQry(AlneDor.Model.Parameter.PMLoadOuHosInfo para)
        {
            string sqlspcial = @"begin
                         usphisoupatientdynamic(v_regdept => :v_regdept,
                         v_specialityid => :v_specialityid,
                         v_fromtime => :v_fromtime,
                         v_totime => :v_totime,
                         v_regtypeid => :v_regtypeid,
                         v_doctorid => :v_doctorid,
                         v_mzregid => :v_mzregid,
                         v_hospitalid => :v_hospitalid,
                         v_cardno => :v_cardno,
                         cv_1 => :cv_1);
                        end;";
            var sqlHelper = DataRepository.SqlHelper;

            sqlHelper.AddParameter(":v_regdept", para.RegDept);
            sqlHelper.AddParameter(":v_specialityid", para.SpecialityId);
            sqlHelper.AddParameter(":v_fromtime", para.FromTime);
            sqlHelper.AddParameter(":v_totime", para.ToTime);
            sqlHelper.AddParameter(":v_regtypeid", para.RegTypeId);
            sqlHelper.AddParameter(":v_doctorid", para.DoctorId);
            sqlHelper.AddParameter(":v_mzregid", para.MzRegId);
            sqlHelper.AddParameter(":v_hospitalid", para.HospitalId);
            sqlHelper.AddParameter(":v_cardno", para.CardNo);
            sqlHelper.AddOutParameter(":cv_1", RefCursorType);
            DataTable result = sqlHelper.ExecuteDataTable(sqlspcial, sqlHelper.Parameters);
            if (result.Rows.Count > 0)
                return result.TableToList<AlneDor.Model.Custom.uspHisOuPatientQry>();
            else
                return new List<AlneDor.Model.Custom.uspHisOuPatientQry>();
        }
        #endregion

        /// <summary>
        /// Takes only a code, with no type or flag arguments, and maps the rows to the same
        /// uspBsItemMiniQry shape as the other item lookups.
        /// </summary>
        public List<AlneDor.Model.Custom.uspBsItemMiniQry> GetUspBsItemMiniSelectOnly(string code)
        {
            string strSpecialSql = @"begin
                            uspbsitemminiselectonly(v_code => :v_code,
                            cv_1 => :cv_1);
                            end;";
            var sqlHelper = DataRepository.SqlHelper;
            sqlHelper.AddParameter(":v_code", code);
            sqlHelper.AddOutParameter(":cv_1", RefCursorType);
            DataTable result = sqlHelper.ExecuteDataTable(strSpecialSql, sqlHelper.Parameters);
            return result.TableToList<AlneDor.Model.Custom.uspBsItemMiniQry>();
        }


        public List<AlneDor.Model.Custom.uspBsItemMiniQry> GetUspBsItemMiniSelect(string code, string LsRpType)
        {
            string strSpecialSql = @"begin
                            uspbsitemminiselect(v_code => :v_code,
                            v_chinrp => :v_chinrp,
                            v_lsrptype => :v_lsrptype,
                             cv_1 => :cv_1);
                                end;";
          var sqlHelper =   DataRepository.SqlHelper;
          sqlHelper.AddParameter(":v_code", code);
          // v_chinrp is fixed at 0 here and in GetUspBsItemMiniByBase, so only code and LsRpType
          // come from the caller.
          sqlHelper.AddParameter(":v_chinrp", 0);
          sqlHelper.AddParameter(":v_lsrptype", LsRpType);
          sqlHelper.AddOutParameter(":cv_1", RefCursorType);
            DataTable result = sqlHelper.ExecuteDataTable(strSpecialSql,sqlHelper.Parameters);
            return result.TableToList<AlneDor.Model.Custom.uspBsItemMiniQry>();
        }


        /// <summary>
        /// Same argument shape and result type as GetUspBsItemMiniSelect, but calls
        /// uspbsitemminibybase.
        /// </summary>
        public List<AlneDor.Model.Custom.uspBsItemMiniQry> GetUspBsItemMiniByBase(string code, string LsRpType)
        {
            string strNormalSql = @"begin
                            uspbsitemminibybase(v_code => :v_code,
                            v_chinrp => :v_chinrp,
                            v_lsrptype => :v_lsrptype,
                            cv_1 => :cv_1);
                            end;";

          var  sqlHelper = DataRepository.SqlHelper;
            sqlHelper.AddParameter(":v_code", code);
            sqlHelper.AddParameter(":v_chinrp", 0);
            sqlHelper.AddParameter(":v_lsrptype", LsRpType);
            sqlHelper.AddOutParameter(":cv_1", RefCursorType);
            var result = sqlHelper.ExecuteDataTable(strNormalSql, sqlHelper.Parameters);
            return result.TableToList<AlneDor.Model.Custom.uspBsItemMiniQry>();
        }

        /// <summary>
        /// Returns BsXdRp rows that are active, on the requested in/out side and visible to the
        /// user, optionally narrowed by the keys searchcode, searchname and lsrptype in lstParam,
        /// then sorted by orderbyKey.
        /// </summary>
        public IEnumerable<AlneDor.Model.BsXdRp> GetBsXdRp(int userID, int locationID, bool isOut, Dictionary<string, string> lstParam, string orderbyKey)
        {
            // Dynamic LINQ predicate: LsInOut 3 always passes, and isOut chooses side 1 or 2.
            // Example: userID 5, locationID 7, isOut true gives "IsActive AND (LsInOut==3 or
            // LsInOut==1) AND (LsOpenType == 3 OR OperId == 5 OR (LsOpenType == 2 AND LocationId
            // == 7))".
            string strNormalSql = string.Format(@"IsActive  
                AND (LsInOut==3 or LsInOut=={2}) 
                AND (LsOpenType == 3 OR OperId == {0} OR (LsOpenType == 2 AND LocationId == {1}))",
                                                      userID,
                                                      locationID,
                                                      isOut ? 1 : 2);

            // With no search parameters, only the access predicate and the orderbyKey sort are applied.
            if (lstParam == null || lstParam.Count == 0)
            {
                return DataRepository.GetQueryable<AlneDor.Model.BsXdRp>().Where(strNormalSql).OrderBy(orderbyKey).ToArray();
            }
            else
            {
                IQueryable<AlneDor.Model.BsXdRp> iQueryBsXdRp = DataRepository.GetQueryable<AlneDor.Model.BsXdRp>().Where(strNormalSql);

                // A numeric searchcode matches Code exactly. Other text matches Code exactly or
                // appears in Name, WbCode or PyCode. A blank or whitespace-only value adds no
                // filter.
                if (lstParam.ContainsKey("searchcode"))
                {
                    string searchCode = lstParam["searchcode"];
                    if (AlneDor.Utilities.Common.IsNumeric(searchCode))
                        iQueryBsXdRp = iQueryBsXdRp.Where(x => x.Code == searchCode);
                    else if (searchCode.Trim() != string.Empty)
                        iQueryBsXdRp = iQueryBsXdRp.Where(x => x.Code == searchCode || x.Name.Contains(searchCode) || x.WbCode.Contains(searchCode) || x.PyCode.Contains(searchCode));
                }

                // searchname is applied without a blank check and on top of any searchcode filter,
                // so a row must satisfy both.
                if (lstParam.ContainsKey("searchname"))
                {
                    string searchName = lstParam["searchname"];
                    iQueryBsXdRp = iQueryBsXdRp.Where(x => x.Name.Contains(searchName));
                }

                if (lstParam.ContainsKey("lsrptype"))
                {
                    // Joins detail rows to BsItem on ItemId, keeps items whose LsRpType text is a
                    // substring of the lsrptype value (for "1,3", types 1 and 3 pass), and yields
                    // the detail rows' ID.
                    IQueryable<int> iQueryLsRpType = DataRepository.GetQueryable<AlneDor.Model.BsXdRpDtl>()
                        .Join(DataRepository.GetQueryable<AlneDor.Model.BsItem>(),
                            xdRpDtl => xdRpDtl.ItemId,
                            bsItem => bsItem.ID,
                            (xdRpDtl, bsItem) => new { xdRpDtl = xdRpDtl, bsItem = bsItem })
                        .Where(a => lstParam["lsrptype"].Contains(a.bsItem.LsRpType.ToString()))
                        .Select(b => b.xdRpDtl.ID);

                    // Pairs every selected ID with every row of the already filtered iQueryBsXdRp
                    // and keeps pairs whose BsXdRp.ID equals that ID. This branch returns early,
                    // but the searchcode and searchname filters still carry into it.
                    return iQueryLsRpType.SelectMany(a => iQueryBsXdRp,
                        (id, bsXdRp) => new { id, bsXdRp })
                        .Where(b => b.bsXdRp.ID == b.id)
                        .Select(a => a.bsXdRp).OrderBy(orderbyKey).ToArray();
                }

                return iQueryBsXdRp.OrderBy(orderbyKey).ToArray();
            }
        }

        /// <summary>
        /// lstParam must not be null, since ContainsKey is called on it directly. The presence of
        /// the searchcode key alone decides between the two paths below.
        /// </summary>
        public IEnumerable<AlneDor.Model.BsXdRp> GetBsXdRpDtail(int userID, int locationID, Dictionary<string, string> lstParam, string orderbyKey)
        {
            string strNormalSql = string.Empty;
            string searchCode = null;
            if (lstParam.ContainsKey("searchcode"))
            {
                searchCode = lstParam["searchcode"];
                // Stricter than GetBsXdRp: OperId grants access only when LsOpenType is 1, and
                // there is no LsInOut condition.
                strNormalSql = string.Format(@"IsActive AND (LsOpenType == 3 OR (LsOpenType == 1 AND OperId == {0}) OR (LsOpenType == 2 AND LocationId == {1}))",
                    userID, locationID);
            }

            if (string.IsNullOrEmpty(strNormalSql))
            {
                // Without a searchcode key, no IsActive or access predicate is applied, so every
                // BsXdRp row is returned, sorted.
                return DataRepository.GetQueryable<AlneDor.Model.BsXdRp>().OrderBy(orderbyKey).ToArray();
            }
            else
            {
                IQueryable<AlneDor.Model.BsXdRp> query = DataRepository.GetQueryable<AlneDor.Model.BsXdRp>().Where(strNormalSql);
                // Unlike GetBsXdRp, there is no blank check, so a non-numeric blank searchCode
                // still goes through the Contains branch.
                if (AlneDor.Utilities.Common.IsNumeric(searchCode))
                    query = query.Where(x => x.Code == searchCode);
                else
                    query = query.Where(x => x.Code == searchCode || x.Name.Contains(searchCode) || x.WbCode.Contains(searchCode) || x.PyCode.Contains(searchCode));
                return query.OrderBy(orderbyKey).ToArray();
            }
        }

        public List<TmpEmr> GetTmpEmrDynamic(int ParentID, int operId, int locationid, string strFilter)
        {
            IQueryable<TmpEmr> data;
            // A positive ParentID restricts results to that parent's children; zero or a negative
            // value searches all TmpEmr rows with the same access and Description filters.
            if (ParentID > 0)
            {
                data = DataRepository.GetQueryable<TmpEmr>()
                    .Where(tmpEmr => tmpEmr.ParentID == ParentID &&
                                     (tmpEmr.LsOpenType == 3 || tmpEmr.OperID == operId ||
                                      tmpEmr.LsOpenType == 2 && tmpEmr.LocationId == locationid) &&
                                     tmpEmr.Description.Contains(strFilter));
                return data.ToList();
            }
            data = DataRepository.GetQueryable<TmpEmr>()
                .Where(tmpEmr => (tmpEmr.LsOpenType == 3 || tmpEmr.OperID == operId ||
                                  tmpEmr.LsOpenType == 2 && tmpEmr.LocationId == locationid) &&
                                 tmpEmr.Description.Contains(strFilter));
            return data.ToList();
        }

        /// <summary>
        /// Returns the procedure's DataTable unmapped, so callers read its columns directly.
        /// </summary>
        public DataTable GetUspGetTmpEmrGroupTree(string useType, string lsOpenType, int operId, int locationId)
        {
            string strSpecialSql = @"begin
                         uspgettmpemrgrouptree(v_usetype => :v_usetype,
                        v_lsopentype => :v_lsopentype,
                        v_operid => :v_operid,
                        v_locationid => :v_locationid,
                        cv_1 => :cv_1);
                        end;";
            var sqlHelper= DataRepository.SqlHelper;
            sqlHelper.AddParameter(":v_usetype", useType);
            sqlHelper.AddParameter(":v_lsopentype", lsOpenType);
            sqlHelper.AddParameter(":v_operid", operId);
            sqlHelper.AddParameter(":v_locationid", locationId);
            sqlHelper.AddOutParameter(":cv_1", RefCursorType);
            return sqlHelper.ExecuteDataTable(strSpecialSql, sqlHelper.Parameters);
        }
    }
}
