namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// Numbering starts at 2; there is no member for 0 or 1.
    /// </summary>
    public enum EnumExecLoc
    {
        //中心配药
        CenterMedicineHouse = 2,
        //本科室
        Local = 3,
        //医嘱要求执行科室
        Self = 4,
        //静配
        Notepad = 5,
        //其他科室
        Other = 6
    }
}
