/*
 * Builds a DevExpress sub-report that prints agenda project data as a row of label columns under a
 * header row. The constructor stores the rows, sorted by SortingNumber, along with the layout
 * inputs. PrepareSubReport must be called before printing: it picks fonts, creates one header
 * label and one detail label for each enabled column, places them side by side and binds the
 * sorted rows as the report's data source. Its result is reported twice, through the bool return
 * value and through the status out-parameter. InitializeComponent creates the bands and the header
 * line that the generated labels are positioned against.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Log.ErrorLogger;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;


namespace Gartetix.GartetixX.Printing
{
    /// <summary>
    /// Definition eines Subreports für die Agenda-Projektdaten
    /// </summary>
    /// <seealso cref="DevExpress.XtraReports.UI.XtraReport" />
    public class SubReport_AgendaProjectData : XtraReport
    {

        /// <summary>
        /// The report page content width.
        /// </summary>
        private float _reportPageContentWidth;

        /// <summary>
        /// Holds the rows sorted by SortingNumber; LINQ OrderBy is deferred, so the sort runs each
        /// time this sequence is enumerated, once for the Any() check and again when the report
        /// reads it.
        /// </summary>
        private IEnumerable<AgendaProjectData> _datasource;
        /// <summary>
        /// Print settings that supply the font and the printing culture; when null, the Calibri 10
        /// fonts are kept and a null culture is passed to the label text lookup.
        /// </summary>
        private ReportCollectionSetting _setting;

        bool _useWordWrap;
        bool _useProgress;


        /// <summary>
        /// Initializes a new instance of the <see cref="SubReport_AgendaProjectData"/> class.
        /// </summary>
        /// <param name="aAgendaProjectDataDataSource">The Datasource.</param>
        /// <param name="aSetting">The setting.</param>
        /// <param name="aUseProgress">if set to <c>true</c> [use progress].</param>
        /// <param name="aUseWordWrap">if set to <c>true</c> [use word wrap].</param>
        /// <param name="aReportPageContentWidth">Width of the report page content.</param>
        /// <param name="aDpiSetting">setting.</param>
        public SubReport_AgendaProjectData(
            IEnumerable<AgendaProjectData> aAgendaProjectDataDataSource,
            ReportCollectionSetting aSetting, 
            bool aUseProgress, bool aUseWordWrap, 
            float aReportPageContentWidth, 
            float aDpiSetting)
        {
            InitializeComponent();
            // A null source makes OrderBy throw here, so the constructor needs a non-null
            // sequence; an empty one is accepted and rejected later by PrepareSubReport.
            _datasource = aAgendaProjectDataDataSource.OrderBy(s => s.SortingNumber);
            _setting = aSetting;
            _useWordWrap = aUseWordWrap;
            _useProgress = aUseProgress;
            _reportPageContentWidth = aReportPageContentWidth;
            // This must follow InitializeComponent, which sets Dpi to 254; assigning it earlier
            // would be overwritten.
            this.Dpi = aDpiSetting;
        } // SubReport_AgendaProjectData


        /// <summary>
        /// Bereitet den Subreport für die Agenda-Projektdaten vor.
        /// </summary>
        public bool PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus)
        {
            // A null or empty source skips all layout work, sets the loading-data error status and
            // makes the method return false.
            if ((_datasource != null) && (_datasource.Any()))
            {
                // The status starts as Ok and only the catch block below changes it on this path.
                aStatus = Status_PrintEngine.Printing_Ok; ;

                // Schriftarten
                Font DefaultRowFont = CacheManager.CheckFontCache("Calibri", 10, false, false, false, false);
                // These are the fallback fonts when no setting is given; the two calls differ only
                // in the first boolean flag.
                Font DefaultHeaderRowFont = CacheManager.CheckFontCache("Calibri", 10, true, false, false, false);

                // With a setting present, both branches replace the defaults with the
                // participant-mailing font name and size.
                if (_setting != null)
                {
                    if ((_setting.TemplateParticipants != null) && (!_setting.TemplateParticipants.DefaultTemplate))
                    {
                        DefaultRowFont = CacheManager.CheckFontCache(_setting.Font_ParticipantMailing_FontName, _setting.Font_ParticipantMailing_Size, false, false, false, false);
                        DefaultHeaderRowFont = CacheManager.CheckFontCache(_setting.Font_ParticipantMailing_FontName, _setting.Font_ParticipantMailing_Size, true, false, false, false);
                    }
                    else
                    {
                        DefaultRowFont = CacheManager.CheckFontCache(_setting.Font_ParticipantMailing_FontName, _setting.Font_ParticipantMailing_Size, false, false, false, false);
                        DefaultHeaderRowFont = CacheManager.CheckFontCache(_setting.Font_ParticipantMailing_FontName, _setting.Font_ParticipantMailing_Size, true, false, false, false);
                    }
                }

                // The visible columns are fixed here rather than read from the setting. Six flags
                // are true: short name, function short, company short, invited from, invited till
                // and comment. This matches the divisor 6 in the label width, so the columns fill
                // the page. For example, a content width of 1760 gives (1760 - 20) / 6 = 290 per
                // column. With a 1-unit gap, the columns start at 0, 291, 582, 873, 1164 and 1455,
                // and the last one ends at 1745.
                bool ShowShortName = true;
                bool ShowLongName = false;
                bool ShowLongAbbreviation = false;
                bool ShowAgendaFunctionShort = true;
                bool ShowAgendaFunctionLong = false;
                bool ShowAgendaCompanyShort = true;
                bool ShowAgendaCompanyLong = false;
                bool ShowAgendaCompanyFunctionShort = false;
                bool ShowAgendaCompanyFunctionLong = false;
                bool ShowAgendaPosition = false;
                bool ShowAgendaPhoneWork = false;
                bool ShowAgendaPhoneProject = false;
                bool ShowAgendaPhone = false;
                bool ShowAgendaCompanyFax = false;
                bool ShowAgendaEmployeeFax = false;
                bool ShowAgendaCompanyMail = false;
                bool ShowAgendaMail = false;
                bool ShowAgendaInivitedFrom = true;
                bool ShowAgendaInivitedTill = true;
                bool ShowAgendaComment = true;

                try
                {
                    float AgendaPositionX = 0.0F;
                    // The order of the Add calls below sets the left-to-right column order. Each
                    // key serves as the suffix of the header resource name and is passed as the
                    // last argument when the detail label is created.
                    List<string> List_Columns = new List<string>();

                    if (ShowShortName)
                        List_Columns.Add("AgendaShortName");
                    if (ShowLongName)
                        List_Columns.Add("AgendaLongName");
                    if (ShowLongAbbreviation)
                        List_Columns.Add("AgendaLongAbbreviation");
                    if (ShowAgendaFunctionShort)
                        List_Columns.Add("AgendaFunctionShort");
                    if (ShowAgendaFunctionLong)
                        List_Columns.Add("AgendaFunctionLong");
                    if (ShowAgendaCompanyShort)
                        List_Columns.Add("AgendaCompanyShort");
                    if (ShowAgendaCompanyLong)
                        List_Columns.Add("AgendaCompanyLong");
                    if (ShowAgendaCompanyFunctionShort)
                        List_Columns.Add("AgendaCompanyFunctionShort");
                    if (ShowAgendaCompanyFunctionLong)
                        List_Columns.Add("ParticipantCompanyFunctionLong");
                    if (ShowAgendaPosition)
                        List_Columns.Add("AgendaPosition");
                    if (ShowAgendaPhoneWork)
                        List_Columns.Add("AgendaCompanyPhone");
                    if (ShowAgendaPhoneProject)
                        List_Columns.Add("AgendaProjectPhone");
                    if (ShowAgendaPhone)
                        List_Columns.Add("AgendaPhone");
                    if (ShowAgendaCompanyFax)
                        List_Columns.Add("AgendaCompanyFax");
                    if (ShowAgendaEmployeeFax)
                        List_Columns.Add("AgendaEmployeeFax");
                    if (ShowAgendaCompanyMail)
                        List_Columns.Add("AgendaCompanyMail");
                    if (ShowAgendaMail)
                        List_Columns.Add("AgendaMail");
                    if (ShowAgendaInivitedFrom)
                        List_Columns.Add("AgendaInvitedFrom");
                    if (ShowAgendaInivitedTill)
                        List_Columns.Add("AgendaInvitedTill");
                    if (ShowAgendaComment)
                        List_Columns.Add("AgendaComment");

                    // Tracks the tallest header label so the bottom line can sit beneath it; every
                    // header height is set to 0 before the comparison, so this stays 0 and the
                    // line is placed at y = 0.
                    float DefaultHeaderMaxHeightf = 0;

                    // Collapsing the top line makes its BottomF equal its top (0), so the header
                    // labels placed at that BottomF start at the top of the band.
                    xrLineHeaderTop.HeightF = 0F;

                    // Erstelle alle erforderlichen Spalten für das Item-Datenband sowie das Item-Kopfdatenband...
                    foreach (string ColumnKey in List_Columns)
                    {
                        // Erzeuge Header-Label...
                        XRControl ctlHeaderLabel = XRControlsGenerator.CreateXRLabel(
                            text: ProLocalization.resMan.GetString("AgendaPrintLabel_" + ColumnKey, _setting?.CultureInfoForPrinting),
                            alignment: TextAlignment.MiddleLeft,
                            locationfX: AgendaPositionX,
                            locationfY: this.xrLineHeaderTop.BottomF,
                            widthf: (this._reportPageContentWidth - 20.0F) / 6.0F,
                            padding: new PaddingInfo(0, 0, 0, 0),
                            height: 20.0F, "");

                        // Setze Font und Höhe frei.
                        ctlHeaderLabel.Font = DefaultHeaderRowFont;
                        ctlHeaderLabel.HeightF = 0.0F;


                        // This builds a new bold Font from the cached header font and assigns it
                        // to the label, so headers are bold whatever flags the cache lookup used.
                        ctlHeaderLabel.Font = new Font(ctlHeaderLabel.Font, FontStyle.Bold);
                        ctlHeaderLabel.BeforePrint += new BeforePrintEventHandler(HeaderControl_BeforePrint);


                        // Setze das Label in das Header Band.
                        this.ReportHeader.Controls.Add(ctlHeaderLabel);

                        // Falls das aktuell hinzugefügte Label höher ist als alle vorhanden, speichere diese so.
                        if (ctlHeaderLabel.HeightF > DefaultHeaderMaxHeightf)
                            DefaultHeaderMaxHeightf = ctlHeaderLabel.HeightF;


                        // Erzeuge Datenband-Label...
                        XRControl ctlRowLabel = XRControlsGenerator.CreateXRLabel(
                            text: string.Empty,
                            alignment: TextAlignment.MiddleLeft,
                            locationfX: AgendaPositionX,
                            locationfY: 0.0F,
                            widthf: (this._reportPageContentWidth - 20.0F) / 6.0F,
                            padding: new PaddingInfo(0, 0, 0, 0),
                            height: 20.0F, ColumnKey);

                        // Setze Font.
                        ctlRowLabel.Font = DefaultRowFont;
                        ctlRowLabel.BeforePrint += new BeforePrintEventHandler(RowControl_BeforePrint);


                        // Setze das Label in das Detail Band.
                        this.Detail.Controls.Add(ctlRowLabel);

                        // Bestimme die horizontale X-Position für das nächste Item.
                        AgendaPositionX = AgendaPositionX + ctlRowLabel.WidthF + 1.0F;
                    } // foreach(string ColumnKey

                    // Entferne Höhe aus dem HeaderBand...
                    this.ReportHeader.HeightF = 0.0F;

                    // Erzeuge und positioniere linie unten...
                    var XRLine_Bottom = new XRLine();
                    // The bottom line has zero height and a fixed width of 693 units; its width is
                    // not derived from _reportPageContentWidth.
                    XRLine_Bottom.HeightF = 0.0F;
                    XRLine_Bottom.LocationF = new PointF(0.0F, DefaultHeaderMaxHeightf);
                    XRLine_Bottom.WidthF = 693.0F;


                    //Setze die Linie in das ReportHeader
                    this.ReportHeader.Controls.Add(XRLine_Bottom);

                    // Entferne Höhe aus dem HeaderBand...
                    this.ReportHeader.HeightF = 0.0F;

                    // Entferne Höhe aus dem Detail-Band...
                    this.Detail.HeightF = 0.0F;

                    // Binding the sorted sequence replaces objectDataSource1, which
                    // InitializeComponent set as the data source; the detail band repeats once per
                    // row in SortingNumber order.
                    this.DataSource = _datasource;
                }
                catch (Exception)
                {
                    // The error is logged as critical and the status is set before rethrowing;
                    // because out parameters write straight to the caller's variable, it holds the
                    // error status even though the exception propagates instead of a false return.
                    StaticLogger.Log(ErrorLogLevel.Critical, this, "Error_SubReportInvitationData_LoadingData.PrepareSubReport");
                    aStatus = Status_PrintEngine.Printing_Error_SubReportInvitedData_LoadingData; ;
                    throw;
                } // try
            } // Valid datasource?
            else
            {
                aStatus = Status_PrintEngine.Printing_Error_SubReportInvitedData_LoadingData;  
            }

            // True is returned only when no error status was set, which happens when the source
            // had rows and the layout finished without an exception.
            if (aStatus != Status_PrintEngine.Printing_Ok)
                return false;

            return true;
        } // PrepareSubReport


        /// <summary>
        /// Inhalt einzelner Zeilen ändern.
        /// </summary>
        private void RowControl_BeforePrint(Object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// Inhalt einzelner Kopfzeilen ändern.
        /// </summary>
        private void HeaderControl_BeforePrint(Object sender, CancelEventArgs e)
        {

        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        /// <summary>
        /// The header line that generated header labels are positioned against; PrepareSubReport
        /// sets its height to 0 at run time, although it is created here 58.42 units high.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLine xrLineHeaderTop;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        private DevExpress.XtraReports.UI.XRLine xrLineEndBottom;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also releases the components registered with it, including
            // objectDataSource1, which was created with this.components.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.xrLineHeaderTop = new DevExpress.XtraReports.UI.XRLine();
            this.ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            this.xrLineEndBottom = new DevExpress.XtraReports.UI.XRLine();
            this.objectDataSource1 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 0F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 0F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineHeaderTop});
            this.ReportHeader.Dpi = 254F;
            this.ReportHeader.HeightF = 58.42F;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // xrLineHeaderTop
            // 
            this.xrLineHeaderTop.Dpi = 254F;
            this.xrLineHeaderTop.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLineHeaderTop.Name = "xrLineHeaderTop";
            this.xrLineHeaderTop.SizeF = new System.Drawing.SizeF(1760F, 58.42F);
            // 
            // ReportFooter
            // 
            this.ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineEndBottom});
            this.ReportFooter.Dpi = 254F;
            this.ReportFooter.HeightF = 58.42F;
            this.ReportFooter.Name = "ReportFooter";
            // 
            // xrLineEndBottom
            // 
            this.xrLineEndBottom.Dpi = 254F;
            this.xrLineEndBottom.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLineEndBottom.Name = "xrLineEndBottom";
            this.xrLineEndBottom.SizeF = new System.Drawing.SizeF(1760F, 58.42F);
            // 
            // objectDataSource1
            // 
            this.objectDataSource1.DataSource = typeof(Gartetix.GartetixX.Data.AgendaProjectData);
            this.objectDataSource1.Name = "objectDataSource1";
            // 
            // SubReport_AgendaProjectData
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.ReportHeader,
            this.ReportFooter});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSource1});
            this.DataSource = this.objectDataSource1;
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
            this.PageHeight = 2794;
            this.PageWidth = 1759;
            this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.2";
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        #endregion
        #endregion



    } // Class SubReport_AgendaProjectData
} // Namespace
