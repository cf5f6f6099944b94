using System;

namespace Cache.Single
{
    /// <summary>
    /// 命令关键词
    /// </summary>
    internal class CacheKeyword
    {
        //取得数据时返回的关键词
        public const string Value = "VALUE";
        //状态查看时用的关键词
        public const string Stats = "STAT";
        //DELETED 数据已经被删除的关键词
        public const string Deleted = "DELETED";
        //NOT_FOUND 数据未找到的关键词
        public const string NotFound = "NOT_FOUND";
        //STORED 数据已被保存的关键词
        public const string Stored = "STORED";
        //NOT_STORED 数据未被保存的关键词
        public const string NotStored = "NOT_STORED";
        //放入服务器的数据是OK的
        public const string Ok = "OK";
        //END数据通讯结束的关键词
        public const string End = "END";
        //ERROR 执行客户端命令时出错
        public const string Error = "ERROR";
        //CLIENT_ERROR client请求command时出错
        public const string ClientError = "CLIENT_ERROR";
        //SERVER_ERROR 服务器内部错误
        public const string ServerError = "SERVER_ERROR";

    }
}
