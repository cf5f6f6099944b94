using System.Text;

namespace AlneDor.Services.GblSystem
{
    /// <summary>
    /// 备份进度回调：表说明与行数（-1 表示该表结束）
    /// </summary>
    public delegate void CallBackUIInit(string info, int count);

    /// <summary>
    /// 备份数据回调：本页起始行与本页数据
    /// </summary>
    public delegate void CallBackUIIncremental(int startIndex, StringBuilder content);
}
