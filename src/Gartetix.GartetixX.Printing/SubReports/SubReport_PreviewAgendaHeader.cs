/*
 * Builds the header block of an agenda preview: an optional header image, a headline and a
 * three-row table for project, subject and appointment. PreparePreview must run first: it loads
 * the stored header/footer images from the data context and keeps the first header image with a
 * positive BinaryImageID from the chosen source. The BeforePrint handler then rebuilds the Detail
 * band from the stored fields, placing each control below the last one through a running vertical
 * offset. Positions are in tenths of a millimeter, so millimeter values from the image are
 * multiplied by 10.
 */
#region Using Directives

using DevExpress.XtraPrinting;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using System;
using System.ComponentModel;
using System.Data.Entity;
using System.Drawing;
using System.Linq;

using System.Text;

using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Localization;

#endregion

namespace Gartetix.GartetixX.Printing {
    public class SubReport_PreviewAgendaHeader : DevExpress.XtraReports.UI.XtraReport {
        #region Datenelemente

        private ReportCollection _reportCollection;
        /// <summary>
        /// Set by PreparePreview; when it stays null no picture is drawn and the headline starts at
        /// the top of the band.
        /// </summary>
        private IHeaderFooterImage _image;
        /// <summary>
        /// Content width in report units, used as the page width, as the width of the headline and
        /// table, and as the base for aligning the image.
        /// </summary>
        private float _reportPageContentWidth;
        /// <summary>
        /// Chooses which image source PreparePreview searches and whether it falls back from the
        /// collection to the project.
        /// </summary>
        private ReportImagePrintFrom _imageFrom;
        private Status_SubReport_ReportImage _status;
        private string _agendaHeadline;
        private string _agendaDate;
        private string _agendaFromTime;
        private string _agendaTillTime;
        private CurrentUserEnvironment _environment;

        #endregion
        #region öffentliche Eigenschaften

        public Status_SubReport_ReportImage Status
        {
            get { return _status; }
        }

        #endregion
        #region Konstruktoren

        public SubReport_PreviewAgendaHeader(
            CurrentUserEnvironment aEnvironment,
            float aReportPageContentWidth,
            float aDpiSetting,
            ReportCollection aReportCollection,
            string aAgendaHeadline,
            string aAgendaDate,
            string aAgendaFromTime,
            string aAgendaTillTime,            
            ReportImagePrintFrom aImageFrom = ReportImagePrintFrom.ReportCollection)
        {
            InitializeComponent();

            _environment = aEnvironment;
            _reportPageContentWidth = aReportPageContentWidth;
            // Set after InitializeComponent, so the caller's value replaces the designer's 254 DPI
            // on the report itself; the bands keep their own designer setting.
            Dpi = aDpiSetting;
            _reportCollection = aReportCollection;
            _agendaHeadline = aAgendaHeadline;
            _agendaDate = aAgendaDate;
            _agendaFromTime = aAgendaFromTime;
            _agendaTillTime = aAgendaTillTime;
            _imageFrom = aImageFrom;

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even number,
            // so a content width of 1759.5 gives a page width of 1760.
            PageWidth = Convert.ToInt32(_reportPageContentWidth);
        }

        #endregion
        #region Funktionen

