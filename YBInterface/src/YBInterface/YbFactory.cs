using System;
using System.Linq;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Config.Common;

namespace YBInterface
{
    /// <summary>
    /// Creates insurance adapters by reflection from class names stored in configuration. Every
    /// Create overload returns null when no adapter applies, so callers must check for null.
    /// </summary>
    public class YbFactory
    {
        /// <summary>
        /// 创建医保操作类
        /// </summary>
        /// <param name="tallyTypeId">结算方式</param>
        /// <param name="upLoadType">类型0 门诊，1 住院</param>
        /// <returns>操作类</returns>
        public static YbProvider Create(int tallyTypeId, int upLoadType)
        {
            BsTallyType infoTallyType = DBClientService.GetModelByID<BsTallyType>(tallyTypeId);
            BsTallyGroup infoTallyGroup = DBClientService.GetModelByID<BsTallyGroup>(infoTallyType.TallyGroupId);

            // For every type except 2, F3 names the adapter class; for type 2, F2 names it. A
            // blank name means this tally group has no insurance adapter.
            if (upLoadType != 2 && infoTallyGroup.F3.Trim() == string.Empty)
            {
                return null;
            }

            if (upLoadType == 2 && infoTallyGroup.F2.Trim() == string.Empty)
            {
                return null;
            }

            // F4 lists the allowed upload types as digits. It is a substring test, so an F4 of
            // "01" allows types 0 and 1, and a digit anywhere in F4 counts.
            if (!infoTallyGroup.F4.Contains(upLoadType.ToString()))
            {
                return null;
            }

            YbProvider t = null;
            // When this system setting is true, F3 is always used, even for type 2. In that case a
            // group with a blank F3 has no adapter and gives null.
            if (Convert.ToBoolean(Utils.GetSystemSettingEx("IsChargeUseYbFileIsEqcual")))
            {
                if (infoTallyGroup.F3.Trim() == string.Empty)
                    return null;
                t = (YbProvider)Activator.CreateInstance("YBInterface", "YBInterface." + infoTallyGroup.F3.Trim()).Unwrap();
            }
            else
            {
                //{2门特退费上传,}
                if (upLoadType == 2)
                    t = (YbProvider)Activator.CreateInstance("YBInterface", "YBInterface." + infoTallyGroup.F2.Trim()).Unwrap();
                else
                    t = (YbProvider)Activator.CreateInstance("YBInterface", "YBInterface." + infoTallyGroup.F3.Trim()).Unwrap();
            }
            // These two are set only on this path. The ward-based overload returns an adapter with
            // InfoTallyGroup left null.
            t.InfoTallyGroup = infoTallyGroup;
            t.RegType = upLoadType.ToString();
            return t;
        }

        /// <summary>
        /// 创建医保操作类
        /// </summary>
        /// <param name="locactionID">病区</param>
        /// <returns>操作类</returns>
        public static YbProvider Create(int locactionID)
        {
            // A ward with no route row gives null. A route row with a blank YBInterfaceName also
            // gives null.
            BsYBRoute infoYbRoute = DBClientService.Get<BsYBRoute>("LocationID=@0", new object[]{locactionID});
            YbProvider t = null;
            if (infoYbRoute == null || string.IsNullOrWhiteSpace(infoYbRoute.YBInterfaceName))
                return t;
            t = (YbProvider)Activator.CreateInstance("YBInterface", "YBInterface." + infoYbRoute.YBInterfaceName.Trim()).Unwrap();
            return t;
        }
    }
}
