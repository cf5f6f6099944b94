// 代替外部框架 Obmetra.FrameWork7 的实体查询：LINQ 查询交给 linq2db，枚举时先取全部结果，取数期间同一连接仍可执行其它语句。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Obmetra.FrameWork7.Services.ORM
{
    /// <summary>
    /// 实体查询
    /// </summary>
    public interface IQuery<T> : IQueryable<T>
    {
    }

    /// <summary>
    /// 包装 linq2db 的查询
    /// </summary>
    class Query<T> : IQuery<T>, IOrderedQueryable<T>
    {
        readonly IQueryable<T> inner;

        public Query(IQueryable<T> inner)
        {
            this.inner = inner;
        }

        public Type ElementType
        {
            get { return inner.ElementType; }
        }

        public Expression Expression
        {
            get { return inner.Expression; }
        }

        public IQueryProvider Provider
        {
            get { return new QueryProvider(inner.Provider); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return inner.AsEnumerable().ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// 让后续的 LINQ 运算仍得到包装后的查询
    /// </summary>
    class QueryProvider : IQueryProvider
    {
        readonly IQueryProvider inner;

        public QueryProvider(IQueryProvider inner)
        {
            this.inner = inner;
        }

        public IQueryable CreateQuery(Expression expression)
        {
            Type element = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IQueryable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(Query<>).MakeGenericType(element), inner.CreateQuery(expression));
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new Query<TElement>(inner.CreateQuery<TElement>(expression));
        }

        public object Execute(Expression expression)
        {
            return inner.Execute(expression);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            return inner.Execute<TResult>(expression);
        }
    }
}
