/*
 * Wraps one BsInformationTmp record with a list of child nodes of the same type, so nested records
 * form a tree that can be serialized as a whole.
 */
using System;
using System.Collections.Generic;
using AlneDor.Model;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 注册类型
    /// </summary>
    [Serializable]
    public class TempateBsInformation
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public TempateBsInformation()
        {
            // A new node starts with an empty child list rather than null, so leaves can be
            // iterated or given children directly; BsInformationTmpInfo stays null until assigned.
            LstInfoChildrenTemplateTemplate = new List<TempateBsInformation>();
        }

        /// <summary>
        /// 注册类型表
        /// </summary>
        public BsInformationTmp BsInformationTmpInfo { get; set; }


        /// <summary>
        /// 子节点
        /// </summary>
        public List<TempateBsInformation> LstInfoChildrenTemplateTemplate { get; set; }

    }
}
