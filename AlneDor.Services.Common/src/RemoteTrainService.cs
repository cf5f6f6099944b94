/*
 * Keeps remote-training data for an institution: course records, the personnel behind them and
 * each person's enrollment rows, plus thin generic pass-throughs for single records. Every method
 * goes through the one shared _db instance. SaveCourse and ApplyCourse look up the institution by
 * hosID, find or create the person under that institution, and then write course or enrollment
 * rows inside one _db.Commit call. CancelApplyCourse marks an enrollment as cancelled instead of
 * deleting it. Outcomes come back as a ReturnValue whose ErrorCode is 0 on success and -1 on
 * failure, and caught exceptions are turned into an error message.
 */
using System;
using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.IServices.Common;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Services;
using System.Linq.Expressions;
using AlneDor.Model.Custom;

namespace AlneDor.Services.Common
{
    /// <summary>
    /// 远程培训服务
    /// </summary>
    public partial class RemoteTrainService : IRemoteTrainService
    {
        /// <summary>
        /// Created with each service object from the ConfigUpdateDB_Key setting and used by every
        /// method below, so all reads and writes here go to that one database.
        /// </summary>
        private DBServiceBase _db = new DBServiceBase(AppSettings.ConfigUpdateDB_Key);

        /// <summary>
        /// 保存课程信息
        /// </summary>
        /// <param name="rtCourse"></param>
        /// <param name="hosID"></param>
        /// <param name="rtPersonnelInfo"></param>
        /// <returns></returns>
        public ReturnValue SaveCourse(RtCourse rtCourse, int hosID, RtPersonnel rtPersonnelInfo)
        {
            ReturnValue r = new ReturnValue();

            try
            {
                // hosID must be the ID of an existing Customer, and its ID becomes the DeptID that
                // scopes personnel lookups.
                Customer customer = _db.GetModelByID<Customer>(hosID);

                if (customer != null)
                {
                    // The personnel upsert and the course writes run inside one lambda passed to
                    // Commit, so the course can use the personnel ID produced just before it.
                    this._db.Commit(() =>
                    {
                        int pid = 0; int courseID = 0;
                        // A person is matched by the institution's ID together with PersonID, so
                        // one PersonID may belong to separate records under different
                        // institutions.
                        RtPersonnel person = _db.Get<RtPersonnel>(t=>t.DeptID == customer.ID && t.PersonID == rtPersonnelInfo.PersonID);
                        if (person != null)
                        {
                            // The incoming object takes the stored ID and DeptID, so the Update
                            // writes over the existing row instead of adding a second one.
                            rtPersonnelInfo.ID = person.ID;
                            rtPersonnelInfo.DeptID = customer.ID;
                            _db.Update(rtPersonnelInfo);
                            pid = person.ID;
                        }
                        else
                        {
                            rtPersonnelInfo.DeptID = customer.ID;
                            // On insert, the value returned by Add is used as the person's ID.
                            pid = _db.Add(rtPersonnelInfo);
                        }

                        // An ID of 0 marks a new course. For example, a new course whose teacher
                        // gets ID 7 is stored with TeacherID 7 and IsOver false, and it gets a
                        // free enrollment row with PID 7 and IsTeacher true.
                        if (rtCourse.ID == 0)
                        {
                            rtCourse.IsOver = false;
                            rtCourse.TeacherID = pid;
                            courseID = _db.Add(rtCourse);

                            RtCoursePerson rtCoursePerson = new RtCoursePerson();
                            rtCoursePerson.ApplyTime = _db.GetServerTime();
                            rtCoursePerson.IsTeacher = true;
                            rtCoursePerson.PID = pid;
                            rtCoursePerson.CourseID = courseID;
                            rtCoursePerson.IsFree = true;
                            _db.Add(rtCoursePerson);
                        }
                        else
                        {
                            // An existing course is updated as given. TeacherID is not reassigned
                            // here and no enrollment row is written.
                            _db.Update(rtCourse);
                            courseID = rtCourse.ID;
                        }
                    });
                    r.ErrorCode = 0;
                    return r;
                }

                // Reached only when hosID matches no Customer, and nothing has been written by
                // then.
                r.ErrorCode = -1;
                r.ErrorMsg = "没有找到当前机构！";
                return r;
            }
            catch (Exception ex)
            {
                // Any exception thrown inside the Commit call also ends here, with the exception
                // text added to the failure message.
                r.ErrorCode = -1;
                r.ErrorMsg = "保存失败" + ex.Message;
                return r;
            }
        }

