/*
 * Lays out task item pictures with a caption under each, once for every row of the parent report.
 * The constructor stores the layout widths and the column count, and PrepareSubReport builds the
 * caption font from the settings. The BeforePrint handler wired in InitializeComponent does the
 * layout at print time. It reads the parent's current row as a TaskItem, drops deleted images and
 * sorts the rest by SortingNumber. It then places them either as one wide picture or in a grid,
 * matching the heights of the first two pictures in each row and moving their captions to the same
 * Y.
 */
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Gartetix.GartetixX.Printing
{
    public class SubReport_TaskImages : XtraReport
    {
        #region Fields

        /// <summary>
        /// Width of the page content in report units (tenths of a millimetre); in the grid case it
        /// is split evenly into columns.
        /// </summary>
        private float _reportPageContentWidth = 0.0f;
        /// <summary>
        /// Left offset used only when a single image is printed: the picture starts here and its
        /// width is reduced by this amount.
        /// </summary>
        private float _tableContentStart = 0.0f;

        private ReportCollectionSetting _setting = null;

        /// <summary>
        /// Number of grid columns; it is used as a divisor and as a modulo operand, so it must be
        /// at least 1 or the modulo below throws DivideByZeroException.
        /// </summary>
        int _imagesPerRow = 2;

        /// <summary>
        /// Stays null unless PrepareSubReport runs with a setting, and is then assigned to every
        /// caption label.
        /// </summary>
        private Font _defaultFont = null;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        /// <summary>
        /// Designer-created container that is emptied and refilled with pictures and captions on
        /// each BeforePrint.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPanel xrPanelReportItemImages;

        #endregion Fields

        #region Properties

        /// <summary>
        /// In this class it serves only to log a fatal error from the BeforePrint handler.
        /// </summary>
        private CurrentUserEnvironment _environment = null;

        #endregion Properties


        #region Constructors

        /*
        *	construktor
        *
        **/
        public SubReport_TaskImages(CurrentUserEnvironment aEnvironment, float aReportPageContentWidth, float aTableContentStart, ReportCollectionSetting aSetting = null, int aImagesPerRow = 2)
        {
            // Must run first, since it creates the bands and the panel and hooks up the
            // BeforePrint handler that the layout relies on.
            InitializeComponent();

            // Overrides the name assigned inside InitializeComponent.
            Name = "xrSubreport_TaskImages";
            _environment = aEnvironment;

            _reportPageContentWidth = aReportPageContentWidth;
            _tableContentStart = aTableContentStart;
            _imagesPerRow = aImagesPerRow;

            _setting = aSetting;
        }

        #endregion Constructors

        #region Methods

        /*
        *	prepare print subreport, set DataSource etc.
        *
        **/
        public bool PrepareSubReport(out Status_PrintEngine aStatus)
        {
            // aStatus is never changed after this, so the method always returns true.
            aStatus = Status_PrintEngine.Ok;

            if (_setting != null)
                _defaultFont = new Font(_setting.Font_TextAndHeader_FontName, _setting.Font_TextAndHeader_Size);


            if (aStatus != Status_PrintEngine.Ok) return false;

            return true;
        }



        /*
        *	Event for calculating report position before printing
        *
        **/

        private void SubReport_ReportItemImage_BeforePrint(object sender, CancelEventArgs e)
        {
            // BeforePrint fires for every parent row, so controls from the previous row are
            // removed before new ones are added.
            xrPanelReportItemImages.Controls.Clear();
            xrPanelReportItemImages.Name = "xrPanel_TaskItemImages";

            XRPictureBox xrPictureboxCache1 = null;
            XRLabel xrLabelPictureDescriptionCache1 = null;

            float _lastReportItemHeight = 0.0f;

            // The layout is driven by the parent report's current row; when that row is null,
            // nothing is done and the panel stays empty.
            object _CurrentRow = MasterReport.GetCurrentRow();
            if (_CurrentRow != null)
            {
                try
                {
                    TaskItem _taskItem = _CurrentRow as TaskItem;

                    if (_taskItem.TaskItemImages.Any(s => !s.IsDeleted))
                    {
                        int _imagePositionInPanel = 1;
                        int _imageNummer = 1;

                        // Deleted images are excluded, and the rest are ordered by ascending
                        // SortingNumber, which sets both grid order and the #NNN numbering.
                        TaskItemImage[] _taskItemImages = _taskItem.TaskItemImages.Where(s => !s.IsDeleted).OrderBy(s => s.SortingNumber).ToArray();
                        if (_taskItemImages.Any())
                        {
                            this.Visible = true;
                            this.Report.Visible = true;

                            float _yPosition = 0.0f;
                            float _imageWidthInPx = _reportPageContentWidth;
                            string _pictureLabelTxt = string.Empty;

                            //-------------------- if there is only 1 image, then only 1 column
                            if (_taskItemImages.Length == 1)
                            {
                                // Caption is the image code and its customized name joined by one
                                // space.
                                _pictureLabelTxt = string.Format("{0} {1}", _taskItemImages[0].Code, _taskItemImages[0].ImageNameCustomized);
                                _imageWidthInPx -= _tableContentStart;

                                // The available width passed in is the full content width minus
                                // the left offset; the box's resulting WidthF and HeightF are read
                                // back to place the caption.
                                XRPictureBox _imagePictureBox = XRControlsGenerator.CreateXRPicture(_taskItemImages[0].UsedImage, _taskItemImages[0].ModifiedImageWidthInMM, _taskItemImages[0].ModifiedImageHeightInMM,
                                    _imageWidthInPx, 0.0f, ImageSizeMode.Squeeze, true, true);
                                _imagePictureBox.LocationF = new PointF(_tableContentStart, _yPosition);

                                // Caption sits directly under the picture, at the same X and with
                                // the same width, so it starts at the picture's bottom edge.
                                XRLabel _imageDescriptionLabel = XRControlsGenerator.CreateXRLabel(_pictureLabelTxt, TextAlignment.MiddleCenter,
                                    _imagePictureBox.LocationF.X, _imagePictureBox.HeightF + _yPosition, _imagePictureBox.WidthF, new PaddingInfo(0, 0, 0, 0), 0.0f, "");


                                _imagePictureBox.Name = "xrPictureBox_TaskItemImage#001";

                                _imageDescriptionLabel.Font = _defaultFont;
                                _imageDescriptionLabel.Name = "xrLabel_TaskItemImage#001";


                                _lastReportItemHeight = _imageDescriptionLabel.BottomF;

                                xrPanelReportItemImages.Controls.Add(_imagePictureBox);
                                xrPanelReportItemImages.Controls.Add(_imageDescriptionLabel);
                            }

                            //-------------------- else if there are more than 1 image, then max _imagesPerRow columns per row
                            else
                            {
                                PointF _position = new PointF(0.0f, _yPosition);
                                float _maxHeight_thisRow = 0.0f;

                                // Column width, e.g. 1760 / 2 = 880 units per column.
                                _imageWidthInPx = _imageWidthInPx / _imagesPerRow;

                                for (int i = 0; i < _taskItemImages.Length; i++)
                                {
                                    _pictureLabelTxt = string.Format("{0} {1}", _taskItemImages[i].Code, _taskItemImages[i].ImageNameCustomized);

                                    // Wraps to a new row once the column counter passes the column
                                    // count: X returns to 0 and Y moves down by the tallest
                                    // picture-plus-caption height of the finished row. With 2
                                    // columns, the third image (i = 2) starts the second row.
                                    if (_imagePositionInPanel > _imagesPerRow)
                                    {
                                        _imagePositionInPanel = 1;
                                        _position.X = 0.0f;

                                        _position.Y += _maxHeight_thisRow;

                                        _maxHeight_thisRow = 0.0f;
                                    }

                                    XRPictureBox _imagePictureBox = XRControlsGenerator.CreateXRPicture(_taskItemImages[i].UsedImage, _taskItemImages[i].ModifiedImageWidthInMM, _taskItemImages[i].ModifiedImageHeightInMM,
                                        _imageWidthInPx, 0.0f, ImageSizeMode.Squeeze, true, true);


                                    // Centres the picture in its column cell, e.g. column width
                                    // 880 and picture width 600 in the second column give X = (880
                                    // - 600) / 2 + 880 = 1020.
                                    PointF _imagePosition = new PointF(((_imageWidthInPx - _imagePictureBox.WidthF) / 2.0f) + _position.X, _position.Y);

                                    _imagePictureBox.ImageAlignment = ImageAlignment.MiddleCenter;
                                    // First column of a row: the picture is remembered so that the
                                    // next picture can be matched in height.
                                    if (i % _imagesPerRow == 0)
                                    {
                                        _imagePictureBox.Padding = new PaddingInfo(0, 5, 0, 0);
                                        xrPictureboxCache1 = _imagePictureBox;
                                    }
                                    else
                                    {
                                        _imagePictureBox.Padding = new PaddingInfo(5, 0, 0, 0);

                                        // Only the first two pictures of a row are compared,
                                        // because the cache is cleared right after. With heights
                                        // 40 and 60, the first picture is raised to 60. If the
                                        // second is taller, the first picture's caption already
                                        // sits at its old bottom, which is why the captions are
                                        // realigned further down.
                                        if (xrPictureboxCache1 != null)
                                        {
                                            if (xrPictureboxCache1.HeightF > _imagePictureBox.HeightF)
                                            {
                                                _imagePictureBox.HeightF = xrPictureboxCache1.HeightF;
                                            }
                                            else if (xrPictureboxCache1.HeightF < _imagePictureBox.HeightF)
                                            {
                                                xrPictureboxCache1.HeightF = _imagePictureBox.HeightF;
                                            }
                                        }
                                        xrPictureboxCache1 = null;
                                    }

                                    _imagePictureBox.LocationF = _imagePosition;

                                    // The caption's Y is taken from the picture height after any
                                    // raise above, but before a later raise of the same picture.
                                    XRLabel _imageDescriptionLabel = XRControlsGenerator.CreateXRLabel(_pictureLabelTxt, TextAlignment.MiddleCenter,
                                        _imagePictureBox.LocationF.X, _imagePictureBox.HeightF + _position.Y, _imagePictureBox.WidthF, new PaddingInfo(0, 0, 0, 0), 0.0f, "");

                                    _imageDescriptionLabel.TextAlignment = TextAlignment.MiddleCenter;

                                    //--- position an die nächste stelle setzen
                                    _position.X += _imageWidthInPx;

                                    //--- Höhe des Absatzes
                                    if (_maxHeight_thisRow < (_imagePictureBox.HeightF + _yPosition + _imageDescriptionLabel.HeightF))
                                    {
                                        // Row height is picture height plus caption height
                                        // (_yPosition stays 0), and it sets the Y offset of the
                                        // next row.
                                        _maxHeight_thisRow = _imagePictureBox.HeightF + _yPosition + _imageDescriptionLabel.HeightF;
                                    }



                                    // Numbers are zero-padded to three digits, e.g. image 7
                                    // becomes #007.
                                    _imagePictureBox.Name = "xrPictureBox_TaskItemImage#" + _imageNummer.ToString("D3");

                                    _imageDescriptionLabel.Font = _defaultFont;
                                    _imageDescriptionLabel.Name = "xrLabel_TaskItemImage#" + _imageNummer.ToString("D3");


                                    // Same pairing as for the pictures: the caption of the first
                                    // column is cached, and the upper of the two captions is moved
                                    // down to the lower one's Y. For example, with captions at 40
                                    // and 60, both end at 60.
                                    if (i % _imagesPerRow == 0)
                                    {
                                        xrLabelPictureDescriptionCache1 = _imageDescriptionLabel;
                                    }
                                    else
                                    {
                                        if (xrLabelPictureDescriptionCache1 != null)
                                        {
                                            if (xrLabelPictureDescriptionCache1.LocationF.Y > _imageDescriptionLabel.LocationF.Y)
                                            {
                                                _imageDescriptionLabel.LocationF = new PointF(_imageDescriptionLabel.LocationF.X, xrLabelPictureDescriptionCache1.LocationF.Y);
                                            }
                                            else if (xrLabelPictureDescriptionCache1.LocationF.Y < _imageDescriptionLabel.LocationF.Y)
                                            {
                                                xrLabelPictureDescriptionCache1.LocationF = new PointF(xrLabelPictureDescriptionCache1.LocationF.X, _imageDescriptionLabel.LocationF.Y);
                                            }
                                        }
                                        xrLabelPictureDescriptionCache1 = null;
                                    }


                                    // Keeps the lowest caption bottom seen so far.
                                    if (_lastReportItemHeight < _imageDescriptionLabel.BottomF)
                                    {
                                        _lastReportItemHeight = _imageDescriptionLabel.BottomF;
                                    }


                                    xrPanelReportItemImages.Controls.Add(_imagePictureBox);
                                    xrPanelReportItemImages.Controls.Add(_imageDescriptionLabel);

                                    // The column counter drives row wrapping, and the image
                                    // counter drives control naming.
                                    _imagePositionInPanel++;
                                    _imageNummer++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no non-deleted image, both the subreport and its report object are
                        // hidden for this row.
                        this.Visible = false;
                        this.Report.Visible = false;
                    }

                    // Applied after both the shown and the hidden case.
                    this.HeightF = 0;
                    this.Report.HeightF = 0;
                }
                catch (Exception)
                {
                    // Logged at Fatal level with the handler name, and then rethrown so that the
                    // print run fails instead of continuing without pictures.
                    _environment.Log(ErrorLogLevel.Fatal, this, "SubReport_TaskItemImage_BeforePrint");
                    throw;
                }
            }
        }

        /// <summary>
        /// Disposes designer components when disposing is true, and then lets the base report
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout at 254 dpi in tenths of a millimetre: a 1760-unit-wide page and panel,
        /// no side margins, and the BeforePrint hook for the image layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPanelReportItemImages = new DevExpress.XtraReports.UI.XRPanel();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            //
            // Detail
            //
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelReportItemImages});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 108.4792F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            //
            // xrPanelReportItemImages
            //
            this.xrPanelReportItemImages.Dpi = 254F;
            this.xrPanelReportItemImages.KeepTogether = false;
            this.xrPanelReportItemImages.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrPanelReportItemImages.Name = "xrPanelReportItemImages";
            this.xrPanelReportItemImages.SizeF = new System.Drawing.SizeF(1760F, 108.4792F);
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
            this.BottomMargin.HeightF = 2.645793F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            //
            // SubReport_TaskImages
            //
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 3F);
            this.Name = "SubReport_TaskImages";
            this.PageHeight = 0;
            this.PageWidth = 1760;
            this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "19.2";
            this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_ReportItemImage_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        #endregion Methods
    }
}
