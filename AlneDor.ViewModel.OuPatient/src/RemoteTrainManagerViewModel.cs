using System;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 视频课程：选中的课程，进入课堂（本人的课程为授课，否则为听课）
    /// </summary>
    public class RemoteTrainManagerViewModel : ViewModelBase
    {
        private RtCourseQry _currentRtCourseQry;

        public RemoteTrainManagerViewModel()
        {
            EnterClassRoomCommand = new ViewModelCommand(p =>
            {
                RtCourseQry course = p as RtCourseQry ?? CurrentRtCourseQry;
                if (course == null || OpenClassRoom == null) return;
                CurrentRtCourseQry = course;
                OpenClassRoom(course.IsMyCourse ? 0 : 1);
            });
        }

        /// <summary>选中的课程</summary>
        public RtCourseQry CurrentRtCourseQry
        {
            get { return _currentRtCourseQry; }
            set { SetProperty(ref _currentRtCourseQry, value); }
        }

        /// <summary>由界面提供：打开课堂（0 授课，1 听课）</summary>
        public Action<int> OpenClassRoom { get; set; }

        /// <summary>进入课堂（参数为课程，缺省为选中的课程）</summary>
        public ICommand EnterClassRoomCommand { get; private set; }
    }
}
