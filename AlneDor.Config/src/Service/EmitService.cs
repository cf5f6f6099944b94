using System.Collections.Generic;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 实体转换（本机执行，见AlneDor.EmitService）
    /// </summary>
    public static class EmitService
    {
        static readonly AlneDor.EmitService.EmitService emit = new AlneDor.EmitService.EmitService();

        /// <summary>
        /// 实体转换服务（按接口直接调用时用）
        /// </summary>
        public static AlneDor.Framework.Services.IEmitService Instance
        {
            get { return emit; }
        }

        /// <summary>
        /// 按同名属性把列表转换为另一类型
        /// </summary>
        public static List<M> ConvertTo<N, M>(List<N> list) where N : class where M : class
        {
            return emit.ConvertTo<N, M>(list);
        }

        /// <summary>
        /// 按同名属性把实体转换为另一类型
        /// </summary>
        public static M ConvertTo<N, M>(N entity) where N : class where M : class
        {
            return emit.ConvertTo<N, M>(entity);
        }
    }
}
