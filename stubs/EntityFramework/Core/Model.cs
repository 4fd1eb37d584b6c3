// Stands in for Entity Framework 6 (not servable here with a working SQLite provider) over SQLite: the mapping by convention.
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;

namespace System.Data.Entity.Core;

internal enum NavKind
{
    ForeignKey,
    Principal,
    SharedKey,
    Collection
}

internal sealed class NavMap
{
    public PropertyInfo Property;
    public Type Target;
    public NavKind Kind;
    public PropertyInfo ForeignKey;
}

internal sealed class EntityMap
{
    public Type Type;
    public string Table;
    public PropertyInfo[] Keys;
    public List<PropertyInfo> Scalars;
    public List<NavMap> Navs = new();

    public object KeyOf(object aEntity) => MakeKey(Keys.Select(k => k.GetValue(aEntity)).ToArray());

    public object MakeKey(object[] aValues) => aValues.Length == 1
        ? Normalize(aValues[0])
        : string.Join("\u001f", aValues.Select(v => Convert.ToString(Normalize(v), Globalization.CultureInfo.InvariantCulture)));

    public static object Normalize(object aValue) => aValue switch
    {
        Enum or sbyte or byte or short or ushort or int or uint or long => Convert.ToInt64(aValue),
        _ => aValue
    };
}

/// <summary>Conventions: each DbSet property is a table named like it; scalar properties are columns; the key is [Key], else
/// ClassNameID, else ID; reference navigations find their foreign key by [ForeignKey], NavNameID, a back reference on the target
/// or a shared key name; collections by [InverseProperty], the child's only reference of the parent type, or a child column
/// named like the parent's key.</summary>
internal static class Model
{
    private static readonly ConcurrentDictionary<Type, Dictionary<Type, EntityMap>> sModels = new();
    private static readonly ConcurrentDictionary<Type, EntityMap> sAllMaps = new();

    public static Dictionary<Type, EntityMap> For(Type aContextType) => sModels.GetOrAdd(aContextType, Build);

    public static EntityMap Find(Type aEntityType) => sAllMaps.TryGetValue(aEntityType, out var lMap) ? lMap : null;

    private static Dictionary<Type, EntityMap> Build(Type aContextType)
    {
        var lMaps = new Dictionary<Type, EntityMap>();
        foreach (var lSet in aContextType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            var lType = lSet.PropertyType;
            // Only entity types exposed through a DbSet property are mapped here, whereas EF6 also
            // maps types that are reached only through navigation properties of mapped types.
            if (!lType.IsGenericType || lType.GetGenericTypeDefinition() != typeof(DbSet<>) || lSet.GetSetMethod() == null)
            {
                continue;
            }
            var lEntity = lType.GetGenericArguments()[0];
            var lScalars = Mapped(lEntity).Where(p => IsScalar(p.PropertyType)).ToList();
            var lKeys = lScalars.Where(p => p.IsDefined(typeof(KeyAttribute), true)).ToArray();
            if (lKeys.Length == 0)
            {
                lKeys = new[] { Named(lScalars, lEntity.Name + "ID") ?? Named(lScalars, "ID") }.Where(p => p != null).ToArray();
            }
            if (lKeys.Length == 0)
            {
                throw new InvalidOperationException($"Entity type '{lEntity.Name}' has no key: mark it [Key] or name it {lEntity.Name}ID.");
            }
            // The table takes the DbSet property's name, while EF6 by default names it after the
            // pluralized entity type name, so the two agree only where those names coincide.
            lMaps[lEntity] = new EntityMap { Type = lEntity, Table = lSet.Name, Keys = lKeys, Scalars = lScalars };
        }
        foreach (var lMap in lMaps.Values)
        {
            foreach (var lProperty in Mapped(lMap.Type))
            {
                var lNav = Navigation(lMaps, lMap, lProperty);
                if (lNav != null)
                {
                    lMap.Navs.Add(lNav);
                }
            }
            sAllMaps[lMap.Type] = lMap;
        }
        return lMaps;
    }

    private static IEnumerable<PropertyInfo> Mapped(Type aType) => aType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
        .Where(p => p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null && p.GetSetMethod() != null && !p.IsDefined(typeof(NotMappedAttribute), true));

    private static bool IsScalar(Type aType)
    {
        var lType = Nullable.GetUnderlyingType(aType) ?? aType;
        return lType.IsPrimitive || lType.IsEnum || lType == typeof(string) || lType == typeof(DateTime) || lType == typeof(decimal)
            || lType == typeof(Guid) || lType == typeof(byte[]);
    }

    private static PropertyInfo Named(IEnumerable<PropertyInfo> aProperties, string aName) =>
        aProperties.FirstOrDefault(p => string.Equals(p.Name, aName, StringComparison.OrdinalIgnoreCase));

    public static Type ElementType(Type aType)
    {
        if (!aType.IsGenericType || aType.GetGenericArguments().Length != 1)
        {
            return null;
        }
        var lElement = aType.GetGenericArguments()[0];
        return typeof(ICollection<>).MakeGenericType(lElement).IsAssignableFrom(aType) ? lElement : null;
    }

