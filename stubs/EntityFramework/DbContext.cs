// Stands in for Entity Framework 6 (not servable here with a working SQLite provider) over SQLite: the context and its connection.
using System.Configuration;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Reflection;
using System.Text.RegularExpressions;

namespace System.Data.Entity;

public class DbContext : IDisposable
{
    private readonly DbConnection _connection;

    /// <summary>"name=X" (or a bare name) reads the connection string X from the application config; an EntityClient string
    /// gives its provider connection string; |DataDirectory| expands as in ADO.NET.</summary>
    protected DbContext(string aNameOrConnectionString)
    {
        var lModel = Model.For(GetType());
        // The provider is always SQLite, and the connection is opened at construction and held
        // open, while EF6 takes the provider from the connection string or config and opens
        // connections only around each operation.
        _connection = new SQLiteConnection(ConnectionString(aNameOrConnectionString));
        _connection.Open();
        Database = new Database(_connection);
        StateManager = new StateManager(_connection, lModel);
        foreach (var lProperty in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (lProperty.PropertyType.IsGenericType && lProperty.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>) && lProperty.GetSetMethod() != null)
            {
                lProperty.SetValue(this, Activator.CreateInstance(lProperty.PropertyType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this }, null));
            }
        }
    }

    public Database Database { get; }

    public DbContextConfiguration Configuration { get; } = new();

    public DbChangeTracker ChangeTracker { get; } = new();

    internal StateManager StateManager { get; }

    public DbEntityEntry<TEntity> Entry<TEntity>(TEntity aEntity) where TEntity : class =>
        new(StateManager, aEntity ?? throw new ArgumentNullException(nameof(aEntity)));

    public void Dispose() => _connection.Dispose();

    private static string ConnectionString(string aNameOrConnectionString)
    {
        var lText = aNameOrConnectionString.Trim();
        if (lText.StartsWith("name=", StringComparison.OrdinalIgnoreCase) || !lText.Contains('='))
        {
            var lName = lText.StartsWith("name=", StringComparison.OrdinalIgnoreCase) ? lText.Substring(5).Trim() : lText;
            lText = ConfigurationManager.ConnectionStrings[lName]?.ConnectionString
                ?? throw new InvalidOperationException($"No connection string named '{lName}' could be found in the application config file.");
        }
        var lBuilder = new DbConnectionStringBuilder { ConnectionString = lText };
        if (lBuilder.TryGetValue("provider connection string", out var lInner))
        {
            lText = (string)lInner;
        }
        var lDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
        lDirectory = string.IsNullOrEmpty(lDirectory) ? AppDomain.CurrentDomain.BaseDirectory : lDirectory;
        return Regex.Replace(lText, @"\|DataDirectory\|[\\/]?", _ => lDirectory.TrimEnd('\\', '/') + IO.Path.DirectorySeparatorChar, RegexOptions.IgnoreCase);
    }
}

public class Database
{
    internal Database(DbConnection aConnection) => Connection = aConnection;

    public DbConnection Connection { get; }
}
