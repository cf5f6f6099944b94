using System;
using System.Collections.Generic;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.WebInterface;
using DrameTix.API.Models;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 在线交流视图模型（其事件聚合器由前台首页订阅与发布）：与选中的联系人经网站接口收发消息
    /// </summary>
    public class FrmOnlineConversationViewModel : ViewModelBase
    {
        /// <summary>
        /// 发来联系人的视图模型（医生首页、诊疗首页）的事件聚合器名
        /// </summary>
        private static readonly string[] Senders = { "AlneDor.ViewModel.FrontDesk.DcindexViewModel", "AlneDor.ViewModel.Treatment.TreatmentIndexViewModel" };

        private ChattingPerson _currentPerson;
        private List<OfflineMess> _lstMess = new List<OfflineMess>();
        private string _messText = string.Empty;

        /// <summary>
        /// 构造函数：医生首页、诊疗首页选中联系人时发来联系人
        /// </summary>
        public FrmOnlineConversationViewModel()
        {
            SendMessClickCommand = new ViewModelCommand(parameter => SendMess());
            foreach (string sender in Senders)
            {
                AggregateMediator.Instance.GetEventAggregator(sender).Subscribe<ChattingPerson>(this, person =>
                {
                    CurrentPerson = person;
                    LoadMess();
                });
            }
        }

        #region 属性

        /// <summary>
        /// 当前联系人
        /// </summary>
        public ChattingPerson CurrentPerson
        {
            get { return _currentPerson; }
            set { SetProperty(ref _currentPerson, value); }
        }

        /// <summary>
        /// 与当前联系人的消息
        /// </summary>
        public List<OfflineMess> LstMess
        {
            get { return _lstMess; }
            set { SetProperty(ref _lstMess, value); }
        }

        /// <summary>
        /// 要发送的消息
        /// </summary>
        public string MessText
        {
            get { return _messText; }
            set { SetProperty(ref _messText, value); }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        public ICommand SendMessClickCommand { get; private set; }

        /// <summary>
        /// 本人的通讯编码
        /// </summary>
        private static string SelfCode
        {
            get { return string.IsNullOrWhiteSpace(UserProfiles.ThirdUserCode) ? UserProfiles.UserCode : UserProfiles.ThirdUserCode.Trim(); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 取消订阅
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            foreach (string sender in Senders)
                AggregateMediator.Instance.GetEventAggregator(sender).Unsubscribe(this);
        }

        /// <summary>
        /// 取今天与当前联系人的消息，并标为已读
        /// </summary>
        private void LoadMess()
        {
            if (CurrentPerson == null)
                return;
            UserInterface ui = new UserInterface();
            LstMess = ui.GetChats(SelfCode, CurrentPerson.UserCode, DateTime.Today.ToShortDateString(), DateTime.Now.AddMinutes(1).ToString(), "doc", CurrentPerson.UserType);
            ui.ReadAllOffmess(SelfCode, CurrentPerson.UserCode, CurrentPerson.UserType);
        }

        /// <summary>
        /// 发送文字消息
        /// </summary>
        private void SendMess()
        {
            if (CurrentPerson == null || string.IsNullOrWhiteSpace(MessText))
                return;
            if (new UserInterface().SendOffMess(CurrentPerson.UserCode, CurrentPerson.UserType, SelfCode, "doc", MessText, UserProfiles.UserName, "text", null))
            {
                MessText = string.Empty;
                LoadMess();
            }
            else
            {
                AlneDor.Toolkit.MessageBox.Show("消息发送失败！", "系统提示");
            }
        }

        #endregion
    }
}
