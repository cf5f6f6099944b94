using AlneDor.Config.Common;
using AlneDor.Model;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 全部业务项目的快速筛选控件：未指定数据源时，加载后取本地缓存中全部有效的业务项目
    /// </summary>
    public class SearchAllBsItemControl : SearchBsItemControl
    {
        public SearchAllBsItemControl()
        {
            this.Loaded += (s, e) =>
            {
                if (this.ItemsSource == null)
                {
                    this.ItemsSource = UtilsLocCache.GetCache<BsItem>(t => t.IsActive, true);
                }
            };
        }
    }
}
