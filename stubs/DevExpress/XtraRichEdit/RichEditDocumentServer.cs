// Stand-in for DevExpress XtraRichEdit (not available here): plain working behaviour for this module's calls.
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit;

public class RichEditDocumentServer : IDisposable
{
    public Document Document { get; } = new();

    public string RtfText
    {
        get => RtfCodec.Write(Document, 0, Document.Length);
        set => RtfCodec.Read(value, Document);
    }

    public string Text
    {
        get => Document.Text;
        set => RtfCodec.LoadPlainText(value, Document);
    }

    public void Dispose() { }
}
