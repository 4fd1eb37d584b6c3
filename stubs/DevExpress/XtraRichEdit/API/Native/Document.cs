// Stand-in for DevExpress XtraRichEdit (not available here): plain working behaviour for this module's calls.
using System.Collections;
using System.Drawing;
using DevExpress.XtraRichEdit.Export;

namespace DevExpress.XtraRichEdit.API.Native;

public enum ParagraphAlignment
{
    Left,
    Right,
    Center,
    Justify
}

public enum UnderlineType
{
    None,
    Single,
    Double,
    Dotted
}

public enum StrikeoutType
{
    None,
    Single,
    Double
}

public class CharacterProperties
{
    internal readonly object[] _values = new object[8];
    internal Action<int> _changed;
    internal DocumentRange _range;

    public string FontName { get => (string)_values[0]; set => Set(0, value); }
    public float? FontSize { get => (float?)_values[1]; set => Set(1, value); }
    public bool? Bold { get => (bool?)_values[2]; set => Set(2, value); }
    public bool? Italic { get => (bool?)_values[3]; set => Set(3, value); }
    public UnderlineType? Underline { get => (UnderlineType?)_values[4]; set => Set(4, value); }
    public StrikeoutType? Strikeout { get => (StrikeoutType?)_values[5]; set => Set(5, value); }
    public Color? ForeColor { get => (Color?)_values[6]; set => Set(6, value); }
    public Color? BackColor { get => (Color?)_values[7]; set => Set(7, value); }

    private void Set(int aIndex, object aValue)
    {
        _values[aIndex] = aValue;
        _changed?.Invoke(aIndex);
    }

    internal CharacterProperties Clone()
    {
        var lClone = new CharacterProperties();
        Array.Copy(_values, lClone._values, _values.Length);
        return lClone;
    }

    internal CharacterProperties Over(CharacterProperties aBase)
    {
        var lResult = aBase.Clone();
        for (var i = 0; i < _values.Length; i++)
        {
            lResult._values[i] = _values[i] ?? lResult._values[i];
        }
        return lResult;
    }
}

public class ParagraphProperties
{
    public ParagraphAlignment? Alignment { get; set; }
    internal bool InTable, CellEnd, RowEnd;

    internal ParagraphProperties Clone() => (ParagraphProperties)MemberwiseClone();
}

internal sealed class RChar
{
    public char C;
    public CharacterProperties P;
    public ParagraphProperties Para;
    public string Obj;
    public bool Shape;

    public RChar Clone() => new RChar { C = C, P = P, Para = Para?.Clone(), Obj = Obj, Shape = Shape };
}

public class DocumentPosition
{
    private readonly int _pos;

    internal DocumentPosition(int aPos)
    {
        _pos = aPos;
    }

    public int ToInt() => _pos;

    public override bool Equals(object obj) => obj is DocumentPosition lOther && lOther._pos == _pos;

    public override int GetHashCode() => _pos;

    public override string ToString() => _pos.ToString();

    public static bool operator ==(DocumentPosition a, DocumentPosition b) => Equals(a, b);

    public static bool operator !=(DocumentPosition a, DocumentPosition b) => !Equals(a, b);
}

public class DocumentRange
{
    internal DocumentRange(int aStart, int aLength)
    {
        Start = new DocumentPosition(aStart);
        End = new DocumentPosition(aStart + aLength);
        Length = aLength;
    }

    public DocumentPosition Start { get; }
    public DocumentPosition End { get; }
    public int Length { get; }
}

public class Paragraph
{
    private readonly ParagraphProperties _props;

    internal Paragraph(ParagraphProperties aProps, DocumentRange aRange)
    {
        _props = aProps;
        Range = aRange;
    }

    public DocumentRange Range { get; }
    public ParagraphAlignment Alignment { get => _props.Alignment ?? ParagraphAlignment.Left; set => _props.Alignment = value; }
}

public class ParagraphCollection : IEnumerable<Paragraph>
{
    private readonly List<Paragraph> _items;

    internal ParagraphCollection(List<Paragraph> aItems)
    {
        _items = aItems;
    }

    public int Count => _items.Count;
    public Paragraph this[int aIndex] => _items[aIndex];

    public IEnumerator<Paragraph> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class DocumentImage
{
    internal DocumentImage(DocumentRange aRange)
    {
        Range = aRange;
    }

    public DocumentRange Range { get; }
}

public class Shape
{
    internal Shape(DocumentRange aRange)
    {
        Range = aRange;
    }

