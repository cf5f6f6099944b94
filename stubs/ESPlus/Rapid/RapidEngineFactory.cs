// 代替外部库 ESPlus 的引擎工厂：这里没有消息服务器，造出的引擎不连接任何服务器。
namespace ESPlus.Rapid
{
    /// <summary>
    /// 消息引擎工厂
    /// </summary>
    public static class RapidEngineFactory
    {
        public static IRapidPassiveEngine CreatePassiveEngine()
        {
            return new RapidPassiveEngine();
        }
    }
}
