/*
 * Writes each file as a row of StoredDocuments through plain ADO.NET commands on the context's own
 * connection, outside entity tracking. All the inserts share one transaction. If anything throws,
 * for example a file that cannot be read, the transaction is disposed without a commit, and none
 * of the rows are stored. aStatus is set to Empty on entry and not changed afterwards.
 */
using Gartetix.GartetixX.Data.UnsavedChanges;
using Gartetix.GartetixX.Log;
using System.Data;
using System.Data.Common;

namespace Gartetix.GartetixX.Data;

public static class XControllerSave
{
    /// <summary>
    /// Stores the files in the table StoredDocuments of the context's database (one row per file, all in one transaction).
    /// </summary>
    public static bool SaveStoredDocuments(CurrentUserEnvironment aEnvironment, List<UnsavedChanges_StoredDocument> aDocuments, Entities aContext, out Status_ReportSaving aStatus)
    {
        aStatus = Status_ReportSaving.Empty;
        DbConnection lConnection = aContext.Database.Connection;
        // Remembers whether this method opened the connection, so that finally closes it only in
        // that case. A connection that was already open stays open.
        bool lOpened = false;
        try
        {
            if (lConnection.State != ConnectionState.Open)
            {
                lConnection.Open();
                lOpened = true;
            }

            using (DbTransaction lTransaction = lConnection.BeginTransaction())
            {
                foreach (UnsavedChanges_StoredDocument lDocument in aDocuments)
                {
                    using (DbCommand lCommand = lConnection.CreateCommand())
                    {
                        lCommand.Transaction = lTransaction;
                        lCommand.CommandText = "INSERT INTO StoredDocuments (ReportID, ReportCollectionID, ProjectID, StoredDocumentDescription, StoredDocumentPrintType, "
                            + "DocumentName, DocumentExtension, DocumentData, CreatedOn, CreatedBy) "
                            + "VALUES (@ReportID, @ReportCollectionID, @ProjectID, @Description, @PrintType, @Name, @Extension, @Data, @CreatedOn, @CreatedBy)";
                        AddParameter(lCommand, "@ReportID", lDocument.ReportId);
                        AddParameter(lCommand, "@ReportCollectionID", lDocument.ReportCollectionId);
                        AddParameter(lCommand, "@ProjectID", lDocument.ProjectId);
                        AddParameter(lCommand, "@Description", lDocument.StoredDocumentDescription);
                        // The print type is stored as its integer value.
                        AddParameter(lCommand, "@PrintType", (int)lDocument.StoredDocumentPrintType);
                        // For example, a path ending in "Report 12.pdf" gives the name "Report 12"
                        // and the extension ".pdf", with the dot.
                        AddParameter(lCommand, "@Name", Path.GetFileNameWithoutExtension(lDocument.TargetFilePath));
                        AddParameter(lCommand, "@Extension", Path.GetExtension(lDocument.TargetFilePath));
                        // The whole file is read into memory. A missing file throws here, and the
                        // catch returns false with the transaction rolled back.
                        AddParameter(lCommand, "@Data", File.ReadAllBytes(lDocument.TargetFilePath));
                        // Local time and the operating system user name of the running process.
                        AddParameter(lCommand, "@CreatedOn", DateTime.Now);
                        AddParameter(lCommand, "@CreatedBy", Environment.UserName);
                        lCommand.ExecuteNonQuery();
                    }
                }

                lTransaction.Commit();
            }

            // An empty list commits an empty transaction and still returns true.
            return true;
        }
        catch (Exception ex)
        {
            // Every failure is logged, when an environment is given, and gives false.
            aEnvironment?.Log(ErrorLogLevel.DatabaseRelevant, nameof(XControllerSave) + ".SaveStoredDocuments", "Could not store the documents in the database.", ex);
            return false;
        }
        finally
        {
            if (lOpened)
            {
                lConnection.Close();
            }
        }
    }

    private static void AddParameter(DbCommand aCommand, string aName, object aValue)
    {
        DbParameter lParameter = aCommand.CreateParameter();
        lParameter.ParameterName = aName;
        // A null value becomes DBNull, so that the column is written as SQL NULL; ReportId null is
        // an example.
        lParameter.Value = aValue ?? DBNull.Value;
        aCommand.Parameters.Add(lParameter);
    }
}
