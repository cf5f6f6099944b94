using System;
using AlneDor.Framework.Services;
using AlneDor.Model;

namespace AlneDor.Tests.OuClinic
{
    /// <summary>
    /// 门诊诊疗测试的基础数据：每个测试自建诊室、医生、病人与今天的一次挂号
    /// </summary>
    public class OuClinicScene
    {
        public static readonly DBServiceBase Db = new DBServiceBase(AppSettings.ConfigDB_Key);

        public BsLocation Location { get; private set; }
        public BsUser Doctor { get; private set; }
        public BsPatient Patient { get; private set; }
        public OuHosInfo Visit { get; private set; }

        public OuClinicScene()
        {
            Location = Add(new BsLocation { Code = Tag("L"), Name = Tag("测试诊室"), IsActive = true });
            Doctor = Add(new BsUser { Code = Tag("D"), Name = Tag("医生"), IsActive = true, IsRecipe = true, LocationId = Location.ID });
            Patient = NewPatient();
            Visit = NewVisit(Patient, DateTime.Now);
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

        public static T Reload<T>(int id) where T : BaseModel, new()
        {
            return Db.GetModelByID<T>(id);
        }

        public BsPatient NewPatient()
        {
            return Add(new BsPatient { Name = Tag("病人"), CardNo = Tag("C"), Sex = "F", Age = 30, Mobile = "13800000000", IsActive = true, OperTime = DateTime.Now });
        }

        /// <summary>
        /// 病人在本诊室、本医生处的一次挂号（regTime 为挂号时间）
        /// </summary>
        public OuHosInfo NewVisit(BsPatient patient, DateTime regTime)
        {
            return Add(new OuHosInfo { PatId = patient.ID, Name = patient.Name, CardNo = patient.CardNo, RegDept = Location.ID, DoctorId = Doctor.ID, RegTime = regTime, OperTime = regTime });
        }

        /// <summary>
        /// 病人在本诊室、本医生处一次未到的预约
        /// </summary>
        public OuHosInfo NewBooking(BsPatient patient, DateTime preRegTime, int timeSpanId)
        {
            return Add(new OuHosInfo { PatId = patient.ID, Name = patient.Name, CardNo = patient.CardNo, RegDept = Location.ID, DoctorId = Doctor.ID, IsPreReg = true, PRERegTime = preRegTime, TimeSpanId = timeSpanId, TimeBegin = "09:00", TimeEnd = "09:30", OperTime = DateTime.Now });
        }
    }
}
