// Stands in for Entity Framework 6 (not servable here with a working SQLite provider) over SQLite: tracking and relationship fix-up.
using System.Data.Common;
using System.Data.Entity.Core.SqlClient;
using System.Runtime.CompilerServices;

namespace System.Data.Entity.Core;

internal sealed class Table
{
    public EntityMap Map;
    public Dictionary<object, object> Tracked = new();
    public Dictionary<object, object> Current = new();
    public List<object> Rows = new();
    public Dictionary<Reflection.PropertyInfo, Dictionary<object, List<object>>> Indexes = new();
    public int Generation = -1;
}

/// <summary>One instance per row (by key) per context; every top-level query re-reads its table and, once per query, each table
/// reachable through navigations, and sets the navigations from the foreign keys (a navigation that the caller has replaced is kept).</summary>
internal sealed class StateManager
{
    private static readonly object sUnset = new();
    private readonly DbConnection _connection;
    private readonly Dictionary<Type, Table> _tables;
    private readonly Queue<(Table, object)> _pending = new();
    private readonly Dictionary<object, object[]> _assigned = new(new ByReference());
    private int _generation;

    public StateManager(DbConnection aConnection, Dictionary<Type, EntityMap> aModel)
    {
        _connection = aConnection;
        _tables = aModel.ToDictionary(p => p.Key, p => new Table { Map = p.Value });
    }

    public List<T> Query<T>()
    {
        _generation++;
        _pending.Clear();
        var lTable = _tables[typeof(T)];
        Ensure(lTable);
        FixUp();
        return lTable.Rows.Cast<T>().ToList();
    }

    public bool IsTracked(object aEntity) =>
        _tables.TryGetValue(aEntity.GetType(), out var lTable) && lTable.Tracked.TryGetValue(lTable.Map.KeyOf(aEntity), out var lTracked) && ReferenceEquals(lTracked, aEntity);

    public void Load(object aEntity, string aNavigation)
    {
        if (!IsTracked(aEntity))
        {
            throw new InvalidOperationException($"Member 'Load' cannot be called for property '{aNavigation}' because the entity of type '{aEntity.GetType().Name}' does not exist in the context.");
        }
        var lTable = _tables[aEntity.GetType()];
        var lIndex = lTable.Map.Navs.FindIndex(n => n.Property.Name == aNavigation);
        if (lIndex < 0)
        {
            throw new ArgumentException($"The property '{aNavigation}' on type '{aEntity.GetType().Name}' is not a mapped navigation property.");
        }
        // Fix called with aExplicit set reads the target table only when no query has read it yet,
        // so Load here can give rows as they stood at an earlier query, while EF6's Load always
        // runs a query against the database.
        Fix(lTable, aEntity, lIndex, true);
        FixUp();
    }

    private void Ensure(Table aTable)
    {
        if (aTable.Generation == _generation)
        {
            return;
        }
        aTable.Generation = _generation;
        aTable.Current.Clear();
        aTable.Rows.Clear();
        aTable.Indexes.Clear();
        foreach (var (lKey, lEntity) in TableReader.Read(_connection, aTable.Map, aTable.Tracked))
        {
            if (!aTable.Current.ContainsKey(lKey))
            {
                aTable.Current[lKey] = lEntity;
                aTable.Rows.Add(lEntity);
                _pending.Enqueue((aTable, lEntity));
            }
        }
    }

    private void FixUp()
    {
        while (_pending.Count > 0)
        {
            var (lTable, lEntity) = _pending.Dequeue();
            for (var i = 0; i < lTable.Map.Navs.Count; i++)
            {
                Fix(lTable, lEntity, i, false);
            }
        }
    }

    private void Fix(Table aTable, object aEntity, int aIndex, bool aExplicit)
    {
        var lNav = aTable.Map.Navs[aIndex];
        var lTarget = _tables[lNav.Target];
        if (!aExplicit || lTarget.Generation < 0)
        {
            Ensure(lTarget);
        }
        if (!_assigned.TryGetValue(aEntity, out var lAssigned))
        {
            _assigned[aEntity] = lAssigned = Enumerable.Repeat(sUnset, aTable.Map.Navs.Count).ToArray();
        }
        var lCurrent = lNav.Property.GetValue(aEntity);
        if (!aExplicit && lAssigned[aIndex] != sUnset && !ReferenceEquals(lCurrent, lAssigned[aIndex]))
        {
            return;
        }
        var lKey = lNav.Kind == NavKind.ForeignKey ? EntityMap.Normalize(lNav.ForeignKey.GetValue(aEntity)) : aTable.Map.KeyOf(aEntity);
        if (lNav.Kind != NavKind.Collection)
        {
            object lValue = null;
            if (lKey != null && lNav.Kind != NavKind.Principal)
            {
                lTarget.Current.TryGetValue(lKey, out lValue);
            }
            else if (lKey != null && Index(lTarget, lNav.ForeignKey).TryGetValue(lKey, out var lRows))
            {
                lValue = lRows[0];
            }
            if (!ReferenceEquals(lCurrent, lValue))
            {
                lNav.Property.SetValue(aEntity, lValue);
            }
            lAssigned[aIndex] = lValue;
            return;
        }
        var lChildren = Index(lTarget, lNav.ForeignKey).TryGetValue(lKey, out var lFound) ? lFound : new List<object>();
        if (lCurrent is IEnumerable<object> lHeld && lHeld.SequenceEqual(lChildren, _assigned.Comparer))
        {
            lAssigned[aIndex] = lCurrent;
            return;
        }
        var lCollection = lCurrent ?? Activator.CreateInstance(lNav.Property.PropertyType.IsInterface
            ? typeof(HashSet<>).MakeGenericType(lNav.Target)
            : lNav.Property.PropertyType);
        var lInterface = typeof(ICollection<>).MakeGenericType(lNav.Target);
        lInterface.GetMethod("Clear").Invoke(lCollection, null);
        var lAdd = lInterface.GetMethod("Add");
        foreach (var lChild in lChildren)
        {
            lAdd.Invoke(lCollection, new[] { lChild });
        }
        if (!ReferenceEquals(lCurrent, lCollection))
        {
            lNav.Property.SetValue(aEntity, lCollection);
        }
        lAssigned[aIndex] = lCollection;
    }

    private static Dictionary<object, List<object>> Index(Table aTable, Reflection.PropertyInfo aForeignKey)
    {
        if (!aTable.Indexes.TryGetValue(aForeignKey, out var lIndex))
        {
            aTable.Indexes[aForeignKey] = lIndex = new();
            foreach (var lRow in aTable.Rows)
            {
                var lKey = EntityMap.Normalize(aForeignKey.GetValue(lRow));
                if (lKey != null)
                {
                    if (!lIndex.TryGetValue(lKey, out var lRows))
                    {
                        lIndex[lKey] = lRows = new();
                    }
                    lRows.Add(lRow);
                }
            }
        }
        return lIndex;
    }

    private sealed class ByReference : IEqualityComparer<object>
    {
        public new bool Equals(object aLeft, object aRight) => ReferenceEquals(aLeft, aRight);

        public int GetHashCode(object aValue) => RuntimeHelpers.GetHashCode(aValue);
    }
}
