using System.Windows.Input;

namespace AlneDor.Toolkit
{
    /// <summary>
    /// 菜单命令：名称、命令与是否可用
    /// </summary>
    public class CommandInfo
    {
        /// <summary>
        /// 命令名称
        /// </summary>
        public string CmdName { get; set; }

        /// <summary>
        /// 命令
        /// </summary>
        public ICommand Command { get; set; }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsCmdEditable { get; set; }
    }
}
