/*
 * View model for a doctor's blog screen: it edits the operator's doctor profile and photo,
 * publishes, edits and deletes blog posts, and shows and answers comments on a chosen post. The
 * constructor creates every command in Init and fills the title and location lists from the local
 * database. The view's loaded command then finds the current doctor with LoadDBData and, when one
 * exists, fetches posts through BlogInterface. Profile edits are written to the local database in
 * Save, while posts and comments go through BlogInterface calls keyed by
 * UserProfiles.ThirdUserCode. CurrentBlogContentInfo, set by SetCurrentBlogCommand, is the shared
 * state that the modify and comment methods read.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.WebInterface;
using DrameTix.API.Models;

#endregion


namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// Holds a TextBox together with an integer position, a plain pair with no behaviour of its
    /// own.
    /// </summary>
    public class TextBoxCollect
    {
        /// <summary>
        ///     排序
        /// </summary>
        private int _orderBy;

        /// <summary>
        ///     输入框
        /// </summary>
        private System.Windows.Controls.TextBox _textBoxInfo;

        /// <summary>
        ///     排序
        /// </summary>
        /// <value>The order by.</value>
        public int OrderBy
        {
            // OrderBy and TextBoxInfo are plain field-backed properties that raise no change
            // notification, so a binding will not see later assignments.
            get => _orderBy;
            set => _orderBy = value;
        }

        /// <summary>
        ///     输入框
        /// </summary>
        /// <value>The text box information.</value>
        public System.Windows.Controls.TextBox TextBoxInfo
        {
            get => _textBoxInfo;
            set => _textBoxInfo = value;
        }
    }

    /// <summary>
    ///     我的博客功能viewmodel
    /// </summary>
    public class FrmMyBlogViewMode : ViewModelBase
    {
        /// <summary>
        ///     事件聚合器
        /// </summary>
        private readonly IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel));


        /// <summary>
        ///     产地
        /// </summary>
        private List<BsLocation> _lstLocation = new List<BsLocation>();


        /// <summary>
        ///     医生职称
        /// </summary>
        private List<BsDocLevel> _lstBsDocLevel = new List<BsDocLevel>();

        /// <summary>
        ///     我的博客医生数据源
        /// </summary>
        private UspMyBlogDoctorInfo _currentDoctor;

        /// <summary>
        ///     当前选中医生档案
        /// </summary>
        public BsUser _selectedUser;

        /// <summary>
        ///     我的博客图片
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage _imgBitmap;

        /// <summary>
        ///     博客内容数据源
        /// </summary>
        private UspBlogInfoQry _blogContentInfo = new UspBlogInfoQry();

        /// <summary>
        ///     我的博客列表
        /// </summary>
        private ObservableCollection<UspBlogInfoQry> _lstUspBlogInfoQry;

        /// <summary>
        ///     当前选择的博客
        /// </summary>
        private UspBlogInfoQry _currentblogContentInfo;

        /// <summary>
        ///     博客评论列表
        /// </summary>
        private ObservableCollection<UspBlogCommentInfoQry> _lstUspBlogCommentInfoQry;

        /// <summary>
        ///     树状结构评论列表
        /// </summary>
        private List<UspBlogCommentInfoQry> _lstTreeBlogCommentInfo;

        /// <summary>
        ///     回复评论
        /// </summary>
        private string _replyComments;

        /// <summary>
        ///     当前回复的评论
        /// </summary>
        private UspBlogCommentInfoQry _currentReplyComments;

        /// <summary>
        ///     保存回复评论文字-用以判断是否有修改。
        /// </summary>
        private string ReplyCommentsTitle = string.Empty;

        /// <summary>
        ///     初始化
        /// </summary>
        public FrmMyBlogViewMode()
        {
            //初始化
            Init();
            //初始化Subscribe
            SubscribeInit();
            //加载CB
            LoadDocLevList();
            // Both lookup lists are read only once, here, and each is sorted by its OrderBy
            // column. They are not reloaded when the view loads again.
            LoadLocationList();
        }

        /// <summary>
        ///     加载命令
        /// </summary>
        public ICommand UserControlLoadedCommand
        {
            // Every command property has a private setter and is assigned only in Init. The
            // constructor runs Init first, so the view finds non-null commands when it binds.
            get => _userControlLoadedCommand;
            private set => _userControlLoadedCommand = value;
        }

        /// <summary>
        ///     保存命令
        /// </summary>
        public ICommand SaveItemClickCommand
        {
            get => _saveItemClickCommand;
            private set => _saveItemClickCommand = value;
        }

        /// <summary>
        ///     选取图片命令
        /// </summary>
        public ICommand UploadPictureClickCommand
        {
            get => _uploadPictureClickCommand;
            private set => _uploadPictureClickCommand = value;
        }

        /// <summary>
        ///     发表博客命令
        /// </summary>
        public ICommand SaveBlogClickCommand
        {
            get => _saveBlogClickCommand;
            private set => _saveBlogClickCommand = value;
        }

        /// <summary>
        ///     评论加载事件
        /// </summary>
        public ICommand UserControlLoadedCommentCommand
        {
            get => _userControlLoadedCommentCommand;
            private set => _userControlLoadedCommentCommand = value;
        }

        /// <summary>
        ///     设置当前博客命令
        /// </summary>
        public ICommand SetCurrentBlogCommand
        {
            get => _setCurrentBlogCommand;
            private set => _setCurrentBlogCommand = value;
        }

        /// <summary>
        ///     删除博客命令
        /// </summary>
        public ICommand ButtonDeleteBlogCommand
        {
            get => _buttonDeleteBlogCommand;
            private set => _buttonDeleteBlogCommand = value;
        }

        /// <summary>
        ///     评论博客
        /// </summary>
        public ICommand ButtonReplyBlogCommand
        {
            get => _buttonReplyBlogCommand;
            private set => _buttonReplyBlogCommand = value;
        }

        /// <summary>
        ///     选择回复评论
        /// </summary>
        public ICommand ButtonSelectReplyBlogCommand
        {
            get => _buttonSelectReplyBlogCommand;
            private set => _buttonSelectReplyBlogCommand = value;
        }

        /// <summary>
        ///     修改博文
        /// </summary>
        public ICommand ButtonModifyBlogCommand
        {
            get => _buttonModifyBlogCommand;
            private set => _buttonModifyBlogCommand = value;
        }

        /// <summary>
        ///     医生职称
        /// </summary>
        public List<BsDocLevel> LstBsDocLevel
        {
            get => _lstBsDocLevel;
            set => SetProperty(ref _lstBsDocLevel, value);
        }

        /// <summary>
        ///     产地
        /// </summary>
        public List<BsLocation> LstLocation
        {
            get => _lstLocation;
            set => SetProperty(ref _lstLocation, value);
        }

        /// <summary>
        ///     当前选中医生档案
        /// </summary>
        public BsUser SelectedUser
        {
            get => _selectedUser;
            set => SetProperty(ref _selectedUser, value);
        }

        /// <summary>
        ///     当前医生信息
        /// </summary>
        public UspMyBlogDoctorInfo CurrentDoctor
        {
            // Null until LoadDBData runs, and still null when the operator has no doctor record.
            // Save reads its ID directly, so a doctor must be loaded before saving.
            get => _currentDoctor;
            set => SetProperty(ref _currentDoctor, value);
        }

        /// <summary>
        ///     当前医生照片
        /// </summary>
        public BitmapImage ImgBitmap
        {
            // The photo shown and edited on the profile. Save converts whatever is held here back
            // to bytes for both the user row and the photo row.
            get => _imgBitmap;
            set => SetProperty(ref _imgBitmap, value);
        }

        /// <summary>
        ///     博客内容
        /// </summary>
        public UspBlogInfoQry BlogContentInfo
        {
            // Draft for a new post. It is replaced with a new empty instance on each load and
            // after a successful publish.
            get => _blogContentInfo;
            set => SetProperty(ref _blogContentInfo, value);
        }

        /// <summary>
        ///     博客列表
        /// </summary>
        public ObservableCollection<UspBlogInfoQry> LstUspBlogInfoQry
        {
            get => _lstUspBlogInfoQry;
            set => SetProperty(ref _lstUspBlogInfoQry, value);
        }

        /// <summary>
        ///     当前博客
        /// </summary>
        public UspBlogInfoQry CurrentBlogContentInfo
        {
            // The post that the modify and comment methods act on. It is set only through
            // SetCurrentBlogCommand, and LoadComment and the top-level comment path read its ID
            // directly.
            get => _currentblogContentInfo;
            set => SetProperty(ref _currentblogContentInfo, value);
        }

        /// <summary>
        ///     博客评论列表
        /// </summary>
        public ObservableCollection<UspBlogCommentInfoQry> LstUspBlogCommentInfoQry
        {
            // Flat list of the current post's comments in service order. BuildTreeComment links
            // the same objects into LstTreeBlogCommentInfo.
            get => _lstUspBlogCommentInfoQry;
            set => SetProperty(ref _lstUspBlogCommentInfoQry, value);
        }

        /// <summary>
        ///     树状结构评论列表
        /// </summary>
        public List<UspBlogCommentInfoQry> LstTreeBlogCommentInfo
        {
            get => _lstTreeBlogCommentInfo;
            set => SetProperty(ref _lstTreeBlogCommentInfo, value);
        }

        /// <summary>
        ///     回复评论
        /// </summary>
        public string ReplyComments
        {
            // Bound to the comment input. When a comment is selected, the input starts with the
            // reply prefix that is also stored in ReplyCommentsTitle.
            get => _replyComments;
            set => SetProperty(ref _replyComments, value);
        }

        /// <summary>
        ///     当前回复的评论
        /// </summary>
        public UspBlogCommentInfoQry CurrentReplyComments
        {
            get => _currentReplyComments;
            // Unlike the other properties, this setter writes the field directly and raises no
            // change notification.
            set => _currentReplyComments = value;
        }

        /// <summary>
        /// Backing fields for the command properties above, each filled once in Init.
        /// </summary>
        private ICommand _userControlLoadedCommand;
        private ICommand _saveItemClickCommand;
        private ICommand _uploadPictureClickCommand;
        private ICommand _saveBlogClickCommand;
        private ICommand _userControlLoadedCommentCommand;
        private ICommand _setCurrentBlogCommand;
        private ICommand _buttonDeleteBlogCommand;
        private ICommand _buttonReplyBlogCommand;
        private ICommand _buttonSelectReplyBlogCommand;
        private ICommand _buttonModifyBlogCommand;

        /// <summary>
        ///     加载
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void UserControlLoadedExecute(object parameter)
        {
            // The post form is reset before the doctor lookup, so each load starts with an empty
            // draft.
            BlogContentInfo = new UspBlogInfoQry();
            LoadDBData();
            //没有医生权限的情况下
            if (CurrentDoctor == null && parameter is System.Windows.FrameworkElement)
            {
                // Reached only when no doctor record was found and the parameter is a
                // FrameworkElement. The element is detached from its parent Panel, which hides the
                // blog UI. A null doctor with any other parameter falls through to GetBlogList.
                var p = (System.Windows.FrameworkElement)parameter;
                if (p.Parent is System.Windows.Controls.Panel)
                    (p.Parent as System.Windows.Controls.Panel).Children.Remove(p);
            }
            else
            {
                GetBlogList();
            }
        }

        /// <summary>
        ///     上传图片
        /// </summary>
        private void UploadPictureClickExecute()
        {
            var imageDlg = new OpenFileDialog();
            // The filter offers jpg, gif and png first, with an "All files" choice that passes any
            // file on to the bitmap decoder.
            imageDlg.Filter = "Image files(*.jpg,*.gif,*.png)|*.jpg;*.gif;*.png|" + "All files|*.*";
            imageDlg.RestoreDirectory = true;
            if (imageDlg.ShowDialog() == true)
            {
                // The file is read fully into memory and decoded from a MemoryStream, so the
                // bitmap does not depend on the chosen file staying open.
                var bytes = File.ReadAllBytes(imageDlg.FileName);
                var stream = new MemoryStream(bytes);
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                ImgBitmap = bitmap;
            }
            else
            {
                // Cancelling the dialog clears the current photo instead of keeping the previous
                // one.
                ImgBitmap = null;
            }
        }

        /// <summary>
        ///     发表博客
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void SaveBlogClickExecute(object parameter)
        {
            // Publishes a post under the operator's ThirdUserCode, using the title and body from
            // BlogContentInfo. ErrorCode 0 means success. Any other value shows the service's
            // ErrorMsg and keeps the draft.
            var result = new BlogInterface().SaveBlogContent(UserProfiles.ThirdUserCode, BlogContentInfo.BlogTitle, BlogContentInfo.BlogContent);
            if (result.ErrorCode == 0)
            {
                FrmMessageRemind.Show("发表成功");
                // A fresh BlogContentInfo clears the form, and the list is reloaded so the new
                // post appears.
                BlogContentInfo = new UspBlogInfoQry();
                GetBlogList();
            }
            else
            {
                FrmMessageRemind.Show(result.ErrorMsg);
            }
        }

        /// <summary>
        ///     用户控件加载的评论
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void UserControlLoadedCommentExecute(object parameter)
        {
            LoadComment();
        }

        /// <summary>
        ///     设置当前博客命令
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void SetCurrentBlogExecute(object parameter)
        {
            // Anything that is not a UspBlogInfoQry, including null, leaves the current post
            // unchanged.
            if (parameter != null && parameter is UspBlogInfoQry)
            {
                CurrentBlogContentInfo = parameter as UspBlogInfoQry;
            }
        }

        /// <summary>
        ///     删除博客
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ButtonDeleteBlogExecute(object parameter)
        {
            // Ignores null or non-post parameters. The post to delete comes from the parameter,
            // not from CurrentBlogContentInfo.
            if (parameter == null || !(parameter is UspBlogInfoQry))
                return;

            // Nothing is deleted unless the confirmation dialog returns true. A false or null
            // result leaves the post in place.
            if (FrmMessageBox.ShowDialog("确认需要删除该记录吗？删除后不可恢复。", "系统提示") == true)
            {
                var item = parameter as UspBlogInfoQry;
                // Deletes by the post's ID and, on success, reloads the whole list instead of
                // removing the item locally.
                var result = new BlogInterface().DelBlog(item.ID);
                if (result.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("删除成功");
                    GetBlogList();
                }
                else
                {
                    FrmMessageRemind.Show(result.ErrorMsg);
                }
            }
        }

        /// <summary>
        ///     评论博客
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ButtonReplyBlogExecute(object parameter)
        {
            // An empty or null input sends nothing.
            if (string.IsNullOrEmpty(ReplyComments))
                return;

            // A non-empty ReplyCommentsTitle means a comment was picked through
            // ButtonSelectReplyBlogCommand, so this sends a reply to that comment. An empty title
            // means a new top-level comment on the current post.
            if (ReplyCommentsTitle != string.Empty)
            {
                // Sent only if the text differs from the bare prefix and a comment is still
                // selected; otherwise nothing happens and no message appears. The prefix is
                // replaced with a space before sending. With title "回复 X:" and text "回复 X:thanks",
                // the service receives " thanks".
                if (ReplyComments != ReplyCommentsTitle && CurrentReplyComments != null)
                {
                    var result = new BlogInterface().ReplyComments(CurrentReplyComments.Id, CurrentReplyComments.BlogId, UserProfiles.ThirdUserCode, ReplyComments.Replace(ReplyCommentsTitle, " "));
                    if (result.ErrorCode == 0)
                    {
                        // All three pieces of reply state are cleared, so the next send goes back
                        // to top-level comment mode.
                        CurrentReplyComments = null;
                        ReplyComments = string.Empty;
                        ReplyCommentsTitle = string.Empty;
                        LoadComment();
                    }
                    else
                    {
                        FrmMessageRemind.Show(result.ErrorMsg);
                    }
                }
            }
            else
            {
                // Passes 0 as the parent comment ID, along with the current post's ID. 0 is also
                // the SeedId that BuildTreeComment treats as the root.
                var result = new BlogInterface().ReplyComments(0, CurrentBlogContentInfo.ID, UserProfiles.ThirdUserCode, ReplyComments);
                if (result.ErrorCode == 0)
                {
                    // Refreshes the comments on success. On failure, the typed text is kept.
                    LoadComment();
                    ReplyComments = string.Empty;
                }
                else
                {
                    FrmMessageRemind.Show(result.ErrorMsg);
                }
            }
        }

        /// <summary>
        ///     选中评论的时候激活回复评论
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ButtonSelectReplyBlogExecute(object parameter)
        {
            if (parameter == null || !(parameter is UspBlogCommentInfoQry))
                return;

            // The prefix is written to both the input and ReplyCommentsTitle, so
            // ButtonReplyBlogExecute can detect it and strip it later. Selecting another comment
            // replaces the prefix and discards any text typed so far.
            var item = parameter as UspBlogCommentInfoQry;
            ReplyCommentsTitle = ReplyComments = $"回复 {item.Name}:";
            CurrentReplyComments = item;
        }

        /// <summary>
        ///     修改博文
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ButtonModifyBlogExecute(object parameter)
        {
            // Sends the ID, body and title of CurrentBlogContentInfo, with the body before the
            // title in this call. The edits live in that object, so a failed call leaves them
            // visible in the UI.
            var result = new BlogInterface().ModifyBlog(CurrentBlogContentInfo.ID, CurrentBlogContentInfo.BlogContent, CurrentBlogContentInfo.BlogTitle);
            if (result.ErrorCode == 0)
            {
                FrmMessageRemind.Show("修改成功");
                GetBlogList();
            }
            else
            {
                FrmMessageRemind.Show(result.ErrorMsg);
            }
        }

        /// <summary>
        ///     初始化
        ///     Initializes this instance.
        /// </summary>
        private void Init()
        {
            //加载
            UserControlLoadedCommand = new ViewModelCommand(UserControlLoadedExecute);

            //保存
            SaveItemClickCommand = new ViewModelCommand(parameter => { Save(); });
            //上传图片
            UploadPictureClickCommand = new ViewModelCommand(parameter => { UploadPictureClickExecute(); });
            //发表博客命令
            SaveBlogClickCommand = new ViewModelCommand(parameter => { SaveBlogClickExecute(parameter); });
            //评论加载事件
            UserControlLoadedCommentCommand = new ViewModelCommand(parameter => { UserControlLoadedCommentExecute(parameter); });
            //设置当前博客命令
            SetCurrentBlogCommand = new ViewModelCommand(parameter => { SetCurrentBlogExecute(parameter); });
            //删除博客按钮
            ButtonDeleteBlogCommand = new ViewModelCommand(parameter => { ButtonDeleteBlogExecute(parameter); });
            //评论博客
            ButtonReplyBlogCommand = new ViewModelCommand(parameter => { ButtonReplyBlogExecute(parameter); });
            //选中评论
            ButtonSelectReplyBlogCommand = new ViewModelCommand(parameter => { ButtonSelectReplyBlogExecute(parameter); });
            //修改博文
            ButtonModifyBlogCommand = new ViewModelCommand(parameter => { ButtonModifyBlogExecute(parameter); });
        }

        /// <summary>
        ///     初始化订阅
        /// </summary>
        private void SubscribeInit()
        {
        }

        /// <summary>
        ///     加载医生职称list
        /// </summary>
        private void LoadDocLevList()
        {
            // Doctor titles are ordered by their OrderBy column for display, and locations are
            // ordered the same way below.
            LstBsDocLevel = DBClientService.GetAllList<BsDocLevel>().OrderBy(t => t.OrderBy).ToList();
        }

        /// <summary>
        ///     加载产地list
        /// </summary>
        private void LoadLocationList()
        {
            LstLocation = DBClientService.GetAllList<BsLocation>().OrderBy(t => t.OrderBy).ToList();
        }

        /// <summary>
        ///     加载数据库信息
        /// </summary>
        public void LoadDBData()
        {
            // Looks the doctor up by the logged-in UserID. A null result means the operator is not
            // a doctor, and the message is shown every time this runs.
            CurrentDoctor = OuClinicDiagnosis.GetMyBlogDoctorInfo(UserProfiles.UserID);
            if (CurrentDoctor != null)
                ImgBitmap = FileHelper.ByteArrayToBitmapImage(CurrentDoctor.PictureSource);
            else
            {
                FrmMessageRemind.Show("操作员不是医生！");
            }
        }

        /// <summary>
        ///     保存My Blog DB
        /// </summary>
        public void Save()
        {
            // Loads the stored BsUser for the doctor's ID and copies onto it the edited name,
            // title, location, introduction and photo.
            var user = DBClientService.Get<BsUser>("ID = @0", CurrentDoctor.ID);
            user.Name = CurrentDoctor.DoctorName;
            user.DocLevId = CurrentDoctor.DocLevelID;
            user.LocationId = CurrentDoctor.LocationID;
            // A null introduction is stored as a single space.
            user.Introduce = CurrentDoctor.Introduce == null ? " " : CurrentDoctor.Introduce;
            user.PictureSource = FileHelper.BitmapImageToByteArray(ImgBitmap);
            // When a picture or introduction is present, the user's BsUserPhoto rows are deleted
            // by a string condition. One new row is then added with the same introduction and
            // picture, before the BsUser update runs.
            if (user.PictureSource != null || user.Introduce != null)
            {
                DBClientService.Delete<BsUserPhoto>($"t => t.UserID ==" + user.ID);

                var item = new BsUserPhoto();
                item.Introduce = user.Introduce;
                item.UserID = user.ID;
                item.PictureSource = user.PictureSource;
                DBClientService.Add(item);
            }

            // The message and the reload happen only when Update returns true; a false result
            // shows nothing. LoadDBData then refreshes CurrentDoctor and ImgBitmap from the
            // database.
            if (DBClientService.Update(user))
            {
                FrmMessageRemind.Show("修改成功！");
                LoadDBData();
            }
        }

        /// <summary>
        ///     获取我的博客
        /// </summary>
        private void GetBlogList()
        {
            // Requests posts for the operator's ThirdUserCode with the fixed arguments "1" and
            // "20", then rebuilds the whole list from that single result.
            var result = new BlogInterface().GetBlogList(UserProfiles.ThirdUserCode, "1", "20");
            if (result.ErrorCode == 0)
            {
                // If Returns is not a List<BlogInfo>, the cast yields null and the list is
                // replaced by an empty one.
                var lstBlog = result.Returns as List<BlogInfo>;
                LstUspBlogInfoQry = new ObservableCollection<UspBlogInfoQry>();
                if (lstBlog != null)
                {
                    foreach (var blog in lstBlog)
                    {
                        var item = new UspBlogInfoQry();
                        item.ID = blog.ID;
                        item.BlogTitle = blog.Title;
                        item.BlogContent = blog.Content;
                        // Builds the list preview. A body over 70 characters is cut to its first
                        // 70 and gets six dots, so a 100-character body becomes 76 characters. A
                        // body of exactly 70 is shown whole.
                        if (blog.Content.Length > 70)
                            item.BlogEllipsisContent = blog.Content.Substring(0, 70) + "......";
                        else
                            item.BlogEllipsisContent = blog.Content;
                        item.BlogDate = blog.OperTime;
                        LstUspBlogInfoQry.Add(item);
                    }
                }
            }
            else
            {
                FrmMessageRemind.Show(result.ErrorMsg);
            }
        }

        /// <summary>
        ///     博客评论
        /// </summary>
        private void LoadComment()
        {
            // Relies on CurrentBlogContentInfo being set, and requests the comments of that post
            // by its ID as a string.
            var result = new BlogInterface().GetBlogThread(CurrentBlogContentInfo.ID.ToString());
            if (result.ErrorCode == 0)
            {
                var lstBlogComment = result.Returns as List<BlogThread>;
                // Each BlogThread is copied field by field into a UspBlogCommentInfoQry, keeping
                // SeedId, which links a comment to its parent.
                var lstTreeBlogCommentInfo = new ObservableCollection<UspBlogCommentInfoQry>();
                if (lstBlogComment != null)
                {
                    foreach (var comment in lstBlogComment)
                    {
                        var item = new UspBlogCommentInfoQry();
                        item.BlogId = comment.BlogId;
                        item.Content = comment.Content;
                        item.Id = comment.Id;
                        item.Name = comment.Name;
                        item.OperTime = comment.OperTime;
                        item.SeedId = comment.SeedId;
                        item.UserCode = comment.UserCode;
                        lstTreeBlogCommentInfo.Add(item);
                    }
                }

                LstUspBlogCommentInfoQry = lstTreeBlogCommentInfo;
                // The tree reuses the objects from the flat list, so both views hold the same
                // comment instances. Root comments are those with SeedId 0.
                LstTreeBlogCommentInfo = BuildTreeComment(0, LstUspBlogCommentInfoQry.ToList());
            }
            else
            {
                FrmMessageRemind.Show(result.ErrorMsg);
            }
        }

        /// <summary>
        ///     构建评论树状集合 获取结构树
        /// </summary>
        /// <param name="seedID">The seed identifier.</param>
        /// <param name="allComments">所有评论集合，最好条件传人博客id</param>
        /// <returns>List&lt;UspBlogCommentInfoQry&gt;.</returns>
        private List<UspBlogCommentInfoQry> BuildTreeComment(int seedID, List<UspBlogCommentInfoQry> allComments)
        {
            // Returns an empty list for null or empty input. The recursion also ends here once a
            // comment has no children.
            var result = new List<UspBlogCommentInfoQry>();
            if (allComments != null && allComments.Count > 0)
            {
                // Each call scans the whole list for comments whose SeedId equals seedID, then
                // builds each one's children from its Id. For example, comments 1 (seed 0), 2
                // (seed 1) and 3 (seed 0) give roots 1 and 3, with 2 under 1. A comment whose
                // SeedId is not 0 and matches no comment is left out of the tree.
                var currentItem = allComments.FindAll(t => t.SeedId == seedID);
                foreach (var item in currentItem)
                {
                    item.ChirldComments = BuildTreeComment(item.Id, allComments);
                    result.Add(item);
                }
            }

            return result;
        }
    }
}
