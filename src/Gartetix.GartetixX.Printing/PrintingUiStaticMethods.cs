/*
 * Static helpers that drive the user-facing steps of printing and exporting reports. They show or
 * close a report preview and check whether Microsoft Word is installed when a collection needs it.
 * They work out a target folder and file name, either from rights settings or through a save
 * dialog, and check that an existing target file can be overwritten. After writing, they log the
 * work, open the produced file and store it in the database, which can in turn post a notification
 * that opens the stored-document dialog. Report preview shares
 * PrintingStaticMethods.ReportForPreview, which is disposed and cleared after each preview.
 */
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Data.UnsavedChanges;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Notify;
using Gartetix.GartetixX.Tools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;

namespace Gartetix.GartetixX.Printing;

/// <summary>
/// Stateless container: every member is static, and most of them catch and log their own exceptions
/// instead of throwing.
/// </summary>
public class PrintingUiStaticMethods
{
	/// <summary>
	/// Lets the user close a preview that is still open. A null tool does nothing.
	/// </summary>
	public static void CheckIfPreviewToolIsInUse(ReportPrintTool aPreviewPrintTool)
	{
		if (aPreviewPrintTool != null)
		{
			try
			{
				DialogResult dialogResult = MessageDialog.Show(ProLocalization.resMan.GetString("QuestPreviewOpenCloseIt"), ProLocalization.resMan.GetString("PrintPreview"), MessageBoxButtons.OKCancel, MessageDialogIcon.Question);
				// On Cancel the preview stays open and the tool is not disposed.
				if (dialogResult == DialogResult.Cancel)
				{
					return;
				}
				// The form is closed before the tool is disposed, so the window goes away before
				// the tool's resources are released.
				aPreviewPrintTool.PreviewForm.Close();
				aPreviewPrintTool.Dispose();
			}
			catch (Exception exception)
			{
				ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.CheckIfPreviewToolIsInUse", "Error checking if PrintTool is in use.", exception);
			}
		}
	}

