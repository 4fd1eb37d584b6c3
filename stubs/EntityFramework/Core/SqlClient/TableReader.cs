// Stands in for Entity Framework 6 (not servable here with a working SQLite provider) over SQLite: reading rows into entities.
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace System.Data.Entity.Core.SqlClient;

internal static class TableReader
{
    /// <summary>Reads every row of the table; a row whose key is tracked yields the tracked instance untouched, others a new
    /// instance with the columns that exist (missing columns leave the property's default).</summary>
    public static List<(object Key, object Entity)> Read(DbConnection aConnection, EntityMap aMap, Dictionary<object, object> aTracked)
    {
        var lResult = new List<(object, object)>();
        using var lCommand = aConnection.CreateCommand();
        // Every row of the table is read on each call, whereas EF6 translates the whole query,
        // filters included, into SQL run by the database.
        lCommand.CommandText = $"SELECT * FROM \"{aMap.Table}\"";
        using var lReader = lCommand.ExecuteReader();
        var lColumns = Enumerable.Range(0, lReader.FieldCount).ToDictionary(lReader.GetName, i => i, StringComparer.OrdinalIgnoreCase);
        var lKeyOrdinals = aMap.Keys.Select(k => lColumns.TryGetValue(k.Name, out var i) ? i
            : throw new InvalidOperationException($"Table '{aMap.Table}' has no key column '{k.Name}'.")).ToArray();
        while (lReader.Read())
        {
            var lKey = lKeyOrdinals.Length == 1
                ? EntityMap.Normalize(To(lReader.GetValue(lKeyOrdinals[0]), aMap.Keys[0].PropertyType))
                : aMap.MakeKey(aMap.Keys.Select((k, i) => To(lReader.GetValue(lKeyOrdinals[i]), k.PropertyType)).ToArray());
            if (!aTracked.TryGetValue(lKey, out var lEntity))
            {
                lEntity = Activator.CreateInstance(aMap.Type, true);
                foreach (var lProperty in aMap.Scalars)
                {
                    // A property without a matching column keeps its default here, whereas EF6
                    // names each mapped column in its SQL, so a missing column makes the query
                    // fail.
                    if (lColumns.TryGetValue(lProperty.Name, out var lOrdinal))
                    {
                        lProperty.SetValue(lEntity, To(lReader.GetValue(lOrdinal), lProperty.PropertyType));
                    }
                }
                aTracked[lKey] = lEntity;
            }
            lResult.Add((lKey, lEntity));
        }
        return lResult;
    }

    private static object To(object aValue, Type aType)
    {
        var lType = Nullable.GetUnderlyingType(aType) ?? aType;
        if (aValue == null || aValue is DBNull)
        {
            return aType.IsValueType && lType == aType ? Activator.CreateInstance(aType) : null;
        }
        if (lType.IsInstanceOfType(aValue))
        {
            return aValue;
        }
        var lInvariant = CultureInfo.InvariantCulture;
        return lType switch
        {
            _ when lType.IsEnum => aValue is string lName ? Enum.Parse(lType, lName, true) : Enum.ToObject(lType, Convert.ToInt64(aValue, lInvariant)),
            _ when lType == typeof(Guid) => aValue is byte[] lBytes ? new Guid(lBytes) : Guid.Parse(Convert.ToString(aValue, lInvariant)),
            _ when lType == typeof(bool) && aValue is string lText => lText.Trim() == "1" || string.Equals(lText.Trim(), "true", StringComparison.OrdinalIgnoreCase),
            _ when lType == typeof(DateTime) && aValue is string lDate => DateTime.Parse(lDate, lInvariant, DateTimeStyles.RoundtripKind),
            _ when lType == typeof(string) && aValue is byte[] lUtf8 => Encoding.UTF8.GetString(lUtf8),
            _ when lType == typeof(byte[]) && aValue is string lString => Encoding.UTF8.GetBytes(lString),
            _ => Convert.ChangeType(aValue, lType, lInvariant)
        };
    }
}
