/*
 * A view model whose constructor runs Init, which calls InitVariables, and which holds a private
 * query for BsLinkUp records through DBClientService.
 */
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;


namespace AlneDor.ViewModel.Presenter
{
    public class CommunicationPublicLibraryLibraryViewModel : ViewModelBase
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CommunicationPublicLibraryLibraryViewModel()
        {

            Init();
        }
        #endregion

        #region 方法
        
        /// <summary>
        /// 初始化函数 
        /// </summary>
        private void Init()
        {
            // InitVariables has an empty body, so this step sets no state.
            InitVariables();
        }
        /// <summary>
        /// 初始化变量
        /// </summary>
        private void InitVariables()
        {
        }
        /// <summary>
        /// 读取公有库记录
        /// </summary>
        private void ReadPublicLibraryRecord()
        {
            // The placeholders @0 and @1 take the array's first and second values, so the filter
            // is IsActive equal to 1 and LsOperType equal to 2; ToList turns the result into a
            // list.
            var ress = DBClientService.GetList<BsLinkUp>("IsActive =@0 and LsOperType =@1", new object[] { 1, 2 }).ToList();

        }


        #endregion
    }
}