    public DocumentRange Range { get; }
}

public interface ReadOnlyDocumentImageCollection : IEnumerable<DocumentImage> { }

public interface ReadOnlyShapeCollection : IEnumerable<Shape> { }

public class NativeReadOnlyDocumentImageCollection : List<DocumentImage>, ReadOnlyDocumentImageCollection { }

public class NativeReadOnlyShapeCollection : List<Shape>, ReadOnlyShapeCollection { }

public class DocumentImageCollection
{
    private readonly Document _document;

    internal DocumentImageCollection(Document aDocument)
    {
        _document = aDocument;
    }

    public ReadOnlyDocumentImageCollection Get(DocumentRange aRange)
    {
        var lResult = new NativeReadOnlyDocumentImageCollection();
        lResult.AddRange(_document.Objects(aRange, false).Select(i => new DocumentImage(new DocumentRange(i, 1))));
        return lResult;
    }
}

public class ShapeCollection
{
    private readonly Document _document;

    internal ShapeCollection(Document aDocument)
    {
        _document = aDocument;
    }

    public ReadOnlyShapeCollection Get(DocumentRange aRange)
    {
        var lResult = new NativeReadOnlyShapeCollection();
        lResult.AddRange(_document.Objects(aRange, true).Select(i => new Shape(new DocumentRange(i, 1))));
        return lResult;
    }
}

public class Table
{
    internal Table(DocumentRange aRange)
    {
        Range = aRange;
    }

    public DocumentRange Range { get; }
}

public class TableCell { }

public class TableCollection
{
    private readonly Document _document;

    internal TableCollection(Document aDocument)
    {
        _document = aDocument;
    }

    public IEnumerable<Table> Get(DocumentRange aRange)
    {
        var lResult = new List<Table>();
        var lStart = -1;
        var lChars = _document._chars;
        for (var i = 0; i <= lChars.Count; i++)
        {
            var lInTable = i < lChars.Count && _document.ParagraphAt(i).InTable;
            if (lInTable && lStart < 0)
            {
                lStart = i;
            }
            else if (!lInTable && lStart >= 0)
            {
                if (lStart < aRange.End.ToInt() && i > aRange.Start.ToInt())
                {
                    lResult.Add(new Table(new DocumentRange(lStart, i - lStart)));
                }
                lStart = -1;
            }
        }
        return lResult;
    }

    /// <summary>
    /// Any position inside a table gives a new TableCell that carries no data, and positions
    /// outside give null. RichEdit returns the actual cell at that position, with its row and
    /// table.
    /// </summary>
    public TableCell GetTableCell(DocumentPosition aPosition)
    {
        var lPos = aPosition?.ToInt() ?? -1;
        return lPos >= 0 && lPos < _document._chars.Count && _document.ParagraphAt(lPos).InTable ? new TableCell() : null;
    }
}

public class Field
{
    public DocumentRange Range { get; internal set; }
    public DocumentRange ResultRange { get; internal set; }
}

public class FieldInfo { }

public class Hyperlink
{
    public DocumentRange Range { get; internal set; }
}

public class FieldCollection : List<Field> { }

public class HyperlinkCollection : List<Hyperlink> { }

public class Document
{
    internal List<RChar> _chars = new();

    internal Document()
    {
        Images = new DocumentImageCollection(this);
        Shapes = new ShapeCollection(this);
        Tables = new TableCollection(this);
        DefaultCharacterProperties = NewDefaults();
        Load(new List<RChar>(), null);
    }

    public CharacterProperties DefaultCharacterProperties { get; private set; }
    public ParagraphProperties DefaultParagraphProperties { get; private set; } = new();
    /// <summary>
    /// Load empties Fields and Hyperlinks, and no method of this document adds to them, so they
    /// stay empty whatever the loaded content holds. In RichEdit they list the fields and
    /// hyperlinks the document contains.
    /// </summary>
    public FieldCollection Fields { get; } = new();
    public HyperlinkCollection Hyperlinks { get; } = new();
    public DocumentImageCollection Images { get; }
    public ShapeCollection Shapes { get; }
    public TableCollection Tables { get; }
    public int Length => _chars.Count;
    public DocumentRange Range => new DocumentRange(0, _chars.Count);
    public string Text => GetText(Range);

    public ParagraphCollection Paragraphs
    {
        get
        {
            var lResult = new List<Paragraph>();
            var lStart = 0;
            for (var i = 0; i < _chars.Count; i++)
            {
                if (_chars[i].Para != null)
                {
                    lResult.Add(new Paragraph(_chars[i].Para, new DocumentRange(lStart, i + 1 - lStart)));
                    lStart = i + 1;
                }
            }
            return new ParagraphCollection(lResult);
        }
    }

    public DocumentPosition CreatePosition(int pos) => new DocumentPosition(pos);

    public DocumentRange CreateRange(int start, int length) => new DocumentRange(start, length);

    public string GetText(DocumentRange range) => GetText(range, null);

