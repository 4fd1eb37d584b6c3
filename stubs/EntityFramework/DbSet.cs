// Stands in for Entity Framework 6 (not servable here with a working SQLite provider) over SQLite: sets and query extensions.
using System.Collections;
using System.Data.Entity.Core;
using System.Linq.Expressions;

namespace System.Data.Entity;

public enum EntityState
{
    Detached = 1,
    Unchanged = 2,
    Added = 4,
    Deleted = 8,
    Modified = 16
}

/// <summary>A table as a LINQ-to-objects query: each enumeration reads the table afresh (see StateManager).</summary>
public class DbSet<TEntity> : IOrderedQueryable<TEntity> where TEntity : class
{
    private readonly Rows _rows;

    internal DbSet(DbContext aContext)
    {
        _rows = new Rows(aContext);
        Expression = Expression.Constant(new EnumerableQuery<TEntity>(_rows));
    }

    public Type ElementType => typeof(TEntity);

    public Expression Expression { get; }

    public IQueryProvider Provider => QueryProvider.Instance;

    public IEnumerator<TEntity> GetEnumerator() => _rows.GetEnumerator();

    /// <summary>EF6's DbQuery.Include(string), which the code calls on a set without importing System.Data.Entity.</summary>
    public DbSet<TEntity> Include(string aPath)
    {
        QueryableExtensions.Include(this, aPath);
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private sealed class Rows : IEnumerable<TEntity>
    {
        private readonly DbContext _context;

        public Rows(DbContext aContext) => _context = aContext;

        public IEnumerator<TEntity> GetEnumerator() => _context.StateManager.Query<TEntity>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

/// <summary>Navigations are filled on every query, so Include only checks its path names mapped navigations.</summary>
public static class QueryableExtensions
{
    public static IQueryable<T> Include<T>(this IQueryable<T> aSource, string aPath)
    {
        var lType = typeof(T);
        foreach (var lName in aPath.Split('.'))
        {
            var lNav = Model.Find(lType)?.Navs.FirstOrDefault(n => n.Property.Name == lName)
                ?? throw new InvalidOperationException($"A specified Include path is not valid. The EntityType '{lType.Name}' does not declare a mapped navigation property with the name '{lName}'.");
            lType = lNav.Target;
        }
        return aSource;
    }

    public static IQueryable<T> Include<T, TProperty>(this IQueryable<T> aSource, Expression<Func<T, TProperty>> aPath)
    {
        var lNames = new List<string>();
        var lBody = aPath.Body;
        while (lBody is UnaryExpression { NodeType: ExpressionType.Convert } lConvert)
        {
            lBody = lConvert.Operand;
        }
        while (lBody is MemberExpression lMember)
        {
            lNames.Insert(0, lMember.Member.Name);
            lBody = lMember.Expression;
        }
        if (lBody != aPath.Parameters[0] || lNames.Count == 0)
        {
            throw new ArgumentException("The Include path expression must refer to a navigation property defined on the type.", nameof(aPath));
        }
        return aSource.Include(string.Join(".", lNames));
    }

    /// <summary>
    /// Rows still come through the same tracked instances here, so entities got with AsNoTracking
    /// report as tracked and share identity with other queries, while in EF6 they are new,
    /// untracked objects.
    /// </summary>
    public static IQueryable<T> AsNoTracking<T>(this IQueryable<T> aSource) where T : class => aSource;

    public static void Load(this IQueryable aSource)
    {
        var lRows = aSource.GetEnumerator();
        while (lRows.MoveNext())
        {
        }
    }
}
