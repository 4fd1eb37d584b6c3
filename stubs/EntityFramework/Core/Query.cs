// Stands in for Entity Framework 6 (not servable here with a working SQLite provider) over SQLite: LINQ over the rows.
using System.Collections;
using System.Linq.Expressions;

namespace System.Data.Entity.Core;

/// <summary>Runs a query as LINQ-to-objects (EnumerableQuery) after DatabaseNulls; a set's root reads its table on enumeration.</summary>
internal sealed class QueryProvider : IQueryProvider
{
    public static readonly QueryProvider Instance = new();

    public IQueryable<T> CreateQuery<T>(Expression aExpression) => new Query<T>(aExpression);

    public T Execute<T>(Expression aExpression) => ((IQueryProvider)new EnumerableQuery<T>(Array.Empty<T>())).Execute<T>(DatabaseNulls.Rewrite(aExpression));

    public IQueryable CreateQuery(Expression aExpression) => throw new NotSupportedException();

    public object Execute(Expression aExpression) => throw new NotSupportedException();
}

internal sealed class Query<T> : IOrderedQueryable<T>
{
    public Query(Expression aExpression) => Expression = aExpression;

    public Type ElementType => typeof(T);

    public Expression Expression { get; }

    public IQueryProvider Provider => QueryProvider.Instance;

    public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)new EnumerableQuery<T>(DatabaseNulls.Rewrite(Expression))).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
