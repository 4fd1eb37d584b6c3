/*
 * Builds an A4 PDF address list of companies and their employees with DevExpress XtraReports. The
 * constructor resolves which company and employee IDs to use, then GetListFromDb loads the
 * entities on a background task while a progress dialog runs on the calling thread. CreateDataset
 * flattens them into two DataTables joined by a CompanyEmployee relation, with new text columns
 * for the default phone, secondary phone, fax, mail and functions. If loading succeeds,
 * ShowFileDialog asks for a target path and binds the data set. The caller then runs ExportReport,
 * which writes a temp file and copies it to PdfFilePath, and may run StartProcess to open it.
 * BeforePrint handlers hide captions whose values are empty.
 */
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using System.Threading.Tasks;
using System.Threading;

namespace Gartetix.GartetixX.Printing
{
    /// <summary>
    /// Report whose layout comes from InitializeComponent and whose data and target path come from
    /// the constructor. Callers should check LoadingEntitiesFinished and CreateReportSuccessful
    /// before they call ExportReport.
    /// </summary>
    public class XtraReportExportPdf : XtraReport
    {
        /// <summary>
        /// Designer-created bands and controls, filled in by InitializeComponent. The label texts
        /// set there are overwritten by InitializeLanguage.
        /// </summary>
        private IContainer components;
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        private XRLabel xrLabel1;
        private DetailReportBand DetailReport1;
        private DetailBand Detail2;
        private XRLabel xrLabel7;
        private XRLabel xrLabel6;
        private XRLabel xrLabel5;
        private XRLabel xrLabel4;
        private XRLabel xrLabelEMail;
        private XRLabel xrLabelFax;
        private XRLabel xrLabelPhone2;
        private XRLabel xrLabelPhoneMain;
        private XRLabel xrLabelUrl;
        private XRLabel xrLabelEMailEmp;
        private XRLabel xrLabelFaxEmp;
        private XRLabel xrLabelPhone2Emp;
        private XRLabel xrLabelPhoneMainEmp;
        private XRLine xrLine1;
        private XRLine xrLine2;
        private XRLabel xrLabelCompany;
        private XRLabel xrLabel18;
        private XRLabel xrLabelPerson;
        private XRLabel xrLabelAddressbookCentral;
        private XRLabel xrLabelEmployeeShort;
        private XRLabel xrLabelEmployeeLongName;
        private XRLabel xrLabel23;
        private XRLabel xrLabel22;
        private XRLabel xrLabel21;
        private XRLabel xrLabel25;
        private XRLabel xrLabel24;
        private XRLabel xrLabel26;
        private XRLabel xrLabel28;
        private XRLabel xrLabel27;
        private XRLabel xrLabel30;
        private XRLabel xrLabel29;
        private XRLabel xrLabel31;
        private XRLabel xrLabelEmployeeFunction;
        private XRLabel xrLabelEmployeeDepartment;
        private XRLabel xrLabelGewerkeTitle;
        private XRRichText xrRichText1;
        private XRRichText xrRichTextFilter;
        /// <summary>
        /// Entities loaded by GetListFromDb, sorted by their short names, then turned into
        /// _dataTableComp and _dataTableEmp.
        /// </summary>
        private List<Company> _companyList = new List<Company>();
        private List<Employee> _employeeList = new List<Employee>();
        private DataTable _dataTableComp = new DataTable();
        private DataTable _dataTableEmp = new DataTable();
        /// <summary>
        /// Holds both tables under the names "dataTableComp" and "dataTableEmp". These names and
        /// the relation name must match the DataMember strings and binding paths in
        /// InitializeComponent.
        /// </summary>
        private DataSet _dataSetForReport = new DataSet();
        private SaveFileDialog _saveFileDialogPDF = new SaveFileDialog();
        private PageHeaderBand PageHeader;
        private XRSubreport xrSubreportPageHeader;
        private string _filterText = "";
        /// <summary>
        /// When true, disabled companies and employees are included as well. Employees of deleted
        /// companies are left out either way.
        /// </summary>
        private bool _exportDisabled;
        /// <summary>
        /// Set only when loading was not cancelled and no exception was caught. The constructor
        /// shows the file dialog only when this is true.
        /// </summary>
        public bool LoadingEntitiesFinished;
        /// <summary>
        /// True once FillReportFields has bound the data. It stays false when the save dialog is
        /// cancelled or the chosen file cannot be opened exclusively.
        /// </summary>
        public bool CreateReportSuccessful;
        /// <summary>
        /// Final destination chosen in the save dialog. It stays null if the dialog is cancelled.
        /// </summary>
        public string PdfFilePath;
        /// <summary>
        /// Intermediate export file. If it is empty, ExportReport creates a temp folder path and
        /// stores it here.
        /// </summary>
        public string TempPath;

        /// <summary>
        /// All work runs from the constructor: resolve the IDs, load and flatten the data, then ask
        /// for the target file. A passed aCompIdList is used as given. If it is null, both ID lists
        /// are rebuilt from the database, so any aEmpIdList passed with it is discarded.
        /// </summary>
        public XtraReportExportPdf(bool aExportDisabled, List<int> aCompIdList, List<int> aEmpIdList, string aFilterText, string aTempPath = "")
        {
            this.InitializeComponent();
            // Must run after InitializeComponent, because the labels it sets are created there.
            this.InitializeLanguage();
            _exportDisabled = aExportDisabled;
            _filterText = aFilterText;
            TempPath = aTempPath;
            if (aCompIdList == null)
            {
                aCompIdList = new List<int>();
                aEmpIdList = new List<int>();

                using (Entities lEntities = CurrentState.GetDefaultEntities(false))
                {
                    if (_exportDisabled)
                    {
                        // With disabled records included, all companies are taken. Employees are
                        // kept when their company is not deleted and is in that list.
                        aCompIdList.AddRange(lEntities.Companies.Select(x => x.CompanyID));
                        aEmpIdList.AddRange(lEntities.Employees.Where(e => !e.Company.IsDeleted && aCompIdList.Contains(e.CompanyID)).Select(e => e.EmployeeID));
                    }
                    else
                    {
                        // Otherwise disabled companies are dropped, and employees must be enabled,
                        // belong to a company that is not deleted, and belong to one of the kept
                        // companies.
                        aCompIdList.AddRange(lEntities.Companies.Where(x => !x.CompanyIsDisabled).Select(x => x.CompanyID));
                        aEmpIdList.AddRange(lEntities.Employees.Where(e => !e.EmployeeIsDisabled && !e.Company.IsDeleted && aCompIdList.Contains(e.CompanyID)).Select(e => e.EmployeeID));
                    }
                }
            }

            GetListFromDb(aCompIdList, aEmpIdList);
            // When loading was cancelled or failed, no dialog is shown and CreateReportSuccessful
            // keeps its default of false.
            if (LoadingEntitiesFinished)
            {
                ShowFileDialog();
            }
        }

        private void InitializeLanguage()
        {
            xrLabelAddressbookCentral.Text = ProLocalization.resMan.GetString("AddressbookCentral");
            xrLabelCompany.Text = ProLocalization.resMan.GetString("PdfExportCompany");
            xrLabelPhoneMain.Text = ProLocalization.resMan.GetString("PdfExportPhoneMain");
            xrLabelPhone2.Text = ProLocalization.resMan.GetString("PdfExportPhone2");
            xrLabelFax.Text = ProLocalization.resMan.GetString("PdfExportFax");
            xrLabelEMail.Text = ProLocalization.resMan.GetString("PdfExportEMail");
            xrLabelUrl.Text = ProLocalization.resMan.GetString("PdfExportHomepage");
            xrLabelGewerkeTitle.Text = ProLocalization.resMan.GetString("PdfExportFunctions");
            xrLabelPerson.Text = ProLocalization.resMan.GetString("PdfExportPerson");
            xrLabelPhoneMainEmp.Text = ProLocalization.resMan.GetString("PdfExportPhoneMain");
            xrLabelPhone2Emp.Text = ProLocalization.resMan.GetString("PdfExportPhone2");
            xrLabelFaxEmp.Text = ProLocalization.resMan.GetString("PdfExportFax");
            xrLabelEMailEmp.Text = ProLocalization.resMan.GetString("PdfExportEMail");
            xrLabelEmployeeDepartment.Text = ProLocalization.resMan.GetString("Department");
            xrLabelEmployeeFunction.Text = ProLocalization.resMan.GetString("Function");
        }

