// Stands in for Microsoft Word interop (Word is a host program that can't be had here): reads an RTF or HTML file into paragraphs, frames and inline shapes.
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word;

internal static class DocumentReader
{
    private const int Undefined = 9999999;

    private static readonly HashSet<string> SkippedGroups = new HashSet<string>
    {
        "fonttbl", "colortbl", "stylesheet", "info", "listtable", "listoverridetable", "revtbl", "rsidtbl", "filetbl", "generator",
        "fldinst", "themedata", "colorschememapping", "datastore", "latentstyles", "xmlnstbl", "nonshppict", "shp", "pntext", "listtext"
    };

    /// <summary>
    /// Cells become tabs and rows only end a paragraph, so tables read as tab-separated lines,
    /// while Word keeps them as tables whose cell text ends with its own cell markers.
    /// </summary>
    private static readonly Dictionary<string, string> SpecialCharacters = new Dictionary<string, string>
    {
        ["tab"] = "\t", ["cell"] = "\t", ["nestcell"] = "\t", ["line"] = "\v", ["emdash"] = "\u2014", ["endash"] = "\u2013", ["bullet"] = "\u2022",
        ["lquote"] = "\u2018", ["rquote"] = "\u2019", ["ldblquote"] = "\u201C", ["rdblquote"] = "\u201D", ["emspace"] = " ", ["enspace"] = " "
    };

    private struct RtfState
    {
        public bool Skip;
        public bool Bold;
        public bool Italic;
        public int UnicodeSkip;
        public int PosX;
        public int PosY;
        public int FrameWidth;
        public bool Framed;
        public bool Border;
        public InlineShape Picture;
    }

    public static void Load(string aPath, Document aDocument)
    {
        var lBytes = File.ReadAllBytes(aPath);
        var lLatin1 = Encoding.GetEncoding(28591);
        var lHead = lLatin1.GetString(lBytes, 0, Math.Min(lBytes.Length, 1024));
        // Only text that opens with {\rtf is read as RTF and anything else is read as HTML,
        // whereas Word also opens binary and Open XML documents, plain text and more.
        if (lHead.TrimStart('\xEF', '\xBB', '\xBF', ' ', '\r', '\n', '\t').StartsWith(@"{\rtf", StringComparison.Ordinal))
        {
            ReadRtf(lLatin1.GetString(lBytes), aDocument);
        }
        else
        {
            var lCharset = Regex.Match(lHead, @"charset\s*=\s*[""']?([\w-]+)", RegexOptions.IgnoreCase);
            var lEncoding = Encoding.UTF8;
            try
            {
                if (lCharset.Success)
                {
                    lEncoding = Encoding.GetEncoding(lCharset.Groups[1].Value);
                }
            }
            catch (ArgumentException)
            {
            }

            using var lReader = new StreamReader(new MemoryStream(lBytes), lEncoding, true);
            ReadHtml(lReader.ReadToEnd(), aDocument, Path.GetDirectoryName(aPath));
        }
    }

    #region RTF

