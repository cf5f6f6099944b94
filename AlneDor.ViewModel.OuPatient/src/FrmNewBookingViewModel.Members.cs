using System.Collections.Generic;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 新建，修改预约信息ViewModel：当前病人、套餐项目转换、推送消息
    /// </summary>
    public partial class FrmNewBookingViewModel
    {
        private uspHisOuPatientQry _currentPatient;
        /// <summary>
        /// 当前病人（收费信息中的病人）
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set { SetProperty(ref _currentPatient, value); }
        }

        /// <summary>
        /// 套餐转为项目，加入项目列表
        /// </summary>
        List<BsItem> LoadItem(List<BsXdRp> xdRpList, List<BsItem> itemList)
        {
            foreach (BsXdRp item in xdRpList)
                itemList.Add(BsXdRpToBsItem(item));
            return itemList;
        }

        /// <summary>
        /// 推送消息的接收者ID列表（以逗号分隔）：本程序无消息服务，接收者为当前用户
        /// </summary>
        private string SavePushMessage(int hospitalId, int userId, int locationId, string idlist, string title, string content)
        {
            return string.IsNullOrEmpty(idlist) ? userId.ToString() : idlist + "," + userId;
        }
    }
}
