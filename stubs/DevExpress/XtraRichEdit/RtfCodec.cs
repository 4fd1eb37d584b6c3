// Stand-in for DevExpress XtraRichEdit (not available here): a small RTF reader and writer for the module's rich text.
using System.Drawing;
using System.Text;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit;

internal static class RtfCodec
{
    /// <summary>
    /// Groups that open with one of these control words are read past and not imported. This drops
    /// stylesheets, headers and footers, footnotes, list tables and document info, all of which the
    /// DevExpress importer loads into the document.
    /// </summary>
    private static readonly HashSet<string> _skipGroups = new() { "stylesheet", "info", "header", "headerl", "headerr", "headerf", "footer", "footerl", "footerr", "footerf", "fldinst", "nonshppict", "object", "footnote", "xe", "tc", "listtable", "listoverridetable", "revtbl", "rsidtbl", "themedata", "colorschememapping", "latentstyles", "datastore", "xmlnstbl", "generator", "pgdsctbl", "mmathPr", "filetbl" };

    private static Encoding _ansi;

    /// <summary>
    /// Text bytes are always decoded as code page 1252, or as Latin-1 where that code page is
    /// unavailable, whatever \ansicpg or font charset the RTF declares. The DevExpress importer
    /// honours those declarations.
    /// </summary>
    private static Encoding Ansi
    {
        get
        {
            if (_ansi == null)
            {
                try
                {
                    _ansi = Encoding.GetEncoding(1252);
                }
                catch (Exception)
                {
                    _ansi = Encoding.GetEncoding(28591);
                }
            }
            return _ansi;
        }
    }

    private sealed class State
    {
        public CharacterProperties Char = new();
        public ParagraphProperties Para = new();
        public int Skip;
        public int Dest;

        public State Copy() => new State { Char = Char.Clone(), Para = Para.Clone(), Skip = Skip, Dest = Dest };
    }

