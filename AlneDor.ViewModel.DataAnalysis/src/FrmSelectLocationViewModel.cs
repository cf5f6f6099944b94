using System.Collections.Generic;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.DataAnalysis
{
    /// <summary>
    /// 选择科室视图模型：列出有效科室，已选的科室打勾
    /// </summary>
    public class FrmSelectLocationViewModel : ViewModelBase
    {
        /// <summary>
        /// 全部有效科室（IsSelect 表示选中）
        /// </summary>
        public List<BsLocation> _allBsLocation { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="lst">当前已选科室（List&lt;BsLocation&gt;）</param>
        public FrmSelectLocationViewModel(object lst)
        {
            List<BsLocation> selected = lst as List<BsLocation> ?? new List<BsLocation>();
            _allBsLocation = DBClientService.GetList<BsLocation>("IsActive");
            _allBsLocation.ForEach(t => t.IsSelect = selected.Exists(s => s.ID == t.ID));
        }
    }
}
