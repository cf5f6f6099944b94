/*
 * Holds an ID string together with a uspHisOuPatientQry result, exposing both through plain
 * get/set properties that store values without any checks.
 */
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    ///  根据身份证查询信息
    /// </summary>
    public class IdOuHosInfo
    {
        private string id;

        /// <summary>
        /// 身份证ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Stays null until a caller assigns it; nothing in this class fills it.
        /// </summary>
        uspHisOuPatientQry hosInfo;

        /// <summary>
        /// 查询到的病人院外基本信息
        /// </summary>
        public uspHisOuPatientQry HosInfo
        {
            get { return hosInfo; }
            set { hosInfo = value; }
        }
    }
}
