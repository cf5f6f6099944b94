using System;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Tests.HomeHealth
{
    /// <summary>
    /// 居家健康测试的基础数据：每个测试自建病人与他的一次就诊（家庭病房）
    /// </summary>
    public class HomeHealthScene
    {
        public static readonly DBServiceBase Db = new DBServiceBase(AppSettings.ConfigDB_Key);

        public BsPatient Patient { get; private set; }
        public OuHosInfo Visit { get; private set; }

        /// <summary>
        /// 界面上的当前病人（ID 为就诊 ID）
        /// </summary>
        public uspHisOuPatientQry Current { get; private set; }

        public HomeHealthScene()
        {
            Patient = Add(new BsPatient { Name = Tag("病人"), CardNo = Tag("C"), IsActive = true, LocationId = 1, OperTime = DateTime.Now });
            Visit = Add(new OuHosInfo { PatId = Patient.ID, Name = Patient.Name, CardNo = Patient.CardNo, RegDept = 1, DoctorId = 1, RegTime = DateTime.Now, OperTime = DateTime.Now });
            Current = new uspHisOuPatientQry { ID = Visit.ID, PatId = Patient.ID, PatientName = Patient.Name, DiagnDept = 1, DoctorId = 1, DepartmentID = 1 };
        }

        public static string Tag(string head)
        {
            return head + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static T Add<T>(T entity) where T : BaseModel
        {
            entity.ID = Db.Add(entity);
            return entity;
        }

        /// <summary>
        /// 界面新增的订单（四个必填项已选）
        /// </summary>
        public static OuOrderInfo NewOrder()
        {
            return new OuOrderInfo { BillNo = Tag("D"), PatName = Tag("客人"), Mobile = "13800000000", OrderStart = 1, OrderLive = 1, PayWay = 1, PayStart = 1, ServiceTime = DateTime.Today, IsActive = true };
        }
    }
}
