/*
 * Exposes a SOAP web service in which each web method creates a new ClinicService, passes the
 * caller's values to it and returns the service's ReturnValue unchanged. The two registration
 * methods first turn their certificate, licence and photo strings into UTF-16 byte arrays. The
 * lookup methods pass plain ids, or nothing at all. Nothing is stored on the class, so each call
 * stands alone and the province, region, area and union lookups can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Services.WebServerInterface;
using AlneDor.Model.Parameter;
using System.Xml.Serialization;

namespace AlneDor.ApiServiceWeb
{
    /// <summary>
    /// Summary description for GarriVikWebService
    /// </summary>
    [WebService(Namespace = "http://his-service.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class GarriVikWebService : System.Web.Services.WebService
    {
        #region 所有WebServer域中实现的内容
        #region 临床案例系统相关接口

        #region ++ 医院端

        #region 注册申请 -- 添加申请记录
        /// <summary>
        /// Takes the registration fields as text and numbers, but the service wants the certificate
        /// and licence as bytes, so those two are encoded before the call.
        /// </summary>
        [WebMethod]
        public ReturnValue AddClinicRequest(string certificate, string email, string license, string userName, string name, int provinceId, int regionId, int areaId, string address, string phone)
        {
            // UnicodeEncoding is UTF-16 little-endian, and GetBytes writes no byte order mark, so
            // every character becomes two bytes: a licence of "AB" becomes 0x41 0x00 0x42 0x00. A
            // null certificate or license makes GetBytes throw ArgumentNullException before
            // ClinicService is reached.
            System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
            byte[] bytes_certificate = converter.GetBytes(certificate);
            byte[] bytes_license = converter.GetBytes(license);

            ClinicService clinicService = new ClinicService();

            // The service takes phone straight after userName and before name, so the arguments
            // are reordered here rather than passed in signature order; keep this mapping if
            // either signature changes.
            return clinicService.AddClinicRequest(bytes_certificate, email, bytes_license, userName,phone, name, provinceId, regionId, areaId, address);
        }
        #endregion

        #region 注册申请 -- 添加专家申请记录
        /// <param name="code">用户编号</param>
        /// <param name="name">姓名</param>
        /// <param name="sex">性别</param>
        /// <param name="provinceId">省代码</param>
        /// <param name="regionId">市县代码</param>
        /// <param name="areaId">区域代码</param>
        /// <param name="address">地址</param>
        /// <param name="hospitalId">医院ID</param>
        /// <param name="hospitalName">医院名称</param>
        /// <param name="departMentId">科室ID</param>
        /// <param name="phone">电话</param>
        /// <param name="email">电子邮箱</param>
        /// <param name="manphoto">头像</param>
        /// <param name="birthDate">出生日期</param>
        /// <param name="docLevelId">职称</param>
        /// <param name="hospitalUnionId">医院联盟ID</param>
        /// <param name="occupationCertificate">执业证书</param>
        /// <param name="hireCertificate">聘书</param>
        /// <returns></returns>
        [WebMethod]
        public ReturnValue AddExpertRequest(string code,string name, string sex,int provinceId, int regionId, int areaId, string address, int hospitalId, string hospitalName, int departMentId, string phone, string email, string manphoto, DateTime birthDate, int hospitalUnionId, string occupationCertificate, string hireCertificate, int docLevelId)
        {
            // The same UTF-16 encoding is used for three fields, so each array holds twice as many
            // bytes as its string has characters. A null value in any of the three throws before
            // the service call.
            System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
            byte[] bytes_occupationCertificate = converter.GetBytes(occupationCertificate);
            byte[] bytes_hireCertificate = converter.GetBytes(hireCertificate);
            byte[] bytes_manphoto = converter.GetBytes(manphoto);

            ClinicService clinicService = new ClinicService();

            // Apart from the three byte arrays standing in for their strings, the arguments keep
            // the web method's own order, with docLevelId last.
            return clinicService.AddExpertRequest(code, name, sex, provinceId, regionId, areaId, address, hospitalId, hospitalName, departMentId, phone, email, bytes_manphoto, birthDate, hospitalUnionId, bytes_occupationCertificate, bytes_hireCertificate, docLevelId);
        }
        #endregion

        #region 病历采集 -- 取省份列表
        /// <summary>
        /// XmlInclude registers List&lt;BsAreaProvince&gt; with the XML serializer for this method,
        /// so a result of that type can be written when it sits under a less specific declared type
        /// in the response.
        /// </summary>
        [WebMethod]
        [XmlInclude(typeof(List<BsAreaProvince>))]
        public ReturnValue GetAreaProvinceList()
        {
            ClinicService clinicService = new ClinicService();
            return clinicService.GetAreaProvinceList();
        }
        #endregion

        #region 病历采集 -- 取市县列表
        [WebMethod]
        [XmlInclude(typeof(List<BsAreaRegion>))]
        public ReturnValue GetAreaRegionListByProvinceId(int provinceId)
        {
            // provinceId is forwarded without a range check, so zero or negative ids reach the
            // service as they are.
            ClinicService clinicService = new ClinicService();
            return clinicService.GetAreaRegionListByProvinceId(provinceId);
        }
        #endregion
        #region 病历采集 -- 取区域列表
        [WebMethod]
        [XmlInclude(typeof(List<BsArea>))]
        public ReturnValue GetAreaListByRegionId(int regionId)
        {
            // regionId is forwarded as is, in the same way as the province lookup above.
            ClinicService clinicService = new ClinicService();
            return clinicService.GetAreaListByRegionId(regionId);
        }
        #endregion
        #region 病历采集 -- 取科室列表
        [WebMethod]
        [XmlInclude(typeof(List<BsDepartment>))]
        public ReturnValue GetDepartmentList()
        {
            ClinicService clinicService = new ClinicService();
            return clinicService.GetDepartmentList();
        }
        #endregion

        #region 病历采集 -- 取医生等级列表
        [WebMethod]
        [XmlInclude(typeof(List<BsDocLevel>))]
        public ReturnValue GetDoctorLevelList()
        {
            ClinicService clinicService = new ClinicService();
            return clinicService.GetDoctorLevelList();
        }
        #endregion

        #region 病历采集 -- 根据省、市县、区域取医院联盟
        /// <summary>
        /// All three ids go to the service unchanged and in the same order. No id is filled in or
        /// checked here.
        /// </summary>
        [WebMethod]
        [XmlInclude(typeof(List<BsHospitalUnion>))]
        public ReturnValue GetHospitalUnionList(int provinceId,int regionId,int areaId)
        {
            ClinicService clinicService = new ClinicService();
            return clinicService.GetHospitalUnionList(provinceId, regionId, areaId);
        }
        #endregion

    #endregion

    #endregion
        #endregion
    }
}
