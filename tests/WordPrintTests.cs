using Gartetix.GartetixX.Data;

using System.Windows.Forms;

using Xunit;

namespace Gartetix.GartetixX.Printing.Tests;

/// <summary>The optional print through Word (Word stand-in) of report 601, whose collection has UseOptionalPDFPrinting set.</summary>
public class WordPrintTests
{
    /// <summary>
    /// The empty page setup always matches, so the PDF case checks only the text. 11906 by 16838
    /// twips is A4 portrait.
    /// </summary>
    [Theory]
    [InlineData(PrintType.PrintPdf, ".pdf", "")]
    [InlineData(PrintType.PrintRTF, ".rtf", @"\paperw11906\paperh16838")]
    [InlineData(PrintType.PrintPdfAndRtf, ".rtf", @"\landscape")]
    public void EngangeGartetixXPrintEngine_ForPrint_WithOptionalPrinting_SavesTheReportThroughWord(PrintType aPrintType, string aExtension, string aPageSetup)
    {
        var lDatabase = new TestDatabase();
        Status_PrintEngine lStatus;
        // the engine marshals the export to the main window (Application.OpenForms[0]); here it is owned by the calling thread
        using (var lMainWindow = new Form())
        using (var lContext = lDatabase.OpenEntities())
        {
            // Showing the form creates its handle and puts it into Application.OpenForms.
            lMainWindow.Show();
            lStatus = PrintingStaticMethods.EngangeGartetixXPrintEngine_ForPrint(new CurrentUserEnvironment(), new LicenceCoreData(), 601, aPrintType, lDatabase.Folder, "Site",
                lContext, false, false, false);
        }

        var lPath = Path.Combine(lDatabase.Folder, "Site" + aExtension);
        // RTF is read raw, so its page setup control words can be found in the text.
        var lText = aExtension == ".pdf" ? TestFiles.GetPdfText(lPath) : File.ReadAllText(lPath);
        Assert.Equal(Status_PrintEngine.OK, lStatus);
        Assert.Contains(aPageSetup, lText);
        Assert.Contains("Crane position", lText);
        Assert.Contains("The tower crane stands at the north corner of the pit.", lText);
        Assert.Contains("Helmets are worn on the whole site.", lText);
    }
}