        /// <summary>
        /// 报名课程
        /// </summary>
        /// <param name="courseID"></param>
        /// <param name="isFree"></param>
        /// <param name="payAmount"></param>
        /// <param name="payType"></param>
        /// <param name="hosID"></param>
        /// <param name="rtPersonnelInfo"></param>
        /// <returns></returns>
        public ReturnValue ApplyCourse(int courseID, bool isFree, double payAmount, int payType, int hosID, RtPersonnel rtPersonnelInfo)
        {
            ReturnValue r = new ReturnValue();

            try
            {
                Customer customer = _db.GetModelByID<Customer>(hosID);

                if (customer != null)
                {
                    this._db.Commit(() =>
                    {
                        int pid = 0;
                        // Uses the same find-or-create step for the person as SaveCourse, keyed by
                        // the institution and PersonID.
                        RtPersonnel person = _db.Get<RtPersonnel>(t => t.DeptID == customer.ID && t.PersonID == rtPersonnelInfo.PersonID);
                        if (person != null)
                        {
                            rtPersonnelInfo.ID = person.ID;
                            rtPersonnelInfo.DeptID = customer.ID;
                            _db.Update(rtPersonnelInfo);
                            pid = person.ID;
                        }
                        else
                        {
                            rtPersonnelInfo.DeptID = customer.ID;
                            pid = _db.Add(rtPersonnelInfo);
                        }
                        
                        // Adds one enrollment row for a participant who is not the teacher.
                        // ApplyTime and PayTime each come from a separate GetServerTime call, and
                        // the payment fields are stored exactly as passed.
                        RtCoursePerson rtCoursePerson = new RtCoursePerson();
                        rtCoursePerson.ApplyTime = _db.GetServerTime();
                        rtCoursePerson.IsTeacher = false;
                        rtCoursePerson.PID = pid;
                        rtCoursePerson.CourseID = courseID;
                        rtCoursePerson.IsFree = isFree;
                        rtCoursePerson.PayAmount = payAmount;
                        rtCoursePerson.PayType = payType;
                        rtCoursePerson.PayTime = _db.GetServerTime();
                        _db.Add(rtCoursePerson);
                    });
                    r.ErrorCode = 0;
                    return r;
                }

                r.ErrorCode = -1;
                r.ErrorMsg = "没有找到当前机构！";
                return r;
            }
            catch (Exception ex)
            {
                r.ErrorCode = -1;
                r.ErrorMsg = "报名失败" + ex.Message;
                return r;
            }
        }

        /// <summary>
        /// 取消报名课程
        /// </summary>
        /// <param name="courseID"></param>
        /// <param name="hosID"></param>
        /// <param name="operaID"></param>
        /// <returns></returns>
        public ReturnValue CancelApplyCourse(int courseID, int hosID, int operaID)
        {
            ReturnValue r = new ReturnValue();

            try
            {
                Customer customer = _db.GetModelByID<Customer>(hosID);

                if (customer != null)
                {
                    // Here operaID is compared with PersonID, not with the personnel row's ID. The
                    // row's ID is then used to find the enrollment.
                    RtPersonnel rtPersonnel = _db.Get<RtPersonnel>(t => t.DeptID == customer.ID && t.PersonID == operaID);
                    // Only an enrollment that is not yet cancelled can match, so a second cancel
                    // of the same enrollment finds nothing.
                    RtCoursePerson rtCoursePerson = _db.Get<RtCoursePerson>(t => t.CourseID == courseID && t.PID ==rtPersonnel.ID && !t.IsCancel);

                    // If no matching enrollment exists, rtCoursePerson is null and this line
                    // throws, and the catch block reports the cancellation as failed.
                    rtCoursePerson.IsCancel = true;
                    _db.Update(rtCoursePerson);

                    r.ErrorCode = 0;
                    return r;
                }

                r.ErrorCode = -1;
                r.ErrorMsg = "没有找到当前机构！";
                return r;
            }
            catch (Exception ex)
            {
                r.ErrorCode = -1;
                r.ErrorMsg = "取消报名失败" + ex.Message;
                return r;
            }
        }

        /// <summary>
        /// 通用删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteModelByID<T>(int id) where T : BaseModel, new()
        {
            // Deletes by predicate on ID and returns whatever the database layer's Delete reports.
            return this._db.Delete<T>(t => t.ID == id);
        }

        /// <summary>
        /// 根据条件获取对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="where"></param>
        /// <returns></returns>
        public T Get<T>(string where, params object[] arr) where T : BaseModel, new()
        {
            // The condition string and its positional arguments are passed through unchanged.
            return _db.Get<T>(where, arr);
        }

        /// <summary>
        /// 新增记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public int Add<T>(T entity) where T : BaseModel, new()
        {
            // SetStringValue is applied to the entity before it is stored.
            entity.SetStringValue();
            _db.Add(entity);
            // Returns the entity's ID as read after Add, not the value that Add returns.
            return entity.ID;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="where"></param>
        /// <returns></returns>
        public List<T> GetList<T>(string where, params object[] arr) where T : class, new()
        {
            return _db.GetList<T>(where, arr);
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Update<T>(T entity) where T : BaseModel, new()
        {
            // True when the update reports more than zero affected rows, and false when nothing
            // matched.
            return _db.Update(entity) > 0;
        }

        /// <summary>
        /// 根据ID获取对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetModelByID<T>(int id) where T : BaseModel, new()
        {
            var item = _db.GetModelByID<T>(id);
            // A missing record gives a new default T instead of null, so callers cannot use null
            // to detect absence.
            return item == null ? new T() : item;
        }
    }
}
