/*
 * Shows a video consultation invitation from a named doctor and lets the user accept or dismiss
 * it. The constructor looks up the patient by web user code and keeps that ID with the group ID.
 * Accepting replaces this control with a consultation view in the same parent panel; closing just
 * removes it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Model;
using AlneDor.Config.Service;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// 邀请会诊控件
    /// </summary>
    public partial class InviteControl : UserControl
    {
        /// <summary>
        /// 会诊的病人ID
        /// </summary>
        private string _PatientID = string.Empty;
        /// <summary>
        /// 会诊组ID
        /// </summary>
        private string _GroupID;
        /// <summary>
        /// 构造函数
        /// </summary>
        public InviteControl(string doctorName, string webUserCode, string groupID)
        {
            InitializeComponent();
            // If no patient matches, _PatientID stays empty and is still passed on when the user
            // accepts.
            BsPatient _item = DBClientService.Get<BsPatient>("WebUserCode =@0", webUserCode);
            if (_item != null) _PatientID = _item.ID.ToString();
            _GroupID = groupID;
            tbName.Text = doctorName + "医生邀请您进行视频会诊";
        }
        /// <summary>
        /// 同意之后打开会诊的页面，并移除自身
        /// </summary>
        private void btnAgree_Click(object sender, RoutedEventArgs e)
        {
            // Both handlers act only when the parent is a Panel; in any other container, clicking
            // changes nothing.
            if (this.Parent is Panel)
            {
                AlneDor.Client.OuPatient.FrmConsultation _consultation = new AlneDor.Client.OuPatient.FrmConsultation(_PatientID, _GroupID);
                // The consultation view is added before this control is removed because removing
                // first would leave Parent null for the second call.
                _consultation.Margin = new Thickness(90, 50, 280, 0);
                (this.Parent as Panel).Children.Add(_consultation);
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 关闭按钮
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