        /// <summary>
        /// Returns true with NoError when the image lookup succeeds, even if no image is found. Any
        /// exception is logged, and the method returns false with ErrorReportImage.
        /// </summary>
        public bool PreparePreview(Entities aContext, out Status_PrintEngine aStatus)
        {
            aStatus = Status_PrintEngine.NoError;

            try
            {
                // Loads the collection's image rows with their binary data into the context, so
                // that the HeaderFooterImages collection searched below contains them.
                aContext.ReportCollectionHeaderFooterImages.Where(
                        hfi => hfi.ReportCollectionID == _reportCollection.ReportCollectionID)
                    .Include(s => s.BinaryImage).Load();

                switch (_imageFrom)
                {
                    // Default mode: the collection's own header image wins, and the project's
                    // header image is used only when the collection has none.
                    case ReportImagePrintFrom.ReportCollection:
                        //no project image
                        _image = _reportCollection.HeaderFooterImages.FirstOrDefault(hfi =>
                            hfi.ImagePositionIsHeaderOrFooter == HeaderOrFooter.Header
                            && hfi.BinaryImageID is > 0);

                        if (_image == null) //then take project image
                        {
                            // The project rows are loaded only in this fallback path, so the
                            // project query is skipped when the collection already has an image.
                            aContext.ProjectHeaderFooterImages.Where(
                                    hfi => hfi.ProjectID == _reportCollection.Folder.ProjectID)
                                .Include(s => s.BinaryImage).Load();

                            _image = _reportCollection.Folder.Project.HeaderFooterImages.FirstOrDefault(
                                hfi => hfi.ImagePositionIsHeaderOrFooter == HeaderOrFooter.Header
                                       && hfi.BinaryImageID is > 0);
                        }

                        break;
                    // No fallback here: if the collection has no usable header image, _image stays
                    // null and no picture is printed.
                    case ReportImagePrintFrom.OnlyReportCollection:
                        _image = _reportCollection.HeaderFooterImages.FirstOrDefault(hfi =>
                            hfi.ImagePositionIsHeaderOrFooter == HeaderOrFooter.Header
                            && hfi.BinaryImageID is > 0);
                        break;
                    // Ignores any images on the collection and uses only the header image of the
                    // folder's project.
                    case ReportImagePrintFrom.OnlyProject:
                        aContext.ProjectHeaderFooterImages.Where(
                                hfi => hfi.ProjectID == _reportCollection.Folder.ProjectID)
                            .Include(s => s.BinaryImage).Load();

                        _image = _reportCollection.Folder.Project.HeaderFooterImages.FirstOrDefault(
                            hfi => hfi.ImagePositionIsHeaderOrFooter == HeaderOrFooter.Header
                                   && hfi.BinaryImageID is > 0);
                        break;
                }

                if (_image != null)
                {
                    var tempImageSource = _image.BinaryImage;
                }
            }

            catch (Exception ex)
            {
                _environment.Log(ErrorLogLevel.Error, this, "Error while fetching Data for ImageSource", ex);

                aStatus = Status_PrintEngine.ErrorReportImage;
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Runs on every print pass. It clears the band first so that a repeated pass rebuilds the
        /// controls instead of adding a second copy of them.
        /// </summary>
        private void SubReport_ReportImage_BeforePrint(object sender, CancelEventArgs e)
        {
            Detail.Controls.Clear();
            float yOffset = 0f;

            if (_image != null)
            {
                PointF imgPoint;

                switch (_image.HorizontalAlignment)
                {
                    case Alignment.Left:
                        // Left alignment uses the stored left padding as the x position, for
                        // example 5 mm becomes x = 50 tenths of a millimeter.
                        imgPoint = new PointF(_image.ImagePaddingLeftPrintInMM * 10, 0);
                        break;
                    case Alignment.Center:
                        // Centers the image on the content width, for example width 1760 and a 40
                        // mm image give 1760/2 - 400/2 = 680.
                        imgPoint = new PointF(
                            Convert.ToSingle(_reportPageContentWidth / 2d - ((_image.ImageWidthPrintInMM * 10d) / 2d)),
                            0);
                        break;
                    case Alignment.Right:
                        // Right-aligns the image against the content edge, for example 1760 - 400
                        // = 1360; the left padding is not used here.
                        imgPoint = new PointF(
                            Convert.ToSingle(_reportPageContentWidth - (_image.ImageWidthPrintInMM * 10d)), 0);
                        break;

                    default:
                        // Any other alignment value places the image at the top-left corner.
                        imgPoint = new PointF(0, 0);
                        break;
                }

                XRPictureBox xrPicture = XRControlsGenerator.CreateXRPicture(_image.UsedImage,
                    _image.ImageWidthPrintInMM, _image.ImageHeightPrintInMM, _reportPageContentWidth, 0,
                    ImageSizeMode.Squeeze,
                    true, true);

                xrPicture.LocationF = imgPoint;

                Detail.Controls.Add(xrPicture);

                // The headline starts directly below the picture's bottom edge.
                yOffset = xrPicture.LocationF.Y + xrPicture.HeightF;
            }

            // The label starts with the localized "InvitationList" text and is placed at the
            // current offset across the full content width.
            var xrLabelHeadline = XRControlsGenerator.CreateXRLabel(
                ProLocalization.resMan.GetString("InvitationList"),
                DevExpress.XtraPrinting.TextAlignment.MiddleLeft, 
                0, yOffset,
                _reportPageContentWidth,
                new PaddingInfo(0, Dpi),
                0, ""); 

            // An empty or null headline keeps the localized default text.
            if (!string.IsNullOrEmpty(_agendaHeadline))
            {
                xrLabelHeadline.Text = _agendaHeadline;
            }

            Detail.Controls.Add(xrLabelHeadline);

            yOffset += xrLabelHeadline.HeightF;

            // Three rows by three cells. The first column holds the captions, and its width is
            // computed below from the widest caption.
            XRTable xrTable = XRControlsGenerator.CreateXRTable(3, 3, DevExpress.XtraPrinting.TextAlignment.MiddleRight,
                DevExpress.XtraPrinting.BorderSide.None, 1);
            xrTable.LocationF = new PointF(0, yOffset);
            xrTable.WidthF = _reportPageContentWidth;

            // One third of the content width, rounded to an integer, caps the width of each
            // measured string; a width of 1760 gives 587.
            var cellWidth = Convert.ToInt32(_reportPageContentWidth / 3);
            // Tracks the widest of the three captions so that all rows share one first-column
            // width.
            float firstColumnWidth = 0;

            xrTable.Rows[0].Cells[0].Text = ProLocalization.resMan.GetString("Project") + ":";
            firstColumnWidth = PrintingStaticMethods.MeasureStringForPrint(_environment, xrTable.Rows[0].Cells[0].Text, xrTable.Font,
                ReportUnit, cellWidth).Width;

            xrTable.Rows[0].Cells[1].Text = _reportCollection.Folder.Project.ProjectComplete;
            // Rebuilds the padding with a left value of 10 and keeps the other sides and the DPI,
            // which spaces the value away from its caption.
            xrTable.Rows[0].Cells[1].Padding = new PaddingInfo(10, xrTable.Rows[0].Cells[1].Padding.Right,
                    xrTable.Rows[0].Cells[1].Padding.Top,
                    xrTable.Rows[0].Cells[1].Padding.Bottom,
                    xrTable.Rows[0].Cells[1].Padding.Dpi);
            xrTable.Rows[0].Cells[1].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTable.Rows[0].Cells[2].Text = ProLocalization.resMan.GetString("ProjectNumberShort") + ": " +
                                            _reportCollection.Folder.Project.ProjectNumber;
            // The project-number cell is made exactly as wide as its measured text.
            xrTable.Rows[0].Cells[2].WidthF = PrintingStaticMethods.MeasureStringForPrint(_environment, xrTable.Rows[0].Cells[2].Text,
                xrTable.Font,
                ReportUnit, cellWidth).Width;

            xrTable.Rows[1].Cells[0].Text = ProLocalization.resMan.GetString("CoPi_NextMeetingSubject") + ":";
            float firstColumnWidthCandidate = PrintingStaticMethods.MeasureStringForPrint(_environment, xrTable.Rows[1].Cells[0].Text, xrTable.Font,
                ReportUnit, cellWidth).Width;
            // Keeps the larger of the current maximum and this caption's width.
            firstColumnWidth = firstColumnWidth < firstColumnWidthCandidate ? firstColumnWidthCandidate : firstColumnWidth;

            xrTable.Rows[1].Cells[1].Text = _reportCollection.CollectionComplete;
            xrTable.Rows[1].Cells[1].Padding = new PaddingInfo(10, xrTable.Rows[1].Cells[1].Padding.Right,
                xrTable.Rows[1].Cells[1].Padding.Top,
                xrTable.Rows[1].Cells[1].Padding.Bottom,
                xrTable.Rows[1].Cells[1].Padding.Dpi);
            xrTable.Rows[1].Cells[1].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTable.Rows[2].Cells[0].Text = ProLocalization.resMan.GetString("Appointment") + ":";
            firstColumnWidthCandidate = PrintingStaticMethods.MeasureStringForPrint(_environment, xrTable.Rows[2].Cells[0].Text, xrTable.Font,
                ReportUnit, cellWidth).Width;
            firstColumnWidth = firstColumnWidth < firstColumnWidthCandidate ? firstColumnWidthCandidate : firstColumnWidth;

            if (_reportCollection != null)
            {
                var sb = new StringBuilder(40);

                // The date part and its trailing comma appear only when a date is given.
                if (!string.IsNullOrEmpty(_agendaDate))
                {
                    sb.Append(_agendaDate + ", ");
                }

                // The localized time caption and colon are always written, even when both times
                // are empty.
                sb.Append(ProLocalization.resMan.GetString("ToDo_Time"));
                    sb.Append(": ");

                // With from-time F and till-time T this yields "<From> F <UntilLowerCase> T". Each
                // part is written only when its value is non-empty.
                if (!string.IsNullOrEmpty(_agendaFromTime))
                {
                    sb.Append(ProLocalization.resMan.GetString("From") + " ");
                    sb.Append(_agendaFromTime + " ");
                }

                if (!string.IsNullOrEmpty(_agendaTillTime))
                {
                    sb.Append(ProLocalization.resMan.GetString("UntilLowerCase") + " ");
                    sb.Append(_agendaTillTime);
                }

                xrTable.Rows[2].Cells[1].Text = sb.ToString();
                xrTable.Rows[2].Cells[1].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            }

            // Applies the shared caption width to every row, so the captions line up in one
            // column.
            foreach (XRTableRow tableRow in xrTable)
            {
                tableRow.Cells[0].WidthF = firstColumnWidth;
            }

            Detail.Controls.Add(xrTable);

            yOffset += xrTable.HeightF;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code für den Komponenten-Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 0F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 0F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // SubReport_PreviewAgendaHeader
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.Dpi = 254F;

            this.Margins = new DevExpress.Drawing.DXMargins(0, 0, 0, 0);
            this.PageHeight = 200;
            this.PageWidth = 1760;
            this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.1";
            this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_ReportImage_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
    }
}
