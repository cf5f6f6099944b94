using System.Runtime.InteropServices;

namespace AlneDor.Config.Common
{
    /// <summary>
    /// 病历编辑器控件（COM）的注册：注册代替它的stubs/EHREditor程序集（按代码位置），成功返回0；
    /// 同控件的DllRegisterServer，失败时返回错误码而不抛出（如普通用户无权写注册表）
    /// </summary>
    public static class RegEmrOcx
    {
        public static int DllRegisterServer()
        {
            try
            {
                return new RegistrationServices().RegisterAssembly(typeof(EHREditor.EHREditorControl).Assembly, AssemblyRegistrationFlags.SetCodeBase) ? 0 : 1;
            }
            catch (System.Exception ex)
            {
                return Marshal.GetHRForException(ex);
            }
        }

        public static int DllUnregisterServer()
        {
            try
            {
                return new RegistrationServices().UnregisterAssembly(typeof(EHREditor.EHREditorControl).Assembly) ? 0 : 1;
            }
            catch (System.Exception ex)
            {
                return Marshal.GetHRForException(ex);
            }
        }
    }
}
