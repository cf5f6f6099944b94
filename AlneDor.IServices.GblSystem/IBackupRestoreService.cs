using System.Text;

namespace AlneDor.IServices.GblSystem
{
    /// <summary>
    /// 备份还原服务接口
    /// </summary>
    public interface IBackupRestoreService
    {
        StringBuilder GetModelList<T>(int startIndex, int stopIndex, string where, params string[] arr) where T : class, new();
        StringBuilder StartBackUp(string pathTempName);
    }
}
