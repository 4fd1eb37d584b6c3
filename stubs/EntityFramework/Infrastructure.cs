// Stands in for Entity Framework 6 (not servable here with a working SQLite provider) over SQLite: entries and settings.
using System.Data.Entity.Core;
using System.Linq.Expressions;

namespace System.Data.Entity.Infrastructure;

public class DbEntityEntry<TEntity> where TEntity : class
{
    private readonly StateManager _state;
    private readonly TEntity _entity;

    internal DbEntityEntry(StateManager aState, TEntity aEntity)
    {
        _state = aState;
        _entity = aEntity;
    }

    /// <summary>
    /// Only Unchanged or Detached is ever reported here, since nothing records changes; EF6 also
    /// reports Added, Modified and Deleted entities.
    /// </summary>
    public EntityState State => _state.IsTracked(_entity) ? EntityState.Unchanged : EntityState.Detached;

    public DbReferenceEntry<TEntity, TProperty> Reference<TProperty>(Expression<Func<TEntity, TProperty>> aNavigation) where TProperty : class =>
        new(_state, _entity, Name(aNavigation));

    public DbCollectionEntry<TEntity, TElement> Collection<TElement>(Expression<Func<TEntity, ICollection<TElement>>> aNavigation) where TElement : class =>
        new(_state, _entity, Name(aNavigation));

    private static string Name(LambdaExpression aNavigation) =>
        ((aNavigation.Body as UnaryExpression)?.Operand as MemberExpression ?? aNavigation.Body as MemberExpression)?.Member.Name
        ?? throw new ArgumentException("The expression must be a navigation property of the entity.", nameof(aNavigation));
}

public class DbReferenceEntry<TEntity, TProperty> where TEntity : class
{
    private readonly StateManager _state;
    private readonly TEntity _entity;
    private readonly string _name;

    internal DbReferenceEntry(StateManager aState, TEntity aEntity, string aName)
    {
        _state = aState;
        _entity = aEntity;
        _name = aName;
    }

    public void Load() => _state.Load(_entity, _name);
}

public class DbCollectionEntry<TEntity, TElement> where TEntity : class
{
    private readonly StateManager _state;
    private readonly TEntity _entity;
    private readonly string _name;

    internal DbCollectionEntry(StateManager aState, TEntity aEntity, string aName)
    {
        _state = aState;
        _entity = aEntity;
        _name = aName;
    }

    public void Load() => _state.Load(_entity, _name);
}

public class DbContextConfiguration
{
    public bool AutoDetectChangesEnabled { get; set; } = true;

    public bool ProxyCreationEnabled { get; set; } = true;
}

/// <summary>Nothing is written back through the context, so there are no changes to detect.</summary>
public class DbChangeTracker
{
    public void DetectChanges()
    {
    }
}
