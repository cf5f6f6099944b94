/*
 * Handles callbacks from a phone component through public methods that COM callers can reach, each
 * taking one message string. Most callbacks only pass a labelled copy of the message to AddLog.
 * cbLogin, cbLogout and cbThisStatus first parse the message as a JSON object. cbLogin tells the
 * user whether the phone function was switched on, and cbThisStatus turns agent status events into
 * message boxes. The class has no fields, so each call is handled on its own.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using AlneDor.Client.Base;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 电话接口回调
    /// </summary>
    [ComVisible(true)]
    public class PhoneInterfaceMethodComply
    {
        private void AddLog(string strLog)
        {
        }

        public void readyLoad(string strMsg)
        {
            AddLog("加载中···" + strMsg);
        }

        public void cbLogin(string strMsg)
        {
            // JObject.Parse throws when the message is not a JSON object, so a malformed reply
            // raises out of the callback and neither prompt appears.
            JObject obj = JObject.Parse(strMsg);
            // Success needs a "code" token whose text is exactly "0"; the number 0 and the string
            // "0" both print as "0", while a missing code or a value such as "1" shows the failure
            // prompt.
            if (obj["code"] != null && obj["code"].ToString() == "0")
            {
                FrmMessageRemind.Show("电话功能开启成功", "提示");
            }
            else
            {
                FrmMessageRemind.Show("电话功能开启失败,若要开启电话功能,请联系客服！", "提示");
            }
        }

        public void cbWelcome(string strMsg)
        {
            AddLog("cbWelcome()," + strMsg);
        }

        public void cbLogout(string strMsg)
        {
            JObject obj = JObject.Parse(strMsg);
            // Same success rule as cbLogin, but the outcome is only logged and the user sees
            // nothing.
            if (obj["code"] != null && obj["code"].ToString() == "0")
            {
                AddLog("Logout success.");
            }
            else
            {
                AddLog("Logout fail.");
            }
        }

        public void cbQueueStatus(string strMsg)
        {
            AddLog("cbQueueStatus()," + strMsg);
        }

        public void cbPause(string strMsg)
        {
            AddLog("cbPause()," + strMsg);
        }

        public void cbUnpause(string strMsg)
        {
            AddLog("cbUnpause()," + strMsg);
        }

        public void cbUnlink(string strMsg)
        {
            AddLog("cbUnlink()," + strMsg);
        }

        public void cbHold(string strMsg)
        {
            AddLog("cbHold()," + strMsg);
        }

        public void cbUnhold(string strMsg)
        {
            AddLog("cbUnhold()," + strMsg);
        }

        public void cbTransfer(string strMsg)
        {
            AddLog("cbTransfer()," + strMsg);
        }

        public void cbInvestigation(string strMsg)
        {
            AddLog("cbInvestigation()," + strMsg);
        }

        public void cbPreviewOutCall(string strMsg)
        {
            AddLog("cbPreviewOutCall()," + strMsg);
        }

        public void cbClose(string strMsg)
        {
            AddLog("cbClose()," + strMsg);
        }

        public void cbKickout(string strMsg)
        {
            AddLog("cbKickout()," + strMsg);
        }

        /// <summary>
        /// 座席状态变化
        /// </summary>
        /// <param name="strMsg"></param>
        public void cbThisStatus(string strMsg)
        {
            JObject obj = JObject.Parse(strMsg);
            AddLog("cbThisStatus()," + obj.ToString());
            // A message without eventName makes the indexer return null and ToString throw; event
            // names not listed below reach default and are only logged.
            switch (obj["eventName"].ToString())
            {
                case "outRinging":
                    // The box opens only when "name" is "ringing"; a missing customerNumber
                    // appends nothing to the text.
                    if (obj["name"].ToString() == "ringing")
                    {
                        MessageBox.Show("外呼弹屏" + obj["customerNumber"]);
                    }
                    break;
                // normalBusy and outBusy show the same answered text.
                case "normalBusy":
                    MessageBox.Show("座席接听");
                    break;
                case "outBusy":
                    MessageBox.Show("座席接听");
                    break;
                case "neatenStart":
                    MessageBox.Show("座席整理状态开始");
                    break;
                case "neatenEnd":
                    MessageBox.Show("座席整理状态结束");
                    break;
                default:
                    break;
            }
        }
    }
}
