using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Model;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 全部业务项目的快速筛选控件：未指定数据源时，加载后取本地缓存中本诊所（及全部诊所通用）有效的业务项目
    /// </summary>
    public class SearchAllBsItemControl : SearchBsItemControl
    {
        public SearchAllBsItemControl()
        {
            this.Loaded += (s, e) =>
            {
                if (this.ItemsSource == null)
                {
                    this.ItemsSource = UtilsLocCache.GetCache<BsItem>(t => t.IsActive && (t.LocationId == 0 || t.LocationId == UserProfiles.LocationID), true);
                }
            };
        }
    }
}