    private static NavMap Navigation(Dictionary<Type, EntityMap> aMaps, EntityMap aMap, PropertyInfo aProperty)
    {
        var lElement = ElementType(aProperty.PropertyType);
        if (lElement != null && aMaps.TryGetValue(lElement, out var lChild))
        {
            return new NavMap { Property = aProperty, Target = lElement, Kind = NavKind.Collection, ForeignKey = ChildForeignKey(aMap, aProperty, lChild) };
        }
        if (!aMaps.TryGetValue(aProperty.PropertyType, out var lTarget))
        {
            return null;
        }
        var lForeignKey = ForeignKeyOn(aMap, aProperty);
        if (lForeignKey != null)
        {
            return new NavMap { Property = aProperty, Target = lTarget.Type, Kind = NavKind.ForeignKey, ForeignKey = lForeignKey };
        }
        var lBack = Pick(aMap, aProperty, BackReferences(lTarget, aMap.Type, aProperty));
        if (lBack != null)
        {
            return new NavMap { Property = aProperty, Target = lTarget.Type, Kind = NavKind.Principal, ForeignKey = lBack };
        }
        if (lTarget.Keys.Length == 1 && aMap.Keys.Length == 1 && string.Equals(lTarget.Keys[0].Name, aMap.Keys[0].Name, StringComparison.OrdinalIgnoreCase))
        {
            return new NavMap { Property = aProperty, Target = lTarget.Type, Kind = NavKind.SharedKey };
        }
        // A reference with no foreign key found throws here, whereas EF6 maps it as an independent
        // association with a foreign key column that the class does not expose.
        throw Unmapped(aMap, aProperty, $"no {aProperty.Name}ID, no reference back on {lTarget.Type.Name}, no shared key name");
    }

    private static PropertyInfo ChildForeignKey(EntityMap aParent, PropertyInfo aCollection, EntityMap aChild)
    {
        var lForeignKey = Pick(aParent, aCollection, BackReferences(aChild, aParent.Type, aCollection));
        if (lForeignKey == null && aChild != aParent && aParent.Keys.Length == 1)
        {
            lForeignKey = Named(aChild.Scalars, aParent.Keys[0].Name);
        }
        return lForeignKey ?? throw Unmapped(aParent, aCollection, $"{aChild.Type.Name} has no reference to {aParent.Type.Name} with a foreign key, nor a column {aParent.Keys[0].Name}");
    }

    private static PropertyInfo ForeignKeyOn(EntityMap aMap, PropertyInfo aNavigation)
    {
        var lName = aNavigation.GetCustomAttribute<ForeignKeyAttribute>(true)?.Name;
        if (lName != null)
        {
            return Named(aMap.Scalars, lName) ?? throw Unmapped(aMap, aNavigation, $"[ForeignKey(\"{lName}\")] names no column property");
        }
        return aMap.Scalars.FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>(true)?.Name == aNavigation.Name)
            ?? Named(aMap.Scalars, aNavigation.Name + "ID");
    }

    /// <summary>Foreign keys on aOn of the references of type aOf that may be the inverse of aPartner.</summary>
    private static List<PropertyInfo> BackReferences(EntityMap aOn, Type aOf, PropertyInfo aPartner)
    {
        var lInverse = aPartner.GetCustomAttribute<InversePropertyAttribute>(true)?.Property;
        var lCandidates = Mapped(aOn.Type).Where(p => p.PropertyType == aOf && p != aPartner && ForeignKeyOn(aOn, p) != null).ToList();
        if (lInverse != null)
        {
            lCandidates = lCandidates.Where(p => p.Name == lInverse).ToList();
        }
        else
        {
            var lPaired = lCandidates.Where(p => p.GetCustomAttribute<InversePropertyAttribute>(true)?.Property == aPartner.Name).ToList();
            lCandidates = lPaired.Count > 0 ? lPaired : lCandidates.Where(p => !p.IsDefined(typeof(InversePropertyAttribute), true)).ToList();
        }
        return lCandidates.Select(p => ForeignKeyOn(aOn, p)).ToList();
    }

    private static PropertyInfo Pick(EntityMap aMap, PropertyInfo aProperty, List<PropertyInfo> aForeignKeys)
    {
        if (aForeignKeys.Count > 1)
        {
            aForeignKeys = aForeignKeys.Where(p => string.Equals(p.Name, aMap.Keys[0].Name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (aForeignKeys.Count != 1)
            {
                throw Unmapped(aMap, aProperty, "several references could be its inverse: add [InverseProperty]");
            }
        }
        return aForeignKeys.FirstOrDefault();
    }

    private static InvalidOperationException Unmapped(EntityMap aMap, PropertyInfo aProperty, string aWhy) =>
        new($"Cannot map navigation {aMap.Type.Name}.{aProperty.Name} ({aWhy}); mark it [NotMapped] if it is not stored.");
}
