/*
 * Checks that a patient is selected before an action goes ahead. It returns true when one is
 * present and false when it is null, and can show the message through FrmMessageRemind.
 */
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Model.Custom;

namespace AlneDor.Client.CommonActive
{
    /// <summary>
    /// 验证帮助类
    /// </summary>
    public class ClientValidationHelper
    {
        /// <summary>
        /// 验证当前患者是否为空
        /// </summary>
        /// <param name="isShowRemind">是否显示提示</param>
        /// <param name="currentPatient">当前患者</param>
        /// <param name="message">提示信息</param>
        /// <returns></returns>
        public static bool ValidationPatientIsNULL(uspHisOuPatientQry currentPatient, bool isShowRemind = true, string message = "请选择客人！")
        {
            if (currentPatient == null)
            {
                if (isShowRemind)
                    FrmMessageRemind.Show(message);
                // Callers get false whether or not the reminder was shown.
                return false;

            }

            return true;
        }
    }
}
