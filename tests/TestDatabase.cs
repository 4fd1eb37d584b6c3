using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Example;

using System.Data.SQLite;

namespace Gartetix.GartetixX.Printing.Tests;

/// <summary>
/// A temporary copy of the host's sample database (schema, default templates, sample data); the connection string
/// "Entities" of the test assembly points at it. Tests change rows through Execute.
/// </summary>
internal sealed class TestDatabase
{
    public TestDatabase(bool aWithSampleData = true)
    {
        Folder = TestFiles.CreateTempFolder();
        Path = SampleDatabase.Prepare(Folder, aWithSampleData);
    }

    public string Folder { get; }

    public string Path { get; }

    public Entities OpenEntities()
    {
        // DataDirectory is process-wide, so the context uses whichever test database set it last.
        // It must be set before the entities are created.
        AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
        return CurrentState.GetDefaultEntities();
    }

    public void Execute(string aSql)
    {
        // Each call opens and disposes its own connection, so no handle on the file outlives the
        // statement.
        using (var lConnection = new SQLiteConnection("Data Source=" + Path))
        {
            lConnection.Open();
            SampleDatabase.Execute(lConnection, aSql);
        }
    }

    public object Scalar(string aSql)
    {
        using (var lConnection = new SQLiteConnection("Data Source=" + Path))
        {
            lConnection.Open();
            using (var lCommand = lConnection.CreateCommand())
            {
                lCommand.CommandText = aSql;
                return lCommand.ExecuteScalar();
            }
        }
    }
}
