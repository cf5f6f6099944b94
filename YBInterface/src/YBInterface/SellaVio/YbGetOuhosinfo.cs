/*
 * Holds four strings (Idcard, hospital_id, biz_type and center_id), each property only storing and
 * returning its field. Unlike most classes here it does not derive from BaseModel, and three of
 * its properties use lowercase names.
 */
using AlneDor.Model;

namespace YBInterface.SellaVio
{
   public class YbGetOuhosinfo
    {
         #region 私有变量
        /// <summary>
        /// Protected, so a subclass can set these without going through the properties.
        /// </summary>
        protected string _idcard;
        protected string _hospital_id;
        protected string _biz_type;
        protected string _center_id;

        /// <summary>
        /// 身份证
        /// </summary>
        public string Idcard
        {
            get { return _idcard; }
            set { _idcard = value; }
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string hospital_id
        {
            get { return _hospital_id; }
            set { _hospital_id = value; }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string biz_type
        {
            get { return _biz_type; }
            set { _biz_type = value; }
        }
        /// <summary>
        /// 中心点编码
        /// </summary>
        public string center_id
        {
            get { return _center_id; }
            set { _center_id = value; }
        }
        #endregion
    }
}
