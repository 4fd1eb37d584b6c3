using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Printing;

using System.Windows.Forms;

namespace Gartetix.GartetixX.Example;

internal static partial class Program
{
    // address-list <pdfPath> [compIds] [empIds]: the central address list; ids comma separated (no company ids: every enabled company, no person ids: all their people)
    private static int AddressList(string[] aArgs)
    {
        List<int> lCompanyIds = Ids(aArgs, 1), lEmployeeIds = Ids(aArgs, 2);
        using (var lContext = OpenEntities())
        {
            lEmployeeIds ??= lCompanyIds == null ? null : lContext.Employees.Select(s => s.EmployeeID).ToList();
        }

        SaveFileDialogUser.Answer(aArgs[0]);
        var lReport = new XtraReportExportPdf(false, lCompanyIds, lEmployeeIds, string.Empty);
        var lExported = lReport.CreateReportSuccessful && lReport.ExportReport(lReport);
        lReport.StartProcess(lReport.PdfFilePath);
        return Report(lExported ? "OK" : "NotExported", lReport.PdfFilePath);
    }

    // project-address-list <projectId> <pdfPath>: the companies and people of the project, with the header and footer of its first report collection
    private static int ProjectAddressList(string[] aArgs)
    {
        var lProjectId = int.Parse(aArgs[0]);
        Project lProject;
        ReportCollectionSetting lSetting;
        using (var lContext = OpenEntities())
        {
            lProject = lContext.Projects.First(s => s.ProjectID == lProjectId);
            var lCollectionId = lContext.ReportCollections.Where(s => s.Folder.ProjectID == lProjectId).Min(s => s.ReportCollectionID);
            lSetting = lContext.ReportCollectionSettings.First(s => s.ReportCollectionSettingID == lCollectionId);
        }

        SaveFileDialogUser.Answer(aArgs[1]);
        var lReport = new XtraReportExportPdfProject(_environment, _licence, false, null, null, string.Empty, lProject, lSetting);
        var lExported = lReport.CreateReportSuccessful && lReport.ExportReport(lReport);
        lReport.StartProcess(lReport.PdfFilePath);
        return Report(lExported ? "OK" : "NotExported", lReport.PdfFilePath);
    }

    // photo-doc <imageCollectionId> <pdfPath>: every image of the collection with its number and all attributes
    private static int PhotoDoc(string[] aArgs)
    {
        var lCollectionId = int.Parse(aArgs[0]);
        ImageCollection lCollection;
        List<Data.Attribute> lAttributes;
        using (var lContext = OpenEntities())
        {
            lCollection = lContext.ImageCollections.First(s => s.ImageCollectionID == lCollectionId);
            lAttributes = lContext.Attributes.ToList();
        }

        SaveFileDialogUser.Answer(aArgs[1]);
        var lReport = new ImageCollectionReportX1(new List<int>(), lCollection, lAttributes);
        var lExported = lReport.createReportSuccessful && lReport.ExportReport(lReport);
        return Report(lExported ? "OK" : "NotExported", Path.GetFullPath(aArgs[1]));
    }

    private static List<int> Ids(string[] aArgs, int aIndex)
    {
        return aArgs.Length > aIndex ? aArgs[aIndex].Split(',').Select(int.Parse).ToList() : null;
    }
}

/// <summary>
/// Plays the user at the next save dialog. Mono's SaveFileDialog is a managed form in Application.OpenForms: another thread finds it,
/// types the path into its focused file name box, presses Save (its accept button) and confirms the question whether to replace an existing file.
/// The desktop folder, where the dialog falls back to when the folder it remembers is gone, is made sure to exist first.
/// </summary>
public static class SaveFileDialogUser
{
    public static void Answer(string aPath)
    {
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify));
        var lMainForm = Application.OpenForms[0];
        var lTyped = false;
        new Thread(() =>
        {
            for (var i = 0; i < 600; i++)
            {
                Thread.Sleep(100);
                try
                {
                    if ((bool)lMainForm.Invoke(new Func<bool>(() => Step(lMainForm, aPath, ref lTyped))))
                    {
                        return;
                    }
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
            }
        }) { IsBackground = true }.Start();
    }

    private static bool Step(Form aMainForm, string aPath, ref bool aTyped)
    {
        var lForms = Application.OpenForms.Cast<Form>().Where(s => s.Visible).ToList();
        var lDialog = lForms.FirstOrDefault(s => s.GetType().DeclaringType == typeof(CommonDialog));
        var lQuestion = lForms.FirstOrDefault(s => s.GetType().DeclaringType == typeof(MessageBox));
        if (lDialog == null)
        {
            return aTyped;
        }

        var lButton = lQuestion?.AcceptButton;
        if (!aTyped && lDialog.ActiveControl is ComboBox lFileName)
        {
            lFileName.Text = Path.GetFullPath(aPath);
            aTyped = true;
            lButton = lDialog.AcceptButton;
        }

        if (aTyped && lButton != null)
        {
            aMainForm.BeginInvoke(new Action(lButton.PerformClick));
        }

        return false;
    }
}
