/*
 * Shared base for the assist-function view models. On construction it reads the user's ID and name
 * and the server time, builds the commands and loads base lists, and it offers lookups of active
 * reference lists and wage rows. The constructor steps call virtual methods, so derived overrides
 * run before any derived constructor body, and derived constructors can rely on ServerTime and
 * these lists. GeneralAsynCallBack ends an asynchronous Func<T> call and turns failures into a
 * message and a default result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.AssistFunction
{
    public class AssistFunctionViewModelBase : ViewModelBase
    {
        #region 视图绑定

        #region 视图模型属性
        /// <summary>
        /// 服务器当前时间
        /// </summary>
        public DateTime ServerTime { get; private set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        protected int UserID { get; private set; }
        /// <summary>
        /// 操作员名称
        /// </summary>
        protected string UserName { get; private set; }

        /// <summary>
        /// 科室
        /// </summary>
        public List<BsLocation> LstBsLocation { get; private set; }



        #endregion

        #endregion

        #region 变量定义
        #endregion


        #region 外部可调用方法

        public AssistFunctionViewModelBase()
        {
            // The order matters: ServerTime and the user are set first, because the overrides of
            // InitCommand and SetBaseTable that run next, and the derived constructors after them,
            // read these values.
            InitProperty();
            InitCommand();
            SetBaseTable();
        }

    

        #endregion

        #region 内部方法
        /// <summary>
        /// 设置基础数据
        /// </summary>
        protected virtual void SetBaseTable()
        {
            // Active locations sorted by name. Derived SetBaseTable overrides call this first.
            LstBsLocation = DBClientService.GetList<BsLocation>("IsActive").OrderBy(t => t.Name).ToList();
        }
        /// <summary>
        /// 初始化其它属性
        /// </summary>
        protected virtual void InitProperty()
        {
            UserID = UserProfiles.UserID;
            UserName = UserProfiles.UserName;
            // Fetched from the database once, here, rather than from the local clock.
            ServerTime = DBClientService.GetServerTime();
        }

        protected List<BsUser> GetAttendanceUser()
        {
            return DBClientService.GetList<BsUser>("IsActive");
        }

        protected List<BsExpensesType> GetBsExpensesType()
        {
            return DBClientService.GetList<BsExpensesType>("IsActive");
        }

        protected List<BsDisinfectType> GetBsDisinfectType()
        {
            return DBClientService.GetList<BsDisinfectType>("IsActive");
        }

        protected List<BsDisinfectMethod> GetBsDisinfectMethod()
        {
            return DBClientService.GetList<BsDisinfectMethod>("IsActive");
        }

        public List<BSWageDetailType> GetBSWageDetailType()
        {
            return DBClientService.GetList<BSWageDetailType>("IsActive");
        }

        protected List<AFEmployeeWage> GetAFEmployeeWage(int yearMonth)
        {
            // The filter is parameterised, with @0 taking yearMonth; rows come back sorted by
            // EmployeeId.
            List<AFEmployeeWage> lstAFEmployeeWage = DBClientService.GetList<AFEmployeeWage>("WageMonth=@0", yearMonth);
            var query = from aFEmployeeWage in lstAFEmployeeWage
                        orderby aFEmployeeWage.EmployeeId
                        select aFEmployeeWage;
            return query.ToList();
        }

        protected List<AFEmployeeWage> GetAFEmployeeWage(int beginYearMonth, int endYearMonth)
        {
            // Both bounds are inclusive, so equal begin and end values return just that one
            // month's rows.
            List<AFEmployeeWage> lstAFEmployeeWage = DBClientService.GetList<AFEmployeeWage>("WageMonth>=@0 and WageMonth<=@1", beginYearMonth, endYearMonth);
            var query = from aFEmployeeWage in lstAFEmployeeWage
                        orderby aFEmployeeWage.EmployeeId
                        select aFEmployeeWage;
            return query.ToList();
        }
        #endregion

        #region 异步

        public T GeneralAsynCallBack<T>(IAsyncResult ar)
        {
            T result = default(T);
            // AsyncState must be the Func<T> whose BeginInvoke started the call. Otherwise func is
            // null, and the exception that follows is caught and shown below.
            Func<T> func = ar.AsyncState as Func<T>;
            if (ar.IsCompleted)
            {
                try
                {
                    // EndInvoke rethrows any exception raised inside the delegate. That exception
                    // is shown, and result stays at default.
                    result = func.EndInvoke(ar);
                }
                catch (Exception e)
                {
                    FrmShowError.Show(e);
                }
            }
            else
            {
                // When the call has not completed, a message is shown and default(T) is returned.
                MessageBox.Show("获取数据失败");
            }

            return result;
        }
        #endregion
    }
}
