/*
 * Hosts the video course screen and binds it to a RemoteTrainManagerViewModel. The view model
 * opens a classroom through the delegate it is given, and a click on the files area opens the
 * CourseRecord window for the selected course.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;
using System.Windows.Input;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 视频课程界面
    /// </summary>
    public partial class RemoteTrainManager : UserControl
    {
        private RemoteTrainManagerViewModel _RemoteTrainManagerViewModel;
        public RemoteTrainManager()
        {
            InitializeComponent();
            this._RemoteTrainManagerViewModel = new RemoteTrainManagerViewModel();
            // The view model calls this delegate with a status value, and the view then opens the
            // window.
            _RemoteTrainManagerViewModel.OpenClassRoom = new System.Action<int>(OpenClassRoom);
            this.DataContext = this._RemoteTrainManagerViewModel;
        }
        /// <summary>
        /// 打开教师授课/学生听课界面
        /// </summary>
        /// <param name="status">视频课程状态 0：可授课 1：学生听课</param>
        private void OpenClassRoom(int status)
        {
            // Opens the classroom modally for the current course, passing the status through
            // unchanged.
            Classroom classroom = new Classroom(_RemoteTrainManagerViewModel.CurrentRtCourseQry,status);
            classroom.ShowDialog();
        }

        /// <summary>
        /// 课件、文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bd3_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Nothing opens when no course is selected.
            if (this._RemoteTrainManagerViewModel.CurrentRtCourseQry == null) return;
            CourseRecord reportcard = new CourseRecord(this._RemoteTrainManagerViewModel.CurrentRtCourseQry);
            reportcard.ShowDialog();
        }
    }
}
