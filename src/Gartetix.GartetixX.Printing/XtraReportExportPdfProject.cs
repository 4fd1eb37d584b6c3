/*
 * Builds a project address book as a DevExpress report and exports it to PDF. The constructor
 * resolves which company and employee project records to include, then PrepareReport loads them
 * with Entity Framework on a background task while a progress dialog runs on the UI thread. On
 * that task it also sets up the header and footer sub-reports and fonts, flattens the entities
 * into two DataTables, adds derived phone, mail, fax and function columns, and links the tables
 * with a relation named "CompanyEmployee". If loading succeeded, a save dialog picks the target
 * path and FillReportFields binds the DataSet. The caller can then use ExportReport and
 * StartProcess to write and open the file, while BeforePrint handlers hide captions whose values
 * are blank.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing.Printing;
using Gartetix.GartetixX;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Tools;
using Gartetix.GartetixX.Log;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace Gartetix.GartetixX.Printing
{
    public partial class XtraReportExportPdfProject : XtraReport
    {
        #region Variables

        /// <summary>
        /// Company project records loaded in PrepareReport; the data table rows are built from
        /// them.
        /// </summary>
        private List<CompanyProjectData> _companyListProject = new List<CompanyProjectData>();
        /// <summary>
        /// Employee project records loaded in PrepareReport. SetEmployeeDefaultFunction also looks
        /// employees up here by EmployeeProjectDataID, so it has to be filled before the data
        /// tables are built.
        /// </summary>
        private List<EmployeeProjectData> _employeeListProject = new List<EmployeeProjectData>();
        private Project _project = null;
        /// <summary>
        /// Company rows; the name "dataTableComp" given in CreateDatasetProject must match the
        /// DataMember and binding paths set in the designer.
        /// </summary>
        private DataTable _dataTableComp = new DataTable();
        /// <summary>
        /// Employee rows; the relation to the company table nests them under each company in the
        /// report.
        /// </summary>
        private DataTable _dataTableEmp = new DataTable();
        /// <summary>
        /// Becomes the DetailReport data source in FillReportFields, and only once a target file
        /// has been chosen.
        /// </summary>
        private DataSet _dataSetForReport = new DataSet();
        private SaveFileDialog _saveFileDialogPDF = new SaveFileDialog();
        /// <summary>
        /// HTML that FillReportFields puts into the filter rich text box.
        /// </summary>
        private string _filterText = "";
        /// <summary>
        /// When true, disabled companies and employees are included rather than filtered out, both
        /// in the constructor and in PrepareReport.
        /// </summary>
        private bool _exportDisabled;
        /// <summary>
        /// Set by PrepareReport to the opposite of its failure flag; the constructor opens the save
        /// dialog only when it is true.
        /// </summary>
        public bool LoadingEntitiesFinished;
        /// <summary>
        /// Set true only by FillReportFields. The data-building steps and the file check set it
        /// false when they fail.
        /// </summary>
        public bool CreateReportSuccessful;
        /// <summary>
        /// Target path chosen in the save dialog. ExportReport copies the temporary export over
        /// this path.
        /// </summary>
        public string PdfFilePath;
        /// <summary>
        /// Where ExportReport writes the PDF first. When it is empty, a folder is created at export
        /// time.
        /// </summary>
        public string TempPath;
        private CurrentUserEnvironment _environment;
        private LicenceCoreData _licence;
        private ReportCollectionSetting _reportCollectionSetting;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs and loads the report in one go. When it returns, either
        /// LoadingEntitiesFinished is false, or the save dialog has run and CreateReportSuccessful
        /// shows whether the data source was bound. aProject must not be null, because its
        /// ProjectID is read in the queries below.
        /// </summary>
        public XtraReportExportPdfProject(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, bool aExportDisabled, List<int> aCompIdList, List<int> aEmpIdList, string aFilterText, Project aProject, ReportCollectionSetting aSetting, string aTempPath = "")
        {
            // Must run before InitializeLanguage, because the labels it localizes are created
            // here.
            InitializeComponent();
            InitializeLanguage();
            _environment = aEnvironment;
            _licence = aLicence;
            _exportDisabled = aExportDisabled;
            _filterText = aFilterText;
            TempPath = aTempPath;
            // A null company list means the whole project is exported. In that case the employee
            // list is rebuilt too, and any employee list that was passed in is ignored. When a
            // company list is given, the employee list is used as it is and may be null, in which
            // case PrepareReport loads no employees.
            if (aCompIdList == null)
            {
                aCompIdList = new List<int>();
                aEmpIdList = new List<int>();
                using (var databaseContext = CurrentState.GetDefaultEntities())
                {
                    if (_exportDisabled)
                    {
                        // Includes every company record of the project, disabled ones too, and
                        // every employee whose company is selected and not deleted.
                        aCompIdList.AddRange(databaseContext.CompanyProjectData
                            .Where(c => c.ProjectID == aProject.ProjectID).Select(x => x.CompanyProjectDataID));
                        aEmpIdList.AddRange(databaseContext.EmployeeProjectData.Where(e => !e.CompanyProjectData.IsDeleted
                                                                                           && aCompIdList.Contains(e.CompanyProjectDataID))
                            .Select(e => e.EmployeeProjectDataID));
                    }
                    else
                    {
                        // Same selection, but disabled companies and disabled employees are left
                        // out.
                        aCompIdList.AddRange(databaseContext.CompanyProjectData
                            .Where(x => !x.CompanyIsDisabled && x.ProjectID == aProject.ProjectID).Select(x => x.CompanyProjectDataID));
                        aEmpIdList.AddRange(databaseContext.EmployeeProjectData.Where(e => !e.EmployeeIsDisabled && !e.CompanyProjectData.IsDeleted
                                                                                           && aCompIdList.Contains(e.CompanyProjectDataID))
                            .Select(e => e.EmployeeProjectDataID));
                    }
                }
            }

            // Assigned before PrepareReport because the background task reads _project and
            // _reportCollectionSetting.
            _project = aProject;
            _reportCollectionSetting = aSetting;
            // The lists here are either the ones passed in or the ones just built from the
            // database.
            PrepareReport(aCompIdList, aEmpIdList);
            if (LoadingEntitiesFinished)
            {
                // Runs only after loading succeeded. A failed load or a user cancel therefore
                // never shows the dialog.
                ShowFileDialog();
            }
        }

        /// <summary>
        /// Replaces the designer's fixed caption texts with texts from the localization resources.
        /// Employee and company captions share the same resource keys.
        /// </summary>
        private void InitializeLanguage()
        {
            xrLabelAddressbookProject.Text = ProLocalization.resMan.GetString("AddressbookProject");
// The department and function labels below are data-bound, so the text set here is what shows in
// the designer and appears only until a binding supplies a value.
xrLabelProjectNameLabel.Text = ProLocalization.resMan.GetString("Project");
            xrLabelCompany.Text = ProLocalization.resMan.GetString("PdfExportCompany");
            xrLabelPhoneMain.Text = ProLocalization.resMan.GetString("PdfExportPhoneMain");
            xrLabelPhone2.Text = ProLocalization.resMan.GetString("PdfExportPhone2");
            xrLabelFax.Text = ProLocalization.resMan.GetString("PdfExportFax");
            xrLabelEMail.Text = ProLocalization.resMan.GetString("PdfExportEMail");
            xrLabelUrl.Text = ProLocalization.resMan.GetString("PdfExportHomepage");
            xrLabelPerson.Text = ProLocalization.resMan.GetString("PdfExportPerson");
            xrLabelPhoneMainEmp.Text = ProLocalization.resMan.GetString("PdfExportPhoneMain");
            xrLabelPhone2Emp.Text = ProLocalization.resMan.GetString("PdfExportPhone2");
            xrLabelFaxEmp.Text = ProLocalization.resMan.GetString("PdfExportFax");
            xrLabelEMailEmp.Text = ProLocalization.resMan.GetString("PdfExportEMail");
xrLabelEmployeeDepartment.Text = ProLocalization.resMan.GetString("Department");
            xrLabelEmployeeFunction.Text = ProLocalization.resMan.GetString("Function");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads all report data on a thread-pool task while the calling thread shows the progress
        /// dialog. It must be called on a thread that has a SynchronizationContext, because
        /// TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException when
        /// there is none. Failures are logged and recorded in lLoadingFailed rather than rethrown.
        /// </summary>
        public void PrepareReport(List<int> aCompIdListProject, List<int> aEmpIdListProject)
        {
            // Captured here, on the calling thread, so that the continuation can hide the progress
            // dialog on the UI thread.
            TaskScheduler lUiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // Read by the task and set only after MessageProgress.Show returns. The task therefore
            // checks whatever value the flag has at the moment it reaches each check.
            var lUserAbort = false;
            var lLoadingFailed = false;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ReportCollection rc;
                    using (var entities = CurrentState.GetDefaultEntities())
                    {
                        // 254 dots per inch matches the tenths-of-a-millimetre unit that the
                        // designer uses for every band and control.
                        this.Dpi = 254;
                        // The entities are only read and never saved here, so change tracking is
                        // turned off.
                        entities.Configuration.AutoDetectChangesEnabled = false;
                        // Can yield null. The logo sub-report below falls back to 0 for the
                        // collection ID in that case.
                        rc = entities.ReportCollections.FirstOrDefault(s => s.ReportCollectionID == _reportCollectionSetting.ReportCollectionSettingID);

                        Status_ReportCollectionSettingTemplateRefresh status = default;
                        XControllerRefreshEntity.RefreshReportCollectionSettingTemplates(_environment, entities, _reportCollectionSetting, ref status);

                        // Content width is 1760 minus the right margin. With the designer margins
                        // that is 1760 − 140 = 1620 report units. 1760 itself is the A4 width of
                        // 2100 minus the left margin of 200 and the right margin of 140.
                        SubReport_PageHeader subRepHeader = new SubReport_PageHeader(
                            aEnvironment: _environment,
                            aLicence: _licence,
                            aTemplateHeader: _reportCollectionSetting.TemplateHeaderFooter,
                            aReportPageContentWidth: 1760f - Margins.Right,
                            aDpiSetting: Dpi,
                            aCurrentReport: null, aReportCollection: rc,
                            aProject: _project, aUseProgress: false,
                            aSetting: _reportCollectionSetting
                        );
                        subRepHeader.PrepareSubReport(entities, out Status_PrintEngine status3);
                        xrSubreportPageHeader.Dpi = Dpi;
                        xrSubreportPageHeader.ReportSource = subRepHeader;
                        // Container for the logo sub-report. It is not placed on a band here; it
                        // is handed to the footer sub-report through SetDetail further down.
                        XRSubreport subrepLogo = new XRSubreport
                        {
                            Dpi = Dpi,
                            WidthF = 1760f - Margins.Right
                        };
                        SubReport_ReportImage subRepLogo = new SubReport_ReportImage(
                            aEnvironment: _environment,
                            aReportPageContentWidth: 1760f - Margins.Right,
                            aDpiSetting: Dpi,
                            aReportCollectionId: rc?.ReportCollectionID ?? 0, aProjectId: _project.ProjectID,
                            aImagePosition: HeaderOrFooter.Footer,
                            aSetting: _reportCollectionSetting);
                        subRepLogo.PrepareSubReport(entities, out status3);
                        subrepLogo.ReportSource = subRepLogo;
                        // The footer's centre text is the same localized address book title that
                        // heads the first page.
                        SubReport_PageFooter subRepFooter = new SubReport_PageFooter(
                            aEnvironment: _environment,
                            aTemplateHeaderFooter: _reportCollectionSetting.TemplateHeaderFooter,
                            aLicence: _licence,
                            aReportPageContentWidth: 1760f - Margins.Right,
                            aDpiSetting: Dpi,
                            aReportCollection: rc,
                            aSetting: _reportCollectionSetting,
                            aProject: _project, aOriginReport: null,
                            aOptionalFooterCenterText: ProLocalization.resMan.GetString("AddressbookProject")
                            );
                        subRepFooter.PrepareSubReport(entities, out status3);
                        xrSubreportPageFooter.Dpi = Dpi;
                        xrSubreportPageFooter.ReportSource = subRepFooter;

                        //adjust fonts
                        var tempFontTitleLabel = new Font(
                            _reportCollectionSetting.Font_TextAndHeader_FontName,
                            _reportCollectionSetting.Font_TextAndHeader_Size + 7, FontStyle.Bold);
                        var tempFontBold1 = new Font(
                            _reportCollectionSetting.Font_TextAndHeader_FontName,
                            _reportCollectionSetting.Font_TextAndHeader_Size + 3, FontStyle.Bold);
                        var tempFont1 = new Font(
                            _reportCollectionSetting.Font_TextAndHeader_FontName,
                            _reportCollectionSetting.Font_TextAndHeader_Size + 3);
                        var tempFontBold2 = new Font(
                            _reportCollectionSetting.Font_TextAndHeader_FontName,
                            _reportCollectionSetting.Font_TextAndHeader_Size, FontStyle.Bold);
                        var tempFont2 = new Font(
                            _reportCollectionSetting.Font_TextAndHeader_FontName,
                            _reportCollectionSetting.Font_TextAndHeader_Size);

                        // Every control in both detail bands gets the base font through dynamic
                        // dispatch. The company and person captions are then set to bold again
                        // below, because this loop overwrites them too.
                        foreach (dynamic c in Detail1.Controls)
                        {
                            c.Font = tempFont2;
                        }
                        foreach (dynamic c in Detail2.Controls)
                        {
                            c.Font = tempFont2;
                        }
                        xrLabelAddressbookProject.Font = tempFontTitleLabel;
                        xrLabelProjectNameLabel.Font = tempFontBold1;
                        xrLabelProjectName.Font = tempFont1;
                        xrLabelCompany.Font = tempFontBold2;
                        xrLabelPerson.Font = tempFontBold2;
                        
                        // Loads the filter RTF into a document server so that every character can
                        // be given the base font name and size in one update. Setting the font on
                        // the control alone would not change the fonts stored inside the RTF.
                        using (var lRichEdit = new DevExpress.XtraRichEdit.RichEditDocumentServer())
                        {
                            lRichEdit.RtfText = xrRichTextFilter.Rtf;
                            // The range runs from 0 to the document length, so the whole text is
                            // covered.
                            var lUpdatedOptions = lRichEdit.Document.BeginUpdateCharacters(0, lRichEdit.Document.Length);
                            lUpdatedOptions.FontName = tempFont2.FontFamily.Name;
                            lUpdatedOptions.FontSize = tempFont2.Size;
                            lRichEdit.Document.EndUpdateCharacters(lUpdatedOptions);
                            xrRichTextFilter.Rtf = lRichEdit.RtfText;
                        }

                        if (subrepLogo.ReportSource != null)
                        {
                            subRepFooter.SetDetail(subrepLogo);
                        }
                        MessageProgress.Step();

                        // ************************
                        // Get the Company data
                        // ***************************************************
                        if (!lUserAbort)
                        {
                            // We have to use this due to compatibility with SQLite
                            var lGuid = Guid.NewGuid();
                            // The company IDs are written to a search table under a fresh Guid.
                            // The query then filters with a subquery on that Guid instead of an
                            // inline list of values, and the rows are removed again afterwards.
                            SearchValue.InsertData(lGuid, aCompIdListProject, entities.Database.Connection);
                            // Still an IQueryable here, so it runs as part of the company query
                            // rather than on its own.
                            var lSearchValues = entities.SearchValues.Where(s => s.Guid == lGuid).Select(s => s.IntValue);

                            //Get all companies
                            _companyListProject = entities.CompanyProjectData
                                .Include("CompanyProjectDataMailAddresses")
                                .Include("CompanyProjectDataTelephones")
                                .Include("CompanyProjectDataFunctions.Function")
                                .Include("Company")
                                .Include("Company.CompanyMailAddresses")
                                .Include("Company.CompanyTelephones")
                                .Include("Company.CompanyFunctions.Function")
                                .Where(x => lSearchValues.Contains(x.CompanyProjectDataID)).ToList();

                            SearchValue.DeleteData(lGuid, entities.Database.Connection);
                        }
                        MessageProgress.Step();

                        // ************************
                        // Get the Employee data
                        // ***************************************************
                        if (!lUserAbort && aEmpIdListProject != null && aEmpIdListProject.Any())
                        {
                            // We have to use this due to compatibility with SQLite
                            var lGuid = Guid.NewGuid();
                            // Only companies that were actually loaded take part, so employees of
                            // a requested but missing company are dropped.
                            var lTempCompIDlist = _companyListProject.Select(y => y.CompanyProjectDataID).ToList();
                            SearchValue.InsertData(lGuid, lTempCompIDlist, entities.Database.Connection);
                            var lSearchValues = entities.SearchValues.Where(s => s.Guid == lGuid).Select(s => s.IntValue);

                            //Employees List
                            IQueryable<int> lTempEmpIdList;
                            {
                                // Same disabled-employee rule as in the constructor. The choice
                                // made here is combined with the requested IDs below.
                                if (_exportDisabled)
                                {
                                    lTempEmpIdList = entities.EmployeeProjectData.Where(x => !x.CompanyProjectData.IsDeleted 
                                                                                             && lSearchValues.Contains(x.CompanyProjectDataID)).Select(x => x.EmployeeProjectDataID);
                                }
                                else
                                {
                                    lTempEmpIdList = entities.EmployeeProjectData.Where(x => !x.EmployeeIsDisabled && !x.CompanyProjectData.IsDeleted
                                                                                             && lSearchValues.Contains(x.CompanyProjectDataID)).Select(x => x.EmployeeProjectDataID);
                                }
                            }

                            // We have to use this due to compatibility with SQLite
                            var lGuid2 = Guid.NewGuid();
                            SearchValue.InsertData(lGuid2, aEmpIdListProject, entities.Database.Connection);
                            var lSearchValues2 = entities.SearchValues.Where(s => s.Guid == lGuid2).Select(s => s.IntValue);

                            // Keeps only the employees that are both in the requested list and in
                            // lTempEmpIdList. For example, if employees {5, 6, 7} are requested
                            // and 7 belongs to a company that was not loaded, only 5 and 6 end up
                            // in the list.
                            _employeeListProject = entities.EmployeeProjectData
                                .Include("EmployeeProjectDataMailAddresses")
                                .Include("EmployeeProjectDataTelephones")
                                .Include("Employee")
                                .Include("Employee.EmployeeMailAddresses")
                                .Include("Employee.EmployeeTelephones")
                                .Include("Employee.EmployeeFunctions.Function")
                                .Include("Department")
                                .Include("EmployeeProjectDataFunctions.Function")
                                .Where(x => !x.CompanyProjectData.IsDeleted && lSearchValues2.Contains(x.EmployeeProjectDataID)
                                            && lTempEmpIdList.Contains(x.EmployeeProjectDataID))
                                .ToList();
                        }
                        MessageProgress.Step();

                        // Prepare export queries
                        // ************************ 
                        foreach (var add in _companyListProject.Where(s => (s.CompanyMailAddresses != null || s.CompanyTelephones != null)))
                        {
                            if (add.CompanyMailAddresses != null)
                            {
                                if (add.CompanyMailAddresses.Any(s => (s.Address == null)))
                                {
                                    foreach (var det in add.CompanyMailAddresses.Where(s => (s.Address == null)))
                                    {
                                        if (det != null) det.Address = string.Empty;
                                    }
                                }
                            }
                            if (add.CompanyTelephones != null)
                            {
                                if (add.CompanyTelephones.Any(s => (s.Number == null)))
                                {
                                    foreach (var det in add.CompanyTelephones.Where(s => (s.Number == null)))
                                    {
                                        if (det != null) det.Number = string.Empty;
                                    }
                                }
                            }
                        }
                        // The same null-to-empty replacement for employees. For mail addresses,
                        // the replacement runs only when a default address has a null value.
                        foreach (var emp in _employeeListProject.Where(s => (s.EmployeeMailAddresses != null || s.EmployeeTelephones != null)))
                        {
                            if (emp.EmployeeMailAddresses != null)
                            {
                                if (emp.EmployeeMailAddresses.Any(s => (s.IsDefault && s.Address == null)))
                                {
                                    foreach (var det in emp.EmployeeMailAddresses.Where(s => (s.Address == null)))
                                    {
                                        if (det != null) det.Address = string.Empty;
                                    }
                                }
                            }
                            if (emp.EmployeeTelephones != null)
                            {
                                if (emp.EmployeeTelephones.Any(s => (s.Number == null)))
                                {
                                    foreach (var det in emp.EmployeeTelephones.Where(s => (s.Number == null)))
                                    {
                                        if (det != null) det.Number = string.Empty;
                                    }
                                }
                            }
                        }

                        // Produces the company and person lists that the data tables are built
                        // from, in the order they take in the tables.
                        AddressBookStatics.OrderCompanyProjectDatas(_companyListProject, _employeeListProject,
                            out var lCompanyListForDataTable, out var lPersonListForDataTable);

                        // These tables replace the empty ones created with the fields.
                        // CreateDatasetProject then adds the derived columns to them.
                        _dataTableComp = DataTableConverter.ToDataTableExportAddressbook(lCompanyListForDataTable, true);
                        _dataTableEmp = DataTableConverter.ToDataTableExportAddressbook(lPersonListForDataTable, true);
                        MessageProgress.Step();
                    }

                    // Runs after the database context is disposed, so the work from here on uses
                    // only the data already loaded.
                    CreateDatasetProject(lUserAbort);
                }
                catch (Exception ex)
                {
                    // Any failure, whether loading or building the tables, ends up here and sets
                    // the flag that PrepareReport turns into LoadingEntitiesFinished.
                    _environment.Log(ErrorLogLevel.Exception, ErrorLogLevel.Exception, this, ex);
                    lLoadingFailed = true;
                }
            }).ContinueWith((prevTask) =>
            {
                prevTask.Wait(); // Wait for the work to complete on the background
                // Do UI stuffs
                Task.Factory.StartNew(() => { MessageProgress.Hide(); }, CancellationToken.None, TaskCreationOptions.None, lUiScheduler);
                
            });

            // The result of the progress dialog decides about cancelling. On Cancel, a notice is
            // shown and LoadingEntitiesFinished keeps its previous value.
            lUserAbort = MessageProgress.Show(4, false) == DialogResult.Cancel;
            if (lUserAbort)
            {
                MessageDialog.Show(ProLocalization.resMan.GetString("NotificExportCanceled"), ProLocalization.resMan.GetString("NotificPdfExport"));
                return;
            }
            // Takes the failure flag as it stands when Show returns.
            LoadingEntitiesFinished = !lLoadingFailed;
        }

        /// <summary>
        /// Adds the derived columns, fills them, names the tables and relates them. The order
        /// matters: the columns must exist before SetColumnsAndNewRowValues writes to them, and
        /// both tables need a CompanyProjectDataID column for the relation.
        /// </summary>
        private void CreateDatasetProject(bool userAbort)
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

            // These names are part of the binding paths such as
            // "dataTableComp.CompanyEmployee.EmployeeFax" in the designer.
            _dataTableComp.TableName = "dataTableComp";
            _dataTableEmp.TableName = "dataTableEmp";
            _dataSetForReport.Tables.Add(_dataTableComp);
            _dataSetForReport.Tables.Add(_dataTableEmp);
            // The relation name "CompanyEmployee" is the DataMember of the nested employee detail
            // report, so renaming it breaks that nesting.
            _dataSetForReport.Relations.Add("CompanyEmployee", _dataTableComp.Columns["CompanyProjectDataID"],
                _dataTableEmp.Columns["CompanyProjectDataID"]);
        }

        private DataTable RemoveEmptyRows(DataTable dt)
        {
            for (int r = dt.Rows.Count; r > 0; r--)
            {
                MessageProgress.Step();
                DataRow dr = dt.Rows[r - 1];
                int i = 0;
                for (int x = 1; x < dt.Columns.Count; x++)
                {
                    if (!String.IsNullOrWhiteSpace(dr[x].ToString()))
                        break;
                    else
                        i++;
                }
                if (i == dt.Columns.Count - 1) //empty row found
                {
                    dt.Rows.Remove(dr);
                    MessageProgress.Step();
                }
            }
            return dt;
        }

        /// <summary>
        /// Walks the columns of each table, and for the columns that hold entity collections it
        /// runs the matching setter with that column's index. Each non-aborted column adds three
        /// progress steps. An exception from any setter is logged and marks the report as
        /// unsuccessful.
        /// </summary>
        private void SetColumnsAndNewRowValues(bool userAbort)
        {
            try
            {
                #region Company
                foreach (DataColumn dc in _dataTableComp.Columns)
                {
                    if (!userAbort)
                    {
                        MessageProgress.Step();
                        if (dc.ColumnName == "CompanyMailAddresses")
                        {
                            // Each setter gets the column's index and returns the same table it
                            // was given, filled in place.
                            int index = _dataTableComp.Columns.IndexOf(dc.ColumnName);
                            _dataTableComp = SetCompanyMailAddress(_dataTableComp, index);
                        }
                    }
                    if (!userAbort)
                    {
                        MessageProgress.Step();
                        if (dc.ColumnName == "CompanyTelephones")
                        {
                            int index = _dataTableComp.Columns.IndexOf(dc.ColumnName);
                            _dataTableComp = SetCompanyTelephone(_dataTableComp, index);
                        }
                    }
                    if (!userAbort)
                    {
                        MessageProgress.Step();
                        if (dc.ColumnName == "CompanyFunctions")
                        {
                            int index = _dataTableComp.Columns.IndexOf(dc.ColumnName);
                            _dataTableComp = SetCompanyFunctions(_dataTableComp, index);
                        }
                    }
                }
                #endregion Company

                #region Employee
                // Here, too, only the mail, telephone and function collection columns trigger
                // work; every other column only advances the progress.
                foreach (DataColumn dc in _dataTableEmp.Columns)
                {
                    if (!userAbort)
                    {
                        MessageProgress.Step();
                        if (dc.ColumnName == "EmployeeMailAddresses")
                        {
                            int index = _dataTableEmp.Columns.IndexOf(dc.ColumnName);
                            _dataTableEmp = SetEmployeeMailAdresses(_dataTableEmp, index);
                        }
                    }
                    if (!userAbort)
                    {
                        MessageProgress.Step();
                        if (dc.ColumnName == "EmployeeTelephones")
                        {
                            int index = _dataTableEmp.Columns.IndexOf(dc.ColumnName);
                            _dataTableEmp = SetEmployeeTelephone(_dataTableEmp, index);
                        }
                    }
                    if (!userAbort)
                    {
                        MessageProgress.Step();
                        if (dc.ColumnName == "EmployeeFunctions")
                        {
                            int index = _dataTableEmp.Columns.IndexOf(dc.ColumnName);
                            _dataTableEmp = SetEmployeeDefaultFunction(_dataTableEmp, index);
                        }
                    }
                }
                #endregion Employee
            }
            catch (Exception ex)
            {
                _environment.Log(ErrorLogLevel.Exception, "SetColumnsAndNewRowValues", "Error setting columns and values", ex);
                CreateReportSuccessful = false;
            }
        }

        /// <summary>
        /// For EmployeeMailAddress="IsDefault = true". (Mainaddress)
        /// </summary>
        private DataTable SetEmployeeMailAdresses(DataTable dataTable, int columnIndex)
        {
            try
            {
                foreach (DataRow dr in dataTable.Rows)
                {
                    if (dr[columnIndex].GetType() == typeof(HashSet<EmployeeMailAddress>)
                        || dr[columnIndex].GetType() == typeof(HashSet<EmployeeProjectDataMailAddress>))
                    {
                        // Both entity set types are read as MailAddress, so master and
                        // project-specific addresses are handled the same way.
                        List<MailAddress> dataTableMailaddress = ((IEnumerable<MailAddress>)dr[columnIndex]).ToList();
                        var tempMail = dataTableMailaddress.FirstOrDefault(m => m.IsDefault);

                        dr["EmployeeMainEmailAddress"] = tempMail != null ? tempMail.Address : string.Empty;
                    }
                    else
                        continue;
                }
            }
            catch (Exception ex)
            {
                _environment.Log(ErrorLogLevel.Exception, "SetEmployeeMailAdresses", "Error setting employee mailaddress", ex);
                CreateReportSuccessful = false;
            }
            return dataTable;
        }

        /// <summary>
        /// For CompanyMailAddress="IsDefault = true". (Mainaddress)
        /// </summary>
        private DataTable SetCompanyMailAddress(DataTable dataTable, int columnIndex)
        {
            try
            {
                foreach (DataRow dr in dataTable.Rows)
                {
                    if (dr[columnIndex].GetType() == typeof(HashSet<CompanyMailAddress>)
                        || dr[columnIndex].GetType() == typeof(HashSet<CompanyProjectDataMailAddress>))
                    {
                        List<MailAddress> dataTableMailaddress = ((IEnumerable<MailAddress>)dr[columnIndex]).ToList();
                        MailAddress tempMail = null;
                        if (dataTableMailaddress != null)
                        {
                            tempMail = dataTableMailaddress.FirstOrDefault(m => m.IsDefault);
                        }

                        dr["CompanyMainEmailAddress"] = tempMail != null ? tempMail.Address : string.Empty;
                    }
                    else
                        continue;
                }
            }
            catch (Exception ex)
            {
                _environment.Log(ErrorLogLevel.Exception, "SetCompanyMailAddress", "Error setting company mailaddress", ex);
                CreateReportSuccessful = false;
            }
            return dataTable;
        }

        /// <summary>
        /// For EmployeeDefaultFunction="IsDefault = true".
        /// </summary>
        private DataTable SetEmployeeDefaultFunction(DataTable dataTable, int columnIndex)
        {
            foreach (DataRow dr in dataTable.Rows)
            {
                if (dr[columnIndex].GetType() == typeof(HashSet<EmployeeFunction>) || dr[columnIndex].GetType() == typeof(HashSet<EmployeeProjectDataFunction>))
                {
                    // The row must carry an int EmployeeProjectDataID, and _employeeListProject
                    // must already be loaded for this lookup.
                    var tempEmployee = _employeeListProject.FirstOrDefault(s => s.EmployeeProjectDataID == (int)dr["EmployeeProjectDataID"]);
                    if (tempEmployee != null && tempEmployee.UseStandardEmployeeFunctions)
                    {
                        var tempFunction = tempEmployee.Employee.EmployeeDefaultFunction;
                        dr["EmployeeDefaultFunction"] = tempFunction != null ? tempFunction.FunctionComplete : string.Empty;
                    }
                    else
                    {
                        List<FunctionAssignment> dataTableFunction = ((IEnumerable<FunctionAssignment>)dr[columnIndex]).ToList();
                        var tempFunction = dataTableFunction.FirstOrDefault(m => m.IsDefault);
                        dr["EmployeeDefaultFunction"] = tempFunction != null ? tempFunction.FunctionComplete : string.Empty;
                    }
                }
                else
                    continue;
            }

            return dataTable;
        }

        /// <summary>
        /// For EmployeeTelephone="IsDefault = true,Type=standard, Type=phone, Type=fax". (Mainaddress)
        /// </summary>
        private DataTable SetEmployeeTelephone(DataTable dataTable, int columnIndex)
        {
            try
            {
                foreach (DataRow dr in dataTable.Rows)
                {
                    if (dr[columnIndex].GetType() == typeof(HashSet<EmployeeTelephone>)
                        || dr[columnIndex].GetType() == typeof(HashSet<EmployeeProjectDataTelephone>))
                    {
                        List<Telephone> dataTablePhones = ((IEnumerable<Telephone>)dr[columnIndex]).ToList();
                        Telephone tempPhone = null;
                        if (dataTablePhones != null)
                        {
                            tempPhone = dataTablePhones.FirstOrDefault(m => m.IsDefault);
                        }

                        dr["EmployeeMainPhoneNumber"] = tempPhone != null ? tempPhone.Number : string.Empty;
                        var tempNumber2 = dataTablePhones.FirstOrDefault(m => !m.IsDefault && m.Type != PhoneNumberType.PhoneMobile
                                                                              && m.Type != PhoneNumberType.PhoneFax);
                        dr["EmployeeSecondaryPhoneNumber"] = tempNumber2 != null ? tempNumber2.Number : string.Empty;
                        var tempFax = dataTablePhones.FirstOrDefault(wf => !wf.IsDefault && wf.Type == PhoneNumberType.PhoneFax);
                        var tempFaxnumber = string.Empty;
                        if (tempFax != null) tempFaxnumber = tempFax.Number;
                        dr["EmployeeFax"] = tempFaxnumber;
                    }
                    else
                        continue;
                }
            }
            catch (Exception ex)
            {
                _environment.Log(ErrorLogLevel.Exception, "SetEmployeeTelephone", "Error setting employee telephone", ex);
                CreateReportSuccessful = false;
            }
            return dataTable;
        }

        /// <summary>
        /// For CompanyTelephone="IsDefault = true,Type=standard, Type=phone, Type=fax". (Mainaddress)
        /// </summary>
        private DataTable SetCompanyTelephone(DataTable dataTable, int columnIndex)
        {
            try
            {
                foreach (DataRow dr in dataTable.Rows)
                {
                    if (dr[columnIndex].GetType() == typeof(HashSet<CompanyTelephone>)
                        || dr[columnIndex].GetType() == typeof(HashSet<CompanyProjectDataTelephone>))
                    {
                        List<Telephone> dataTablePhones = ((IEnumerable<Telephone>)dr[columnIndex]).ToList();
                        Telephone tempPhone = null;
                        if (dataTablePhones != null)
                        {
                            tempPhone = dataTablePhones.FirstOrDefault(m => m.IsDefault);
                        }
                        dr["CompanyMainPhoneNumber"] = tempPhone != null ? tempPhone.Number : string.Empty;
                        Telephone tempNumber2 = null;
                        if (dataTablePhones != null)
                        {
                            tempNumber2 = dataTablePhones.FirstOrDefault(m => !m.IsDefault && m.Type != PhoneNumberType.PhoneMobile
                                                                              && m.Type != PhoneNumberType.PhoneFax);
                        }

                        dr["CompanySecondaryPhoneNumber"] = tempNumber2 != null ? tempNumber2.Number : string.Empty;
                        Telephone tempFax = null;
                        if (dataTablePhones != null)
                        {
                            tempFax = dataTablePhones.FirstOrDefault(m => !m.IsDefault && m.Type == PhoneNumberType.PhoneFax);
                        }

                        dr["CompanyFax"] = tempFax != null ? tempFax.Number : string.Empty;
                    }
                    else
                        continue;
                }
            }
            catch (Exception ex)
            {
                _environment.Log(ErrorLogLevel.Exception, "SetCompanyTelephone", "Error setting company telephone", ex);
                CreateReportSuccessful = false;
            }
            return dataTable;
        }

        /// <summary>
        /// For CompanyFunctions="IsDefault = true".
        /// </summary>
        private DataTable SetCompanyFunctions(DataTable dataTable, int columnIndex)
        {
            foreach (DataRow dr in dataTable.Rows)
            {
                if (dr[columnIndex].GetType() == typeof(HashSet<CompanyFunction>) || dr[columnIndex].GetType() == typeof(HashSet<CompanyProjectDataFunction>))
                {
                    string tempString = "";
                    List<FunctionAssignment> dataTableFunctions = ((IEnumerable<FunctionAssignment>)dr[columnIndex]).ToList();
                    var tempFunction = dataTableFunctions.FirstOrDefault(f => f.IsDefault);
                    // Without a default function no text is built, and CompanyFunctionsText keeps
                    // its empty initial value.
                    if (tempFunction != null)
                    {
                        string temp = (!string.IsNullOrEmpty(tempFunction.FunctionLong)) ? tempFunction.FunctionLong : tempFunction.FunctionShort;
                        tempString = tempString + "<b>" + temp + "</b>";
                        foreach (var tf in dataTableFunctions.Where(f => !f.IsDefault).ToList())
                        {
                            temp = (!string.IsNullOrEmpty(tf.FunctionLong)) ? tf.FunctionLong : tf.FunctionShort;
                            tempString = tempString + "<br>" + temp;
                        }
                    }
                    if (!string.IsNullOrEmpty(tempString))
                    {
                        // Tahoma cause: https://www.devexpress.com/Support/Center/Question/Details/T624587/how-to-keep-html-text-size-in-a-datacolumn-formatted-on-XrLabel
                        dr["CompanyFunctionsText"] = "<font style=\"font-family: Tahoma; font-size: 8,25pt;\">" + tempString + "</font>";
                    }
                }
                else
                    continue;
            }

            return dataTable;
        }

        /// <summary>
        /// Disables the first open form while the save dialog is shown and enables it again
        /// afterwards, whatever the outcome. If the dialog is cancelled, neither PdfFilePath nor
        /// CreateReportSuccessful is set.
        /// </summary>
        private void ShowFileDialog()
        {
            Form mainForm = System.Windows.Forms.Application.OpenForms[0];
            mainForm.Enabled = false;
            _saveFileDialogPDF.FileName = ProLocalization.resMan.GetString("AddresslistProject");
            _saveFileDialogPDF.DefaultExt = ProLocalization.resMan.GetString("SaveFileDialogAddressExportPdfDefaultExtension");
            _saveFileDialogPDF.Filter = ProLocalization.resMan.GetString("SaveFileDialogAddressExportPdf");
            //open savefiledialog and store path
            if (_saveFileDialogPDF.ShowDialog() == DialogResult.OK)
            {
                PdfFilePath = _saveFileDialogPDF.FileName;
                // Checks whether an existing file at the chosen path can be opened exclusively. A
                // missing file also yields false here, but then fileExists is false and the report
                // is still filled.
                bool fileCanCreate = TryToClosePdfFile(PdfFilePath);
                bool fileExists = File.Exists(PdfFilePath);
                if (fileCanCreate || !fileExists)
                {
                    FillReportFields();
                }
                else
                {// The target file is being used by another process e.g. Acrobat Reader
                    MessageDialog.Show(ProLocalization.resMan.GetString("NotificCantExportPdf"), ProLocalization.resMan.GetString("Notice"));
                    CreateReportSuccessful = false;
                }
            }
            mainForm.Enabled = true;
        }

        /// <summary>
        /// Opens the file for exclusive read/write and closes it at once. It returns true only if
        /// that worked; any exception, including a missing file, gives false.
        /// </summary>
        private static bool TryToClosePdfFile(string fileName)
        {
            const bool canCreate = true;
            try
            {
                File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
                return canCreate;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Hands the DataSet to the company detail report and sets the project caption and the
        /// filter text. This is the only place that sets CreateReportSuccessful to true.
        /// </summary>
        private void FillReportFields()
        {
            try
            {
                DetailReport.DataSource = _dataSetForReport;

                // Short and long project name joined with one space, for example "P01 Office
                // Building".
                xrLabelProjectName.Text = _project.ProjectShort + " " + _project.ProjectLong;

                // Filter
                xrRichTextFilter.Html = _filterText;
                CreateReportSuccessful = true;
            }
            catch (Exception ex)
            {
                _environment.Log(ErrorLogLevel.Exception, "FillReportFields", "Error adding datasource to detail report", ex);
                CreateReportSuccessful = false;
            }
        }

        /// <summary>
        /// Writes the PDF to TempPath and then copies it to PdfFilePath, overwriting any existing
        /// file there, and deletes the temporary file. The export options are taken from the report
        /// passed in, while both paths come from this instance. It returns false only if something
        /// outside the copy step throws.
        /// </summary>
        public bool ExportReport(XtraReportExportPdfProject report)
        {
            try
            {
                PdfExportOptions pdfOptions = report.ExportOptions.Pdf;
                pdfOptions.ConvertImagesToJpeg = true;
                pdfOptions.Compressed = true;
                pdfOptions.ImageQuality = PdfJpegImageQuality.High;
                // Courier New is listed so that it is never embedded in the PDF; other fonts
                // follow the default embedding.
                pdfOptions.NeverEmbeddedFonts = "Courier New";

                Form activeForm = System.Windows.Forms.Application.OpenForms[0]; // get active window form

                // Invoke runs the export synchronously on the thread that owns the form, so this
                // method returns only after the export and the copy have finished.
                activeForm.Invoke((Action)(() =>
                {
                    // A temporary location is created only when the constructor was given none.
                    if (String.IsNullOrWhiteSpace(TempPath))
                    {
                        TempPath = FileTools.CreateGartetixXTempFolder("Prints");
                    }                    
                    report.ExportToPdf(TempPath, pdfOptions);

                    try // move temp to correct pdf
                    {
                        // The copy and delete happen only if a file exists at TempPath after the
                        // export. A failure there is logged and shown to the user, but the method
                        // still returns true.
                        if (File.Exists(TempPath))
                        {
                            File.Copy(TempPath, PdfFilePath, true);
                            File.Delete(TempPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        _environment.Log(ErrorLogLevel.Exception, this, $"Could not move {TempPath} to {PdfFilePath} for Process.Start {RightsManager.AutomaticallyOpenCreatedFile}", ex);
                        MessageDialog.Show(ProLocalization.resMan.GetString("CouldNotMoveFile"), ProLocalization.resMan.GetString("PrintFailed"), MessageBoxButtons.OK, MessageDialogIcon.Warning);
                    }
                }));                
                return true;
            }
            catch (Exception ex)
            {
                _environment.Log(ErrorLogLevel.Exception, this, "Error while exporting Addresses.", ex);
                return false;
            }
        }

        /// <summary>
        /// Opens the file with its associated application through the shell, but only when the
        /// rights setting allows it and the file exists. A failure to start the application is
        /// logged and shown, not thrown.
        /// </summary>
        public void StartProcess(string aPath)
        {
            if (RightsManager.AutomaticallyOpenCreatedFile && File.Exists(aPath))
            {
                try
                {
                    System.Diagnostics.Process.Start(new ProcessStartInfo(aPath) { UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    _environment.Log(ErrorLogLevel.Exception, "StartProcess(string path)", ex.Message);
                    MessageDialog.Show(ProLocalization.resMan.GetString("NotificCantOpenPdf"), ProLocalization.resMan.GetString("Notice"));
                }
            }
        }

        #endregion Methods  

        #region Eventhandler

        /// <summary>
        /// Cancels printing the employee band when there is no current row or the row's first
        /// column is an empty string, so no blank person block is printed.
        /// </summary>
        private void Detail2_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataRowView dataRowTemp = (DataRowView)DetailReport1.GetCurrentRow();
            if (dataRowTemp == null || dataRowTemp[0].ToString() == String.Empty)
                e.Cancel = true;
        }

        /// <summary>
        /// Shows the functions caption only when the row's CompanyFunctions collection has at least
        /// one entry.
        /// </summary>
        private void xrLabelGewerkeTitle_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataRowView dataRowTemp = (DataRowView)DetailReport.GetCurrentRow();
            List<FunctionAssignment> functionList = ((IEnumerable<FunctionAssignment>)dataRowTemp["CompanyFunctions"]).ToList();
            if (functionList.Any())
                xrLabelGewerkeTitle.Visible = true;
            else
                xrLabelGewerkeTitle.Visible = false;
        }

        /// <summary>
        /// The company caption handlers all follow this pattern: the caption is hidden when its
        /// value column in the current company row is empty or whitespace, so a blank value leaves
        /// no orphan caption. The derived columns read by the handlers below are filled by the
        /// setters above.
        /// </summary>
        private void xrLabelUrl_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var dataRowTemp = (DataRowView)DetailReport.GetCurrentRow();

            if (String.IsNullOrWhiteSpace(((String)dataRowTemp["CompanyHomepage"])))
                xrLabelUrl.Visible = false;
            else
                xrLabelUrl.Visible = true;
        }

        private void xrLabelEMail_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var dataRowTemp = (DataRowView)DetailReport.GetCurrentRow();

            if (String.IsNullOrWhiteSpace(((String)dataRowTemp["CompanyMainEmailAddress"])))
                xrLabelEMail.Visible = false;
            else
                xrLabelEMail.Visible = true;
        }

        private void xrLabelFax_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var dataRowTemp = (DataRowView)DetailReport.GetCurrentRow();

            if (String.IsNullOrWhiteSpace(((String)dataRowTemp["CompanyFax"])))
                xrLabelFax.Visible = false;
            else
                xrLabelFax.Visible = true;
        }

        private void xrLabelPhone2_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var dataRowTemp = (DataRowView)DetailReport.GetCurrentRow();

            if (String.IsNullOrWhiteSpace(((String)dataRowTemp["CompanySecondaryPhoneNumber"])))
                xrLabelPhone2.Visible = false;
            else
                xrLabelPhone2.Visible = true;
        }

        private void xrLabelPhoneMain_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var dataRowTemp = (DataRowView)DetailReport.GetCurrentRow();

            if (String.IsNullOrWhiteSpace(((String)dataRowTemp["CompanyMainPhoneNumber"])))
                xrLabelPhoneMain.Visible = false;
            else
                xrLabelPhoneMain.Visible = true;
        }

        /// <summary>
        /// Employee captions use the same rule, but they read the current row of the nested
        /// employee report instead of the company report.
        /// </summary>
        private void xrLabelPhoneMainEmp_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataRowView dataRowTemp = (DataRowView)DetailReport1.GetCurrentRow();

            if (String.IsNullOrWhiteSpace(((String)dataRowTemp["EmployeeMainPhoneNumber"])))
                xrLabelPhoneMainEmp.Visible = false;
            else
                xrLabelPhoneMainEmp.Visible = true;
        }

        private void xrLabelPhone2Emp_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataRowView dataRowTemp = (DataRowView)DetailReport1.GetCurrentRow();

            if (String.IsNullOrWhiteSpace(((String)dataRowTemp["EmployeeSecondaryPhoneNumber"])))
                xrLabelPhone2Emp.Visible = false;
            else
                xrLabelPhone2Emp.Visible = true;
        }

        private void xrLabelFaxEmp_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataRowView dataRowTemp = (DataRowView)DetailReport1.GetCurrentRow();

            if (String.IsNullOrWhiteSpace(((String)dataRowTemp["EmployeeFax"])))
                xrLabelFaxEmp.Visible = false;
            else
                xrLabelFaxEmp.Visible = true;
        }

        private void xrLabelEMailEmp_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataRowView dataRowTemp = (DataRowView)DetailReport1.GetCurrentRow();

            if (String.IsNullOrWhiteSpace(((String)dataRowTemp["EmployeeMainEmailAddress"])))
                xrLabelEMailEmp.Visible = false;
            else
                xrLabelEMailEmp.Visible = true;
        }

        private void xrLabelEmployeeDepartment_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataRowView dataRowTemp = (DataRowView)DetailReport1.GetCurrentRow();
            // ToString is used here, so a DBNull department becomes an empty string and hides the
            // label.
            if (String.IsNullOrWhiteSpace(dataRowTemp["EmployeeDepartment"].ToString()))
                xrLabelEmployeeDepartment.Visible = false;
            else
                xrLabelEmployeeDepartment.Visible = true;
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the designer container when managed resources are being released, then lets the
        /// base report dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
