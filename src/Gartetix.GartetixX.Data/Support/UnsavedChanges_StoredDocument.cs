namespace Gartetix.GartetixX.Data.UnsavedChanges;

/// <summary>
/// A file to be stored in the document store of the database (see XControllerSave.SaveStoredDocuments).
/// </summary>
public class UnsavedChanges_StoredDocument
{
    public UnsavedChanges_StoredDocument(int? aReportId, int? aReportCollectionId, int? aProjectId)
    {
        ReportId = aReportId;
        ReportCollectionId = aReportCollectionId;
        ProjectId = aProjectId;
    }

    public int? ReportId { get; }

    public int? ReportCollectionId { get; }

    public int? ProjectId { get; }

    public string TargetFilePath { get; set; }

    public string StoredDocumentDescription { get; set; }

    public PrintDocumentType StoredDocumentPrintType { get; set; }
}