    private static void ReadRtf(string aRtf, Document aDocument)
    {
        var lStack = new Stack<RtfState>();
        var lState = new RtfState { UnicodeSkip = 1, PosX = -1, PosY = -1 };
        var lCodePage = CodePage(1252);
        var lText = new StringBuilder();
        int lChars = 0, lBoldChars = 0, lItalicChars = 0, lPendingSkip = 0;
        Frame lFrame = null;
        RtfState lFrameState = default;

        void Append(string aValue)
        {
            if (lState.Skip)
            {
                return;
            }

            foreach (var lChar in aValue)
            {
                if (lPendingSkip > 0)
                {
                    lPendingSkip--;
                    continue;
                }

                lText.Append(lChar);
                if (!char.IsWhiteSpace(lChar))
                {
                    lChars++;
                    lBoldChars += lState.Bold ? 1 : 0;
                    lItalicChars += lState.Italic ? 1 : 0;
                }
            }
        }

        void EndParagraph(bool aAlways)
        {
            var lValue = lText.ToString().TrimEnd('\t');
            if (lValue.Length == 0 && !aAlways)
            {
                return;
            }

            aDocument.Paragraphs.Add(lValue);
            if (lState.Framed)
            {
                if (lFrame == null || lFrameState.PosX != lState.PosX || lFrameState.PosY != lState.PosY || lFrameState.FrameWidth != lState.FrameWidth)
                {
                    lFrame = new Frame { HorizontalPosition = Math.Max(lState.PosX, 0) / 20f, VerticalPosition = Math.Max(lState.PosY, 0) / 20f, Width = lState.FrameWidth / 20f };
                    lFrame.Range.Text = string.Empty;
                    lFrameState = lState;
                    aDocument.Frames.Items.Add(lFrame);
                }

                var lRange = lFrame.Range;
                var lFirst = string.IsNullOrWhiteSpace(lRange.Text);
                lRange.Text += lValue + "\r";
                lRange.Bold = lRange.BoldBi = Merge(lFirst, lRange.Bold, lBoldChars, lChars);
                lRange.Italic = lRange.ItalicBi = Merge(lFirst, lRange.Italic, lItalicChars, lChars);
                lFrame.Borders.Enable |= lState.Border ? (int)MsoTriState.msoTrue : (int)MsoTriState.msoFalse;
            }
            else
            {
                lFrame = null;
            }

            lText.Clear();
            lChars = lBoldChars = lItalicChars = 0;
        }

        for (var i = 0; i < aRtf.Length; i++)
        {
            var lChar = aRtf[i];
            switch (lChar)
            {
                case '{':
                    lStack.Push(lState);
                    lState.Picture = null;
                    lPendingSkip = 0;
                    continue;
                case '}':
                    if (lState.Picture != null)
                    {
                        aDocument.InlineShapes.Items.Add(lState.Picture);
                    }

                    if (lStack.Count == 0)
                    {
                        i = aRtf.Length;
                        continue;
                    }

                    lState = lStack.Pop();
                    lPendingSkip = 0;
                    continue;
                case '\r':
                case '\n':
                    continue;
                case '\\':
                    break;
                default:
                    Append(lChar.ToString());
                    continue;
            }

            if (++i >= aRtf.Length)
            {
                break;
            }

            lChar = aRtf[i];
            if (!char.IsLetter(lChar))
            {
                switch (lChar)
                {
                    case '\'':
                        if (i + 2 < aRtf.Length && int.TryParse(aRtf.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out var lByte))
                        {
                            Append(lCodePage.GetString(new[] { (byte)lByte }));
                        }

                        i += 2;
                        break;
                    case '*':
                        var lWord = Regex.Match(aRtf.Substring(i + 1, Math.Min(40, aRtf.Length - i - 1)), @"^\s*\\([a-z]+)");
                        lState.Skip |= !(lWord.Success && lWord.Groups[1].Value == "shppict");
                        break;
                    case '~':
                        Append("\u00A0");
                        break;
                    case '_':
                        Append("\u2011");
                        break;
                    case '\r':
                    case '\n':
                        if (!lState.Skip)
                        {
                            EndParagraph(true);
                        }

                        break;
                    case '\\':
                    case '{':
                    case '}':
                        Append(lChar.ToString());
                        break;
                }

                continue;
            }

            var lStart = i;
            while (i < aRtf.Length && char.IsLetter(aRtf[i]))
            {
                i++;
            }

            var lName = aRtf.Substring(lStart, i - lStart);
            var lNumberStart = i;
            if (i < aRtf.Length && aRtf[i] == '-')
            {
                i++;
            }

            while (i < aRtf.Length && char.IsDigit(aRtf[i]))
            {
                i++;
            }

            var lHasNumber = int.TryParse(aRtf.Substring(lNumberStart, i - lNumberStart), out var lNumber);
            if (i >= aRtf.Length || aRtf[i] != ' ')
            {
                i--;
            }

            if (SkippedGroups.Contains(lName))
            {
                lState.Skip = true;
                continue;
            }

            if (SpecialCharacters.TryGetValue(lName, out var lSpecial))
            {
                Append(lSpecial);
                continue;
            }

            switch (lName)
            {
                // Only the document code page decodes \'xx bytes; Word also follows the charset of
                // the current font, so text in a font with another charset decodes differently
                // here.
                case "ansicpg":
                    lCodePage = CodePage(lNumber);
                    break;
                case "u":
                    Append(((char)(lNumber < 0 ? lNumber + 65536 : lNumber)).ToString());
                    lPendingSkip = lState.Skip ? 0 : lState.UnicodeSkip;
                    break;
                case "uc":
                    lState.UnicodeSkip = lNumber;
                    break;
                case "bin":
                    i += lNumber;
                    break;
                case "par":
                case "sect":
                    if (!lState.Skip)
                    {
                        EndParagraph(true);
                    }

                    break;
                case "row":
                case "nestrow":
                    if (!lState.Skip)
                    {
                        EndParagraph(false);
                    }

                    break;
                case "page":
                    if (!lState.Skip)
                    {
                        EndParagraph(false);
                        aDocument.Paragraphs.Add("\f");
                        lFrame = null;
                    }

                    break;
                case "landscape":
                    aDocument.PageSetup.Orientation = WdOrientation.wdOrientLandscape;
                    break;
                case "plain":
                    lState.Bold = lState.Italic = false;
                    break;
                // Bold and italic come only from direct \b, \i and \plain; character and paragraph
                // styles are ignored along with the skipped stylesheet, so text that is bold by
                // its style reads as not bold here, unlike in Word.
                case "b":
                    lState.Bold = !lHasNumber || lNumber != 0;
                    break;
                case "i":
                    lState.Italic = !lHasNumber || lNumber != 0;
                    break;
                case "pard":
                    lState.PosX = lState.PosY = -1;
                    lState.FrameWidth = 0;
                    lState.Framed = lState.Border = false;
                    break;
                case "posx":
                case "posnegx":
                    lState.PosX = lNumber;
                    lState.Framed = true;
                    break;
                case "posy":
                case "posnegy":
                    lState.PosY = lNumber;
                    lState.Framed = true;
                    break;
                case "absw":
                    lState.FrameWidth = lNumber;
                    lState.Framed = true;
                    break;
                case "brdrt":
                case "brdrb":
                case "brdrl":
                case "brdrr":
                case "box":
                    lState.Border = true;
                    break;
                case "brdrnone":
                    lState.Border = false;
                    break;
                case "pict":
                    lState.Picture = lState.Skip ? null : new InlineShape();
                    lState.Skip = true;
                    break;
                case "picwgoal":
                    if (lState.Picture != null)
                    {
                        lState.Picture.Width = lNumber / 20f;
                    }

                    break;
                case "pichgoal":
                    if (lState.Picture != null)
                    {
                        lState.Picture.Height = lNumber / 20f;
                    }

                    break;
                case "picscalex":
                    if (lState.Picture != null)
                    {
                        lState.Picture.Width = lState.Picture.Width * lNumber / 100f;
                    }

                    break;
                case "picscaley":
                    if (lState.Picture != null)
                    {
                        lState.Picture.Height = lState.Picture.Height * lNumber / 100f;
                    }

                    break;
            }
        }

        EndParagraph(false);
    }