    /// <summary>
    /// The exporter options are ignored here, so paragraph marks always become "\r\n" and the final
    /// one is dropped. RichEdit applies the given options to the plain-text export.
    /// </summary>
    public string GetText(DocumentRange range, PlainTextDocumentExporterOptions options)
    {
        var lText = new System.Text.StringBuilder();
        var lEnd = Math.Min(range.End.ToInt(), _chars.Count);
        for (var i = Math.Max(0, range.Start.ToInt()); i < lEnd; i++)
        {
            if (_chars[i].Para == null)
            {
                lText.Append(_chars[i].C);
            }
            else if (i < _chars.Count - 1)
            {
                lText.Append("\r\n");
            }
        }
        return lText.ToString();
    }

    public string GetRtfText(DocumentRange range) => RtfCodec.Write(this, range.Start.ToInt(), range.End.ToInt());

    public void Delete(DocumentRange range)
    {
        var lStart = Math.Max(0, range.Start.ToInt());
        var lCount = Math.Min(range.End.ToInt(), _chars.Count) - lStart;
        if (lCount <= 0)
        {
            return;
        }
        var lLast = _chars[_chars.Count - 1];
        _chars.RemoveRange(lStart, lCount);
        if (_chars.Count == 0 || _chars[_chars.Count - 1].Para == null)
        {
            _chars.Add(lLast);
        }
    }

    public DocumentRange InsertText(DocumentPosition pos, string text)
    {
        var lPos = Math.Max(0, Math.Min(pos.ToInt(), _chars.Count - 1));
        var lProps = _chars[lPos > 0 && _chars[lPos - 1].Para == null ? lPos - 1 : lPos].P;
        var lNew = new List<RChar>();
        foreach (var lChar in (text ?? string.Empty).Replace("\r\n", "\n"))
        {
            lNew.Add(new RChar { C = lChar == '\n' ? '\r' : lChar, P = lProps, Para = lChar == '\n' ? ParagraphAt(lPos).Clone() : null });
        }
        _chars.InsertRange(lPos, lNew);
        return new DocumentRange(lPos, lNew.Count);
    }

    public CharacterProperties BeginUpdateCharacters(int start, int length) => new CharacterProperties { _range = new DocumentRange(start, length) };

    public void EndUpdateCharacters(CharacterProperties cp)
    {
        var lCache = new Dictionary<CharacterProperties, CharacterProperties>();
        var lEnd = Math.Min(cp._range.End.ToInt(), _chars.Count);
        for (var i = Math.Max(0, cp._range.Start.ToInt()); i < lEnd; i++)
        {
            var lOld = _chars[i].P;
            if (!lCache.TryGetValue(lOld, out var lNew))
            {
                lCache[lOld] = lNew = cp.Over(lOld);
            }
            _chars[i].P = lNew;
        }
    }

    internal ParagraphProperties ParagraphAt(int aPos)
    {
        for (var i = aPos; i < _chars.Count; i++)
        {
            if (_chars[i].Para != null)
            {
                return _chars[i].Para;
            }
        }
        return DefaultParagraphProperties;
    }

    internal IEnumerable<int> Objects(DocumentRange aRange, bool aShapes)
    {
        var lEnd = Math.Min(aRange.End.ToInt(), _chars.Count);
        for (var i = Math.Max(0, aRange.Start.ToInt()); i < lEnd; i++)
        {
            if (_chars[i].Obj != null && _chars[i].Shape == aShapes)
            {
                yield return i;
            }
        }
    }

    internal void Load(List<RChar> aChars, CharacterProperties aDefaults)
    {
        _chars = aChars;
        if (_chars.Count == 0 || _chars[_chars.Count - 1].Para == null)
        {
            _chars.Add(new RChar { C = '\r', P = _chars.Count > 0 ? _chars[_chars.Count - 1].P : new CharacterProperties(), Para = new ParagraphProperties() });
        }
        DefaultCharacterProperties = NewDefaults();
        if (aDefaults != null)
        {
            Array.Copy(aDefaults._values, DefaultCharacterProperties._values, 8);
        }
        DefaultParagraphProperties = new ParagraphProperties();
        Fields.Clear();
        Hyperlinks.Clear();
    }

    private CharacterProperties NewDefaults()
    {
        var lDefaults = new CharacterProperties { FontName = "Times New Roman", FontSize = 12F };
        // Setting any property of these defaults clears that property on every character in the
        // document, so directly applied formatting of that kind is lost. In RichEdit the defaults
        // only fill in where a character has no value of its own.
        lDefaults._changed = i =>
        {
            foreach (var lProps in _chars.Select(c => c.P).Distinct())
            {
                lProps._values[i] = null;
            }
        };
        return lDefaults;
    }
}
