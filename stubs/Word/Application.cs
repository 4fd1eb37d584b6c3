// Stands in for Microsoft Word interop (Word is a host program that can't be had here): an in-process application that opens RTF/HTML files.
namespace Microsoft.Office.Interop.Word;

public class Application
{
    public string Version => "16.0";

    public bool Visible { get; set; }

    public Documents Documents { get; } = new Documents();

    /// <summary>
    /// Quit ignores every argument and only forgets open documents, where Word honours the save
    /// option.
    /// </summary>
    public void Quit(object aSaveChanges = null, object aOriginalFormat = null, object aRouteDocument = null)
    {
        Documents.Items.Clear();
    }
}

public class ApplicationClass : Application
{
}

public class Documents
{
    internal List<Document> Items { get; } = new List<Document>();

    public Document Open(object aFileName, object aConfirmConversions = null, object aReadOnly = null, object aAddToRecentFiles = null, object aPasswordDocument = null, object aPasswordTemplate = null, object aRevert = null, object aWritePasswordDocument = null, object aWritePasswordTemplate = null, object aFormat = null, object aEncoding = null, object aVisible = null, object aOpenAndRepair = null, object aDocumentDirection = null, object aNoEncodingDialog = null, object aXMLTransform = null)
    {
        var lDocument = new Document(this);
        DocumentReader.Load(Path.GetFullPath(Convert.ToString(aFileName)), lDocument);
        Items.Add(lDocument);
        return lDocument;
    }
}
