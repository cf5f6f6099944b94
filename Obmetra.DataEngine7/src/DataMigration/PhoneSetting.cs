/*
 * Holds one contact's name and phone number, read through the configuration attributes under the
 * Mora.DataEngine.Phone key.
 */
using Obmetra.FrameWork7.Services.Config;

namespace Obmetra.DataEngine7.DataMigration
{
    [ConfigKey("Mora.DataEngine.Phone", Direction= "数据迁移短信通知联系人！")]
    public class PhoneSetting
    {
        [ConfigProperty("姓名")]
        public string Name { get; set; }
        [ConfigProperty("电话号码")]
        public string Number { get; set; }
    }
}
