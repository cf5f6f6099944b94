using System.Runtime.CompilerServices;

// 服务端的 FileHelper（见 FileHelper.cs）只给调用它的自动升级服务用
[assembly: InternalsVisibleTo("AlneDor.Services.Login")]
