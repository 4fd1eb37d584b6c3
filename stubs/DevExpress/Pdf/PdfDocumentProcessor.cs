// Stand-in for DevExpress.Pdf (not available here): loads, appends, stamps and saves PDF files through PDFsharp.
using PdfSharp.Pdf.IO;

namespace DevExpress.Pdf;

public class PdfDocumentProcessor : IDisposable
{
    private PdfSharp.Pdf.PdfDocument _document;

    public PdfDocument Document { get; private set; }

    /// <summary>
    /// This stub starts an empty PDFsharp document and copies only the pages. The file's title,
    /// author and other info are not read into Document, and SaveDocument later writes unset values
    /// as empty strings. With DevExpress, Document holds the loaded file's metadata.
    /// </summary>
    public void LoadDocument(string aPath)
    {
        _document?.Dispose();
        _document = new PdfSharp.Pdf.PdfDocument();
        Document = new PdfDocument(_document);
        AppendDocument(aPath);
    }

    public bool AppendDocument(string aPath)
    {
        using (var lSource = PdfReader.Open(aPath, PdfDocumentOpenMode.Import))
        {
            foreach (var lPage in lSource.Pages)
            {
                Document.Pages.Add(new PdfPage(_document.AddPage(lPage)));
            }
        }

        return true;
    }

    public PdfGraphics CreateGraphics()
    {
        return new PdfGraphics();
    }

    public void SaveDocument(string aPath)
    {
        Document.ApplyMetaData();
        _document.Save(aPath);
    }

    public void Dispose()
    {
        _document?.Dispose();
        _document = null;
    }
}

public class PdfDocument
{
    private readonly PdfSharp.Pdf.PdfDocument _document;

    internal PdfDocument(PdfSharp.Pdf.PdfDocument aDocument)
    {
        _document = aDocument;
    }

    public IList<PdfPage> Pages { get; } = new List<PdfPage>();

    public string Creator { get; set; }

    public string Producer { get; set; }

    public string Author { get; set; }

    public string Keywords { get; set; }

    public string Subject { get; set; }

    public string Title { get; set; }

    internal void ApplyMetaData()
    {
        _document.Info.Creator = Creator ?? string.Empty;
        _document.Info.Author = Author ?? string.Empty;
        _document.Info.Keywords = Keywords ?? string.Empty;
        _document.Info.Subject = Subject ?? string.Empty;
        _document.Info.Title = Title ?? string.Empty;
        _document.Info.Elements.SetString("/Producer", Producer ?? string.Empty);
    }
}

public class PdfPage
{
    internal PdfPage(PdfSharp.Pdf.PdfPage aPage)
    {
        Page = aPage;
    }

    internal PdfSharp.Pdf.PdfPage Page { get; }

    public PdfRectangle CropBox
    {
        get
        {
            var lBox = Page.CropBoxReadOnly.IsEmpty ? Page.MediaBox : Page.CropBoxReadOnly;
            return new PdfRectangle(lBox.X1, lBox.Y1, lBox.X2, lBox.Y2);
        }
    }

    public int Rotate => Page.Rotate;
}

public class PdfRectangle
{
    public PdfRectangle(double aLeft, double aBottom, double aRight, double aTop)
    {
        Left = aLeft;
        Bottom = aBottom;
        Right = aRight;
        Top = aTop;
    }

    public double Left { get; }

    public double Bottom { get; }

    public double Right { get; }

    public double Top { get; }

    public double Width => Right - Left;

    public double Height => Top - Bottom;
}
