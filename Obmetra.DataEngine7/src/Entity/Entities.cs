/*
 * Defines two plain data classes whose attributes tie each class to a named table and each
 * property to a named column, with KeyId flagged as the primary key. Every property simply reads
 * or writes its own private field, with no checks or conversion.
 */
using System;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.Entity
{
    /// <summary>
    /// Holds one setting as strings: Code and ClassName group it, PropertyName names it and
    /// PropertyValue carries its value as text, whatever the setting's type.
    /// </summary>
    [EntityAttribute("DM_PolicySetting")]
    public class PolicySettingEntity
    {
        private string _keyid;
        private string _code;
        private string _className;
        private string _propertyName;
        private string _propertyValue;

        /// <summary>
        /// The setter accepts any string, including null or duplicates; nothing here enforces
        /// uniqueness.
        /// </summary>
        [FieldAttribute("KeyId", IsPrimaryKey = true)]
        public string KeyId
        {
            get { return _keyid; }
            set { _keyid = value; }
        }

        [FieldAttribute("Code")]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        [FieldAttribute("ClassName")]
        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        [FieldAttribute("PropertyName")]
        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

        [FieldAttribute("PropertyValue")]
        public string PropertyValue
        {
            get { return _propertyValue; }
            set { _propertyValue = value; }
        }
    }

    [EntityAttribute("DM_LockContainer")]
    public class LockContainerEntity
    {
        private string _keyid;
        private string _lockKey;
        /// <summary>
        /// If never assigned, this holds the enum's zero value.
        /// </summary>
        private DataEngine7.DataMigration.LockType _type;
        /// <summary>
        /// An unset instance reports DateTime.MinValue, since DateTime is a value type.
        /// </summary>
        private DateTime _lockTime;

        [FieldAttribute("KeyId", IsPrimaryKey = true)]
        public string KeyId
        {
            get { return _keyid; }
            set { _keyid = value; }
        }

        [FieldAttribute("LockKey")]
        public string LockKey
        {
            get { return _lockKey; }
            set { _lockKey = value; }
        }

        [FieldAttribute("Type")]
        public DataEngine7.DataMigration.LockType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [FieldAttribute("LockTime")]
        public DateTime LockTime
        {
            get { return _lockTime; }
            set { _lockTime = value; }
        }
    }
}
