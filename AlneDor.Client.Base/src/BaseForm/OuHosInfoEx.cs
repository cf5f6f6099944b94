/*
 * Holds a selected OuHosInfo together with location and doctor name strings in one serializable
 * object.
 */
using System;
using AlneDor.Model;
using AlneDor.Model.Custom;
namespace AlneDor.Client.Base.BaseForm
{
    [Serializable]
    public class OuHosInfoEx
    {
        public OuHosInfoEx()
        {
        }
        public OuHosInfo SelectOuHosInfo { get; set; }
        public string LocationName { get; set; }
        public string DoctorName { get; set; }
    }
}
