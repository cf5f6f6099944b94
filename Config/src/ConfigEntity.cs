/*
 * Holds one stored configuration record: its key, owner, name fields, type name and serialized
 * data text.
 */
namespace Config
{
    public class ConfigEntity
    {
        public string ConfigKey { get; set; }
        public string Owner { get; set; }
        public string GropName { get; set; }
        public string ConfigName { get; set; }
        public string TypeName { get; set; }
        public string ConfigData { get; set; }
    }
}
