/*
 * Checks that StampAndMergeDocuments joins three generated PDFs into one file and stamps every
 * page with the text at the same position in the stamp list. It also checks that the six metadata
 * strings are written. The result is read back through TestFiles helpers: page count, the text of
 * each page, and an info dump.
 */
using Gartetix.GartetixX.Tools;

using Xunit;

namespace Gartetix.GartetixX.Printing.Tests;

public class PdfToolsTests
{
    [Fact]
    public void StampAndMergeDocuments_StampsThePagesOfEachFileAndSetsTheMetaData()
    {
        var lFolder = TestFiles.CreateTempFolder();
        var lFirst = TestFiles.CreatePdf(Path.Combine(lFolder, "first.pdf"), "First page one", "First page two");
        var lSecond = TestFiles.CreatePdf(Path.Combine(lFolder, "second.pdf"), "Second page one");
        var lThird = TestFiles.CreatePdf(Path.Combine(lFolder, "third.pdf"), "Third page one");
        var lTarget = Path.Combine(lFolder, "merged.pdf");

        // Stamps pair with files by list position; the empty second entry leaves page 3 unstamped.
        // The metadata array holds creator, producer, author, keywords, subject and title, in that
        // order, as the info assertions show.
        PdfTools.StampAndMergeDocuments(lTarget, new List<string> { lFirst, lSecond, lThird }, new List<string> { "Report 12", "", "Attachment 3" }, true, false,
            new[] { "Creator X", "Producer Y", "Author Z", "Key words", "The subject", "The title" });

        // Two pages from the first file plus one page each from the other two make four.
        Assert.Equal(4, TestFiles.GetPdfPageCount(lTarget));
        Assert.Contains("Report 12", TestFiles.GetPdfText(lTarget, 1));
        Assert.Contains("First page two", TestFiles.GetPdfText(lTarget, 2));
        Assert.Contains("Report 12", TestFiles.GetPdfText(lTarget, 2));
        Assert.Contains("Second page one", TestFiles.GetPdfText(lTarget, 3));
        Assert.DoesNotContain("Report 12", TestFiles.GetPdfText(lTarget, 3));
        Assert.DoesNotContain("Attachment 3", TestFiles.GetPdfText(lTarget, 3));
        Assert.Contains("Attachment 3", TestFiles.GetPdfText(lTarget, 4));

        var lInfo = TestFiles.GetPdfInfo(lTarget);
        Assert.Contains("Title:           The title", lInfo);
        Assert.Contains("Subject:         The subject", lInfo);
        Assert.Contains("Keywords:        Key words", lInfo);
        Assert.Contains("Author:          Author Z", lInfo);
        Assert.Contains("Creator:         Creator X", lInfo);
        // The pattern allows other text between the Producer label and the given value.
        Assert.Matches("Producer:.*Producer Y", lInfo);
    }
}
