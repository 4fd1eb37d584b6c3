using System.Data.SQLite;

namespace Gartetix.GartetixX.Example;

/// <summary>
/// Creates the sample database of the host: the schema of the main code, the sample data (SampleData/*.sql in name order), the default templates (Templates/&lt;Table&gt;.xml fills
/// every row of that table without layout, Templates/&lt;Table&gt;.&lt;ID&gt;.xml one row).
/// </summary>
public static class SampleDatabase
{
    public const string FileName = "GartetixX.Sample.db";

    public static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>Points the connection string "Entities" (|DataDirectory|) at the folder and creates the database there if it is missing.</summary>
    public static string Prepare(string aFolder, bool aWithSampleData = true)
    {
        AppDomain.CurrentDomain.SetData("DataDirectory", aFolder);
        var lPath = Path.Combine(aFolder, FileName);
        if (!File.Exists(lPath))
        {
            Create(lPath, aWithSampleData);
        }

        return lPath;
    }

    public static void Create(string aPath, bool aWithSampleData)
    {
        using (var lConnection = new SQLiteConnection("Data Source=" + aPath))
        {
            lConnection.Open();
            Execute(lConnection, File.ReadAllText(Path.Combine(BaseDirectory, "Schema.sql")));
            if (aWithSampleData)
            {
                foreach (var lFile in Directory.GetFiles(Path.Combine(BaseDirectory, "SampleData"), "*.sql").OrderBy(s => s))
                {
                    Execute(lConnection, File.ReadAllText(lFile));
                }
            }

            foreach (var lFile in Directory.GetFiles(Path.Combine(BaseDirectory, "Templates"), "*.xml"))
            {
                var lName = Path.GetFileNameWithoutExtension(lFile).Split('.');
                using (var lCommand = lConnection.CreateCommand())
                {
                    lCommand.CommandText = lName.Length > 1
                        ? $"UPDATE \"{lName[0]}\" SET TemplateXML = @xml WHERE rowid = {int.Parse(lName[1])}"
                        : $"UPDATE \"{lName[0]}\" SET TemplateXML = @xml WHERE TemplateXML IS NULL";
                    lCommand.Parameters.AddWithValue("@xml", File.ReadAllText(lFile));
                    lCommand.ExecuteNonQuery();
                }
            }
        }
    }

    public static void Execute(SQLiteConnection aConnection, string aSql)
    {
        using (var lCommand = aConnection.CreateCommand())
        {
            lCommand.CommandText = aSql;
            lCommand.ExecuteNonQuery();
        }
    }
}
