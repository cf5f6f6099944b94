// 代替外部录音库 VoiceRecorder.Audio：程序只以 using 引用 VoiceRecorder.Audio.CloudVooice，不调用其中成员。
namespace VoiceRecorder.Audio.CloudVooice
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