	/// <summary>
	/// Returns false and logs an error when neither the argument nor the shared ReportForPreview is
	/// set. In that case aStatus stays Empty. Only an exception sets PreviewFailed.
	/// </summary>
	public static bool ShowPreviewToolDialog(ReportPrintTool aPreviewPrintTool, XtraReport aReportForPreview, out Status_PrintEngine aStatus)
	{
		bool result = true;
		aStatus = Status_PrintEngine.Empty;
		if (aReportForPreview != null || PrintingStaticMethods.ReportForPreview != null)
		{
			try
			{
				(aReportForPreview ?? PrintingStaticMethods.ReportForPreview).ShowPreviewMarginLines = false;
				// A new tool is always created from the argument report, or from the shared report
				// when the argument is null. Any tool passed in is not reused.
				aPreviewPrintTool = new ReportPrintTool(aReportForPreview ?? PrintingStaticMethods.ReportForPreview, false);
				((DevExpress.XtraBars.Ribbon.RibbonForm)aPreviewPrintTool.PreviewRibbonForm).RibbonVisibility = DevExpress.XtraBars.Ribbon.RibbonVisibility.Hidden;
				// This call is modal and blocks until the user closes the preview. Only then do
				// the disposal steps below run.
				aPreviewPrintTool.ShowRibbonPreviewDialog();
				aPreviewPrintTool.Dispose();
				aPreviewPrintTool = null;
				// The shared ReportForPreview is disposed and cleared even when the argument
				// report was the one shown. The argument report itself is not disposed here.
				if (PrintingStaticMethods.ReportForPreview != null)
				{
					PrintingStaticMethods.ReportForPreview.Dispose();
				}
				PrintingStaticMethods.ReportForPreview = null;
			}
			catch (Exception exception)
			{
				ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.ShowPreviewToolDialog", "Error while creating ReportPrintTool and showing Preview.", exception);
				aStatus = Status_PrintEngine.PreviewFailed;
				result = false;
			}
		}
		else
		{
			ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.ShowPreviewToolDialog", $"Could not show Preview, ReportForPreview is null: {(aReportForPreview ?? PrintingStaticMethods.ReportForPreview) == null} | PreviewPrintTool is null: {aPreviewPrintTool == null}");
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns true unless Word is needed but not found, or the check throws. Word counts as needed
	/// only when the collection and its setting exist and either optional PDF printing is on or the
	/// print type is ExportRtfEditableVersion. A null collection therefore gives true.
	/// </summary>
	public static bool CheckMsWordForOptionalPrint(ReportCollection aCollection, PrintType aPrintType)
	{
		bool result = true;
		bool wordRequired = false;
		int settingId = 0;
		try
		{
			if (aCollection != null && aCollection.ReportCollectionSetting != null && (aCollection.ReportCollectionSetting.UseOptionalPDFPrinting || aPrintType == PrintType.ExportRtfEditableVersion))
			{
				wordRequired = true;
				// The setting ID is kept only so the warning below can name it.
				settingId = aCollection.ReportCollectionSetting.ReportCollectionSettingID;
			}
			if (wordRequired && !SystemInfo.CheckForMSWord())
			{
				MessageDialog.Show(ProLocalization.resMan.GetString("OptionalPrinting_NoWordAppInstalled"), ProLocalization.resMan.GetString("Info"), MessageBoxButtons.OK, MessageDialogIcon.Question);
				ErrorLogger.StaticLogger.Log(ErrorLogLevel.Warn, "PrintingUiStaticMethods.CheckMsWordForOptionalPrint", $"OptionalPrinting set in ReportCollectionSettingId: {settingId}. But Word not found on System!");
				result = false;
			}
		}
		catch (Exception exception)
		{
			ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.CheckMsWordForOptionalPrint", $"Error checking MSWord for OptionalPrint!", exception);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Sets the target folder and name for a file export. The return value is true when no file
	/// name could be taken from aProvidedPath or the folder was replaced. Example: "C:\Out\a.pdf"
	/// with C:\Out existing gives path "C:\Out", name "a.pdf", result false. An empty aProvidedPath
	/// gives the temp folder, an empty name and true. An exception leaves the folder at MyDocuments
	/// and the result false.
	/// </summary>
	public static bool GetPrintPath(string aProvidedPath, out string aDocumentPath, out string aDocumentName)
	{
		bool result = false;
		aDocumentPath = string.Empty;
		aDocumentName = string.Empty;
		bool noPathProvided = string.IsNullOrWhiteSpace(aProvidedPath);
		try
		{
			aDocumentPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			// Users who are remote web users, or who may only store documents, never get the
			// user's own folder. In this branch the result always stays false.
			if (RightsManager.IsWebRemoteUser || RightsManager.OnlyAllowStoreDocument)
			{
				if (RightsManager.IsWebRemoteUser)
				{
					aDocumentPath = RightsManager.WebRemoteDownloadPath;
				}
				else if (RightsManager.OnlyAllowStoreDocument)
				{
					aDocumentPath = FileTools.CreateGartetixXTempFolder("Prints", noPathProvided);
				}
				// With no provided path, the name is the last segment of the chosen folder rather
				// than a file name.
				aDocumentName = (noPathProvided ? Path.GetFileName(aDocumentPath) : Path.GetFileName(aProvidedPath));
			}
			else
			{
				aDocumentPath = (string.IsNullOrWhiteSpace(aProvidedPath) ? Path.GetTempPath() : Path.GetDirectoryName(aProvidedPath));
				// A missing folder is reported to the user and replaced by MyDocuments. The
				// provided file name is still kept.
				if (!Directory.Exists(aDocumentPath))
				{
					MessageDialog.Show(ProLocalization.resMan.GetString("ErrorDirectoryDoesNotExist"), ProLocalization.resMan.GetString("DirectoryDoesNotExist"), MessageBoxButtons.OK, MessageDialogIcon.Question);
					aDocumentPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
					result = true;
				}
				if (!noPathProvided)
				{
					aDocumentName = Path.GetFileName(aProvidedPath);
				}
				else
				{
					result = true;
				}
			}
		}
		catch (Exception exception)
		{
			ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.GetPrintPath", $"Error getting PrintPath!", exception);
		}
		return result;
	}

	/// <summary>
	/// Shows the save dialog pre-filled with the given folder and name. The extension and filter
	/// are set only for PDF, RTF and XLSX. Other print types keep whatever the dialog already had.
	/// On Cancel the out values keep their initial values. Abort means an exception was logged.
	/// </summary>
	public static DialogResult GetPathFromFileDialog(string aInitialDocumentPath, string aInitialDocumentName, PrintType aPrintType, SaveFileDialog aDialog, XtraForm aParentForm, out string aDocumentPath, out string aDocumentName, out bool aSaveNewPath)
	{
		DialogResult result = DialogResult.OK;
		aSaveNewPath = false;
		aDocumentPath = aInitialDocumentPath;
		aDocumentName = aInitialDocumentName;
		try
		{
			aDialog.InitialDirectory = aInitialDocumentPath;
			aDialog.FileName = aInitialDocumentName;
			if (aPrintType == PrintType.ExportPdf)
			{
				aDialog.DefaultExt = ProLocalization.resMan.GetString("SaveFileDialogAddressExportPdfDefaultExtension");
				aDialog.Filter = ProLocalization.resMan.GetString("SaveFileDialogAddressExportPdf");
			}
			else if (aPrintType == PrintType.ExportDocxDoNotCloseApp || aPrintType == PrintType.ExportRtfEditableVersion)
			{
				aDialog.DefaultExt = ProLocalization.resMan.GetString("SaveFileDialogAddressExportRtfDefaultExtension");
				aDialog.Filter = ProLocalization.resMan.GetString("SaveFileDialogAddressExportRtf");
			}
			else if (aPrintType == PrintType.ExportXlsx)
			{
				aDialog.DefaultExt = ProLocalization.resMan.GetString("SaveFileDialogAddressExportDefaultExtension");
				aDialog.Filter = ProLocalization.resMan.GetString("SaveFileDialogAddressExport");
			}
			result = aDialog.ShowDialog(aParentForm);
			if (result == DialogResult.OK)
			{
				// A plain string compare, so a folder that differs only in case or trailing
				// separator also sets aSaveNewPath.
				if (aInitialDocumentPath != Path.GetDirectoryName(aDialog.FileName))
				{
					aSaveNewPath = true;
					aDocumentPath = Path.GetDirectoryName(aDialog.FileName);
				}
				// Unlike GetPrintPath, the name is returned without its extension.
				// CheckIfFileIsLocked adds the extension again from the print type.
				aDocumentName = Path.GetFileNameWithoutExtension(aDialog.FileName);
			}
		}
		catch (Exception exception)
		{
			result = DialogResult.Abort;
			ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.GetPathFromFileDialog", $"Error getting PrintPath via FileDialog!", exception);
		}
		return result;
	}

	/// <summary>
	/// Returns true when the target file is absent or was deleted. It returns false when the user
	/// declines to overwrite or the delete fails, for example because another program holds the
	/// file open. Example: ExportXlsx with "C:\Out" and "list" checks "C:\Out\list.xlsx".
	/// </summary>
	public static bool CheckIfFileIsLocked(PrintType aPrintType, string aDocumentPath, string aDocumentName)
	{
		bool result = true;
		string extension = string.Empty;
		switch (aPrintType)
		{
		case PrintType.ExportPdf:
			extension = ".pdf";
			break;
		case PrintType.ExportDocxDoNotCloseApp:
		case PrintType.ExportRtfEditableVersion:
			extension = ".rtf";
			break;
		case PrintType.ExportXlsx:
			extension = ".xlsx";
			break;
		default:
			// The extension stays empty here, so the existence check below runs against the bare
			// name.
			ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.CheckIfFileIsLocked", "Print to file (FileExtension) engaged with: " + aPrintType);
			break;
		}
		string path = Path.Combine(aDocumentPath, aDocumentName + extension);
		if (File.Exists(path))
		{
			if (MessageDialog.Show(ProLocalization.resMan.GetString("QuestDocumentExistsOverwrite"), ProLocalization.resMan.GetString("DocumentExists"), MessageBoxButtons.YesNo, MessageDialogIcon.Question) == DialogResult.No)
			{
				result = false;
			}
			if (result)
			{
				try
				{
					// The existing file is deleted before the new export, so a failed export
					// leaves no old file behind.
					File.Delete(path);
				}
				catch (Exception ex)
				{
					ErrorLogger.StaticLogger.Log(ErrorLogLevel.Warn, "PrintingUiStaticMethods.CheckIfFileIsLocked", path + " File could not be deleted. " + ex);
					MessageDialog.Show(string.Format(ProLocalization.resMan.GetString("FileIsInUse"), path), ProLocalization.resMan.GetString("Printing"), MessageBoxButtons.OK, MessageDialogIcon.Warning);
					result = false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Writes one work-log entry per export describing the format. Unknown types are still logged,
	/// with an extra error entry. Exceptions are caught, so a logging failure never breaks the
	/// print flow.
	/// </summary>
	public static void WorkLogPrint(CurrentUserEnvironment aEnvironment, PrintType aPrintType, string aTypeName, int? aEntityId, Entities aContext)
	{
		try
		{
			switch (aPrintType)
			{
			case PrintType.ExportPdf:
				WorkLogger.Instance.Log(aEnvironment, aContext, WorkLogModule.Printing, WorkLogMethod.PrintToFile, $"Printing {aTypeName} as pdf.", aEntityId, true);
				break;
			case PrintType.ExportDocxDoNotCloseApp:
				WorkLogger.Instance.Log(aEnvironment, aContext, WorkLogModule.Printing, WorkLogMethod.PrintToFile, $"Printing {aTypeName} as rtf.", aEntityId, true);
				break;
			case PrintType.ExportRtfEditableVersion:
				WorkLogger.Instance.Log(aEnvironment, aContext, WorkLogModule.Printing, WorkLogMethod.PrintToFile, $"Printing {aTypeName} as rtf for editing.", aEntityId, true);
				break;
			case PrintType.ExportXlsx:
				WorkLogger.Instance.Log(aEnvironment, aContext, WorkLogModule.Printing, WorkLogMethod.PrintToFile, $"Printing {aTypeName} as xlsx.", aEntityId, true);
				break;
			default:
				WorkLogger.Instance.Log(aEnvironment, aContext, WorkLogModule.Printing, WorkLogMethod.PrintToFile, $"Printing {aTypeName} as unspecified type: {aPrintType}", aEntityId, true);
				ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.WorkLogPrint", $"Print {aTypeName} to file (WorkLog) engaged with: {aPrintType}");
				break;
			}
		}
		catch (Exception exception)
		{
			ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.WorkLogPrint", $"Error during Print Worklogging.", exception);
		}
	}

	/// <summary>
	/// Opens the file with its associated program through the shell. This happens only when the
	/// file exists, aOpenFileAlways is true and the user's rights allow opening created files
	/// automatically. Start failures are shown as a five-second warning instead of being thrown.
	/// </summary>
	public static void OpenPrintedFile(string aFullPath, bool aOpenFileAlways = true)
	{
		if (File.Exists(aFullPath) & aOpenFileAlways && RightsManager.AutomaticallyOpenCreatedFile)
		{
			try
			{
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(aFullPath)
				{
					UseShellExecute = true
				});
			}
			catch (Exception ex)
			{
				ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.OpenPrintedFile", "Error while starting process.", ex);
				MessageNotify.Show(ProLocalization.resManError.GetString("CouldNotStartFileProcessPrintComplete"), NotifyType.Warning, GartetixDefs.MainForm, 5000);
			}
		}
	}

	/// <summary>
	/// Maps an after-print action to a stored-document level and document type. It then posts
	/// "NotificationOpenStoredDocDialog" with both and the entity ID. Most actions need an entity
	/// ID and send nothing without one. CompanyCollection, CompanyList, Program,
	/// ProjectCompanyMatrix and StorageDatabase do not need one and may send a null ID. Example:
	/// OpenStoreReportDocument with ID 7 sends (Report, Report, 7).
	/// </summary>
	public static void DoPrintAfterAction(AfterPrintAction aAfterPrintAction, int? aEntityId)
	{
		bool sendNotification = true;
		try
		{
			StoredDocumentLevel docLevel = StoredDocumentLevel.Yearless;
			PrintDocumentType docType = PrintDocumentType.Undefined;
			switch (aAfterPrintAction)
			{
			case AfterPrintAction.OpenStoreProjectDocument:
				if (aEntityId.HasValue)
				{
					docLevel = StoredDocumentLevel.Project;
					docType = PrintDocumentType.Report;
				}
				else
				{
					sendNotification = false;
				}
				break;
			case AfterPrintAction.OpenStoreReportDocument:
				if (aEntityId.HasValue)
				{
					docLevel = StoredDocumentLevel.Report;
					docType = PrintDocumentType.Report;
				}
				else
				{
					sendNotification = false;
				}
				break;
			case AfterPrintAction.OpenStoreReportDocumentCollection:
				if (aEntityId.HasValue)
				{
					docLevel = StoredDocumentLevel.Report;
					docType = PrintDocumentType.ReportCollection;
				}
				else
				{
					sendNotification = false;
				}
				break;
			case AfterPrintAction.OpenStoreCompanyDocument:
				if (aEntityId.HasValue)
				{
					docLevel = StoredDocumentLevel.Project;
					docType = PrintDocumentType.ReportCollection;
				}
				else
				{
					sendNotification = false;
				}
				break;
			case AfterPrintAction.OpenStoreCompanyCollection:
				docLevel = StoredDocumentLevel.Yearless;
				docType = PrintDocumentType.CompanyList;
				break;
			case AfterPrintAction.OpenStoreProjectCollection:
				if (aEntityId.HasValue)
				{
					docLevel = StoredDocumentLevel.Collection;
					docType = PrintDocumentType.CompanyList;
				}
				else
				{
					sendNotification = false;
				}
				break;
			case AfterPrintAction.OpenStoreReportCollection:
				if (aEntityId.HasValue)
				{
					docLevel = StoredDocumentLevel.Collection;
					docType = PrintDocumentType.AddressList;
				}
				else
				{
					sendNotification = false;
				}
				break;
			case AfterPrintAction.OpenStoreCompanyList:
				docLevel = StoredDocumentLevel.Yearless;
				docType = PrintDocumentType.AddressList;
				break;
			case AfterPrintAction.OpenStoreProjectWork:
				if (aEntityId.HasValue)
				{
					docLevel = StoredDocumentLevel.Project;
					docType = PrintDocumentType.Repoting;
				}
				else
				{
					sendNotification = false;
				}
				break;
			case AfterPrintAction.OpenStoreProgram:
				docLevel = StoredDocumentLevel.Yearless;
				docType = PrintDocumentType.List;
				break;
			case AfterPrintAction.OpenStoreProjectStatistics:
				if (aEntityId.HasValue)
				{
					docLevel = StoredDocumentLevel.Collection;
					docType = PrintDocumentType.Statistics;
				}
				else
				{
					sendNotification = false;
				}
				break;
			case AfterPrintAction.OpenStoreProjectCompanyMatrix:
				docLevel = StoredDocumentLevel.Yearless;
				docType = PrintDocumentType.Statistics;
				break;
			case AfterPrintAction.OpenStorageDatabase:
				docLevel = StoredDocumentLevel.Yearless;
				docType = PrintDocumentType.Backup;
				break;
			// Empty and any unlisted action send no notification.
			case AfterPrintAction.Empty:
			default:
				sendNotification = false;
				break;
			}
			if (sendNotification)
			{
				Tuple<StoredDocumentLevel, PrintDocumentType, int?> notificationArgument = new Tuple<StoredDocumentLevel, PrintDocumentType, int?>(docLevel, docType, aEntityId);
				NotificationCenter.SendNotification("NotificationOpenStoredDocDialog", new Notification("PrintinUiStaticMethods.DoPrintAfterAction", notificationArgument, false));
			}
		}
		catch (Exception exception)
		{
			ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.DoPrintAfterAction", "Could not create and send AfterAction-Notification: " + aAfterPrintAction, exception);
		}
	}

	/// <summary>
	/// Saves an exported file as a stored document linked to the optional report, collection and
	/// project IDs. A missing file returns false without a message. A failed save shows an error
	/// notification. A successful save runs the after-print action unless it is Empty. A context is
	/// created only when none was passed, and only that one is disposed in the finally block.
	/// </summary>
	public static bool SavePrintToDatabase(string aFullPath, string aDocumentDescription, PrintDocumentType aType, int? aReportId = null, int? aCollectionId = null, int? aProjectId = null, Entities aContext = null, AfterPrintAction aAction = AfterPrintAction.Empty, int? aActionId = null)
	{
		bool lSuccess = true;
		Entities lContext = aContext;
		try
		{
			if (File.Exists(aFullPath))
			{
				if (lContext == null)
				{
					lContext = CurrentState.GetDefaultEntities(false);
				}
				UnsavedChanges_StoredDocument lUnsavedChanges = new UnsavedChanges_StoredDocument(aReportId, aCollectionId, aProjectId);
				lUnsavedChanges.TargetFilePath = aFullPath;
				lUnsavedChanges.StoredDocumentDescription = aDocumentDescription;
				lUnsavedChanges.StoredDocumentPrintType = aType;
				// The save runs on a worker task, but Wait blocks the calling thread until it
				// finishes. The lambda writes the captured lSuccess, which is read right after. An
				// exception thrown inside the task comes back through Wait and lands in the catch
				// below.
				Task.Run(delegate
				{
					CurrentUserEnvironment userEnvironment = RightsManager.UserEnvironment;
					Status_ReportSaving status = Status_ReportSaving.Empty;
					return lSuccess = XControllerSave.SaveStoredDocuments(userEnvironment, new List<UnsavedChanges_StoredDocument>
					{
						lUnsavedChanges
					}, lContext, out status);
				}).Wait();
				if (!lSuccess)
				{
					MessageNotify.Show(ProLocalization.resManError.GetString("StoreToDatabaseFailed"), NotifyType.Error, GartetixDefs.MainForm, 5000);
				}
				else if (aAction != AfterPrintAction.Empty)
				{
					DoPrintAfterAction(aAction, aActionId);
				}
			}
			else
			{
				lSuccess = false;
			}
		}
		catch (Exception exception)
		{
			ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PrintingUiStaticMethods.SavePrintToDatabase", "Exception while saving Document to Database.", exception);
			MessageNotify.Show(ProLocalization.resManError.GetString("StoreToDatabaseFailed"), NotifyType.Error, GartetixDefs.MainForm, 5000);
			lSuccess = false;
		}
		finally
		{
			// A context passed in by the caller stays open for the caller to manage.
			if (aContext == null && lContext != null)
			{
				lContext.Dispose();
			}
		}
		return lSuccess;
	}
}