    private static Encoding CodePage(int aNumber)
    {
        try
        {
            return Encoding.GetEncoding(aNumber);
        }
        catch (Exception lException) when (lException is ArgumentException || lException is NotSupportedException)
        {
            return Encoding.GetEncoding(28591);
        }
    }

    private static int Merge(bool aFirst, int aCurrent, int aMarked, int aChars)
    {
        if (aChars == 0)
        {
            return aCurrent;
        }

        var lValue = aMarked == aChars ? (int)MsoTriState.msoTrue : aMarked == 0 ? (int)MsoTriState.msoFalse : Undefined;
        return aFirst || aCurrent == lValue ? lValue : Undefined;
    }

    #endregion

    #region HTML

    private static readonly Regex Ignored = new Regex(@"<!--.*?-->|<![^>]*>|<\?.*?\?>|<(head|script|style|title)\b.*?</\1\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
    private static readonly Regex Tag = new Regex(@"<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>", RegexOptions.Singleline);
    private static readonly Regex BlockTags = new Regex(@"^(p|div|h[1-6]|li|ul|ol|tr|table|blockquote|pre|hr|dt|dd|dl|section|article|header|footer|address|body|center)$", RegexOptions.IgnoreCase);

    private static void ReadHtml(string aHtml, Document aDocument, string aFolder)
    {
        var lText = new StringBuilder();

        void Add(string aRaw)
        {
            var lValue = WebUtility.HtmlDecode(Regex.Replace(aRaw, @"[ \t\r\n\f]+", " "));
            lText.Append(lText.Length == 0 || lText[lText.Length - 1] is ' ' or '\t' ? lValue.TrimStart(' ') : lValue);
        }

        void EndParagraph(bool aAlways)
        {
            var lValue = lText.ToString().TrimEnd(' ', '\t');
            if (lValue.Length > 0 || aAlways)
            {
                aDocument.Paragraphs.Add(lValue);
            }

            lText.Clear();
        }

        var lHtml = Ignored.Replace(aHtml, string.Empty);
        var lPosition = 0;
        foreach (Match lTag in Tag.Matches(lHtml))
        {
            Add(lHtml.Substring(lPosition, lTag.Index - lPosition));
            lPosition = lTag.Index + lTag.Length;
            var lName = lTag.Groups[2].Value.ToLowerInvariant();
            if (lName == "br")
            {
                EndParagraph(true);
            }
            else if (BlockTags.IsMatch(lName))
            {
                EndParagraph(false);
            }
            else if ((lName == "td" || lName == "th") && lTag.Groups[1].Value.Length == 0 && lText.ToString().Trim().Length > 0)
            {
                lText.Length = lText.ToString().TrimEnd(' ').Length;
                lText.Append('\t');
            }
            else if (lName == "img")
            {
                aDocument.InlineShapes.Items.Add(HtmlImage(lTag.Groups[3].Value, aFolder));
            }
        }

        Add(lHtml.Substring(lPosition));
        EndParagraph(false);
    }

    // Size from the tag; a missing side comes from the picture itself (a data URI or a file beside the page), keeping its aspect ratio.
    private static InlineShape HtmlImage(string aAttributes, string aFolder)
    {
        var lShape = new InlineShape { Width = HtmlSize(aAttributes, "width"), Height = HtmlSize(aAttributes, "height") };
        if (lShape.Width > 0 && lShape.Height > 0)
        {
            return lShape;
        }

        try
        {
            var lSource = Regex.Match(aAttributes, @"\bsrc\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase).Groups[1].Value;
            var lData = Regex.Match(lSource, @"^data:[^,]*;base64,(.*)$", RegexOptions.Singleline);
            using var lStream = lData.Success ? new MemoryStream(Convert.FromBase64String(lData.Groups[1].Value)) : (Stream)File.OpenRead(Path.Combine(aFolder, Uri.UnescapeDataString(lSource)));
            using var lImage = System.Drawing.Image.FromStream(lStream);
            float lWidth = lImage.Width * 0.75f, lHeight = lImage.Height * 0.75f;
            (lShape.Width, lShape.Height) = lShape.Width > 0 ? (lShape.Width, lShape.Width * lHeight / lWidth) : lShape.Height > 0 ? (lShape.Height * lWidth / lHeight, lShape.Height) : (lWidth, lHeight);
        }
        catch (Exception lException) when (lException is IOException || lException is ArgumentException || lException is FormatException || lException is NotSupportedException || lException is UnauthorizedAccessException)
        {
        }

        return lShape;
    }

    // Attribute or style size in CSS pixels, as points (96 px = 72 pt).
    private static float HtmlSize(string aAttributes, string aName)
    {
        var lMatch = Regex.Match(aAttributes, @"\b" + aName + @"\s*[=:]\s*[""']?\s*([0-9.]+)\s*(pt)?", RegexOptions.IgnoreCase);
        if (!lMatch.Success || !float.TryParse(lMatch.Groups[1].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lValue))
        {
            return 0;
        }

        // Only pt and unitless or px values are read, and any other unit such as in, em or % is
        // taken as pixels; Word converts those units as well.
        return lMatch.Groups[2].Success ? lValue : lValue * 0.75f;
    }

    #endregion
}