    public static void Read(string aRtf, Document aDocument)
    {
        aRtf ??= string.Empty;
        if (!aRtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
        {
            LoadPlainText(aRtf, aDocument);
            return;
        }
        var lChars = new List<RChar>();
        var lFonts = new Dictionary<int, string>();
        var lColors = new List<Color?>();
        var lFontName = new StringBuilder();
        var lFontId = 0;
        var lDefaultFont = 0;
        var lStack = new Stack<State>();
        var lState = new State();
        var lUc = 1;
        var lPendingSkip = 0;
        var lColor = new int[3];
        var lBytes = new List<byte>();
        CharacterProperties lSnap = null;

        void Flush()
        {
            if (lBytes.Count > 0)
            {
                foreach (var lChar in Ansi.GetString(lBytes.ToArray()))
                {
                    AddChar(lChar);
                }
                lBytes.Clear();
            }
        }

        void AddChar(char aChar)
        {
            if (lState.Skip > 0)
            {
                return;
            }
            if (lState.Dest == 1)
            {
                if (aChar == ';')
                {
                    lFonts[lFontId] = lFontName.ToString().Trim();
                    lFontName.Clear();
                }
                else
                {
                    lFontName.Append(aChar);
                }
            }
            else if (lState.Dest == 2)
            {
                if (aChar == ';')
                {
                    lColors.Add(lColor[0] < 0 ? null : Color.FromArgb(lColor[0], lColor[1], lColor[2]));
                    lColor = new[] { -1, 0, 0 };
                }
            }
            else
            {
                lChars.Add(new RChar { C = aChar, P = lSnap ??= lState.Char.Clone() });
            }
        }

        void AddMark(bool aCell)
        {
            Flush();
            if (lState.Skip == 0 && lState.Dest == 0)
            {
                var lPara = lState.Para.Clone();
                lPara.CellEnd = aCell;
                lChars.Add(new RChar { C = '\r', P = lState.Char.Clone(), Para = lPara });
            }
        }

        lColor = new[] { -1, 0, 0 };
        var i = 0;
        while (i < aRtf.Length)
        {
            var c = aRtf[i];
            if (c == '{' || c == '}' || c == '\\')
            {
                Flush();
                lSnap = null;
            }
            if (c == '{')
            {
                Flush();
                var lRaw = RawGroup(aRtf, i, out var lEnd, out var lShape, out var lSkipIt);
                if (lRaw != null || lSkipIt)
                {
                    if (lRaw != null && lState.Skip == 0 && lState.Dest == 0)
                    {
                        lChars.Add(new RChar { C = '\uFFFC', P = lState.Char.Clone(), Obj = lRaw, Shape = lShape });
                    }
                    i = lEnd;
                    continue;
                }
                lStack.Push(lState);
                lState = lState.Copy();
                i++;
            }
            else if (c == '}')
            {
                Flush();
                if (lState.Dest == 1 && lFontName.Length > 0)
                {
                    lFonts[lFontId] = lFontName.ToString().Trim().TrimEnd(';');
                    lFontName.Clear();
                }
                lState = lStack.Count > 0 ? lStack.Pop() : lState;
                i++;
            }
            else if (c == '\\' && i + 1 < aRtf.Length)
            {
                var n = aRtf[i + 1];
                if (!char.IsLetter(n))
                {
                    i += 2;
                    if (n == '\'' && i + 2 <= aRtf.Length)
                    {
                        var lHex = int.TryParse(aRtf.Substring(i, 2), System.Globalization.NumberStyles.HexNumber, null, out var lByte);
                        i += 2;
                        if (lPendingSkip > 0)
                        {
                            lPendingSkip--;
                        }
                        else if (lHex)
                        {
                            lBytes.Add((byte)lByte);
                        }
                        continue;
                    }
                    Flush();
                    switch (n)
                    {
                        case '*':
                            var lWord = i < aRtf.Length && aRtf[i] == '\\' ? ReadWord(aRtf, i + 1, out _, out _) : string.Empty;
                            if (lWord != "shppict")
                            {
                                lState.Skip++;
                            }
                            break;
                        case '~': AddChar('\u00A0'); break;
                        case '-': AddChar('\u00AD'); break;
                        case '_': AddChar('\u2011'); break;
                        case '\r':
                        case '\n': AddMark(false); break;
                        case '\\':
                        case '{':
                        case '}': AddChar(n); break;
                    }
                    continue;
                }
                var lName = ReadWord(aRtf, i + 1, out var lParam, out i);
                if (lName != "u")
                {
                    Flush();
                }
                var lHas = lParam.HasValue;
                var lValue = lParam ?? 1;
                switch (lName)
                {
                    case "fonttbl": lState.Dest = 1; break;
                    case "colortbl": lState.Dest = 2; lColors.Clear(); break;
                    case "red": lColor[0] = lValue; break;
                    case "green": lColor[1] = lValue; if (lColor[0] < 0) { lColor[0] = 0; } break;
                    case "blue": lColor[2] = lValue; if (lColor[0] < 0) { lColor[0] = 0; } break;
                    case "deff": lDefaultFont = lValue; break;
                    case "f":
                        if (lState.Dest == 1)
                        {
                            lFontId = lValue;
                        }
                        else
                        {
                            lState.Char.FontName = lFonts.TryGetValue(lValue, out var lFont) ? lFont : null;
                        }
                        break;
                    case "fs": lState.Char.FontSize = lValue / 2F; break;
                    case "b": lState.Char.Bold = lValue != 0; break;
                    case "i": lState.Char.Italic = lValue != 0; break;
                    // Every underline style is read as a single underline, so double, dotted, word
                    // and wave underlines lose their kind, unlike DevExpress, which keeps the
                    // UnderlineType.
                    case "ul":
                    case "uld":
                    case "uldb":
                    case "ulw":
                    case "uldash":
                    case "ulth":
                    case "ulwave":
                        lState.Char.Underline = lValue != 0 ? UnderlineType.Single : UnderlineType.None; break;
                    case "ulnone": lState.Char.Underline = UnderlineType.None; break;
                    case "strike": lState.Char.Strikeout = lValue != 0 ? StrikeoutType.Single : StrikeoutType.None; break;
                    case "cf": lState.Char.ForeColor = ColorAt(lColors, lValue); break;
                    case "cb":
                    case "chcbpat":
                    case "highlight": lState.Char.BackColor = ColorAt(lColors, lValue); break;
                    case "plain": lState.Char = new CharacterProperties(); break;
                    case "pard": lState.Para = new ParagraphProperties(); break;
                    case "ql": lState.Para.Alignment = ParagraphAlignment.Left; break;
                    case "qc": lState.Para.Alignment = ParagraphAlignment.Center; break;
                    case "qr": lState.Para.Alignment = ParagraphAlignment.Right; break;
                    case "qj": lState.Para.Alignment = ParagraphAlignment.Justify; break;
                    case "intbl": lState.Para.InTable = true; break;
                    case "par": AddMark(false); break;
                    case "cell":
                    // Nested cells end a cell just as outer ones do, so a nested table is
                    // flattened into its parent row, while DevExpress imports it as a nested
                    // table.
                    case "nestcell": AddMark(true); break;
                    case "row":
                        var lLast = lChars.LastOrDefault(r => r.Para != null);
                        if (lLast != null)
                        {
                            lLast.Para.RowEnd = true;
                        }
                        break;
                    case "tab": AddChar('\t'); break;
                    case "line": AddChar('\v'); break;
                    case "emdash": AddChar('\u2014'); break;
                    case "endash": AddChar('\u2013'); break;
                    case "bullet": AddChar('\u2022'); break;
                    case "lquote": AddChar('\u2018'); break;
                    case "rquote": AddChar('\u2019'); break;
                    case "ldblquote": AddChar('\u201C'); break;
                    case "rdblquote": AddChar('\u201D'); break;
                    case "uc": lUc = lValue; break;
                    case "u":
                        Flush();
                        AddChar((char)(lValue < 0 ? lValue + 65536 : lValue));
                        lPendingSkip = lUc;
                        break;
                    case "bin": i += lHas ? lValue : 0; break;
                    default:
                        if (_skipGroups.Contains(lName))
                        {
                            lState.Skip++;
                        }
                        break;
                }
                if (lName != "u")
                {
                    lPendingSkip = 0;
                }
            }
            else
            {
                if (c != '\r' && c != '\n')
                {
                    if (lPendingSkip > 0)
                    {
                        lPendingSkip--;
                    }
                    else
                    {
                        Flush();
                        AddChar(c);
                    }
                }
                i++;
            }
        }
        Flush();
        var lDefaults = new CharacterProperties { FontName = lFonts.TryGetValue(lDefaultFont, out var lDef) ? lDef : "Times New Roman", FontSize = 12F };
        aDocument.Load(lChars, lDefaults);
    }

    private static Color? ColorAt(List<Color?> aColors, int aIndex) => aIndex > 0 && aIndex < aColors.Count ? aColors[aIndex] : null;

    private static string ReadWord(string aRtf, int aStart, out int? aParam, out int aNext)
    {
        var i = aStart;
        while (i < aRtf.Length && char.IsLetter(aRtf[i]))
        {
            i++;
        }
        var lName = aRtf.Substring(aStart, i - aStart);
        var lNumStart = i;
        if (i < aRtf.Length && aRtf[i] == '-')
        {
            i++;
        }
        while (i < aRtf.Length && char.IsDigit(aRtf[i]))
        {
            i++;
        }
        aParam = i > lNumStart && int.TryParse(aRtf.Substring(lNumStart, i - lNumStart), out var lValue) ? lValue : null;
        if (i < aRtf.Length && aRtf[i] == ' ')
        {
            i++;
        }
        aNext = i;
        return lName;
    }

    /// <summary>
    /// Picture and shape groups are not decoded into images as DevExpress does. They are kept as
    /// raw RTF behind one object-replacement character and written back verbatim by Write.
    /// </summary>
    private static string RawGroup(string aRtf, int aStart, out int aEnd, out bool aShape, out bool aSkip)
    {
        aShape = false;
        aSkip = false;
        aEnd = aStart;
        var lHead = aRtf.Substring(aStart + 1, Math.Min(12, aRtf.Length - aStart - 1));
        var lPict = lHead.StartsWith("\\pict", StringComparison.Ordinal) || lHead.StartsWith("\\*\\shppict", StringComparison.Ordinal);
        aShape = lHead.StartsWith("\\shp", StringComparison.Ordinal) && !lHead.StartsWith("\\shppict", StringComparison.Ordinal);
        aSkip = lHead.StartsWith("\\nonshppict", StringComparison.Ordinal);
        if (!lPict && !aShape && !aSkip)
        {
            return null;
        }
        var lDepth = 0;
        for (var i = aStart; i < aRtf.Length; i++)
        {
            if (aRtf[i] == '\\')
            {
                i++;
            }
            else if (aRtf[i] == '{')
            {
                lDepth++;
            }
            else if (aRtf[i] == '}' && --lDepth == 0)
            {
                aEnd = i + 1;
                return aSkip ? null : aRtf.Substring(aStart, aEnd - aStart);
            }
        }
        aEnd = aRtf.Length;
        return aSkip ? null : aRtf.Substring(aStart);
    }

    public static void LoadPlainText(string aText, Document aDocument)
    {
        var lChars = new List<RChar>();
        var lProps = new CharacterProperties();
        foreach (var lChar in (aText ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n'))
        {
            lChars.Add(new RChar { C = lChar == '\n' ? '\r' : lChar, P = lProps, Para = lChar == '\n' ? new ParagraphProperties() : null });
        }
        aDocument.Load(lChars, null);
    }

    /// <summary>
    /// Only font, size, bold, italic, underline, strikeout, colors, alignment, paragraph and cell
    /// marks, and kept raw groups are exported. Indents, spacing, lists and sections, which
    /// DevExpress exports, are left out.
    /// </summary>
    public static string Write(Document aDocument, int aStart, int aEnd)
    {
        var lChars = aDocument._chars;
        aStart = Math.Max(0, aStart);
        aEnd = Math.Min(aEnd, lChars.Count);
        var lDefaults = aDocument.DefaultCharacterProperties;
        var lFonts = new List<string>();
        var lColors = new List<Color>();
        int FontIndex(string aName)
        {
            var lIndex = lFonts.IndexOf(aName ?? "Times New Roman");
            if (lIndex < 0)
            {
                lFonts.Add(aName ?? "Times New Roman");
                lIndex = lFonts.Count - 1;
            }
            return lIndex;
        }
        int ColorIndex(Color aColor)
        {
            var lIndex = lColors.FindIndex(c => c.ToArgb() == aColor.ToArgb());
            if (lIndex < 0)
            {
                lColors.Add(aColor);
                lIndex = lColors.Count - 1;
            }
            return lIndex + 1;
        }
        FontIndex(lDefaults.FontName);
        var lBody = new StringBuilder();
        var lInRow = false;
        var lParaOpen = false;
        for (var i = aStart; i < aEnd; i++)
        {
            var lChar = lChars[i];
            var lPara = aDocument.ParagraphAt(i);
            if (!lParaOpen)
            {
                if (lPara.InTable && !lInRow)
                {
                    var lCells = 0;
                    for (var j = i; j < lChars.Count; j++)
                    {
                        if (lChars[j].Para != null && lChars[j].Para.CellEnd)
                        {
                            lCells++;
                        }
                        if (lChars[j].Para != null && (lChars[j].Para.RowEnd || !lChars[j].Para.InTable))
                        {
                            break;
                        }
                    }
                    // Cells of a row get equal widths out of 9000 twips instead of the document's
                    // table widths that DevExpress exports. With 3 cells, the boundaries are 3000,
                    // 6000 and 9000.
                    lBody.Append("\\trowd");
                    for (var k = 1; k <= Math.Max(1, lCells); k++)
                    {
                        lBody.Append("\\cellx").Append(9000 * k / Math.Max(1, lCells));
                    }
                    lBody.Append(' ');
                    lInRow = true;
                }
                lBody.Append("\\pard").Append(lPara.InTable ? "\\intbl" : string.Empty);
                lBody.Append((lPara.Alignment ?? aDocument.DefaultParagraphProperties.Alignment) switch
                {
                    ParagraphAlignment.Center => "\\qc",
                    ParagraphAlignment.Right => "\\qr",
                    ParagraphAlignment.Justify => "\\qj",
                    _ => "\\ql"
                }).Append(' ');
                lParaOpen = true;
            }
            if (lChar.Para != null)
            {
                lParaOpen = false;
                if (i == lChars.Count - 1)
                {
                    break;
                }
                if (lChar.Para.InTable && lChar.Para.CellEnd)
                {
                    lBody.Append("\\cell ");
                    if (lChar.Para.RowEnd)
                    {
                        lBody.Append("\\row ");
                        lInRow = false;
                    }
                }
                else
                {
                    lBody.Append("\\par ");
                }
                continue;
            }
            if (lChar.Obj != null)
            {
                lBody.Append(lChar.Obj);
                continue;
            }
            var lProps = lChar.P.Over(lDefaults);
            var lRunEnd = i + 1;
            while (lRunEnd < aEnd && lChars[lRunEnd].P == lChar.P && lChars[lRunEnd].Para == null && lChars[lRunEnd].Obj == null)
            {
                lRunEnd++;
            }
            lBody.Append("{\\f").Append(FontIndex(lProps.FontName)).Append("\\fs").Append((int)Math.Round((lProps.FontSize ?? 12F) * 2));
            lBody.Append(lProps.Bold == true ? "\\b" : string.Empty).Append(lProps.Italic == true ? "\\i" : string.Empty);
            lBody.Append(lProps.Underline is { } lUl && lUl != UnderlineType.None ? "\\ul" : string.Empty);
            lBody.Append(lProps.Strikeout is { } lSt && lSt != StrikeoutType.None ? "\\strike" : string.Empty);
            if (lProps.ForeColor is { } lFore && !lFore.IsEmpty)
            {
                lBody.Append("\\cf").Append(ColorIndex(lFore));
            }
            if (lProps.BackColor is { } lBack && !lBack.IsEmpty && lBack.A > 0)
            {
                var lIndex = ColorIndex(lBack);
                lBody.Append("\\chcbpat").Append(lIndex).Append("\\cb").Append(lIndex);
            }
            lBody.Append(' ');
            for (var k = i; k < lRunEnd; k++)
            {
                Escape(lBody, lChars[k].C);
            }
            lBody.Append('}');
            i = lRunEnd - 1;
        }
        var lResult = new StringBuilder("{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl");
        for (var k = 0; k < lFonts.Count; k++)
        {
            lResult.Append("{\\f").Append(k).Append("\\fnil\\fcharset0 ").Append(lFonts[k]).Append(";}");
        }
        lResult.Append("}{\\colortbl ;");
        foreach (var lColor in lColors)
        {
            lResult.Append("\\red").Append(lColor.R).Append("\\green").Append(lColor.G).Append("\\blue").Append(lColor.B).Append(';');
        }
        return lResult.Append('}').Append(lBody).Append("}").ToString();
    }

    internal static void Escape(StringBuilder aBuilder, char aChar)
    {
        switch (aChar)
        {
            case '\\':
            case '{':
            case '}': aBuilder.Append('\\').Append(aChar); break;
            case '\t': aBuilder.Append("\\tab "); break;
            case '\v': aBuilder.Append("\\line "); break;
            case '\u00A0': aBuilder.Append("\\~"); break;
            case '\u00AD': aBuilder.Append("\\-"); break;
            default:
                if (aChar < 128)
                {
                    aBuilder.Append(aChar);
                }
                else
                {
                    aBuilder.Append("\\u").Append((short)aChar).Append('?');
                }
                break;
        }
    }

    public static string ToPlainText(string aRtf)
    {
        var lDocument = new Document();
        Read(aRtf, lDocument);
        return lDocument.Text.Replace("\uFFFC", string.Empty).Replace('\v', '\n');
    }

    public static string FromPlainText(string aText)
    {
        var lDocument = new Document();
        LoadPlainText(aText, lDocument);
        return Write(lDocument, 0, lDocument.Length);
    }

    /// <summary>
    /// HTML is reduced to plain text, so no formatting survives, unlike with the DevExpress HTML
    /// importer. Scripts and styles are dropped, whitespace is collapsed, line-ending tags become
    /// line breaks and all other tags are removed. Example:
    /// "&lt;p&gt;a&lt;/p&gt;&lt;p&gt;b&lt;/p&gt;" becomes "a", a line break and "b".
    /// </summary>
    public static string FromHtml(string aHtml)
    {
        var lText = System.Text.RegularExpressions.Regex.Replace(aHtml ?? string.Empty, @"<(script|style)[^>]*>.*?</\1>", string.Empty, System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        lText = System.Text.RegularExpressions.Regex.Replace(lText, @"\s+", " ");
        lText = System.Text.RegularExpressions.Regex.Replace(lText, @"<(br|/p|/div|/li|/tr|/h[1-6])\b[^>]*>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        lText = System.Text.RegularExpressions.Regex.Replace(lText, "<[^>]*>", string.Empty);
        return FromPlainText(System.Net.WebUtility.HtmlDecode(lText).Trim('\n', ' '));
    }
}
