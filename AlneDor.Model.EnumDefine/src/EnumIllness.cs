namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 甲乙类传染病

    /// </summary>
    public enum EnumIllnessA
    {
        /// <summary>
        /// 霍乱 has no explicit value and takes 2.
        /// </summary>
        鼠疫=1,
        霍乱
    }
   /// <summary>
    /// 甲乙类传染病

   /// </summary>
    public enum EnumIllnessB
    {
        /// <summary>
        /// Only the first member is numbered; the rest count up by one, so inserting a member
        /// shifts every later code.
        /// </summary>
        传染性非典型肺炎=1,
        艾滋病HIV,
        艾滋病AIDS,
        病毒性肝炎甲型,
        病毒性肝炎乙型,
        病毒性肝炎丙型,
        病毒性肝炎戊型,
        病毒性肝炎未分型,
        骨髓灰质炎,
        人感染高致病性禽流感,
        甲型HIN1流感,
        麻疹,
        流行性出血热,
        狂犬病,
        流行性乙型脑炎,
        登革热,
        炭疽肺炭疽,
        炭疽皮肤炭疽,
        炭疽未分型,
        痢疾细菌性,
        痢疾阿米巴性,
        肺结核涂阳,
        肺结核仅培阳,
        肺结核菌阴,
        肺结核未痰检,
        伤寒,
        副伤寒,
        流行性脑脊髓膜炎,
        百日咳,
        白喉,
        新生儿破伤风,
        猩红热,
        布鲁氏菌病,
        梅毒Ⅰ期,
        梅毒Ⅱ期,
        梅毒Ⅲ期,
        梅毒胎传,
        梅毒隐性,
        钩端螺旋体病,
        血吸虫病,
        疟疾问日疟,
        疟疾恶性疟,
        疟疾为分型
    }
    /// <summary>
    /// /// 丙类传染病

    /// </summary>
    public enum EnumIllnessC
    {
        /// <summary>
        /// Values are given by hand; the three names that together form one disease share code 10,
        /// so they read back as the same stored code.
        /// </summary>
        流行性感冒=1,
        流行性腮腺炎=2,
        风疹=3,
        急性出血性结膜炎=4,
        麻风病=5,
        流行性和地方性斑疹伤寒=6,
        黑热病=7,
        包虫病=8,
        丝虫病=9,
        除霍乱=10,
        细菌性和阿米巴性痢疾=10,
        伤寒和副伤寒以外的感染性腹泻病=10,
        手足口病=11,
    }
    /// <summary>
    /// 传染病类型
    /// </summary>
    public enum EnumIllnessType
    {
        /// <summary>
        /// Codes 1 to 3 name the three disease classes; 4 covers the rest.
        /// </summary>
        甲类=1,
        乙类 = 2,
        丙类 = 3,
        其他类型=4
    }
}
