// Stands in for Microsoft Word interop (Word is a host program that can't be had here): a document as paragraphs of text with its frames and inline shapes.
using System.Collections;

namespace Microsoft.Office.Interop.Word;

public enum WdSaveFormat
{
    wdFormatRTF = 6,
    wdFormatPDF = 17
}

public enum WdFrameSizeRule
{
    wdFrameAuto = 0
}

public enum WdOrientation
{
    wdOrientPortrait = 0,
    wdOrientLandscape = 1
}

public class Document
{
    private readonly Documents _owner;

    internal Document(Documents aOwner)
    {
        _owner = aOwner;
    }

    // Paragraph texts as Word keeps them: '\v' manual line break, '\t' tab, "\f" alone a page break.
    internal List<string> Paragraphs { get; } = new List<string>();

    public Frames Frames { get; } = new Frames();

    public InlineShapes InlineShapes { get; } = new InlineShapes();

    public PageSetup PageSetup { get; } = new PageSetup();

    public void SaveAs2(object aFileName = null, object aFileFormat = null, object aLockComments = null, object aPassword = null, object aAddToRecentFiles = null, object aWritePassword = null, object aReadOnlyRecommended = null, object aEmbedTrueTypeFonts = null, object aSaveNativePictureFormat = null, object aSaveFormsData = null, object aSaveAsAOCELetter = null, object aEncoding = null, object aInsertLineBreaks = null, object aAllowSubstitutions = null, object aLineEnding = null, object aAddBiDiMarks = null, object aCompatibilityMode = null)
    {
        // A format given neither as WdSaveFormat nor as an int falls back to RTF, and only RTF and
        // PDF are written, while Word's SaveAs2 writes many formats; all other arguments are
        // ignored.
        var lFormat = aFileFormat is WdSaveFormat lGiven ? lGiven : aFileFormat is int lNumber ? (WdSaveFormat)lNumber : WdSaveFormat.wdFormatRTF;
        var lPath = Path.GetFullPath(Convert.ToString(aFileName));
        if (Path.GetExtension(lPath).Length == 0)
        {
            lPath += lFormat == WdSaveFormat.wdFormatPDF ? ".pdf" : ".rtf";
        }

        switch (lFormat)
        {
            case WdSaveFormat.wdFormatPDF:
                DocumentWriter.WritePdf(this, lPath);
                break;
            case WdSaveFormat.wdFormatRTF:
                DocumentWriter.WriteRtf(this, lPath);
                break;
            default:
                throw new NotSupportedException($"Save format {lFormat} is not supported by the Word stand-in.");
        }
    }

    public void Close(object aSaveChanges = null, object aOriginalFormat = null, object aRouteDocument = null)
    {
        // Close ignores the save option, which Word honours, and only drops the document from its
        // Documents list.
        _owner.Items.Remove(this);
    }
}

public class PageSetup
{
    public WdOrientation Orientation { get; set; }
}

public class Frames : IEnumerable
{
    internal List<Frame> Items { get; } = new List<Frame>();

    public int Count => Items.Count;

    public IEnumerator GetEnumerator() => Items.GetEnumerator();
}

public class Frame
{
    public float HorizontalPosition { get; set; }

    public float VerticalPosition { get; set; }

    public float Width { get; set; }

    public WdFrameSizeRule WidthRule { get; set; }

    public Borders Borders { get; } = new Borders();

    public Range Range { get; } = new Range();
}

public class Borders
{
    public int Enable { get; set; }
}

public class Range
{
    public string Text { get; set; }

    public int Bold { get; set; }

    public int BoldBi { get; set; }

    public int Italic { get; set; }

    public int ItalicBi { get; set; }
}

public class InlineShapes
{
    internal List<InlineShape> Items { get; } = new List<InlineShape>();

    public int Count => Items.Count;

    public InlineShape this[int aIndex] => Items[aIndex - 1];
}

public class InlineShape
{
    public float Height { get; set; }

    public float Width { get; set; }

    public LinkFormat LinkFormat { get; } = new LinkFormat();
}

public class LinkFormat
{
    public bool SavePictureWithDocument { get; set; }
}
