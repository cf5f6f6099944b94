using AlneDor.Model;

namespace AlneDor.ViewModel.AssistFunction
{
    public partial class AssistFunctionViewModel<TMain, TQuery>
    {
        /// <summary>
        /// 删除列表中的一条记录（参数为该行；不是该行类型时删除当前选中的记录）
        /// </summary>
        /// <param name="parameter">要删除的行</param>
        private void DeleteInstrumentExecute(object parameter)
        {
            if (parameter is TQuery)
                QryInfo = parameter as TQuery;
            Delete();
        }
    }
}
