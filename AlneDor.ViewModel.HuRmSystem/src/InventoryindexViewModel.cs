/*
 * Builds the inventory module's menu tree from the user's authority and joins a peer-to-peer
 * network of client machines. The constructor runs three steps in order: menu setup, a local event
 * subscription, then the network. Peers exchange the configured link key; a host is linked after
 * its key matches. Incoming "NewRecipe" and "NewTips" messages show a reminder, and a local
 * new-requisition event is broadcast to all peers. Peer IP addresses are kept in
 * Global.ClientAddressIPList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using System.Configuration;
using AlneDor.Client.Base;
using AlneDor.Config;

namespace AlneDor.ViewModel.HuRmSystem
{
    public class InventoryindexViewModel : ViewModelBase
    {
        internal InventoryindexViewModel()
        {
            Init();
        }

        private void Init()
        {
            // In process test mode the menu is not built and LstDisplayModule stays null, but the
            // subscription and network still start.
            if (UserProfiles.IsProcessTestMode)
            {
            }
            else
            {
                #region 设置树形菜单
                // Picks the authority entry whose ID is A4 or whose title is the inventory
                // module's title. With no match, null is passed to the tree helper.
                var vm_Sys = UserProfiles.CurrentAuthority.FirstOrDefault(u => (u.Key.ID == "A4") || (u.Key.Title == "库存管理"));
                LstDisplayModule = RoleModuleTreeHelper.GetListDisplayModule(vm_Sys == null ? null : vm_Sys.Value.ToList());
                #endregion
            }
            InitSubscribe();
            InitP2PNetwork();
        }

        /// <summary>
        /// 订阅事件
        /// </summary>
        private void InitSubscribe()
        {
            // This runs before the network exists. The null check drops events raised before
            // _p2pNetwork is created.
            EventAggregatorInstance.Subscribe(this, "P2P有新的物品申领单生成", (string tips) =>
                {
                    if (_p2pNetwork != null)
                        _p2pNetwork.SendText("ALL", "NewTips|" + tips);
                });
        }

        /// <summary>
        /// Hosts whose key matched. Add returns false for a host already present, which stops two
        /// linked peers from replying to each other's key without end.
        /// </summary>
        private P2PNetwork _p2pNetwork = null;
        private readonly HashSet<string> _linkedHosts = new HashSet<string>();
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitP2PNetwork()
        {
            // Errors while creating or connecting are swallowed, so the view model still loads
            // without peer messaging.
            try
            {
                _p2pNetwork = new P2PNetwork();

                //发现新的计算机时
                _p2pNetwork.PeerAdded += delegate(string hostName, string ipAddress)
                {
                    //发Key验证以及页面互联信息
                    string message = "Key|" + ConfigurationManager.AppSettings["FRAMEWORK_LINK_KEY"];
                    // A newly found peer is sent this machine's key, and its IP is added to the
                    // shared list once.
                    _p2pNetwork.SendText(hostName, message);
                    if (!Global.ClientAddressIPList.Contains(ipAddress))
                        Global.ClientAddressIPList.Add(ipAddress);
                };

                //计算机离开时
                _p2pNetwork.PeerRemovedEx += delegate(string hostName, string ipAddress)
                {
                    //移除客户端IP
                    if (Global.ClientAddressIPList.Contains(ipAddress))
                        Global.ClientAddressIPList.Remove(ipAddress);
                };

                //计算机离开时
                _p2pNetwork.PeerRemoved += delegate(string hostName)
                {
                    // Forgetting the host means its key is answered again if it reappears.
                    _linkedHosts.Remove(hostName);
                };

                //收到消息时
                _p2pNetwork.TextMessageArrived += delegate(string hostName, string message)
                {
                    //验证Key，如果对方的Key与本机相同则建立联系
                    if (message.StartsWith("Key|"))
                    {
                        // Substring(4) strips the "Key|" prefix. Example: the first matching
                        // "Key|k" from host A adds A and sends a reply; a second one finds A
                        // already linked and sends nothing.
                        if (message.Substring(4) == ConfigurationManager.AppSettings["FRAMEWORK_LINK_KEY"] && _linkedHosts.Add(hostName))
                        {
                            string messageSend = "Key|" + ConfigurationManager.AppSettings["FRAMEWORK_LINK_KEY"];
                            _p2pNetwork.SendText(hostName, messageSend);
                        }
                    }
                    else
                    {
                        //收到处方消息
                        if (message.Contains("NewRecipe"))
                        {
                            // The text after the first '|' is shown as a reminder lasting one
                            // hour. Contains matches the marker anywhere in the message.
                            string[] tempM = message.Split('|');
                            string strB = tempM[1];
                            FrmMessageRemind.Show(strB, new TimeSpan(1,0,0));
                        }
                        else if (message.Contains("NewTips"))
                        {
                            string[] tempM = message.Split('|');
                            string strB = tempM[1];
                            FrmMessageRemind.Show(strB, new TimeSpan(1, 0, 0));
                        }
                    }
                };

                // Connects only after every handler is attached, so early peer events are not
                // lost.
                _p2pNetwork.Connent();
            }
            catch (Exception)
            {

            }

        }

        private List<AlneDor.Model.Custom.DisplayModule> _lstDisplayModule;
        /// <summary>
        /// 树形菜单数据源
        /// </summary>
        public List<AlneDor.Model.Custom.DisplayModule> LstDisplayModule
        {
            get { return _lstDisplayModule; }
            // This is the data source for the bound menu tree.
            set { SetProperty(ref _lstDisplayModule, value); }
        }
    }
}
