using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 体检项目记录分组
    /// </summary>
    [Serializable]
    public class TjItemRecordCollection
    {
        /// <summary>
        /// 组合项
        /// </summary>
        public TjItemRecordEx GroupItem { get; set; }

        /// <summary>
        /// 组合明细
        /// </summary>
        public ObservableCollection<TjItemRecordEx> LstTjItemRecordEx { get; set; }

        /// <summary>
        /// 结果图片
        /// </summary>
        public ObservableCollection<TjResultImageSources1> LstImageSource1 { get; set; }

        /// <summary>
        /// 由同一组合的体检记录生成：组合行作为GroupItem（无组合行时取第一行），其余为明细
        /// </summary>
        public TjItemRecordCollection(List<uspTjItemRecord> lstTjItemRecord)
        {
            LstTjItemRecordEx = new ObservableCollection<TjItemRecordEx>();
            LstImageSource1 = new ObservableCollection<TjResultImageSources1>();
            foreach (uspTjItemRecord item in lstTjItemRecord)
            {
                TjItemRecordEx recordEx = new TjItemRecordEx();
                foreach (PropertyInfo property in typeof(uspTjItemRecord).GetProperties())
                {
                    if (property.CanWrite && property.GetIndexParameters().Length == 0)
                        property.SetValue(recordEx, property.GetValue(item, null), null);
                }
                if (GroupItem == null && item.IsGroup)
                    GroupItem = recordEx;
                else
                    LstTjItemRecordEx.Add(recordEx);
            }
            if (GroupItem == null && LstTjItemRecordEx.Count > 0)
                GroupItem = LstTjItemRecordEx[0];
        }

        /// <summary>
        /// 体检结果图片
        /// </summary>
        [Serializable]
        public class TjResultImageSources1
        {
            public BitmapImage BitmapImage1 { get; set; }

            public byte[] ImageBye { get; set; }

            public int OuRecipedID { get; set; }
        }
    }
}
