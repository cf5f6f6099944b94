namespace AlneDor.Config.Common
{
    /// <summary>
    /// 病历编辑器控件（COM）的注册。编辑器由stubs/EHREditor代替，不需要注册：空操作
    /// </summary>
    public static class RegEmrOcx
    {
        public static int DllRegisterServer()
        {
            return 0;
        }

        public static int DllUnregisterServer()
        {
            return 0;
        }
    }
}
