using System;
using System.Linq;
using System.Reflection;
using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 策略基类：策略的可读写公共属性即其设置，按编号与类名逐项存于 DM_PolicySetting
    /// </summary>
    public abstract class PolicySetting : IPolicy
    {
        /// <summary>
        /// 执行时机
        /// </summary>
        public abstract PolicyType PolicyType { get; }

        /// <summary>
        /// 所在上下文
        /// </summary>
        public MigrationContext Context { get; set; }

        /// <summary>
        /// 执行
        /// </summary>
        public abstract void Run();

        /// <summary>
        /// 保存设置
        /// </summary>
        public void SaveSetting(string code)
        {
            foreach (PropertyInfo property in SettingProperties())
            {
                MigrationCommon.GetDal<PolicySettingEntity>().Add(new PolicySettingEntity
                {
                    KeyId = Guid.NewGuid().ToString(),
                    Code = code,
                    ClassName = GetType().FullName,
                    PropertyName = property.Name,
                    PropertyValue = Convert.ToString(property.GetValue(this, null))
                }, false);
            }
        }

        /// <summary>
        /// 删除设置
        /// </summary>
        public void DelSetting(string code)
        {
            string className = GetType().FullName;
            MigrationCommon.GetDal<PolicySettingEntity>().Delete(where => where.Code == code && where.ClassName == className);
        }

        /// <summary>
        /// 读取设置
        /// </summary>
        public void LoadSetting(string code)
        {
            string className = GetType().FullName;
            foreach (PolicySettingEntity setting in MigrationCommon.GetDal<PolicySettingEntity>().GetList(where => where.Code == code && where.ClassName == className, false))
            {
                PropertyInfo property = SettingProperties().FirstOrDefault(p => p.Name == setting.PropertyName);
                if (property == null)
                    continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value = string.IsNullOrEmpty(setting.PropertyValue) && type != typeof(string) ? null
                    : type.IsEnum ? Enum.Parse(type, setting.PropertyValue) : Convert.ChangeType(setting.PropertyValue, type);
                property.SetValue(this, value, null);
            }
        }

        PropertyInfo[] SettingProperties()
        {
            return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.Name != "Context" && p.GetIndexParameters().Length == 0).ToArray();
        }
    }

    /// <summary>
    /// 导数策略的设置
    /// </summary>
    public abstract class OperatingPolicySetting : PolicySetting
    {
        /// <summary>
        /// 导数
        /// </summary>
        public override PolicyType PolicyType
        {
            get { return PolicyType.Operating; }
        }

        /// <summary>
        /// varbinary 列是否加密写入
        /// </summary>
        public bool Encrypt { get; set; }

        /// <summary>
        /// 失败时是否停止计划的后续操作
        /// </summary>
        public bool IsStop { get; set; }

        /// <summary>
        /// 导数；失败（抛出或上下文记为失败）时按设置标记是否停止计划
        /// </summary>
        public override void Run()
        {
            OperatorContext context = (OperatorContext)Context;
            try
            {
                Operate(context);
            }
            catch
            {
                context.IsStop = IsStop;
                throw;
            }
            if (!context.Succeeded)
                context.IsStop = IsStop;
        }

        /// <summary>
        /// 把上下文中的数据写入目标源
        /// </summary>
        protected abstract void Operate(OperatorContext context);
    }
}
