/*
 * Runs one migration plan: it checks that the plan exists and takes a plan lock, then handles each
 * sub-plan in PlanPosition order by looking up its mapping, pulling data through a provider and
 * passing that data to an operator. Provider and operator contexts share the engine's context id
 * and parameter dictionary. After each operator runs, the provider runs its Success or Failed
 * policies. The PlanEnd policies collected from both run only once all sub-plans are done.
 * Parameters must be added before Run, because locked ones become part of the lock key.
 */
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.Context;


namespace Obmetra.DataEngine7.DataMigration
{
    public class MigrationEngine : IMigrationEngine
    {
        readonly PlanContext _planContext;
        readonly MigrationProject _project = new MigrationProject();
        readonly IDictionary<string, object> _paramters = new Dictionary<string, object>();
        /// <summary>
        /// Holds name plus value for each locked parameter, joined in the order added, and stays
        /// null until the first one. C# string concatenation treats null as empty, so with no
        /// locked parameters the lock key is the bare plan code. AddParamter("Region", "North",
        /// true) makes plan "P1" lock as "P1RegionNorth".
        /// </summary>
        string _lockStr;

        #region Ctor.

        public MigrationEngine()
        {
            _planContext = new PlanContext(this);
        }

        #endregion

        #region IMigrationEngine 成员

        public Context PlanContext
        {
            get { return _planContext; }
        }
        public void Run(string planCode)
        {
            string msg;
            // CheckPlan both validates the plan and acquires the lock. On failure this engine
            // holds no lock, so it returns without unlocking.
            if (!CheckPlan(planCode,out msg))
            {
                _planContext.Log.Write(_planContext.ContextId, msg, LogType.Message, planCode);
                MigrationCommon.SendMessage(msg);
                return;
            }
            _planContext.PlanId = planCode;
            try
            {
                MigrationPlanEntity plan = _project.GetPlan(planCode);

                var policys = new List<IPolicy>();
                _planContext.Log.BeginPlan(_planContext.ContextId,
                                           planCode, "开始编号为：" + planCode + "的计划");
                // Sub-plans run in ascending PlanPosition, and the mapping gives each one its
                // provider code and operator code.
                foreach (var subPlan in plan.SubPlans.OrderBy(a => a.PlanPosition))
                {
                    var mappingCode = subPlan.MappingCode;
                    var mapping = MigrationCommon.GetDal<MappingEntity>().Get(where => where.MappingCode == mappingCode);
                    //取数
                    var provider = _project.GetProvider(mapping.ProviderCode);
                    provider.ProviderContext.RunId = _planContext.ContextId;
                    ((ProviderContext) provider.ProviderContext).MappingCode = mappingCode;
                    ((ProviderContext) provider.ProviderContext).Paramters = _paramters;
                    object data = provider.GetData();
                    // A failed fetch skips the rest of the sub-plan, so no operator runs, nothing
                    // is logged and the provider's PlanEnd policies are not collected.
                    if (!((ProviderContext) provider.ProviderContext).Succeeded) continue;
                    // PlanEnd policies are only gathered here and run after the loop.
                    policys.AddRange(provider.GetPolicys(PolicyType.PlanEnd));
                    //导数
                    var @operator = _project.GetOperator(mapping.OperatorCode);
                    @operator.OperatorContext.RunId = _planContext.ContextId;
                    @operator.OperatorContext.Paramters = _paramters;
                    @operator.Excute(data);

                    // The provider's outcome policies depend on whether the operator succeeded,
                    // not on the fetch.
                    policys.AddRange(@operator.GetPolicys(PolicyType.PlanEnd));
                    //执行Provider策略
                    provider.ExcutePolicys(@operator.OperatorContext.Succeeded ? PolicyType.Success : PolicyType.Failed);
                    //运行写日志
                    if (@operator.OperatorContext.Succeeded)
                    {
                        _planContext.Log.FinishOperate(_planContext.ContextId,
                                                       mappingCode, "编号为" + mappingCode + "的迁移操作成功");
                    }
                    else
                    {
                        _planContext.Log.FailingOperate(_planContext.ContextId,
                                                        mappingCode, "编号为" + mappingCode + "的迁移操作失败");
                        // IsStop only matters after a failed operator. It ends the plan at once,
                        // so later sub-plans, the collected PlanEnd policies and EndPlan are all
                        // skipped.
                        if (@operator.OperatorContext.IsStop)
                        {
                            _planContext.Log.Write(_planContext.ContextId, "停止后续操作",
                                                   LogType.Message, planCode);
                            LockManager.UnLock(planCode + _lockStr, LockType.Plan);
                            return;
                        }
                    }
                }
                //计划结束运行后续的计划
                foreach (var item in policys)
                {
                    item.Run();
                }
                _planContext.Log.EndPlan(_planContext.ContextId,
                                         "结束编号为：" + planCode + "的计划");
            }
            catch (System.Exception ex)
            {
                // Any exception in lookup, fetch, operate or policy code ends the whole plan; it
                // is logged as an error and sent as a message.
                _planContext.Log.Write(_planContext.ContextId,
                                       "运行出现错误，结束运行，错误信息为：" + ex.Message
                                       , LogType.Error, planCode);
                MigrationCommon.SendMessage("运行出现错误，结束运行，错误信息为：" + ex.Message);
                LockManager.UnLock(planCode + _lockStr, LockType.Plan);
            }
            // Reached both after a normal finish and after the catch block.
            LockManager.UnLock(planCode + _lockStr, LockType.Plan);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate name, and in that case nothing is
        /// appended to the lock string.
        /// </summary>
        public void AddParamter(string name, object value, bool locked = false)
        {
            _paramters.Add(name, value);
            if (locked) _lockStr += name + value;
        }

        /// <summary>
        /// Returns null both for a missing name and for a stored null value.
        /// </summary>
        public object GetParamter(string name)
        {
            if (_paramters.ContainsKey(name))
            {
                return _paramters[name];
            }
            return null;
        }

        #endregion

        #region 受保护的方法
        private bool CheckPlan(string planId, out string msg)
        {
            msg = "";
            // Existence is checked first, so an unknown plan never tries to take a lock.
            if (!_project.PlanIsExist(planId))
            {
                msg = planId + "计划编号不存在";
                return false;
            }
            //当前并发运行中包括当前的同个计划则退出
            if (!LockManager.Lock(planId+_lockStr, LockType.Plan))
            {
                msg = planId + "计划已被锁";
                return false;
            }
            return true;
        }
        private void Resume(string planId)
        {
        }
        private bool FindItem(string planId)
        {
            return false;
        }
        #endregion
    }
}
