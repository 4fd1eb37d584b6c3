using System.Data;
using System.Data.Common;

namespace Gartetix.GartetixX.Data;

/// <summary>
/// A row of an id list stored under a Guid, so that queries join on the list instead of sending it as a long IN list.
/// The Guid is stored as text ("D" format).
/// </summary>
public partial class SearchValue
{
    public int SearchValueID { get; set; }
    public Guid Guid { get; set; }
    public int IntValue { get; set; }

    /// <summary>Stores the ids under aGuid (in aTransaction if given, else in one of its own).</summary>
    public static void InsertData(Guid aGuid, IEnumerable<int> aIds, DbConnection aConnection, DbTransaction aTransaction = null)
    {
        Run(aConnection, aTransaction, lCommand =>
        {
            lCommand.CommandText = "INSERT INTO SearchValues (Guid, IntValue) VALUES (@Guid, @IntValue)";
            var lGuid = Parameter(lCommand, "@Guid", aGuid.ToString("D"));
            var lValue = Parameter(lCommand, "@IntValue", 0);
            foreach (int lId in aIds ?? Enumerable.Empty<int>())
            {
                lValue.Value = lId;
                lCommand.ExecuteNonQuery();
            }
        });
    }

    /// <summary>Removes the ids stored under aGuid.</summary>
    public static void DeleteData(Guid aGuid, DbConnection aConnection, DbTransaction aTransaction = null)
    {
        Run(aConnection, aTransaction, lCommand =>
        {
            lCommand.CommandText = "DELETE FROM SearchValues WHERE Guid = @Guid";
            Parameter(lCommand, "@Guid", aGuid.ToString("D"));
            lCommand.ExecuteNonQuery();
        });
    }

    private static void Run(DbConnection aConnection, DbTransaction aTransaction, Action<DbCommand> aWork)
    {
        bool lOpened = aConnection.State != ConnectionState.Open;
        if (lOpened)
        {
            aConnection.Open();
        }

        DbTransaction lOwn = aTransaction == null ? aConnection.BeginTransaction() : null;
        try
        {
            using (var lCommand = aConnection.CreateCommand())
            {
                lCommand.Transaction = aTransaction ?? lOwn;
                aWork(lCommand);
            }

            lOwn?.Commit();
        }
        finally
        {
            lOwn?.Dispose();
            if (lOpened)
            {
                aConnection.Close();
            }
        }
    }

    private static DbParameter Parameter(DbCommand aCommand, string aName, object aValue)
    {
        var lParameter = aCommand.CreateParameter();
        lParameter.ParameterName = aName;
        lParameter.Value = aValue;
        aCommand.Parameters.Add(lParameter);
        return lParameter;
    }
}
