/*
 * Converts a list into a DataTable by reflection in two passes. The first pass picks the columns
 * from T's readable, non-indexed properties. The second pass fills one row per item from those
 * same properties. Both passes share lColumns, so rows always match the column order and element
 * types. Collection values are turned into HashSets of their runtime element type, which
 * ElementType works out.
 */
using System.Collections;
using System.Data;

namespace Gartetix.GartetixX.Data;

public static class DataTableConverter
{
    /// <summary>
    /// One column per public property of T, the "...Short" name first. Scalar values get typed columns (a null string an empty one); collections (with aWithCollections)
    /// go into object columns as HashSet of their actual element type (e.g. HashSet&lt;CompanyMailAddress&gt;); single navigations are left out.
    /// </summary>
    public static DataTable ToDataTableExportAddressbook<T>(List<T> aList, bool aWithCollections)
    {
        var lTable = new DataTable(typeof(T).Name);
        var lColumns = new List<(System.Reflection.PropertyInfo Property, Type ElementType)>();
        // The sort key puts first the property whose name is T's name minus "ProjectData" plus
        // "Short"; for example, T = CompanyProjectData puts CompanyShort first. OrderBy is stable,
        // so the other properties keep the order GetProperties returned them in.
        foreach (var lProperty in typeof(T).GetProperties().Where(s => s.CanRead && s.GetIndexParameters().Length == 0)
            .OrderBy(s => s.Name == typeof(T).Name.Replace("ProjectData", string.Empty) + "Short" ? 0 : 1))
        {
            Type lType = Nullable.GetUnderlyingType(lProperty.PropertyType) ?? lProperty.PropertyType;
            // Only generic enumerables other than string get an element type, taken from the first
            // generic argument; for example, List<int> gives int.
            Type lElementType = lType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(lType) && lType.IsGenericType ? lType.GetGenericArguments()[0] : null;
            bool lScalar = lType.IsPrimitive || lType.IsEnum || lType == typeof(string) || lType == typeof(decimal) || lType == typeof(DateTime) || lType == typeof(Guid);
            // && binds tighter than ||, so scalars are always kept, generic collections are kept
            // only with aWithCollections, and everything else is dropped.
            if (lScalar || lElementType != null && aWithCollections)
            {
                lTable.Columns.Add(lProperty.Name, lScalar ? lType : typeof(object));
                lColumns.Add((lProperty, lElementType));
            }
        }

        foreach (T lItem in aList)
        {
            DataRow lRow = lTable.NewRow();
            foreach (var (lProperty, lElementType) in lColumns)
            {
                object lValue;
                try
                {
                    // A getter that throws gives null, so one failing property does not stop the
                    // export.
                    lValue = lProperty.GetValue(lItem);
                }
                catch (Exception)
                {
                    lValue = null;
                }

                if (lValue != null && lElementType != null)
                {
                    // The runtime element type wins over the declared one; for example, an
                    // ICollection<Base> holding a List<Derived> becomes HashSet<Derived>.
                    Type lSetType = typeof(HashSet<>).MakeGenericType(ElementType(lValue.GetType()) ?? lElementType);
                    // A set that already has the right type is kept as it is; anything else is
                    // copied through the HashSet constructor, which drops duplicates.
                    lValue = lSetType.IsInstanceOfType(lValue) ? lValue : Activator.CreateInstance(lSetType, lValue);
                }

                // A null string becomes an empty string; any other null becomes DBNull.
                lRow[lProperty.Name] = lValue ?? (lProperty.PropertyType == typeof(string) ? string.Empty : DBNull.Value);
            }

            lTable.Rows.Add(lRow);
        }

        return lTable;
    }

    private static Type ElementType(Type aType)
    {
        // The type itself is checked after its interfaces, so an interface type such as
        // IEnumerable<T> is found too. Null means it has no generic enumerable.
        return aType.GetInterfaces().Concat(new[] { aType }).FirstOrDefault(s => s.IsGenericType && s.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
    }
}
