using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;

using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 专家索助
    /// </summary>
    public partial class FrmAppeal : UserControl
    {
        #region 变量

        /// <summary>
        /// The vm
        /// </summary>
        private FrmAppealViewModel vm;
        #endregion

        #region 初始化
        /// <summary>
        /// Initializes a new instance of the <see cref="FrmAppeal" /> class.
        /// 初始化 <see cref="FrmAppeal"/> 类的新实例.
        /// </summary>
        public FrmAppeal()
        {
            InitializeComponent();
            this.DataContext = vm = new FrmAppealViewModel();
        }


        #endregion

        /// <summary>
        /// Handles the Click event of the BorderBack control.
        /// BorderBack事件
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>        
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtMobile control.
        /// 联系电话改变事件
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs" /> instance containing the event data.</param>
        private void txtMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles the Click event of the btnSet control.
        /// 发送发送
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            #region 发送发送
            // Null, empty or whitespace-only text is rejected before anything is saved or sent.
            if (string.IsNullOrWhiteSpace(vm.SendString))
            {
                FrmMessageRemind.Show("请输入求助信息");
                return;
            }
            // SendTime comes from the server clock, not the local machine, so records from
            // different clients share one time base.
            BsAppealHistory appealHistory = new BsAppealHistory()
            {
                 SendTime = DBClientService.GetServerTime(),
                 SpecialistId = vm.SelectedUser.ID,
                 UserId = UserProfiles.UserID,
                 Message = vm.SendString
            };
            //求助记录
            DBClientService.Add(appealHistory);            
            // The record is stored before it is shown or texted. ToList then puts a new list
            // object into LstAppeal in place of the one just changed.
            vm.LstAppeal.Add(appealHistory);
            vm.LstAppeal = vm.LstAppeal.ToList<BsAppealHistory>();
            vm.SendString = "";
            vm.SelectedUser = vm.SelectedUser;
            BsUser user = DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
            // The message body is read from appealHistory.Message because SendString has already
            // been cleared above. The prefix names the specialist, the sender's location and name,
            // and the sender's mobile taken from the stored user record.
            string text = string.Format("{0}专家您好，我是{1}的{2}医生，我的手机号码是{3}，想咨询您：", 
                vm.SelectedUser.Name, UserProfiles.LocationName, UserProfiles.UserName, user.Mobile);
            //短信发送，发送给手机
            CommonServices.SendMessage(vm.SelectedUser.Phone, text + appealHistory.Message, "全科信息系统");
            #endregion
        }
    }
}
