/*
 * Forms a tree of message templates. Each node holds one BsInformationTmp and a list of child
 * nodes of the same type. Because the constructor creates an empty child list, a new node starts
 * as a leaf with a list that is not null.
 */
using System;
using System.Collections.Generic;
using AlneDor.Model;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 模板类 基础信息-短信模板
    /// </summary>
    [Serializable]
    public class TempateBsInformation 
    {
        /// <summary>
        /// 构造
        /// </summary>
        public TempateBsInformation()
        {
            // The child list has a public setter, so callers can replace it after construction,
            // including with null.
            this.LstInfoChildrenTemplateTemplate
                = new List<TempateBsInformation>();
        }

        /// <summary>
        /// 模板信息
        /// </summary>
        BsInformationTmp bsInformationTmpInfo;

        /// <summary>
        /// 模板信息
        /// </summary>
        public BsInformationTmp BsInformationTmpInfo
        {
            set { bsInformationTmpInfo = value; }
            get { return bsInformationTmpInfo; }
        }


        /// <summary>
        /// 子集模板信息集合
        /// </summary>
        public List<TempateBsInformation> LstInfoChildrenTemplateTemplate { set; get; }

    }
}