        /// <summary>
        /// Loads the entities and builds the data set on a thread-pool task. It then shows the
        /// progress dialog on the calling thread and reads the dialog result to decide between a
        /// cancel notice and setting LoadingEntitiesFinished. userAbort is captured by the task's
        /// closure and is only assigned once MessageProgress.Show returns.
        /// </summary>
        private void GetListFromDb(List<int> compIdList, List<int> empIdList)
        {
            // Captured on the calling thread, so the continuation can hide the progress dialog on
            // that thread. This needs a synchronization context, as on the WinForms UI thread.
            TaskScheduler uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            bool userAbort = false;
            bool lLoadingFailed = false;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    using (Entities lEntities = CurrentState.GetDefaultEntities(false))
                    {
                        // Change tracking is not needed here, because the entities are only read
                        // and edited in memory for printing.
                        lEntities.Configuration.AutoDetectChangesEnabled = false;

                        if (!userAbort)
                        {
                            // The company IDs are written under a new Guid into the table behind
                            // lEntities.SearchValues. The company query then filters through a
                            // subquery on that table instead of an in-memory ID list. The rows are
                            // deleted again once the list has been materialized.
                            Guid lGuid = Guid.NewGuid();
                            SearchValue.InsertData(lGuid, compIdList, lEntities.Database.Connection);
                            IQueryable<int> lSearchValues = lEntities.SearchValues.Where(s => s.Guid == lGuid).Select(s => s.IntValue);
                            // Includes the mail addresses, telephones and functions, because the
                            // later Set methods read these collections from the converted rows.
                            _companyList = lEntities.Companies.Include("CompanyMailAddresses").Include("CompanyTelephones").Include("CompanyFunctions.Function").Where(x => lSearchValues.Contains(x.CompanyID)).ToList();
                            SearchValue.DeleteData(lGuid, lEntities.Database.Connection);
                        }
                        MessageProgress.Step();
                        // Employees are loaded only when at least one employee ID was given.
                        // Otherwise _employeeList stays empty and the employee table has no rows.
                        if (!userAbort && empIdList != null && empIdList.Any())
                        {
                            IQueryable<int> tempEmpIdList;
                            // Restricts employees to companies that were actually loaded. An
                            // employee whose ID is listed but whose company was not loaded is left
                            // out.
                            List<int> compIds = _companyList.Select(y => y.CompanyID).ToList();

                            if (_exportDisabled)
                            {
                                tempEmpIdList = lEntities.Employees.Where(x => !x.Company.IsDeleted && compIds.Contains(x.CompanyID)).Select(x => x.EmployeeID);
                            }
                            else
                            {
                                tempEmpIdList = lEntities.Employees.Where(x => !x.EmployeeIsDisabled && !x.Company.IsDeleted && compIds.Contains(x.CompanyID)).Select(x => x.EmployeeID);
                            }

                            Guid lGuid = Guid.NewGuid();
                            SearchValue.InsertData(lGuid, empIdList, lEntities.Database.Connection);
                            IQueryable<int> lSearchValues = lEntities.SearchValues.Where(s => s.Guid == lGuid).Select(s => s.IntValue);
                            // An employee is kept only if it appears both in tempEmpIdList (the
                            // disabled and deleted rules) and in the passed IDs stored under
                            // lGuid.
                            _employeeList = lEntities.Employees.Include("EmployeeMailAddresses").Include("EmployeeTelephones").Include("EmployeeFunctions.Function").Include("Department").Where(x => tempEmpIdList.Contains(x.EmployeeID) && lSearchValues.Contains(x.EmployeeID)).ToList();
                            SearchValue.DeleteData(lGuid, lEntities.Database.Connection);
                        }
                        MessageProgress.Step();

                        //procedure to remove null or empty MailAddresses and PhoneNumbers
                        foreach (Company lCompanyToRemoveEmptyMailAdressesAndPhoneNumbers in _companyList.Where(s => s.CompanyMailAddresses != null || s.CompanyTelephones != null))
                        {
                            if (lCompanyToRemoveEmptyMailAdressesAndPhoneNumbers.CompanyMailAddresses != null)
                            {
                                if (lCompanyToRemoveEmptyMailAdressesAndPhoneNumbers.CompanyMailAddresses.Any(s => s.Address == null))
                                {
                                    foreach (var mail in lCompanyToRemoveEmptyMailAdressesAndPhoneNumbers.CompanyMailAddresses.Where(s => s.Address == null))
                                    {
                                        if (mail != null)
                                        {
                                            mail.Address = string.Empty;
                                        }
                                    }
                                }
                            }
                            if (lCompanyToRemoveEmptyMailAdressesAndPhoneNumbers.CompanyTelephones != null)
                            {
                                if (lCompanyToRemoveEmptyMailAdressesAndPhoneNumbers.CompanyTelephones.Any(s => s.Number == null))
                                {
                                    foreach (var companyTelephone in lCompanyToRemoveEmptyMailAdressesAndPhoneNumbers.CompanyTelephones.Where(s => s.Number == null))
                                    {
                                        if (companyTelephone != null)
                                        {
                                            companyTelephone.Number = string.Empty;
                                        }
                                    }
                                }
                            }
                        }

                        foreach (Employee lEmployeeToRemoveEmptyMailAdressesAndPhoneNumbers in _employeeList.Where(s => s.EmployeeMailAddresses != null || s.EmployeeTelephones != null))
                        {
                            if (lEmployeeToRemoveEmptyMailAdressesAndPhoneNumbers.EmployeeMailAddresses != null)
                            {
                                // For employees, null mail addresses are replaced only when some
                                // default address is null. Then every null address of that
                                // employee is replaced, default or not.
                                if (lEmployeeToRemoveEmptyMailAdressesAndPhoneNumbers.EmployeeMailAddresses.Any(s => s.IsDefault && s.Address == null))
                                {
                                    foreach (var mail in lEmployeeToRemoveEmptyMailAdressesAndPhoneNumbers.EmployeeMailAddresses.Where(s => s.Address == null))
                                    {
                                        if (mail != null)
                                        {
                                            mail.Address = string.Empty;
                                        }
                                    }
                                }
                            }
                            if (lEmployeeToRemoveEmptyMailAdressesAndPhoneNumbers.EmployeeTelephones != null)
                            {
                                if (lEmployeeToRemoveEmptyMailAdressesAndPhoneNumbers.EmployeeTelephones.Any(s => s.Number == null))
                                {
                                    foreach (var employeeTelephone in lEmployeeToRemoveEmptyMailAdressesAndPhoneNumbers.EmployeeTelephones.Where(s => s.Number == null))
                                    {
                                        if (employeeTelephone != null)
                                        {
                                            employeeTelephone.Number = string.Empty;
                                        }
                                    }
                                }
                            }
                        }

                        // Sorting before conversion fixes the row order of both tables, and so the
                        // order in which companies and their employees are printed.
                        _companyList = _companyList.OrderBy(s => s.CompanyShort).ToList();
                        _employeeList = _employeeList.OrderBy(s => s.EmployeeShort).ToList();

                        _dataTableComp = DataTableConverter.ToDataTableExportAddressbook(_companyList, true);
                        _dataTableEmp = DataTableConverter.ToDataTableExportAddressbook(_employeeList, true);
                        MessageProgress.Step();
                    }

                    // Runs on the background task with the value userAbort has at this moment. If
                    // the dialog is cancelled later, the data set is still built.
                    CreateDataset(userAbort);
                }
                catch (Exception ex)
                {
                    // An exception anywhere in loading or building is logged and recorded in
                    // lLoadingFailed. The continuation still hides the progress dialog.
                    ErrorLogger.StaticLogger.Log(ErrorLogLevel.Exception, ErrorLogLevel.Exception, this, ex);
                    lLoadingFailed = true;
                }
            }).ContinueWith(prevTask =>
            {
                // The first task catches its own exceptions, so this Wait returns normally. The
                // dialog is then hidden through uiScheduler on the captured UI thread.
                prevTask.Wait();
                Task.Factory.StartNew(() =>
                {
                    MessageProgress.Hide();
                }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
            });
            // A DialogResult of Cancel counts as a user abort. A cancel only shows a notice and
            // leaves LoadingEntitiesFinished false.
            userAbort = MessageProgress.Show(3, false, null) == DialogResult.Cancel;
            if (userAbort)
            {
                MessageDialog.Show(ProLocalization.resMan.GetString("NotificExportCanceled"),
                    ProLocalization.resMan.GetString("NotificPdfExport"), MessageBoxButtons.OK);
            }
            else
            {
                // lLoadingFailed is read here after Show has returned, once the background task
                // has finished.
                LoadingEntitiesFinished = !lLoadingFailed;
            }
        }

        /// <summary>
        /// Adds the derived columns first, because the Set methods write into them by name. It then
        /// names the tables and links them. The relation pairs the CompanyID columns of both
        /// tables, so both converted tables must contain a CompanyID column. The nested report band
        /// reads employees through the relation path "dataTableComp.CompanyEmployee".
        /// </summary>
        private void CreateDataset(bool userAbort)
        {
            _dataTableComp.Columns.Add("CompanyMainPhoneNumber", typeof(string));
            _dataTableComp.Columns.Add("CompanySecondaryPhoneNumber", typeof(string));
            _dataTableComp.Columns.Add("CompanyMainEmailAddress", typeof(string));
            _dataTableComp.Columns.Add("CompanyFax", typeof(string));
            _dataTableComp.Columns.Add("CompanyFunctionsText", typeof(string));

            _dataTableEmp.Columns.Add("EmployeeMainPhoneNumber", typeof(string));
            _dataTableEmp.Columns.Add("EmployeeSecondaryPhoneNumber", typeof(string));
            _dataTableEmp.Columns.Add("EmployeeMainEmailAddress", typeof(string));
            _dataTableEmp.Columns.Add("EmployeeFax", typeof(string));
            _dataTableEmp.Columns.Add("EmployeeDefaultFunction", typeof(string));

            SetColumnsAndNewRowValues(userAbort);

            _dataTableComp.TableName = "dataTableComp";
            _dataTableEmp.TableName = "dataTableEmp";

            _dataSetForReport.Tables.Add(_dataTableComp);
            _dataSetForReport.Tables.Add(_dataTableEmp);
            _dataSetForReport.Relations.Add("CompanyEmployee", _dataTableComp.Columns["CompanyID"], _dataTableEmp.Columns["CompanyID"]);
        }

        /// <summary>
        /// Walks every column of each table. Each column adds three progress steps while not
        /// aborted, so a company table with 20 columns gives 60 steps. The matching collection
        /// column triggers the fill method with its index. Each Set method returns the same table
        /// it was given, so reassigning the field inside the loop leaves the enumerated collection
        /// unchanged.
        /// </summary>
        private void SetColumnsAndNewRowValues(bool userAbort)
        {
            foreach (DataColumn column in _dataTableComp.Columns)
            {
                if (!userAbort)
                {
                    MessageProgress.Step();
                    if (column.ColumnName == "CompanyMailAddresses")
                    {
                        int index = _dataTableComp.Columns.IndexOf(column.ColumnName);
                        _dataTableComp = this.SetCompanyMailAddress(_dataTableComp, index);
                    }
                }

                if (!userAbort)
                {
                    MessageProgress.Step();
                    if (column.ColumnName == "CompanyTelephones")
                    {
                        int index = _dataTableComp.Columns.IndexOf(column.ColumnName);
                        _dataTableComp = this.SetCompanyTelephone(_dataTableComp, index);
                    }
                }

                if (!userAbort)
                {
                    MessageProgress.Step();
                    if (column.ColumnName == "CompanyFunctions")
                    {
                        int index = _dataTableComp.Columns.IndexOf(column.ColumnName);
                        _dataTableComp = this.SetCompanyFunctions(_dataTableComp, index);
                    }
                }
            }

            foreach (DataColumn column in _dataTableEmp.Columns)
            {
                if (!userAbort)
                {
                    MessageProgress.Step();
                    if (column.ColumnName == "EmployeeMailAddresses")
                    {
                        int index = _dataTableEmp.Columns.IndexOf(column.ColumnName);
                        _dataTableEmp = this.SetEmployeeMailAdresses(_dataTableEmp, index);
                    }
                }

                if (!userAbort)
                {
                    MessageProgress.Step();
                    if (column.ColumnName == "EmployeeTelephones")
                    {
                        int index = _dataTableEmp.Columns.IndexOf(column.ColumnName);
                        _dataTableEmp = this.SetEmployeeTelephone(_dataTableEmp, index);
                    }
                }

                if (!userAbort)
                {
                    MessageProgress.Step();
                    if (column.ColumnName == "EmployeeFunctions")
                    {
                        int index = _dataTableEmp.Columns.IndexOf(column.ColumnName);
                        _dataTableEmp = this.SetEmployeeDefaultFunction(_dataTableEmp, index);
                    }
                }
            }
        }

        /// <summary>
        /// Disables the first open form while the modal save dialog runs and re-enables it
        /// afterwards. A path is accepted when the file is new or can be opened exclusively. An
        /// existing file held open elsewhere gives a notice and sets CreateReportSuccessful to
        /// false.
        /// </summary>
        private void ShowFileDialog()
        {
            Application.OpenForms[0].Enabled = false;
            _saveFileDialogPDF.FileName = ProLocalization.resMan.GetString("AddresslistGlobal");
            _saveFileDialogPDF.DefaultExt = ProLocalization.resMan.GetString("SaveFileDialogAddressExportPdfDefaultExtension");
            _saveFileDialogPDF.Filter = ProLocalization.resMan.GetString("SaveFileDialogAddressExportPdf");


            if (_saveFileDialogPDF.ShowDialog() == DialogResult.OK)
            {
                PdfFilePath = _saveFileDialogPDF.FileName;

                // Returns false both for a locked file and for a missing one, because
                // FileMode.Open throws for a missing file. fileExists tells these two cases apart.
                bool isFileValid = TryToClosePdfFile(PdfFilePath);
                bool fileExists = File.Exists(PdfFilePath);
                if (isFileValid || !fileExists)
                {
                    FillReportFields();
                }
                else
                {
                    MessageDialog.Show(ProLocalization.resMan.GetString("NotificCantExportPdf"), ProLocalization.resMan.GetString("Notice"), MessageBoxButtons.OK);
                    CreateReportSuccessful = false;
                }
            }

            Application.OpenForms[0].Enabled = true;
        }

        /// <summary>
        /// Sets the PDF options on the given report. It then exports and moves the file inside
        /// Invoke on the first open form, so the work runs on that form's thread. It returns false
        /// only when an exception reaches the outer catch. A failed copy is logged and shown in the
        /// inner catch, and true is still returned. TempPath and PdfFilePath are taken from this
        /// instance, not from the report argument.
        /// </summary>
        public bool ExportReport(XtraReportExportPdf report)
        {
            try
            {
                PdfExportOptions pdfOptions = report.ExportOptions.Pdf;
                pdfOptions.ConvertImagesToJpeg = true;
                pdfOptions.Compressed = true;
                pdfOptions.ImageQuality = PdfJpegImageQuality.High;
                pdfOptions.NeverEmbeddedFonts = "Courier New";

                Application.OpenForms[0].Invoke(new Action(() =>
                {
                    if (String.IsNullOrWhiteSpace(TempPath))
                    {
                        // A new temp path is created only when none was given, and is stored in
                        // TempPath so later exports reuse it.
                        TempPath = Tools.FileTools.CreateGartetixXTempFolder(prefix: "Prints", removePrevious: true, extension: "pdf");
                    }

                    report.ExportToPdf(TempPath, pdfOptions);

                    try
                    {
                        if (File.Exists(TempPath))
                        {
                            // Overwrites an existing target, then deletes the temp file. If the
                            // export produced no temp file, nothing is copied and PdfFilePath is
                            // left untouched.
                            File.Copy(TempPath, PdfFilePath, true);
                            File.Delete(TempPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.StaticLogger.Log(ErrorLogLevel.Exception, this, $"Could not move {TempPath} to {PdfFilePath} for Process.Start {RightsManager.AutomaticallyOpenCreatedFile}", ex);
                        MessageDialog.Show(errorMsg: ProLocalization.resMan.GetString("CouldNotMoveFile"),
                            title: ProLocalization.resMan.GetString("PrintFailed"),
                            icon: MessageDialogIcon.Warning);
                    }
                }));

                return true;
            }
            catch (Exception exc)
            {
                ErrorLogger.StaticLogger.Log(ErrorLogLevel.Exception, this, "Error while exporting addresses.", exc);
                return false;
            }
        }

        /// <summary>
        /// Opens the file with the program the shell associates with it. This happens only when the
        /// rights setting allows it and the file exists. A start failure is logged and reported,
        /// and the exception is not thrown.
        /// </summary>
        public void StartProcess(string aPath)
        {
            if (RightsManager.AutomaticallyOpenCreatedFile)
            {
                if (File.Exists(aPath))
                {
                    try
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(aPath)
                        {
                            UseShellExecute = true
                        });
                    }
                    catch (Exception exc)
                    {
                        ErrorLogger.StaticLogger.Log(ErrorLogLevel.Exception, this, "StartProcess(string path)", exc);
                        MessageDialog.Show(ProLocalization.resMan.GetString("NotificCantOpenPdf"), ProLocalization.resMan.GetString("Notice"), MessageBoxButtons.OK);
                    }
                }
            }
        }

        private DataTable RemoveEmptyRows(DataTable dt)
        {
            for (int i = dt.Rows.Count; i > 0; i--)
            {
                MessageProgress.Step();
                DataRow row = dt.Rows[i - 1];

                int count = 0;
                for (int a = 1; a < dt.Columns.Count; a++)
                {
                    if (!string.IsNullOrWhiteSpace(row[a].ToString()))
                    {
                        break;
                    }
                    count++;
                }

                if (count == dt.Columns.Count - 1)
                {
                    dt.Rows.Remove(row);

                    MessageProgress.Step();
                }
            }
            return dt;
        }

        /// <summary>
        /// Opens the file for read/write with FileShare.None and closes it at once. True means the
        /// file exists and no other process holds it open. Any exception maps to false.
        /// </summary>
        private static bool TryToClosePdfFile(string fileName)
        {
            try
            {
                using (File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// For each row whose collection cell is exactly a HashSet&lt;EmployeeFunction&gt;, copies
        /// FunctionComplete of the first default function, or an empty string. Rows with any other
        /// cell type, such as DBNull, keep the new column at DBNull.
        /// </summary>
        private DataTable SetEmployeeDefaultFunction(DataTable dataTable, int columnIndex)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                if (row[columnIndex].GetType() == typeof(HashSet<EmployeeFunction>))
                {
                    EmployeeFunction lEmployeeFunction = ((ICollection<EmployeeFunction>)row[columnIndex]).ToList().Where(m => m.IsDefault).FirstOrDefault();
                    row["EmployeeDefaultFunction"] = lEmployeeFunction != null ? lEmployeeFunction.FunctionComplete : string.Empty;
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Same pattern for mail addresses: the first IsDefault address, or an empty string if none
        /// is marked default.
        /// </summary>
        private DataTable SetEmployeeMailAdresses(DataTable dataTable, int columnIndex)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                if (row[columnIndex].GetType() == typeof(HashSet<EmployeeMailAddress>))
                {
                    EmployeeMailAddress lEmployeeMailAddress = ((ICollection<EmployeeMailAddress>)row[columnIndex]).ToList().Where(m => m.IsDefault).FirstOrDefault();
                    row["EmployeeMainEmailAddress"] = lEmployeeMailAddress != null ? lEmployeeMailAddress.Address : string.Empty;
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Company version of the default mail lookup. Only cells of runtime type
        /// HashSet&lt;CompanyMailAddress&gt; are handled.
        /// </summary>
        private DataTable SetCompanyMailAddress(DataTable dataTable, int columnIndex)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                if (row[columnIndex].GetType() == typeof(HashSet<CompanyMailAddress>))
                {
                    CompanyMailAddress lCompanyMailAddress = ((ICollection<CompanyMailAddress>)row[columnIndex]).ToList().Where(m => m.IsDefault).FirstOrDefault();
                    row["CompanyMainEmailAddress"] = lCompanyMailAddress != null ? lCompanyMailAddress.Address : string.Empty;
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Fills three columns from one telephone list. Main is the first default number. Secondary
        /// is the first non-default number that is neither fax nor mobile. Fax is the first
        /// non-default fax. For example, {default landline A, mobile B, landline C, fax D} gives
        /// main A, secondary C and fax D. A default fax becomes the main number and leaves fax
        /// empty.
        /// </summary>
        private DataTable SetEmployeeTelephone(DataTable dataTable, int columnIndex)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                if (row[columnIndex].GetType() == typeof(HashSet<EmployeeTelephone>))
                {
                    List<EmployeeTelephone> lEmployeeTelephoneList = ((ICollection<EmployeeTelephone>)row[columnIndex]).ToList();

                    EmployeeTelephone lEmployeeMainTelephone = lEmployeeTelephoneList.Where(m => m.IsDefault).FirstOrDefault();
                    row["EmployeeMainPhoneNumber"] = lEmployeeMainTelephone != null ? lEmployeeMainTelephone.Number : string.Empty;

                    EmployeeTelephone lEmployeeSecondTelephone = lEmployeeTelephoneList.Where(m => !m.IsDefault && m.Type != PhoneNumberType.Fax && m.Type != PhoneNumberType.Mobile).FirstOrDefault();
                    row["EmployeeSecondaryPhoneNumber"] = lEmployeeSecondTelephone != null ? lEmployeeSecondTelephone.Number : string.Empty;

                    EmployeeTelephone lEmployeeFaxTelephone = lEmployeeTelephoneList.Where(wf => !wf.IsDefault && wf.Type == PhoneNumberType.Fax).FirstOrDefault();
                    row["EmployeeFax"] = lEmployeeFaxTelephone != null ? lEmployeeFaxTelephone.Number : string.Empty;
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Company version of the telephone split, with the same rules. Mobile numbers that are not
        /// default appear in none of the three columns.
        /// </summary>
        private DataTable SetCompanyTelephone(DataTable dataTable, int columnIndex)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                if (row[columnIndex].GetType() == typeof(HashSet<CompanyTelephone>))
                {
                    List<CompanyTelephone> lCompanyTelephoneList = ((ICollection<CompanyTelephone>)row[columnIndex]).ToList();

                    CompanyTelephone lCompanyMainTelephone = lCompanyTelephoneList.Where(m => m.IsDefault).FirstOrDefault();
                    row["CompanyMainPhoneNumber"] = lCompanyMainTelephone != null ? lCompanyMainTelephone.Number : string.Empty;

                    CompanyTelephone lCompanySecondTelephone = lCompanyTelephoneList.Where(m => !m.IsDefault && m.Type != PhoneNumberType.Fax && m.Type != PhoneNumberType.Mobile).FirstOrDefault();
                    row["CompanySecondaryPhoneNumber"] = lCompanySecondTelephone != null ? lCompanySecondTelephone.Number : string.Empty;

                    CompanyTelephone lCompanyFaxTelephone = lCompanyTelephoneList.Where(m => !m.IsDefault && m.Type == PhoneNumberType.Fax).FirstOrDefault();
                    row["CompanyFax"] = lCompanyFaxTelephone != null ? lCompanyFaxTelephone.Number : string.Empty;
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Builds HTML for the rich text control. The default function is shown in bold, each other
        /// function follows after a &lt;br&gt;, and each uses FunctionLong unless it is empty, then
        /// FunctionShort. A default "Roofing" with "Plumbing" gives
        /// "&lt;b&gt;Roofing&lt;/b&gt;&lt;br&gt;Plumbing" inside the font element. If no function
        /// is marked default, nothing is written, even when other functions exist.
        /// </summary>
        private DataTable SetCompanyFunctions(DataTable dataTable, int columnIndex)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                if (row[columnIndex].GetType() == typeof(HashSet<CompanyFunction>))
                {
                    string companyFunctionString = "";
                    List<CompanyFunction> lCompanyFunctionList = ((ICollection<CompanyFunction>)row[columnIndex]).ToList();
                    CompanyFunction lCompanyDefaultFunction = lCompanyFunctionList.Where(f => f.IsDefault).FirstOrDefault();

                    if (lCompanyDefaultFunction != null)
                    {
                        string lFunkt = !string.IsNullOrEmpty(lCompanyDefaultFunction.FunctionLong) ? lCompanyDefaultFunction.FunctionLong : lCompanyDefaultFunction.FunctionShort;
                        companyFunctionString += "<b>" + lFunkt + "</b>";

                        foreach (CompanyFunction lCompanyFunc in lCompanyFunctionList.Where(f => !f.IsDefault).ToList())
                        {
                            lFunkt = !string.IsNullOrEmpty(lCompanyFunc.FunctionLong) ? lCompanyFunc.FunctionLong : lCompanyFunc.FunctionShort;
                            companyFunctionString += "<br>" + lFunkt;
                        }
                    }

                    if (!String.IsNullOrEmpty(companyFunctionString))
                    {
                        row["CompanyFunctionsText"] = "<font style=\"font-family: Tahoma; font-size: 8,25pt;\">" + companyFunctionString + "</font>";
                    }
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Binds the data set to the company band and puts the filter HTML into the header rich
        /// text. Exceptions are logged and leave CreateReportSuccessful false.
        /// </summary>
        public void FillReportFields()
        {
            try
            {
                this.DetailReport.DataSource = _dataSetForReport;
                this.xrRichTextFilter.Html = _filterText;
                CreateReportSuccessful = true;
            }
            catch (Exception ex)
            {
                ErrorLogger.StaticLogger.Log(ErrorLogLevel.Exception, "FillReportFields", "Error adding datasource to detail report", ex);
                CreateReportSuccessful = false;
            }
        }

        /// <summary>
        /// Suppresses an employee band whose current row is missing or whose first column converts
        /// to an empty string.
        /// </summary>
        private void Detail2_BeforePrint(object sender, CancelEventArgs e)
        {
            DataRowView lRowView = (DataRowView)this.DetailReport1.GetCurrentRow();
            if (lRowView == null || lRowView[0].ToString() == string.Empty)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shows the functions caption only when the company's raw CompanyFunctions collection has
        /// at least one entry. This collection is the object column left in the company table by
        /// the converter.
        /// </summary>
        private void xrLabelGewerkeTitle_BeforePrint(object sender, CancelEventArgs e)
        {
            ICollection<CompanyFunction> lCompanyFunctions = (ICollection<CompanyFunction>)((DataRowView)this.DetailReport.GetCurrentRow())["CompanyFunctions"];
            if (lCompanyFunctions.ToList().Any())
            {
                ((XRLabel)sender).Visible = true;
            }
            else
            {
                ((XRLabel)sender).Visible = false;
            }
        }

        /// <summary>
        /// Hides the URL caption when the company has no homepage text, so captions never stand
        /// next to blank values. The other caption handlers below follow the same pattern against
        /// their own column.
        /// </summary>
        private void xrLabelUrl_BeforePrint(object sender, CancelEventArgs e)
        {
            object value = ((DataRowView)this.DetailReport.GetCurrentRow())["CompanyHomepage"];

            if (String.IsNullOrWhiteSpace((string)value))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        private void xrLabelEMail_BeforePrint(object sender, CancelEventArgs e)
        {
            object value = ((DataRowView)this.DetailReport.GetCurrentRow())["CompanyMainEmailAddress"];

            if (String.IsNullOrWhiteSpace((string)value))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        private void xrLabelFax_BeforePrint(object sender, CancelEventArgs e)
        {
            object value = ((DataRowView)this.DetailReport.GetCurrentRow())["CompanyFax"];

            if (String.IsNullOrWhiteSpace((string)value))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        private void xrLabelPhone2_BeforePrint(object sender, CancelEventArgs e)
        {
            object value = ((DataRowView)this.DetailReport.GetCurrentRow())["CompanySecondaryPhoneNumber"];

            if (String.IsNullOrWhiteSpace((string)value))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        private void xrLabelPhoneMain_BeforePrint(object sender, CancelEventArgs e)
        {
            object value = ((DataRowView)this.DetailReport.GetCurrentRow())["CompanyMainPhoneNumber"];

            if (String.IsNullOrWhiteSpace((string)value))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        /// <summary>
        /// Employee captions read the current row of the nested employee band, not the company
        /// band.
        /// </summary>
        private void xrLabelPhoneMainEmp_BeforePrint(object sender, CancelEventArgs e)
        {
            object value = ((DataRowView)this.DetailReport1.GetCurrentRow())["EmployeeMainPhoneNumber"];

            if (String.IsNullOrWhiteSpace((string)value))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        private void xrLabelPhone2Emp_BeforePrint(object sender, CancelEventArgs e)
        {
            object value = ((DataRowView)this.DetailReport1.GetCurrentRow())["EmployeeSecondaryPhoneNumber"];

            if (String.IsNullOrWhiteSpace((string)value))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        private void xrLabelFaxEmp_BeforePrint(object sender, CancelEventArgs e)
        {
            object value = ((DataRowView)this.DetailReport1.GetCurrentRow())["EmployeeFax"];

            if (String.IsNullOrWhiteSpace((string)value))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        private void xrLabelEMailEmp_BeforePrint(object sender, CancelEventArgs e)
        {
            object value = ((DataRowView)this.DetailReport1.GetCurrentRow())["EmployeeMainEmailAddress"];

            if (String.IsNullOrWhiteSpace((string)value))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        private void xrLabelEmployeeDepartment_BeforePrint(object sender, CancelEventArgs e)
        {
            // Uses ToString instead of a string cast. A DBNull department therefore reads as an
            // empty string and hides the caption.
            object value = ((DataRowView)this.DetailReport1.GetCurrentRow())["EmployeeDepartment"];

            if (String.IsNullOrWhiteSpace(value.ToString()))
            {
                ((XRLabel)sender).Visible = false;
            }
            else
            {
                ((XRLabel)sender).Visible = true;
            }
        }

        /// <summary>
        /// Disposes the designer container when it exists, then lets XtraReport release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout in tenths of a millimetre at 254 dpi on an A4 page. The top Detail band
        /// holds the title and the filter text. DetailReport is bound to "dataTableComp" and nests
        /// DetailReport1, which is bound to the "CompanyEmployee" relation. All BeforePrint
        /// handlers are attached here, and label bindings use column names that CreateDataset and
        /// DataTableConverter must supply. The caption texts set here are defaults that
        /// InitializeLanguage replaces.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XtraReportExportPdf));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrRichTextFilter = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelAddressbookCentral = new DevExpress.XtraReports.UI.XRLabel();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrRichText1 = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelGewerkeTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel31 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel30 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel29 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel28 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel27 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel26 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel23 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel22 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel21 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel18 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelCompany = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelUrl = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEMail = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelFax = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPhone2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPhoneMain = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel7 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel6 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabelEmployeeFunction = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEmployeeDepartment = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel25 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel24 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEmployeeShort = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEmployeeLongName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPerson = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelEMailEmp = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelFaxEmp = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPhone2Emp = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPhoneMainEmp = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel5 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel4 = new DevExpress.XtraReports.UI.XRLabel();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.xrSubreportPageHeader = new DevExpress.XtraReports.UI.XRSubreport();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrRichTextFilter,
            this.xrLabelAddressbookCentral});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 152.7303F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrRichTextFilter
            // 
            this.xrRichTextFilter.CanShrink = true;
            this.xrRichTextFilter.Dpi = 254F;
            this.xrRichTextFilter.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrRichTextFilter.LocationFloat = new DevExpress.Utils.PointFloat(0F, 90.07695F);
            this.xrRichTextFilter.Name = "xrRichTextFilter";
            this.xrRichTextFilter.SerializableRtfString = resources.GetString("xrRichTextFilter.SerializableRtfString");
            this.xrRichTextFilter.SizeF = new System.Drawing.SizeF(1760F, 37.25337F);
            // 
            // xrLabelAddressbookCentral
            // 
            this.xrLabelAddressbookCentral.Dpi = 254F;
            this.xrLabelAddressbookCentral.Font = new DevExpress.Drawing.DXFont("Tahoma", 15.75F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrLabelAddressbookCentral.LocationFloat = new DevExpress.Utils.PointFloat(0.0001614888F, 0F);
            this.xrLabelAddressbookCentral.Name = "xrLabelAddressbookCentral";
            this.xrLabelAddressbookCentral.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelAddressbookCentral.SizeF = new System.Drawing.SizeF(1760F, 58.42F);
            this.xrLabelAddressbookCentral.StylePriority.UseFont = false;
            this.xrLabelAddressbookCentral.Text = "Central Addressbook";
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 127F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 84F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1,
            this.DetailReport1});
            this.DetailReport.DataMember = "dataTableComp";
            this.DetailReport.Dpi = 254F;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrRichText1,
            this.xrLabelGewerkeTitle,
            this.xrLabel31,
            this.xrLabel30,
            this.xrLabel29,
            this.xrLabel28,
            this.xrLabel27,
            this.xrLabel26,
            this.xrLabel23,
            this.xrLabel22,
            this.xrLabel21,
            this.xrLabel18,
            this.xrLabelCompany,
            this.xrLine1,
            this.xrLabelUrl,
            this.xrLabelEMail,
            this.xrLabelFax,
            this.xrLabelPhone2,
            this.xrLabelPhoneMain,
            this.xrLabel7,
            this.xrLabel6,
            this.xrLabel1});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 187.9602F;
            this.Detail1.KeepTogether = true;
            this.Detail1.Name = "Detail1";
            // 
            // xrRichText1
            // 
            this.xrRichText1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Html", null, "dataTableComp.CompanyFunctionsText")});
            this.xrRichText1.Dpi = 254F;
            this.xrRichText1.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrRichText1.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 154.9402F);
            this.xrRichText1.Name = "xrRichText1";
            this.xrRichText1.SerializableRtfString = resources.GetString("xrRichText1.SerializableRtfString");
            this.xrRichText1.SizeF = new System.Drawing.SizeF(607.3685F, 22.86005F);
            // 
            // xrLabelGewerkeTitle
            // 
            this.xrLabelGewerkeTitle.Dpi = 254F;
            this.xrLabelGewerkeTitle.LocationFloat = new DevExpress.Utils.PointFloat(893.3414F, 152.4001F);
            this.xrLabelGewerkeTitle.Name = "xrLabelGewerkeTitle";
            this.xrLabelGewerkeTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelGewerkeTitle.SizeF = new System.Drawing.SizeF(259.2906F, 25.40005F);
            this.xrLabelGewerkeTitle.Text = "Funktionen :";
            this.xrLabelGewerkeTitle.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelGewerkeTitle_BeforePrint);
            // 
            // xrLabel31
            // 
            this.xrLabel31.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel31.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyCountryForDataBinding")});
            this.xrLabel31.Dpi = 254F;
            this.xrLabel31.LocationFloat = new DevExpress.Utils.PointFloat(301.642F, 127F);
            this.xrLabel31.Name = "xrLabel31";
            this.xrLabel31.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel31.SizeF = new System.Drawing.SizeF(243.3912F, 25.39999F);
            this.xrLabel31.StylePriority.UseBorders = false;
            // 
            // xrLabel30
            // 
            this.xrLabel30.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyStateForDataBinding")});
            this.xrLabel30.Dpi = 254F;
            this.xrLabel30.LocationFloat = new DevExpress.Utils.PointFloat(545.0332F, 127F);
            this.xrLabel30.Name = "xrLabel30";
            this.xrLabel30.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel30.SizeF = new System.Drawing.SizeF(348.3081F, 25.4001F);
            // 
            // xrLabel29
            // 
            this.xrLabel29.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyCountry")});
            this.xrLabel29.Dpi = 254F;
            this.xrLabel29.LocationFloat = new DevExpress.Utils.PointFloat(185.2168F, 127F);
            this.xrLabel29.Name = "xrLabel29";
            this.xrLabel29.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel29.SizeF = new System.Drawing.SizeF(116.4252F, 25.39999F);
            // 
            // xrLabel28
            // 
            this.xrLabel28.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyCity")});
            this.xrLabel28.Dpi = 254F;
            this.xrLabel28.LocationFloat = new DevExpress.Utils.PointFloat(337.8201F, 101.6F);
            this.xrLabel28.Name = "xrLabel28";
            this.xrLabel28.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel28.SizeF = new System.Drawing.SizeF(555.5213F, 25.4001F);
            this.xrLabel28.Text = "xrLabel28";
            // 
            // xrLabel27
            // 
            this.xrLabel27.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyPostalCode")});
            this.xrLabel27.Dpi = 254F;
            this.xrLabel27.LocationFloat = new DevExpress.Utils.PointFloat(185.2168F, 101.6F);
            this.xrLabel27.Name = "xrLabel27";
            this.xrLabel27.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel27.SizeF = new System.Drawing.SizeF(150.7999F, 25.40001F);
            this.xrLabel27.Text = "xrLabel27";
            // 
            // xrLabel26
            // 
            this.xrLabel26.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyAddress")});
            this.xrLabel26.Dpi = 254F;
            this.xrLabel26.LocationFloat = new DevExpress.Utils.PointFloat(185.2168F, 76.20005F);
            this.xrLabel26.Name = "xrLabel26";
            this.xrLabel26.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel26.SizeF = new System.Drawing.SizeF(708.1246F, 25.40009F);
            this.xrLabel26.Text = "xrLabel26";
            // 
            // xrLabel23
            // 
            this.xrLabel23.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyHomepage")});
            this.xrLabel23.Dpi = 254F;
            this.xrLabel23.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 127.0001F);
            this.xrLabel23.Name = "xrLabel23";
            this.xrLabel23.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel23.SizeF = new System.Drawing.SizeF(607.3689F, 25.40002F);
            this.xrLabel23.Text = "xrLabel23";
            // 
            // xrLabel22
            // 
            this.xrLabel22.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyFax")});
            this.xrLabel22.Dpi = 254F;
            this.xrLabel22.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 76.20005F);
            this.xrLabel22.Name = "xrLabel22";
            this.xrLabel22.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel22.SizeF = new System.Drawing.SizeF(607.3685F, 25.40002F);
            this.xrLabel22.Text = "xrLabel22";
            // 
            // xrLabel21
            // 
            this.xrLabel21.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanySecondaryPhoneNumber")});
            this.xrLabel21.Dpi = 254F;
            this.xrLabel21.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 50.80003F);
            this.xrLabel21.Name = "xrLabel21";
            this.xrLabel21.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel21.SizeF = new System.Drawing.SizeF(607.3685F, 25.40001F);
            this.xrLabel21.Text = "xrLabel21";
            // 
            // xrLabel18
            // 
            this.xrLabel18.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyShort")});
            this.xrLabel18.Dpi = 254F;
            this.xrLabel18.LocationFloat = new DevExpress.Utils.PointFloat(185.2083F, 25.40002F);
            this.xrLabel18.Name = "xrLabel18";
            this.xrLabel18.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel18.SizeF = new System.Drawing.SizeF(708.1245F, 25.4001F);
            this.xrLabel18.Text = "xrLabel18";
            // 
            // xrLabelCompany
            // 
            this.xrLabelCompany.Dpi = 254F;
            this.xrLabelCompany.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrLabelCompany.LocationFloat = new DevExpress.Utils.PointFloat(0F, 25.40002F);
            this.xrLabelCompany.Name = "xrLabelCompany";
            this.xrLabelCompany.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelCompany.SizeF = new System.Drawing.SizeF(177.2666F, 25.4F);
            this.xrLabelCompany.StylePriority.UseFont = false;
            this.xrLabelCompany.Text = "Company:";
            // 
            // xrLine1
            // 
            this.xrLine1.Dpi = 254F;
            this.xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0.0001614888F, 0F);
            this.xrLine1.Name = "xrLine1";
            this.xrLine1.SizeF = new System.Drawing.SizeF(1760F, 21.37833F);
            // 
            // xrLabelUrl
            // 
            this.xrLabelUrl.Dpi = 254F;
            this.xrLabelUrl.LocationFloat = new DevExpress.Utils.PointFloat(893.3412F, 127.0001F);
            this.xrLabelUrl.Name = "xrLabelUrl";
            this.xrLabelUrl.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelUrl.SizeF = new System.Drawing.SizeF(259.2903F, 25.40002F);
            this.xrLabelUrl.Text = "URL:";
            this.xrLabelUrl.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelUrl_BeforePrint);
            // 
            // xrLabelEMail
            // 
            this.xrLabelEMail.Dpi = 254F;
            this.xrLabelEMail.LocationFloat = new DevExpress.Utils.PointFloat(893.3412F, 101.6001F);
            this.xrLabelEMail.Name = "xrLabelEMail";
            this.xrLabelEMail.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEMail.SizeF = new System.Drawing.SizeF(259.2903F, 25.40002F);
            this.xrLabelEMail.Text = "E-Mail:";
            this.xrLabelEMail.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelEMail_BeforePrint);
            // 
            // xrLabelFax
            // 
            this.xrLabelFax.Dpi = 254F;
            this.xrLabelFax.LocationFloat = new DevExpress.Utils.PointFloat(893.3414F, 76.19997F);
            this.xrLabelFax.Name = "xrLabelFax";
            this.xrLabelFax.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelFax.SizeF = new System.Drawing.SizeF(259.29F, 25.40002F);
            this.xrLabelFax.Text = "Fax:";
            this.xrLabelFax.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelFax_BeforePrint);
            // 
            // xrLabelPhone2
            // 
            this.xrLabelPhone2.Dpi = 254F;
            this.xrLabelPhone2.LocationFloat = new DevExpress.Utils.PointFloat(893.3414F, 50.80003F);
            this.xrLabelPhone2.Name = "xrLabelPhone2";
            this.xrLabelPhone2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPhone2.SizeF = new System.Drawing.SizeF(259.2902F, 25.40002F);
            this.xrLabelPhone2.Text = "Phone 2:";
            this.xrLabelPhone2.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelPhone2_BeforePrint);
            // 
            // xrLabelPhoneMain
            // 
            this.xrLabelPhoneMain.Dpi = 254F;
            this.xrLabelPhoneMain.LocationFloat = new DevExpress.Utils.PointFloat(893.3414F, 25.40002F);
            this.xrLabelPhoneMain.Name = "xrLabelPhoneMain";
            this.xrLabelPhoneMain.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPhoneMain.SizeF = new System.Drawing.SizeF(259.2902F, 25.40002F);
            this.xrLabelPhoneMain.Text = "Phone Main:";
            this.xrLabelPhoneMain.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelPhoneMain_BeforePrint);
            // 
            // xrLabel7
            // 
            this.xrLabel7.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyMainPhoneNumber")});
            this.xrLabel7.Dpi = 254F;
            this.xrLabel7.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 25.40002F);
            this.xrLabel7.Name = "xrLabel7";
            this.xrLabel7.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel7.SizeF = new System.Drawing.SizeF(607.3685F, 25.40001F);
            this.xrLabel7.Text = "xrLabel7";
            // 
            // xrLabel6
            // 
            this.xrLabel6.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyMainEmailAddress")});
            this.xrLabel6.Dpi = 254F;
            this.xrLabel6.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 101.6F);
            this.xrLabel6.Name = "xrLabel6";
            this.xrLabel6.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel6.SizeF = new System.Drawing.SizeF(607.3685F, 25.40001F);
            this.xrLabel6.Text = "xrLabel6";
            // 
            // xrLabel1
            // 
            this.xrLabel1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyLong")});
            this.xrLabel1.Dpi = 254F;
            this.xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(185.2168F, 50.79995F);
            this.xrLabel1.Name = "xrLabel1";
            this.xrLabel1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel1.SizeF = new System.Drawing.SizeF(708.1246F, 25.4001F);
            this.xrLabel1.Text = "xrLabel1";
            // 
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2});
            this.DetailReport1.DataMember = "dataTableComp.CompanyEmployee";
            this.DetailReport1.Dpi = 254F;
            this.DetailReport1.Level = 0;
            this.DetailReport1.Name = "DetailReport1";
            // 
            // Detail2
            // 
            this.Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelEmployeeFunction,
            this.xrLabelEmployeeDepartment,
            this.xrLabel25,
            this.xrLabel24,
            this.xrLabelEmployeeShort,
            this.xrLabelEmployeeLongName,
            this.xrLabelPerson,
            this.xrLine2,
            this.xrLabelEMailEmp,
            this.xrLabelFaxEmp,
            this.xrLabelPhone2Emp,
            this.xrLabelPhoneMainEmp,
            this.xrLabel5,
            this.xrLabel4});
            this.Detail2.Dpi = 254F;
            this.Detail2.HeightF = 160.02F;
            this.Detail2.KeepTogether = true;
            this.Detail2.Name = "Detail2";
            this.Detail2.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.Detail2_BeforePrint);
            // 
            // xrLabelEmployeeFunction
            // 
            this.xrLabelEmployeeFunction.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeDefaultFunction")});
            this.xrLabelEmployeeFunction.Dpi = 254F;
            this.xrLabelEmployeeFunction.LocationFloat = new DevExpress.Utils.PointFloat(337.8203F, 101.6F);
            this.xrLabelEmployeeFunction.Name = "xrLabelEmployeeFunction";
            this.xrLabelEmployeeFunction.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEmployeeFunction.SizeF = new System.Drawing.SizeF(555.5215F, 25.40009F);
            this.xrLabelEmployeeFunction.Text = "xrLabelEmployeeFunction";
            // 
            // xrLabelEmployeeDepartment
            // 
            this.xrLabelEmployeeDepartment.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeDepartment")});
            this.xrLabelEmployeeDepartment.Dpi = 254F;
            this.xrLabelEmployeeDepartment.LocationFloat = new DevExpress.Utils.PointFloat(337.8203F, 76.20005F);
            this.xrLabelEmployeeDepartment.Name = "xrLabelEmployeeDepartment";
            this.xrLabelEmployeeDepartment.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEmployeeDepartment.SizeF = new System.Drawing.SizeF(555.513F, 25.40002F);
            this.xrLabelEmployeeDepartment.Text = "xrLabelEmployeeDepartment";
            this.xrLabelEmployeeDepartment.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelEmployeeDepartment_BeforePrint);
            // 
            // xrLabel25
            // 
            this.xrLabel25.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeFax")});
            this.xrLabel25.Dpi = 254F;
            this.xrLabel25.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 76.20005F);
            this.xrLabel25.Name = "xrLabel25";
            this.xrLabel25.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel25.SizeF = new System.Drawing.SizeF(607.3682F, 25.4F);
            this.xrLabel25.Text = "xrLabel25";
            // 
            // xrLabel24
            // 
            this.xrLabel24.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeSecondaryPhoneNumber")});
            this.xrLabel24.Dpi = 254F;
            this.xrLabel24.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 50.80003F);
            this.xrLabel24.Name = "xrLabel24";
            this.xrLabel24.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel24.SizeF = new System.Drawing.SizeF(607.3682F, 25.40002F);
            this.xrLabel24.Text = "xrLabel24";
            // 
            // xrLabelEmployeeShort
            // 
            this.xrLabelEmployeeShort.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeShort")});
            this.xrLabelEmployeeShort.Dpi = 254F;
            this.xrLabelEmployeeShort.LocationFloat = new DevExpress.Utils.PointFloat(337.8203F, 25.40002F);
            this.xrLabelEmployeeShort.Name = "xrLabelEmployeeShort";
            this.xrLabelEmployeeShort.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEmployeeShort.SizeF = new System.Drawing.SizeF(555.5217F, 25.40001F);
            this.xrLabelEmployeeShort.Text = "xrLabelEmployeeShort";
            // 
            // xrLabelEmployeeLongName
            // 
            this.xrLabelEmployeeLongName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeLongName")});
            this.xrLabelEmployeeLongName.Dpi = 254F;
            this.xrLabelEmployeeLongName.LocationFloat = new DevExpress.Utils.PointFloat(337.8203F, 50.80003F);
            this.xrLabelEmployeeLongName.Name = "xrLabelEmployeeLongName";
            this.xrLabelEmployeeLongName.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEmployeeLongName.SizeF = new System.Drawing.SizeF(555.5217F, 25.4F);
            // 
            // xrLabelPerson
            // 
            this.xrLabelPerson.Dpi = 254F;
            this.xrLabelPerson.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrLabelPerson.LocationFloat = new DevExpress.Utils.PointFloat(185.2169F, 25.40002F);
            this.xrLabelPerson.Name = "xrLabelPerson";
            this.xrLabelPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPerson.SizeF = new System.Drawing.SizeF(150.7998F, 25.4F);
            this.xrLabelPerson.StylePriority.UseFont = false;
            this.xrLabelPerson.Text = "Person:";
            // 
            // xrLine2
            // 
            this.xrLine2.Dpi = 254F;
            this.xrLine2.LocationFloat = new DevExpress.Utils.PointFloat(119.0716F, 0F);
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.SizeF = new System.Drawing.SizeF(1640.928F, 24.02419F);
            // 
            // xrLabelEMailEmp
            // 
            this.xrLabelEMailEmp.Dpi = 254F;
            this.xrLabelEMailEmp.LocationFloat = new DevExpress.Utils.PointFloat(893.342F, 101.6001F);
            this.xrLabelEMailEmp.Name = "xrLabelEMailEmp";
            this.xrLabelEMailEmp.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEMailEmp.SizeF = new System.Drawing.SizeF(259.2894F, 25.4F);
            this.xrLabelEMailEmp.Text = "E-Mail";
            this.xrLabelEMailEmp.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelEMailEmp_BeforePrint);
            // 
            // xrLabelFaxEmp
            // 
            this.xrLabelFaxEmp.Dpi = 254F;
            this.xrLabelFaxEmp.LocationFloat = new DevExpress.Utils.PointFloat(893.3419F, 76.20005F);
            this.xrLabelFaxEmp.Name = "xrLabelFaxEmp";
            this.xrLabelFaxEmp.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelFaxEmp.SizeF = new System.Drawing.SizeF(259.29F, 25.4F);
            this.xrLabelFaxEmp.Text = "Fax";
            this.xrLabelFaxEmp.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelFaxEmp_BeforePrint);
            // 
            // xrLabelPhone2Emp
            // 
            this.xrLabelPhone2Emp.Dpi = 254F;
            this.xrLabelPhone2Emp.LocationFloat = new DevExpress.Utils.PointFloat(893.342F, 50.80003F);
            this.xrLabelPhone2Emp.Name = "xrLabelPhone2Emp";
            this.xrLabelPhone2Emp.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPhone2Emp.SizeF = new System.Drawing.SizeF(259.2896F, 25.4F);
            this.xrLabelPhone2Emp.Text = "Phone 2";
            this.xrLabelPhone2Emp.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelPhone2Emp_BeforePrint);
            // 
            // xrLabelPhoneMainEmp
            // 
            this.xrLabelPhoneMainEmp.Dpi = 254F;
            this.xrLabelPhoneMainEmp.LocationFloat = new DevExpress.Utils.PointFloat(893.3419F, 25.40002F);
            this.xrLabelPhoneMainEmp.Name = "xrLabelPhoneMainEmp";
            this.xrLabelPhoneMainEmp.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPhoneMainEmp.SizeF = new System.Drawing.SizeF(259.2894F, 25.4F);
            this.xrLabelPhoneMainEmp.Text = "Phone Main";
            this.xrLabelPhoneMainEmp.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelPhoneMainEmp_BeforePrint);
            // 
            // xrLabel5
            // 
            this.xrLabel5.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeMainPhoneNumber")});
            this.xrLabel5.Dpi = 254F;
            this.xrLabel5.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 25.40002F);
            this.xrLabel5.Name = "xrLabel5";
            this.xrLabel5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel5.SizeF = new System.Drawing.SizeF(607.3682F, 25.40002F);
            this.xrLabel5.Text = "xrLabel5";
            // 
            // xrLabel4
            // 
            this.xrLabel4.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeMainEmailAddress")});
            this.xrLabel4.Dpi = 254F;
            this.xrLabel4.LocationFloat = new DevExpress.Utils.PointFloat(1152.632F, 101.6001F);
            this.xrLabel4.Name = "xrLabel4";
            this.xrLabel4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel4.SizeF = new System.Drawing.SizeF(607.3682F, 25.40002F);
            this.xrLabel4.Text = "xrLabel4";
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrSubreportPageHeader});
            this.PageHeader.Dpi = 254F;
            this.PageHeader.HeightF = 63.71164F;
            this.PageHeader.Name = "PageHeader";
            // 
            // xrSubreportPageHeader
            // 
            this.xrSubreportPageHeader.Dpi = 254F;
            this.xrSubreportPageHeader.LocationFloat = new DevExpress.Utils.PointFloat(0.0001614888F, 0F);
            this.xrSubreportPageHeader.Name = "xrSubreportPageHeader";
            this.xrSubreportPageHeader.SizeF = new System.Drawing.SizeF(1760F, 63.71164F);
            // 
            // XtraReportExportPdf
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.DetailReport,
            this.PageHeader});
            this.DataSourceSchema = resources.GetString("$this.DataSourceSchema");
            this.Dpi = 254F;
            this.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.Margins = new DevExpress.Drawing.DXMargins(200F, 140F, 127F, 84F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
    }
}
