using System.Runtime.InteropServices;

namespace AlneDor.Config.Common
{
    /// <summary>
    /// 病历编辑器控件（COM）的注册：注册代替它的stubs/EHREditor程序集（按代码位置），成功返回0
    /// </summary>
    public static class RegEmrOcx
    {
        public static int DllRegisterServer()
        {
            return new RegistrationServices().RegisterAssembly(typeof(EHREditor.EHREditorControl).Assembly, AssemblyRegistrationFlags.SetCodeBase) ? 0 : 1;
        }

        public static int DllUnregisterServer()
        {
            return new RegistrationServices().UnregisterAssembly(typeof(EHREditor.EHREditorControl).Assembly) ? 0 : 1;
        }
    }
}
