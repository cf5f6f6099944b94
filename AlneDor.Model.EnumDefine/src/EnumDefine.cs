/*
 * Declares fixed integer codes, grouped by region, for choices and record fields used elsewhere in
 * the model. There are no methods and no shared state. Every member has an explicit value, so the
 * number stored or exchanged for a member stays the same if members are reordered. Most enums
 * start at 1, so default(T) and an unset field read as 0, which names no member. Only
 * EnumYesNoAll, EnumSearchType, NumberType and EnumRdInfectious define 0. The import supplies
 * SuppressMessageAttribute, which many enums carry to silence the analysis rule that asks for
 * [Flags].
 */
using System.Diagnostics.CodeAnalysis;

namespace AlneDor.Model.EnumDefine
{
    #region 公共
    /// <summary>
    /// All is declared first but holds 2, so default(EnumYesNoAll) is No (0). Enum.GetValues lists
    /// No, Yes, All, because it sorts by value rather than by declaration order.
    /// </summary>
    public enum EnumYesNoAll
    {
        All=2,
        Yes = 1,
        No = 0,
    }
    #endregion 

    #region 患者
    /// <summary>
    /// Rule CA1027 is silenced here and on most enums below, so these stay single-choice codes.
    /// Combining members bitwise gives another member: 常住人口 | 临时长期 is 1 | 2 = 3, which reads back
    /// as 临时短期. Member names are the Chinese text itself, so ToString and Enum.Parse work with that
    /// exact text.
    /// </summary>
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum EnumResidenceType
    {
        常住人口 = 1,
        临时长期 = 2,
        临时短期 = 3
    }
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
	public enum EnumResidentSearchType
	{
		Committee = 1,
		CommitteeAndFamily = 2,
		PatientType = 3,
        RecordType = 4
	}
    #endregion 

	#region 药品
	[SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
	public enum EnumSearchType
    {
        /// <summary>
        /// Text holds 0, so a field of this type that is never assigned reads as Text rather than
        /// as one of the BsIllness or DgIll codes.
        /// </summary>
        Text = 0,
        BsIllness = 1,
        DgIllSymptom = 2,
        DgIllCompare = 3,
        DgIllCheckResult = 4,
        DgIllGroup = 5,
        DgIllXdRp = 6,
        DgIllEmr = 7,
    }
	[SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
	public enum EnumWestChin
	{
		West = 1,
		Chinese = 2
	}
    /// <summary>
    /// All is 3, the OR of OutPatient and InPatient, yet the enum is not [Flags].
    /// HasFlag(OutPatient) and HasFlag(InPatient) are both true for All because HasFlag tests bits,
    /// while == matches only the one code. Which test a filter uses decides whether All is
    /// included.
    /// </summary>
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum EnumUsageUseArea
    {
        OutPatient = 1,
        InPatient = 2,
        All = 3,
    }
    /// <summary>
    /// The numbers match EnumUsageUseArea, so casting through int maps each member to the member of
    /// the same name in the other enum. Renumbering only one of the two would end that
    /// correspondence.
    /// </summary>
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum EnumUsageItemUsageUseArea
    {
        OutPatient = 1,
        InPatient = 2,
        All = 3,
    }
	[SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
	public enum EnumRoomType
	{
		WesternMedicineDugStore = 1,
		ChineseMedicineDrugStore = 2,
		ConfectCenter = 3
	}
	[SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
	public enum EnumUsagePrnFormType
	{
		TakeOrallyBill = 1,
		RaphideCollectBill = 2
	}
    #endregion

    #region 药品处方
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum EnumRpType
    {
        ChinesePatentMedicine = 1,
        WestMedicine = 2,
        ChineseMedicine = 3,
        Test = 4,
        Check = 5,
        OPS = 6,
        Cure = 7,
        Bed = 8,
        Other = 9,
        Nurse = 10,
        /// <summary>
        /// All is an ordinary code, 11, placed after Nurse and not a union of the other members.
        /// Code that means every type has to check for All itself, and a type added later needs a
        /// number other than 11.
        /// </summary>
        All = 11,
    }
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum EnumSpecialUsage
    {
        VeinDropInject = 1,
        ContinueVeinDropInject = 2
    }
    #endregion

    #region 药品申购
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum EnumStatus
    {
        /// <summary>
        /// Statuses are numbered 1 to 8 in declaration order, so &lt; and &gt; compare them by that
        /// number. For example, Released (2) &lt; Collected (7).
        /// </summary>
        OutStanding = 1,
        Released = 2,
        Authorized = 3,
        Reported = 4,
        FinishPart = 5,
        Recieved = 6,
        Collected = 7,
        BardCodePrinted =8
    }
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum EnumTmpWordOperType
    {
        Self = 1,
        Location = 2,
        Public = 3
    }
    #endregion

	#region 费用
	[SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
	public enum NumberType
	{
		/// <summary>
		/// CustomerNumber holds 0, so a NumberType field that is never assigned reads as
		/// CustomerNumber rather than as an unnamed value.
		/// </summary>
		CustomerNumber = 0,
		Discount = 1,
		Totality = 2,
		Amount = 3,
		Ratio = 4,
		Price = 5,
		Integer = 6
	} 
	#endregion

    #region 接种
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum EnumSource
    {
        门诊 = 1,
        住院 = 2,
        外来单位 = 3,
        体检 = 4,
        其他 = 5
    }

    #endregion

    #region 权限管理
    /// <summary>
    /// Permissions are numbered 1 to 7, not as powers of two, so a set of rights cannot be packed
    /// into one value. Add | Modify is 2 | 3 = 3, which reads as Modify, so each right needs its
    /// own stored value.
    /// </summary>
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum udeUserModulePopedom
    {
        Browse = 1,
        Add = 2,
        Modify = 3,
        Delete = 4,
        Check = 5,
        Personal = 6,
        Location = 7,
    }
    #endregion

    #region 检验相关

    /// <summary>
    /// This enum and the rest of this region carry no SuppressMessage attribute, unlike most enums
    /// above. Its members are numbered 1 to 6 in declaration order.
    /// </summary>
    public enum EnumTimeD
    {
        FAM=1,
        EAM=2,
        TAM=3,
        SPM=4,
        TTPM=5,
        TFPM=6
    }
    public enum EnumRefFlag
    {
        High = 1,
        Low = 2
    }

    public enum EnumTestResult
    {
        Negative = 1,
        Masculine = 2
    }

    public enum EnumTiter
    {
        /// <summary>
        /// Each member's suffix equals its value, so (EnumTiter)n gives Titer n for n from 1 to 8.
        /// Casting 0 or 9 gives an unnamed value whose ToString is just the digits.
        /// </summary>
        Titer1 = 1,
        Titer2 = 2,
        Titer3 = 3,
        Titer4 = 4,
        Titer5 = 5,
        Titer6 = 6,
        Titer7 = 7,
        Titer8 = 8
    }

    #endregion

    #region 放射

    /// <summary>
    /// 放射类型
    /// </summary>
    [SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum EnumXType
    {
        /// <summary>
        /// Codes run from 1 to 14, then jump to 28, 30 and 31. A cast of an unused number such as
        /// 15 or 29 still succeeds but yields an unnamed value; Enum.IsDefined is the check that
        /// tells such numbers apart.
        /// </summary>
        CT=1,
        DR=2,
        MR=3,
        CR=4,
        RF=5,
        US=6,
        NDT=7,
        XDT=8,
        JJC=9,
        MG=10,
        DSA=11,
        PF=12,
        BL=13,
        OTHER=14,
        ECT=28,
        BMD=30,
        MN=31
    }

    #endregion

    #region 打印
    /// <summary>
    /// 打印处方枚举
    /// </summary>
    public enum EnumRecipePrintType
    {
        /// <summary>
        /// WesternMedicine is 1 here, matching EnumWestChin.West, but EnumRpType numbers its
        /// western medicine as 2 and its Chinese medicine as 3. Print types and prescription types
        /// therefore cannot be converted into each other by number.
        /// </summary>
        WesternMedicine=1,
        ChinMedicine=2,
        Checkup=3
    }

    #endregion

    #region 卫生预警
    /// <summary>
    /// 卫生预警种类
    /// </summary>
    public enum EnumWarningType
    {
        /// <summary>
        /// The codes are sequential rather than bit values, so several active warnings cannot share
        /// one value. IsWarningRmExpireDate | IsWarningHuExpireDate is 1 | 2 = 3, which reads as
        /// IsWarningFollow.
        /// </summary>
        IsWarningRmExpireDate = 1,
        IsWarningHuExpireDate = 2,
        IsWarningFollow = 3,
        IsWarningHuStore = 4,
        IsWarningRmStore = 5,
        IsWarningInoculate = 6,
        IsWarningRmAdjust = 7,
        IsWarningBdBank = 8
    }
    #endregion

    #region 基础数据

    public enum EnumWorktype
    {
        /// <summary>
        /// 不详 and 其他 take 19 and 20 at the end. An occupation inserted before them would shift
        /// their stored numbers, while appending after 20 keeps every existing code.
        /// </summary>
        幼托儿童 = 1,
        散居儿童 = 2,
        学生 = 3,
        教师 = 4,
        保育员及保姆 = 5,
        餐饮食品业 = 6,
        公共场所服务员 = 7,
        商业服务员 = 8,
        医务人员 = 9,
        工人 = 10,
        民工 = 11,
        农民 = 12,
        牧民 = 13,
        渔民 = 14,
        海员及长途驾驶员 = 15,
        干部职员 = 16,
        离退人员 = 17,
        家务及特业 = 18,
        不详 = 19,
        其他 = 20
    }

    #endregion

    #region 随访
    public enum EnumRdFollowVisitType
    {
        体弱儿回访 = 1,
        高危妊娠回访 = 2,
        产后访视 = 3,
        高血压病回访 = 4,
        糖尿病回访 = 5,
        冠心病回访 = 6,
        脑血管病回访 = 7,
        恶性肿瘤回访 = 8,
        慢阻肺疾病回访 = 9,
        消化系统疾病回访 = 10,
        其它慢非病回访 = 11,
        精神病回访 = 12,
        残疾人康复回访 = 13,
        传染病回访 = 14,
        其他回访 = 15,
    }

    #endregion

    #region 传染病
    public enum EnumRdInfectious
    {
        /// <summary>
        /// 不需填 holds 0 and is therefore the default value, with 未填 and 已填 following as 1 and 2.
        /// </summary>
        不需填 = 0,
        未填 = 1,
        已填 = 2,
    }
    #endregion

    #region 新生儿
    public enum EnumRdNewBirthStatus
    {
        良好 = 1,
        一般 = 2,
        差 = 3,
    }
    /// <summary>
    /// 新生儿出生地点
    /// </summary>
    public enum EnumRdNewBirthBornPlace
    {
        医院 = 1,
        妇幼保健院 = 2,
        家庭 = 3,
        其他 = 4,
    }
    #endregion

    #region 儿童保健

    /// <summary>
    /// 新生儿喂养类型
    /// </summary>
    public enum EnumRdChildrenFeedType
    {
        /// <summary>
        /// The numbers only partly agree with EnumRdChildrenFeedWay. 母乳 is 1 and 混合 is 3 in both,
        /// but 2 is 牛奶 here and 人工 there, and only the other enum has a 4.
        /// </summary>
        母乳 = 1,
        牛奶 = 2,
        混合 = 3
    }

    /// <summary>
    /// 新生儿喂养方式
    /// </summary>
    public enum EnumRdChildrenFeedWay
    {
        母乳 = 1,
        人工 = 2,
        混合 = 3,
        其它 = 4
    }

    /// <summary>
    /// 新生儿分娩方式
    /// </summary>
    public enum EnumRdChildrenBirthdWay
    {
        顺产足月 = 1,
        顺产早产 = 2,
        顺产过期产 = 3,
        顺产多胎 = 4,
        难产胎吸 = 5,
        难产产钳 = 6,
        难产剖腹产 = 7,
        难产臂牵引术 = 8
    }

    #endregion

    #region 产妇保健
    /// <summary>
    /// 产妇一般状况
    /// </summary>
    public enum EnumRdWomenActivity
    {
        好 = 1,
        稍差 = 2,
        固定 = 3,
    }
    /// <summary>
    /// 宫体位置
    /// </summary>
    public enum EnumRdWomenPosition
    {
        前倾 = 1,
        平位 = 2,
        后倾 = 3,
    }
    /// <summary>
    /// 宫体大小
    /// </summary>
    public enum EnumRdWomenSize
    {
        /// <summary>
        /// 中 is 2 here and in EnumRdWomenMeasurement, but 1 in EnumRdWomenRigidity and 5 in
        /// EnumRdWomenVagina. The same name carries different numbers across these enums, so values
        /// cannot be moved between them by an int cast.
        /// </summary>
        大 = 1,
        中 = 2,
        小 = 3,
    }
    /// <summary>
    /// 宫体硬度
    /// </summary>
    public enum EnumRdWomenRigidity
    {
        中 = 1,
        硬 = 2,
        软 = 3,
    }
    /// <summary>
    /// 宫体活动度
    /// </summary>
    public enum EnumRdWomenMeasurement
    {
        多 = 1,
        中 = 2,
        少 = 3,
    }
    /// <summary>
    /// 宫颈状况
    /// </summary>
    public enum EnumRdWomenCervices
    {
        正常 = 1,
        小 = 2,
        肥大 = 3,
        充血 = 4,
        I度糜烂 = 5,
        II度糜烂 = 6,
        III度糜烂 = 7,
        息肉 = 8,
        尖锐湿疣 = 9,
        肿瘤 = 10,
    }
    /// <summary>
    /// 宫颈表面
    /// </summary>
    public enum EnumRdWomenSurface
    {
        光滑 = 1,
        不光滑 = 2,
    }

    /// <summary>
    /// 阴道状况
    /// </summary>
    public enum EnumRdWomenVagina
    {
        正常 = 1,
        充血 = 2,
        阴道膨出 = 3,
        赘生物 = 4,
        /// <summary>
        /// 中, 硬 and 软 follow the vaginal findings as 5, 6 and 7, while EnumRdWomenRigidity numbers
        /// the same names 1, 2 and 3.
        /// </summary>
        中 = 5,
        硬 = 6,
        软 = 7,
    }
    /// <summary>
    /// 阴道分泌物
    /// </summary>
    public enum EnumRdWomenSurveySecretion
    {
        有臭味 = 1,
        豆渣样 = 2,
        脓性 = 3,
        泡沫性 = 4,
        血性 = 5,
    }
    /// <summary>
    /// 外阴
    /// </summary>
    public enum EnumRdWomenSurveyPudendum
    {
        正常 = 1,
        充血 = 2,
        溃疡 = 3,
        潮红 = 4,
        萎缩 = 5,
        白斑 = 6,
        肿瘤 = 7,
        赘生物 = 8, 
        其他 = 9,
    }
    /// <summary>
    ///阴道壁膨出度
    /// </summary>
    public enum EnumRdWomenSurveyVaginaWall
    {
        /// <summary>
        /// Each code joins a wall and a degree, for example 后壁膨出重度 is 4. Since the enum is not
        /// [Flags], one value records a single wall and degree.
        /// </summary>
        前壁膨出中度 = 1,
        前壁膨出重度 = 2,
        后壁膨出中度 = 3,
        后壁膨出重度 = 4,
    }
    public enum EnumRdWomenSurveyVaginaDown
    {
        I度 = 1,
        II度 = 2,
        III度 = 3,
    }
    /// <summary>
    /// 产后复查左侧
    /// </summary>
    public enum EnumRdWomenLeft
    {
        正常 = 1,
        增粗 = 2,
        增厚 = 3,
        压痛 = 4,
        包块 = 5,
    }

    #endregion

    #region 产后访视

    public enum EnumRdPostPartumFeedType
    {
        /// <summary>
        /// 其它 is 3 here, whereas EnumRdChildrenFeedType uses 3 for 混合, so the two feed-type lists
        /// do not match by number.
        /// </summary>
        母乳 = 1,
        牛奶 = 2,
        其它 = 3
    }
    #endregion

    #region 产妇保健

    public enum EnumRdChildBirthBirthWay
    {
        顺产 = 1,
        胎吸 = 2,
        产钳 = 3,
        难产 = 4,
        剖腹产 = 5,
        其它 = 6
    }

    public enum EnumRdChildBirthBreach
    {
        /// <summary>
        /// I, II and III are ordinary identifiers, so ToString yields "I", "II" and "III", while
        /// the stored numbers are 1 to 3.
        /// </summary>
        I = 1,
        II = 2,
        III = 3,
    }

    /// <summary>
    /// 缝合情况
    /// </summary>
    public enum EnumRdChildBirthCloseUp
    {
        好 = 1,
        不理想 = 2,
    }

    /// <summary>
    /// 死胎死产情况
    /// </summary>
    public enum EnumRdChildBirthDead
    {
        死胎=1,
        死产=2,
        七天内死亡=3
    }

    /// <summary>
    /// 胎盘娩出
    /// </summary>
    public enum EnumRdChildBirthPlacenta
    {
        完整=1,
        滞留=2
    }

    /// <summary>
    /// 合并症
    /// </summary>
    public enum EnumRdChildBirthSyndrome
    {
        台膜早破=1,
        妊互=2,
        前置胎盘=3,
        胎盘早剥=4,
        脐带脱垂=5,
        产后出血=6
    }
    #endregion

    #region 老年人健康管理

    public enum EnumRdOlderTooth
    {
        不缺 = 1,
        部分缺 = 2,
        全缺 = 3
    }

    public enum EnumRdOlderEyesight
    {
        裸眼可辩 = 1,
        裸眼不可辩 = 2,
        戴镜可辩 = 3,
        戴镜不可辩 = 4
    }

    public enum EnumRdOlderBeSupport
    {
        本人 = 1,
        配偶 = 2,
        子女 = 3,
        亲戚 = 4,
        政府 = 5,
        集体 = 6,
        其它 = 7,
    }

    public enum EnumRdOlderAttend
    {
        不需 = 1,
        配偶 = 2,
        子女 = 3,
        亲友 = 4,
        保姆 = 5
    }
    #endregion

    #region 残疾人康复
    /// <summary>
    /// 残疾程度
    /// </summary>
    public enum EnumRdHandicappedDeformity
    {
        /// <summary>
        /// 不祥 closes each disability list, but its number differs: 5 here, 11 for body defects, 4
        /// for the mental assessment and 6 for causes. A test for it has to use the member of the
        /// matching enum, not a shared number.
        /// </summary>
        一级 = 1,
        二级 = 2,
        三级 = 3,
        四级 = 4,
        不祥 = 5,
    }
    /// <summary>
    /// 主要残疾身体缺陷类型
    /// </summary>
    public enum EnumRdHandicappedDeformityBody
    {
        脑瘫包括四肢瘫单肢瘫 = 1,
        偏瘫 = 2,
        脊髓疾病及损伤 = 3,
        小儿麻痹后遗症 = 4,
        后天性截肢 = 5,
        先天性缺肢短肢肢体畸形侏儒症 = 6,
        两下肢不等长 = 7,
        脊柱畸形驼背侧弯强直 = 8,
        严重骨关节肌肉疾病和损伤 = 9,
        周围神经疾病和损伤 = 10,
        不祥 = 11,
    }
    /// <summary>
    /// 精神残疾综合评定
    /// </summary>
    public enum EnumRdHandicappedDeformityBrains
    {
        重度 = 1,
        中度 = 2,
        轻度 = 3,
        不祥 = 4,
    }
    /// <summary>
    /// 残疾原因
    /// </summary>
    public enum EnumRdHandicappedDeformityReason
    {
        先天 = 1,
        职业因素 = 2,
        损伤和中毒 = 3,
        疾病 = 4,
        其它 = 5,
        不祥 = 6,
    }
    /// <summary>
    /// 康复或寻求治疗的机构
    /// </summary>
    public enum EnumRdHandicappedCureHospital
    {
        医院 = 1,
        学校 = 2,
        护理院 = 3,
        康复中心 = 4,
        其它 = 5,
    }
    /// <summary>
    /// 生活自理能力状况
    /// </summary>
    public enum EnumRdHandicappedIndependency
    {
        自己完全可以做 = 1,
        有些困难 = 2,
        需要帮助 = 3,
        自己根本无法做 = 4,
    }

    public enum EnumRdHandicappedNotGetWellReason
    {
        不可康复 = 1,
        经济 = 2,
        不方便 = 3,
        无康复机构 = 4
    }
    #endregion

    #region 家庭病床

    public enum EnumRdFamilyBedClass
    {
        特级须护士陪护者 = 1,
        一级每日查床 = 2,
        二级每周23次查床 = 3,
        三级每周1次查床 = 4
    }
    #endregion

    #region 高血压随访

    public enum EnumRdHighBPressureType
    {
        原发性高血压 = 1,
        继发性高血压 = 2,
        不详 = 3,
    }

    public enum EnumRdHighBPressureSyndromeStatus
    {
        缺血性卒中 = 1,
        脑出血 = 2,
        短暂性脑缺血发作 = 3,
        心肌梗死 = 4,
        心绞痛 = 5,
        冠状动脉血运重新 = 6,
        充血性心力衰竭 = 7,
        糖尿病肾病 = 8,
    }

    public enum EnumRdHighBPressureUseDrug
    {
        /// <summary>
        /// The names and the numbers 1 to 3 are the same as in EnumRdHighBFollowUseDrug, so a value
        /// converts between the two by casting through int.
        /// </summary>
        不服 = 1,
        不规律服药 = 2,
        规律服药 = 3
    }

    public enum EnumRdHighBPressureNoDrugReason
    {
        经济原因 = 1,
        忘记 = 2,
        不良反应 = 3,
        服用不方便 = 4,
        配药不方便 = 5,
        不需药特治疗 = 6,
        其它 = 7,
    }
    #endregion

    #region 高危孕产妇保健

    public enum EnumRdHighBFollowManageClass
    {
        一级管理 = 1,
        二级管理 = 2,
        三级管理 = 3,
    }

    public enum EnumRdHighBFollowSymptom
    {
        /// <summary>
        /// 以上情况全无 is a code like any other, 7. Because the enum is not [Flags], one value holds
        /// either a single symptom or this code, never several symptoms at once.
        /// </summary>
        头晕 = 1,
        头痛 = 2,
        烦燥 = 3,
        面色苍白或潮红 = 4,
        视力模糊 = 5,
        其它 = 6,
        以上情况全无 = 7,
    }

    public enum EnumRdHighBFollowStateWithDrug
    {
        有月经 = 1,
        服用雌激素 = 2,
        口服或注射避孕药 = 3,
        以上情况全无 = 4,
    }

    public enum EnumRdHighBFollowFixedCheck
    {
        有规律 = 1,
        很少 = 2,
        不测 = 3,
    }

    public enum EnumRdHighBFollowCureNoDrug
    {
        限盐 = 1,
        减少吸烟或戒烟 = 2,
        减少饮酒量或戒酒 = 3,
        减少膳食脂肪 = 4,
        减轻体重 = 5,
        有规律体育运行 = 6,
        放松情绪 = 7,
        其它措施 = 8,
    }

    public enum EnumRdHighBFollowUseDrug
    {
        不服 = 1,
        不规律服药 = 2,
        规律服药 = 3
    }
    #endregion

    #region 大会诊
    public enum EnumRdConsultationUrgency
    {
        紧急 = 1,
        普通 = 2
    }
    #endregion

    #region 恶性肿瘤
    public enum EnumRdCancerFindWay
    {
        就诊= 1,
        体检=2
    }

    public enum EnumRdCancerPeriod
    {
        /// <summary>
        /// 无法判定 is 5, numbered after IV期, so a greater-than test on stage numbers counts it as
        /// above every stage.
        /// </summary>
        I期 = 1,
        II期 = 2,
        III期 = 3,
        IV期 = 4,
        无法判定 = 5
    }

    public enum EnumRdCancerDiagBases
    {
        确诊依据  = 1,
        病理包括骨髓片  = 2,
        脱落细胞包括血片  = 3,
        手术  = 4,
        内窥镜  = 5,
        X光包括造影  = 6,
        CT  = 7,
        核磁共振  = 8,
        超声波  = 9,
        同位素扫描  = 10,
        免疫  = 11,
        生化  = 12,
        临床  = 13
    }

    public enum EnumRdCancerCancerType
    {
        肺癌 = 1,
        胃癌 = 2,
        肝癌 = 3,
        乳癌 = 4,
        结肠癌 = 5,
        直肠癌 = 6,
        脑癌 = 7,
        卵巢癌 = 8
    }

    public enum EnumRdCancerLapseTo
    {
        痊愈 = 1,
        好转 = 2,
        未愈 = 3,
        死亡 = 4
    }

    public enum EnumRdCancerHistology
    {
        手术 = 1,
        活检 = 2,
        尸解 = 3
    }

    public enum EnumRdCancerHtlgType
    {
        鳞癌 = 1,
        小细胞 = 2,
        腺癌 = 3,
        大细胞癌 = 4,
        类癌 = 5,
        支气体管腺体癌 = 6,
        未定型 = 7
    }

    public enum EnumRdCancerCytology
    {
        痰 = 1,
        胸水 = 2,
        毛刷 = 3,
        灌洗 = 4
    }

    public enum EnumRdCancerRelation
    {
        祖父母辈 = 1,
        父母辈 = 2,
        同辈 = 3,
        子女辈 = 4
    }

    public enum EnumRdCancerOPSAim
    {
        根治 = 1,
        故息 = 2,
        残留 = 3,
        探查 = 4
    }

    public enum EnumRdCancerCureLast
    {
        手术 = 1,
        化疗 = 2,
        放疗 = 3,
        中药 = 4,
        免疫 = 5,
        介入 = 6,
        其它 = 7
    }

    public enum EnumRdCancerRegWay
    {
        发病报告 = 1,
        死亡补发病 = 2,
        补登记 = 3
    }

    #endregion

    #region 死亡报告卡
    public enum EnumRdCancerDeadReason
    {
        肿瘤 = 1,
        非肿瘤 = 2
    }

    public enum EnumRdCancerDeadLocation
    {
        /// <summary>
        /// 医院 is 1 and 其他 is 4, the same numbers these names have in EnumRdNewBirthBornPlace,
        /// though the codes 2 and 3 differ between the two enums.
        /// </summary>
        医院 = 1,
        家中 = 2,
        外地 = 3,
        其他 = 4
    }

    public enum EnumRdCancerCancelReason
    {
        误诊 = 1,
        寄居郊县 = 2,
        寄居外地 = 3,
        其它 = 4
    }
    #endregion
}
