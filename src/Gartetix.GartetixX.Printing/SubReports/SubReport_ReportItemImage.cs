/*
 * Builds, for each ReportItem row its master report prints, a panel of pictures with captions for
 * that item's images, placed either before or after the item's text. The constructor only stores
 * layout widths, flags and the optional setting; all layout work happens in the BeforePrint
 * handler. That handler clears the panel and picks the item's non-deleted images for the requested
 * position, sorted by SortingNumber. It may add a version label, then either stacks the images one
 * below another or lays them out in rows of 2, 4 or 8 columns. Captions follow the setting's
 * naming format, and pictures can carry table-of-contents bookmarks.
 */
#region  using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using ReportUnit = DevExpress.XtraReports.UI.ReportUnit;

#endregion

namespace Gartetix.GartetixX.Printing
{
    /// <summary>
    ///     Summary description for SubReport_ReportItemImage.
    /// </summary>
    public class SubReport_ReportItemImage : XtraReport
    {
        # region Class specific members

        /// <description>
        ///     The A local variable holding the size of a complete line from left to right margin.
        /// </description>
        private float _reportPageContentWidth;

        /// <description>
        ///     The start of the table content from the left margin.
        /// </description>
        private float _tableContentStart;

        /// <description>
        ///     die Breite des Inhaltes des Elements
        /// </description>
        private float _textContentWidth;

        /// <summary>
        /// Report being printed; a version label is added when the row's item is not a root item or
        /// has a ReportID different from this report's.
        /// </summary>
        private Report _currentReport;

        /// <summary>
        /// Optional setting. It chooses the caption format, the culture used for localized words,
        /// whether pictures get table-of-contents bookmarks, and the font used to measure them;
        /// when null, captions stay empty and no bookmarks are set.
        /// </summary>
        private ReportCollectionSetting _setting;

        /// <summary>
        /// Selects which images are printed: those whose ImagePositionIsHeaderOrBeforeText equals
        /// this flag. It also picks the "Before"/"After" parts of generated control names and
        /// decides whether the panel height is set explicitly.
        /// </summary>
        private bool _printBeforeText;
        /// <summary>
        /// In protocol view, multi-column pictures keep their own width and are centred in their
        /// column instead of being stretched. Heights and captions are not aligned within a row,
        /// and captions of 8-column images are shortened.
        /// </summary>
        private bool _prepareForProtocollView;

        /// <summary>
        /// Template whose text alignment, width, padding, name, font and colours are copied onto a
        /// new label holding the row item's formatted version; null means no version label is
        /// printed.
        /// </summary>
        private XRLabel _xrVersionLabel;
        /// <summary>
        /// Style taken from the master report when that report is exactly a SubReport_ReportItem;
        /// its Font is applied to every caption and it is disposed together with this report.
        /// </summary>
        private XRControlStyle _style;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        /// <summary>
        /// Container that receives every generated picture and label; it is emptied at the start of
        /// each BeforePrint, so it only ever holds the controls of the current row.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPanel xrPanelReportItemImages;

        /// <summary>
        /// Number of columns per row derived from the first sorted image's layout setting; 1 means
        /// images are stacked vertically with per-image placement rules.
        /// </summary>
        private int _imagesPerRow = 1;
        /// <summary>
        /// Environment passed to the bookmark-length check and used to log exceptions raised while
        /// laying out images.
        /// </summary>
        private CurrentUserEnvironment _environment;

        # endregion

        /// <summary>
        ///     DON'T MODIFY THE CONTENTS OF THIS METHOD!!!!!
        ///     Constructor for SubReport_ReportItemImage, saves arguments to be processed in BeforePrint-event of Detail-Band.
        /// </summary>
        /// <param name="aEnvironment">the current user environment</param>
        /// <param name="aReportPageContentWidth"></param>
        /// <param name="aIsBeforeText"></param>
        /// <param name="aTableContentStart">The start of the table content.</param>
        /// <param name="aTextContentWidth"></param>
        /// <param name="aXrVersionLabel"></param>
        /// <param name="aCurrentReport"></param>
        /// <param name="aPrepareForProtocollView">TRUE if the Report should create a Protocoll-View-Report</param>
        /// <param name="aSetting">The optional setting of the report</param>
        public SubReport_ReportItemImage(CurrentUserEnvironment aEnvironment,
            float aReportPageContentWidth,
            bool aIsBeforeText,
            float aTableContentStart,
            float aTextContentWidth,
            XRLabel aXrVersionLabel,
            Report aCurrentReport,
            bool aPrepareForProtocollView,
            ReportCollectionSetting aSetting = null)
        {
            #region Mandatory code for initializing report designer

            // Must run before any field below is used, because it creates the bands and the image
            // panel and hooks up the BeforePrint handler that does the real work.
            InitializeComponent();

            #endregion

            // The arguments are only stored here; they are read later, once per printed master
            // row, by the BeforePrint handler.
            _environment = aEnvironment;
            _reportPageContentWidth = aReportPageContentWidth;
            _printBeforeText = aIsBeforeText;
            _tableContentStart = aTableContentStart;
            // Maximum width handed to pictures with the Full_Size (or unknown) layout in
            // single-column mode.
            _textContentWidth = aTextContentWidth;
            _xrVersionLabel = aXrVersionLabel;
            _currentReport = aCurrentReport;
            _prepareForProtocollView = aPrepareForProtocollView;
            _setting = aSetting;
        }


        /// <summary>
        ///     Prepares this instance.
        /// </summary>
        /// <returns>JobDone indicates if preparation was successful</returns>
        public bool PrepareSubReport(out Status_PrintEngine aStatus)
        {
            // Returns true with aStatus left at Unknown; this sub-report has no data source of its
            // own and reads the current row from its master report instead.
            bool success = true;
            aStatus = Status_PrintEngine.Unknown;

            // Data Source and printing setup of form must be handled by MasterReport
            if (aStatus != Status_PrintEngine.Unknown)
            {
                success = false;
            }

            return success;
        }


        /// <summary>
        ///     Evaluates if there are ReportItemImages and skip Report-Image, if there are none.
        ///     Dynamically prepares the Report-Image-content to be displayed even defined in Detail-Band.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubReport_ReportItemImage_BeforePrint(object sender, CancelEventArgs e)
        {
            #region ReportItem and ReportItemImages

            // BeforePrint runs once for every master row, so the controls built for the previous
            // ReportItem are removed before new ones are added.
            xrPanelReportItemImages.Controls.Clear();
            // Renaming the panel lets the before-text and after-text instances of this sub-report
            // produce distinct control names in the printed output.
            xrPanelReportItemImages.Name = _printBeforeText ? "xrPanel_ReportItemImagesBefore" : "xrPanel_ReportItemImagesAfter";

            // Pictures of the row currently being built; each new picture in a row is compared
            // with these so all share the tallest height.
            List<XRPictureBox> picture_boxes = null; // For aligning the heights within a row
            // Captions of the current row; their Y positions are matched to the lowest one so
            // captions line up beneath pictures of different heights.
            List<XRLabel> label_texts = null; // For aligning the labels within a row
            // Lowest bottom edge reached by any version label or caption; it sets the panel height
            // for before-text images.
            float yLeftColumn = 0;
            PointF positionSaved = new PointF();
            float xCurrentRight;
            // The ReportItem the master report is currently printing; if there is none the panel
            // stays empty and the band heights are left untouched.
            object currentRow = MasterReport.GetCurrentRow();
            if (currentRow != null)
            {
                try
                {
                    ReportItem report_item = currentRow as ReportItem;

                    // Only non-deleted images on this sub-report's side of the text count; if
                    // there are none the whole sub-report is hidden for this row.
                    if (report_item.BindingListReportItemImages.Any(i => i.ImagePositionIsHeaderOrBeforeText == _printBeforeText && i.IsDeleted == false))
                    {
                        // The exact-type check means a master report derived from
                        // SubReport_ReportItem would not supply a caption style, leaving caption
                        // fonts at null.
                        if (MasterReport != null && MasterReport.GetType() == typeof(SubReport_ReportItem))
                        {
                            _style = ((SubReport_ReportItem)MasterReport).XrControlStyle_Fallback;
                        }

                        // Image numbers in captions start at 1 for before-text images. After-text
                        // numbering continues past them, for example 3 before-text images make the
                        // first after-text image number 4.
                        int imageCounter = 1;
                        if (!_printBeforeText)
                        {
                            if (report_item.BindingListReportItemImages.Any(s => s.ImagePositionIsHeaderOrBeforeText && s.IsDeleted == false))
                            {
                                imageCounter += report_item.BindingListReportItemImages.Count(s => s.ImagePositionIsHeaderOrBeforeText && s.IsDeleted == false);
                            }
                        }

                        // Images of the current side, in SortingNumber order; both the column
                        // layout and the caption numbering follow this order.
                        ReportItemImage[] sorted_images =
                            report_item.BindingListReportItemImages.Where(i => i.ImagePositionIsHeaderOrBeforeText == _printBeforeText && i.IsDeleted == false).OrderBy(s => s.SortingNumber)
                                .ToArray();

                        if (sorted_images.Any())
                        {
                            // Only the first image's layout setting decides the column count;
                            // later images with a different setting still go into the same grid.
                            ImageLayoutSetting imageLayoutSetting = sorted_images.First().ImageLayoutSetting;

                            // Mapping used: Left_and_Right gives 2 columns,
                            // Left_and_Right_and_Middle gives 4, Left_and_Right_and_Middle8 gives
                            // 8, and anything else gives 1, which switches to the stacked
                            // single-column path.
                            switch (imageLayoutSetting)
                            {
                                case ImageLayoutSetting.Left_and_Right:
                                    _imagesPerRow = 2;
                                    break;
                                case ImageLayoutSetting.Left_and_Right_and_Middle:
                                    _imagesPerRow = 4;
                                    break;
                                case ImageLayoutSetting.Left_and_Right_and_Middle8:
                                    _imagesPerRow = 8;
                                    break;
                                case ImageLayoutSetting.Full_Size:
                                default:
                                    _imagesPerRow = 1;
                                    break;
                            }

                            // Visibility must be set again here because an earlier row without
                            // images may have hidden this sub-report.
                            Visible = true;

                            // Vertical offset where the first image starts; it stays 0 unless a
                            // version label is printed and more than one image or a wide first
                            // image needs room below it.
                            float localItemProperty_Version_Height = 0;
                            if (_xrVersionLabel != null)
                            {
                                // The version label is shown for child items, or for any item
                                // whose ReportID differs from the report being printed.
                                if (!report_item.IsRoot || _currentReport.ReportID != report_item.ReportID)
                                {
                                    XRLabel xrLocalItemProperty_Version_Label = XRControlsGenerator.CreateXRLabel(report_item.ReportItemVersion_FormattedForReport, _xrVersionLabel.TextAlignment, 0,
                                        0, _xrVersionLabel.WidthF, _xrVersionLabel.Padding, 0,
                                        "");
                                    xrLocalItemProperty_Version_Label.Name = _xrVersionLabel.Name;
                                    xrLocalItemProperty_Version_Label.Font = _xrVersionLabel.Font;
                                    xrLocalItemProperty_Version_Label.ForeColor = _xrVersionLabel.ForeColor;
                                    xrLocalItemProperty_Version_Label.BackColor = _xrVersionLabel.BackColor;
                                    // A new label's bottom edge becomes the starting reference for
                                    // yLeftColumn, so a later panel height includes the version
                                    // label.
                                    yLeftColumn = xrLocalItemProperty_Version_Label.BottomF;
                                    xrPanelReportItemImages.Controls.Add(xrLocalItemProperty_Version_Label);

                                    // Space under the version label is reserved only when there
                                    // are several images or the first one has an
                                    // ImageStandardWidth of at least 2. Otherwise the images also
                                    // start at the top of the panel.
                                    if (sorted_images.Count() > 1 || sorted_images.First().ImageStandardWidth >= 2)
                                    {
                                        localItemProperty_Version_Height = xrLocalItemProperty_Version_Label.HeightF;
                                    }
                                }
                            }

                            // Starts as the full content width; the multi-column path divides it
                            // by the column count, and some single-column layouts replace it with
                            // the width right of the table start.
                            xCurrentRight = _reportPageContentWidth;
                            string labelText = string.Empty;

                            // localLine counts positions within a row in multi-column mode (and
                            // picture numbers in single-column mode), while counter numbers every
                            // picture for control names.
                            int localLine = 1;
                            int counter = 1;


                            // Single-column path: each image is placed below the previous one, and
                            // its own layout setting, not the first image's, chooses its width and
                            // left edge.
                            if (_imagesPerRow == 1)
                            {
                                foreach (ReportItemImage reportItemImage in sorted_images)
                                {
                                    #region add labeltext

                                    // When _setting is null no case matches, so the caption keeps
                                    // its last value, which is empty for every image. Example for
                                    // Index__Image__Name: the localized word for "Image", the
                                    // running number and the custom name, such as "Image 4:
                                    // Valve".
                                    switch (_setting?.PrintReportItemImageCodes)
                                    {
                                        case PrintReportItemImageCodes.Index__Image__Name:
                                            labelText = string.Format("{0} {1}: {2}", ProLocalization.resMan.GetString("Image", _setting.CultureInfoForPrinting), imageCounter, reportItemImage.ImageNameCustomized);
                                            break;
                                        case PrintReportItemImageCodes.Index__Figure__Name:
                                            labelText = string.Format("{0} {1}: {2}", ProLocalization.resMan.GetString("Figure", _setting.CultureInfoForPrinting), imageCounter, reportItemImage.ImageNameCustomized);
                                            break;
                                        case PrintReportItemImageCodes.Code__Image__Name:
                                            labelText = string.Format("{0} {1}", reportItemImage.Code, reportItemImage.ImageNameCustomized);
                                            break;
                                        case PrintReportItemImageCodes.Name:
                                            labelText = reportItemImage.ImageNameCustomized;
                                            break;
                                    }

                                    #endregion

                                    ImageLayoutSetting settingReportImage_ImageLayoutSetting = reportItemImage.ImageLayoutSetting;
                                    switch (settingReportImage_ImageLayoutSetting)
                                    {
                                        // Full_Width pictures start at the table content start and
                                        // may span the rest of the content width.
                                        case ImageLayoutSetting.Full_Width:
                                            // Dividing by 10 turns the available width in tenths
                                            // of a millimetre into millimetres, the unit the image
                                            // width is compared in below.
                                            xCurrentRight = _reportPageContentWidth - _tableContentStart;
                                            double imageWidth = reportItemImage.ModifiedImageWidthInMM;
                                            double imageHeight = reportItemImage.ModifiedImageHeightInMM;
                                            // Narrower images are scaled up so their width equals
                                            // the available width. Example: 1500 units give 150
                                            // mm, and a 100 mm image gets factor (150-100)/1/100+1
                                            // = 1.5, becoming 150 mm wide with its height scaled
                                            // by the same 1.5 to keep proportions.
                                            if (imageWidth < ((xCurrentRight) / 10))
                                            {
                                                double factor = (((xCurrentRight) / 10) - imageWidth) / (imageWidth / 100) / 100 + 1;
                                                imageWidth = imageWidth * factor;
                                                imageHeight = imageHeight * factor;
                                            }
                                            XRPictureBox xrLocalImage_Left_and_Right_Picture =
                                                XRControlsGenerator.CreateXRPicture(reportItemImage.UsedImage, imageWidth, imageHeight, 
                                                    xCurrentRight, 0, ImageSizeMode.Squeeze, true, true);
                                            // Each picture sits at the current vertical cursor,
                                            // which after the first image lies just below the
                                            // previous image's caption.
                                            xrLocalImage_Left_and_Right_Picture.LocationF = new PointF(_tableContentStart, localItemProperty_Version_Height);
                                            // The caption is centred directly under its picture
                                            // with the same left edge and width.
                                            XRLabel xrLocalImage_Left_and_Right_Text = XRControlsGenerator.CreateXRLabel(labelText, DevExpress.XtraPrinting.TextAlignment.MiddleCenter,
                                                xrLocalImage_Left_and_Right_Picture.LocationF.X, xrLocalImage_Left_and_Right_Picture.HeightF + localItemProperty_Version_Height, xrLocalImage_Left_and_Right_Picture.WidthF, new PaddingInfo(0, 0, 0, 0), 0);
                                            // Moves the vertical cursor below this caption so the
                                            // next image stacks under it. Example: cursor 0,
                                            // picture 500 high and caption 50 high put the next
                                            // image at 550.
                                            if (localItemProperty_Version_Height < xrLocalImage_Left_and_Right_Picture.HeightF + localItemProperty_Version_Height + xrLocalImage_Left_and_Right_Text.HeightF)
                                            {
                                                localItemProperty_Version_Height = xrLocalImage_Left_and_Right_Picture.HeightF + localItemProperty_Version_Height + xrLocalImage_Left_and_Right_Text.HeightF;
                                            }
                                            // Names end in "#" and a three-digit number, for
                                            // example "#001", so the pictures of one row get
                                            // distinct names.
                                            xrLocalImage_Left_and_Right_Picture.Name = _printBeforeText ? "xrPictureBox_ReportItemImageBefore" + "#" + localLine.ToString("D3") : "xrPictureBox_ReportItemImageAfter" + "#" + localLine.ToString("D3");
                                            // Receives null when no fallback style was found on
                                            // the master report.
                                            xrLocalImage_Left_and_Right_Text.Font = _style?.Font;
                                            xrLocalImage_Left_and_Right_Text.Name = _printBeforeText ? "xrLabel_ReportItemImageBefore" + "#" + localLine.ToString("D3") : "xrLabel_ReportItemImageAfter" + "#" + localLine.ToString("D3");
                                            // Tracks the caption's bottom so the before-text panel
                                            // height covers the stacked images.
                                            yLeftColumn = xrLocalImage_Left_and_Right_Text.BottomF;
                                            xrPanelReportItemImages.Controls.Add(xrLocalImage_Left_and_Right_Picture);
                                            xrPanelReportItemImages.Controls.Add(xrLocalImage_Left_and_Right_Text);
                                            // Bookmarks with the "[$]" prefix are added only when
                                            // the setting asks for a table of contents for images.
                                            if (xrLocalImage_Left_and_Right_Picture != null && _setting != null && _setting.PrintToCForReportItemImages)
                                            {
                                                // The limit of 1760 matches this report's page and
                                                // panel width in tenths of a millimetre.
                                                const int maxBookmarkSize = 1760;
                                                // Calibri 10 is the measuring font unless the
                                                // setting names a table-of-contents font, in which
                                                // case that font and its configured size are used.
                                                Font bFont = CacheManager.CheckFontCache("Calibri", 10, false, false, false, false);
                                                string bookMarkText = "[$]" + labelText;
                                                if (!string.IsNullOrWhiteSpace(_setting.Font_ToC_FontName))
                                                {
                                                    bFont = CacheManager.CheckFontCache(_setting.Font_ToC_FontName, _setting.Font_ToC_Size, false, false, false, false);
                                                }

                                                // The bookmark text is passed through the length
                                                // check with the chosen font, the limit and the
                                                // report unit before it is assigned.
                                                bookMarkText = PrintingStaticMethods.CheckToCBookmarkLength(_environment, bookMarkText, bFont, maxBookmarkSize, ReportUnit.TenthsOfAMillimeter);
                                                xrLocalImage_Left_and_Right_Picture.Bookmark = bookMarkText;

                                                if (reportItemImage.ReportItem.IsRoot == false)
                                                {
                                                    // Ist ein Unterelement
                                                    int rootId = reportItemImage.ReportItem.RootID.Value;
                                                }
                                                else
                                                {
                                                    // Ist das RootElement
                                                    int reportItemId = reportItemImage.ReportItem.ReportItemID;
                                                }
                                            }
                                            // All three counters advance together in single-column
                                            // mode, so image numbers, line numbers and control
                                            // numbers stay in step.
                                            localLine++;
                                            imageCounter++;
                                            counter++;
                                            break;
                                        // Page_Width pictures start at the left edge (x = 0) and
                                        // may use the whole content width.
                                        case ImageLayoutSetting.Page_Width:
                                            double imageWidthL = reportItemImage.ModifiedImageWidthInMM;
                                            double imageHeightL = reportItemImage.ModifiedImageHeightInMM;
                                            // Images narrower than 175 are scaled so their width
                                            // becomes exactly 175: the factor simplifies to 175
                                            // divided by the width. Example: width 70 gives
                                            // (105)/(0.7)/100+1 = 2.5, so 70 becomes 175 and the
                                            // height grows 2.5 times.
                                            if (imageWidthL < 175)
                                            {
                                                double factor = (175 - imageWidthL) / (imageWidthL / 100) / 100 + 1;
                                                imageWidthL = imageWidthL * factor;
                                                imageHeightL = imageHeightL * factor;
                                            }
                                            XRPictureBox xrLocalImage_Left_and_Right_and_Middle_Picture =
                                                XRControlsGenerator.CreateXRPicture(reportItemImage.UsedImage, imageWidthL, imageHeightL, _reportPageContentWidth, 0, ImageSizeMode.Squeeze, true, true);

                                            xrLocalImage_Left_and_Right_and_Middle_Picture.LocationF = new PointF(0, localItemProperty_Version_Height);
                                            XRLabel xrLocalImage_Left_and_Right_and_Middle_Text = XRControlsGenerator.CreateXRLabel(labelText, DevExpress.XtraPrinting.TextAlignment.MiddleCenter,
                                                xrLocalImage_Left_and_Right_and_Middle_Picture.LocationF.X, xrLocalImage_Left_and_Right_and_Middle_Picture.HeightF + localItemProperty_Version_Height, xrLocalImage_Left_and_Right_and_Middle_Picture.WidthF, new PaddingInfo(0, 0, 0, 0), 0);
                                            if (localItemProperty_Version_Height < xrLocalImage_Left_and_Right_and_Middle_Picture.HeightF + localItemProperty_Version_Height + xrLocalImage_Left_and_Right_and_Middle_Text.HeightF)
                                            {
                                                localItemProperty_Version_Height = xrLocalImage_Left_and_Right_and_Middle_Picture.HeightF + localItemProperty_Version_Height + xrLocalImage_Left_and_Right_and_Middle_Text.HeightF;
                                            }
                                            xrLocalImage_Left_and_Right_and_Middle_Picture.Name = _printBeforeText ? "xrPictureBox_ReportItemImageBefore" + "#" + localLine.ToString("D3") : "xrPictureBox_ReportItemImageAfter" + "#" + localLine.ToString("D3");
                                            xrLocalImage_Left_and_Right_and_Middle_Text.Font = _style?.Font;
                                            xrLocalImage_Left_and_Right_and_Middle_Text.Name = _printBeforeText ? "xrLabel_ReportItemImageBefore" + "#" + localLine.ToString("D3") : "xrLabel_ReportItemImageAfter" + "#" + localLine.ToString("D3");
                                            yLeftColumn = xrLocalImage_Left_and_Right_and_Middle_Text.BottomF;
                                            xrPanelReportItemImages.Controls.Add(xrLocalImage_Left_and_Right_and_Middle_Picture);
                                            xrPanelReportItemImages.Controls.Add(xrLocalImage_Left_and_Right_and_Middle_Text);
                                            if (xrLocalImage_Left_and_Right_and_Middle_Picture != null && _setting != null && _setting.PrintToCForReportItemImages)
                                            {
                                                const int maxBookmarkSize = 1760;
                                                Font bFont = CacheManager.CheckFontCache("Calibri", 10, false, false, false, false);
                                                string bookMarkText = "[$]" + labelText;
                                                if (!string.IsNullOrWhiteSpace(_setting.Font_ToC_FontName))
                                                {
                                                    bFont = CacheManager.CheckFontCache(_setting.Font_ToC_FontName, _setting.Font_ToC_Size, false, false, false, false);
                                                }

                                                bookMarkText = PrintingStaticMethods.CheckToCBookmarkLength(_environment, bookMarkText, bFont, maxBookmarkSize, ReportUnit.TenthsOfAMillimeter);
                                                xrLocalImage_Left_and_Right_and_Middle_Picture.Bookmark = bookMarkText;

                                                if (reportItemImage.ReportItem.IsRoot == false)
                                                {
                                                    // Ist ein Unterelement
                                                    int rootId = reportItemImage.ReportItem.RootID.Value;
                                                }
                                                else
                                                {
                                                    // Ist das RootElement
                                                    int reportItemId = reportItemImage.ReportItem.ReportItemID;
                                                }
                                            }
                                            localLine++;
                                            imageCounter++;
                                            counter++;
                                            break;
                                        // Full_Size and any unlisted layout keep the image's
                                        // stored size, limited to the text content width, and
                                        // start at the table content start.
                                        case ImageLayoutSetting.Full_Size:
                                        default:
                                            xCurrentRight = _reportPageContentWidth - _tableContentStart;
                                            XRPictureBox xrLocalImage_Full_Picture =
                                                XRControlsGenerator.CreateXRPicture(reportItemImage.UsedImage,
                                                    reportItemImage.ModifiedImageWidthInMM, reportItemImage.ModifiedImageHeightInMM,
                                                    _textContentWidth,
                                                    0, ImageSizeMode.Squeeze, true, true);

                                            xrLocalImage_Full_Picture.LocationF = new PointF(_tableContentStart, localItemProperty_Version_Height);
                                            XRLabel xrLocalImage_Full_Text = XRControlsGenerator.CreateXRLabel(labelText, DevExpress.XtraPrinting.TextAlignment.MiddleCenter,
                                                xrLocalImage_Full_Picture.LocationF.X, xrLocalImage_Full_Picture.HeightF + localItemProperty_Version_Height, xrLocalImage_Full_Picture.WidthF, new PaddingInfo(0, 0, 0, 0), 0);
                                            if (localItemProperty_Version_Height < xrLocalImage_Full_Picture.HeightF + localItemProperty_Version_Height + xrLocalImage_Full_Text.HeightF)
                                            {
                                                localItemProperty_Version_Height = xrLocalImage_Full_Picture.HeightF + localItemProperty_Version_Height + xrLocalImage_Full_Text.HeightF;
                                            }
                                            xrLocalImage_Full_Picture.Name = _printBeforeText ? "xrPictureBox_ReportItemImageBefore" + "#" + localLine.ToString("D3") : "xrPictureBox_ReportItemImageAfter" + "#" + localLine.ToString("D3");
                                            xrLocalImage_Full_Text.Font = _style?.Font;
                                            xrLocalImage_Full_Text.Name = _printBeforeText ? "xrLabel_ReportItemImageBefore" + "#" + localLine.ToString("D3") : "xrLabel_ReportItemImageAfter" + "#" + localLine.ToString("D3");
                                            yLeftColumn = xrLocalImage_Full_Text.BottomF;
                                            xrPanelReportItemImages.Controls.Add(xrLocalImage_Full_Picture);
                                            xrPanelReportItemImages.Controls.Add(xrLocalImage_Full_Text);
                                            if (xrLocalImage_Full_Picture != null && _setting != null && _setting.PrintToCForReportItemImages)
                                            {
                                                const int maxBookmarkSize = 1760;
                                                Font bFont = CacheManager.CheckFontCache("Calibri", 10, false, false, false, false);
                                                string bookMarkText = "[$]" + labelText;
                                                if (!string.IsNullOrWhiteSpace(_setting.Font_ToC_FontName))
                                                {
                                                    bFont = CacheManager.CheckFontCache(_setting.Font_ToC_FontName, _setting.Font_ToC_Size, false, false, false, false);
                                                }

                                                bookMarkText = PrintingStaticMethods.CheckToCBookmarkLength(_environment, bookMarkText, bFont, maxBookmarkSize, ReportUnit.TenthsOfAMillimeter);
                                                xrLocalImage_Full_Picture.Bookmark = bookMarkText;

                                                if (reportItemImage.ReportItem.IsRoot == false)
                                                {
                                                    // Ist ein Unterelement
                                                    int rootId = reportItemImage.ReportItem.RootID.Value;
                                                }
                                                else
                                                {
                                                    // Ist das RootElement
                                                    int reportItemId = reportItemImage.ReportItem.ReportItemID;
                                                }
                                            }
                                            localLine++;
                                            imageCounter++;
                                            counter++;
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // Grid cursor for the current cell; the first row starts below the
                                // reserved version label space.
                                PointF positionSwitch = new PointF(0, localItemProperty_Version_Height);
                                // Height of the tallest picture plus caption in the current row;
                                // the next row starts that far below.
                                float heightAdditionalSwitch = 0;

                                picture_boxes = new List<XRPictureBox>();
                                label_texts = new List<XRLabel>();

                                // Each column gets an equal share of the content width, for
                                // example 1760 units across 4 columns gives 440 per column.
                                xCurrentRight = xCurrentRight / _imagesPerRow;

                                for (int x = 0; x < sorted_images.Length; x++)
                                {
                                    #region add labeltext

                                    switch (_setting?.PrintReportItemImageCodes)
                                    {
                                        case PrintReportItemImageCodes.Index__Image__Name:
                                            labelText = string.Format("{0} {1}: {2}", ProLocalization.resMan.GetString("Image", _setting.CultureInfoForPrinting), imageCounter, sorted_images[x].ImageNameCustomized);
                                            break;
                                        case PrintReportItemImageCodes.Index__Figure__Name:
                                            labelText = string.Format("{0} {1}: {2}", ProLocalization.resMan.GetString("Figure", _setting.CultureInfoForPrinting), imageCounter, sorted_images[x].ImageNameCustomized);
                                            break;
                                        case PrintReportItemImageCodes.Code__Image__Name:
                                            labelText = string.Format("{0} {1}", sorted_images[x].Code, sorted_images[x].ImageNameCustomized);
                                            break;
                                        case PrintReportItemImageCodes.Name:
                                            labelText = sorted_images[x].ImageNameCustomized;
                                            break;
                                    }

                                    #endregion

                                    // After the last column of a row the cursor returns to the
                                    // left edge and moves down by the row's tallest cell. The
                                    // picture list is emptied so height matching starts fresh.
                                    if (localLine > _imagesPerRow)
                                    {
                                        localLine = 1;
                                        positionSwitch.X = 0;
                                        positionSwitch.Y += heightAdditionalSwitch;
                                        heightAdditionalSwitch = 0;

                                        picture_boxes.Clear();
                                    }

                                    double imageWidth = sorted_images[x].ModifiedImageWidthInMM;
                                    double imageHeight = sorted_images[x].ModifiedImageHeightInMM;
                                    imageHeight += 2;

                                    System.Drawing.Image image = sorted_images[x].UsedImage;
                                    XRPictureBox xrPictureBox = XRControlsGenerator.CreateXRPicture(sorted_images[x].UsedImage, imageWidth, imageHeight, xCurrentRight,
                                        0, ImageSizeMode.Squeeze, true, true);

                                    // Outside protocol view every picture fills its full column
                                    // width; in protocol view it keeps its created width and is
                                    // centred.
                                    if (!_prepareForProtocollView)
                                    {
                                        xrPictureBox.WidthF = xCurrentRight;
                                    }
                                    else
                                    {
                                        // The uncentred position is kept so the centring offset
                                        // can be undone after the caption is placed.
                                        positionSaved = new PointF(positionSwitch.X, positionSwitch.Y);
                                        // Centring offset is half the free column width: a
                                        // 300-unit picture in a 440-unit column moves right by 70.
                                        positionSwitch = new PointF((xCurrentRight - xrPictureBox.WidthF) / 2 + positionSwitch.X, positionSwitch.Y);
                                    }

                                    xrPictureBox.ImageAlignment = DevExpress.XtraPrinting.ImageAlignment.MiddleCenter;


                                    // The first picture of a row is padded on its right and later
                                    // ones on their left, giving a gap between neighbouring
                                    // columns.
                                    if (x % _imagesPerRow == 0)
                                    {
                                        xrPictureBox.Padding = new PaddingInfo(0, 5, 0, 0);
                                        picture_boxes.Add(xrPictureBox);
                                    }
                                    else
                                    {
                                        xrPictureBox.Padding = new PaddingInfo(5, 0, 0, 0);

                                        // Heights are matched in both directions: a taller new
                                        // picture raises the earlier ones and a shorter one is
                                        // raised to them. For example, 300 then 200 gives both
                                        // 300, and a third of 400 lifts all three to 400.
                                        if (picture_boxes is not null && picture_boxes.Any() && _prepareForProtocollView == false)
                                        {
                                            foreach (var x1 in picture_boxes)
                                            {
                                                if (x1.HeightF > xrPictureBox.HeightF)
                                                {
                                                    xrPictureBox.HeightF = x1.HeightF;
                                                }
                                                else if (x1.HeightF < xrPictureBox.HeightF)
                                                {
                                                    x1.HeightF = xrPictureBox.HeightF;
                                                }
                                            }
                                        }

                                        picture_boxes.Add(xrPictureBox);
                                    }

                                    xrPictureBox.LocationF = positionSwitch;

                                    string cutOfLabelText = labelText;

                                    // In protocol view, captions of 8-column images longer than 14
                                    // characters are cut to their first 14 characters followed by
                                    // "...", so they fit the narrow columns.
                                    if (_prepareForProtocollView && sorted_images[x].ImageLayoutSetting == ImageLayoutSetting.Left_and_Right_and_Middle8)
                                    {
                                        if (labelText is not null && labelText.Length > 14)
                                        {
                                            cutOfLabelText = labelText.Substring(0, 14) + "...";
                                        }
                                        else if (string.IsNullOrWhiteSpace(labelText))
                                        {
                                            cutOfLabelText = string.Empty;
                                        }
                                    }

                                    // The caption is placed under the picture's current height;
                                    // later height matching can push the picture down further,
                                    // which the label alignment below compensates.
                                    XRLabel xr_picture_label = XRControlsGenerator.CreateXRLabel(cutOfLabelText, TextAlignment.MiddleCenter, xrPictureBox.LocationF.X, xrPictureBox.HeightF + positionSwitch.Y,
                                        xrPictureBox.WidthF, new PaddingInfo(0, 0, 0, 0), 0);
                                    xr_picture_label.TextAlignment = TextAlignment.MiddleCenter;

                                    // Restoring the saved position stops the centring offset from
                                    // carrying into the next column's X position.
                                    if (_prepareForProtocollView)
                                    {
                                        positionSwitch = positionSaved;
                                    }

                                    // Moves the cursor one column to the right for the next image.
                                    positionSwitch.X += xCurrentRight;

                                    if (heightAdditionalSwitch < xrPictureBox.HeightF + xr_picture_label.HeightF)
                                    {
                                        heightAdditionalSwitch = xrPictureBox.HeightF + xr_picture_label.HeightF;
                                    }

                                    // In multi-column mode control names use the running counter
                                    // rather than the position within the row, so numbers keep
                                    // rising across rows.
                                    xrPictureBox.Name = _printBeforeText ? "xrPictureBox_ReportItemImageBefore" + "#" + counter.ToString("D3") : "xrPictureBox_ReportItemImageAfter" + "#" + counter.ToString("D3");
                                    xr_picture_label.Font = _style?.Font;
                                    xr_picture_label.Name = _printBeforeText ? "xrLabel_ReportItemImageBefore" + "#" + counter.ToString("D3") : "xrLabel_ReportItemImageAfter" + "#" + counter.ToString("D3");

                                    // Caption rows restart on the first column; later captions in
                                    // the row are moved down to the lowest caption, or move
                                    // earlier captions down to themselves, so all captions of a
                                    // row share one Y.
                                    if (x % _imagesPerRow == 0)
                                    {
                                        label_texts.Clear();
                                        label_texts.Add(xr_picture_label);
                                    }
                                    else
                                    {
                                        if (label_texts is not null && label_texts.Any() && _prepareForProtocollView == false)
                                        {
                                            foreach (var x1 in label_texts)
                                            {
                                                if (x1.LocationF.Y > xr_picture_label.LocationF.Y)
                                                {
                                                    xr_picture_label.LocationF = new PointF(xr_picture_label.LocationF.X, x1.LocationF.Y);
                                                }
                                                else if (x1.LocationF.Y < xr_picture_label.LocationF.Y)
                                                {
                                                    x1.LocationF = new PointF(x1.LocationF.X, xr_picture_label.LocationF.Y);
                                                }
                                            }
                                        }

                                        label_texts.Add(xr_picture_label);
                                    }

                                    // Keeps the lowest caption bottom of all rows for the
                                    // before-text panel height.
                                    if (yLeftColumn < xr_picture_label.BottomF)
                                    {
                                        yLeftColumn = xr_picture_label.BottomF;
                                    }

                                    xrPanelReportItemImages.Controls.Add(xrPictureBox);
                                    xrPanelReportItemImages.Controls.Add(xr_picture_label);
                                    localLine++;
                                    imageCounter++;
                                    counter++;


                                    // Unlike the single-column path, the bookmark text here is
                                    // assigned without the length check against a font.
                                    if (xrPictureBox != null && _setting != null && _setting.PrintToCForReportItemImages)
                                    {
                                        xrPictureBox.Bookmark = "[$]" + labelText;

                                        if (sorted_images[x].ReportItem.IsRoot == false)
                                        {
                                            // Ist ein Unterelement
                                            int urid = sorted_images[x].ReportItem.RootID.Value;
                                            int reportItemId = sorted_images[x].ReportItem.ReportItemID;
                                        }
                                        else
                                        {
                                            // Ist das RootElement
                                            int reportItemId = sorted_images[x].ReportItem.ReportItemID;
                                        }
                                    }
                                }
                            }


                            // Only before-text panels get an explicit height: the lowest caption
                            // bottom plus 25 units.
                            if (_printBeforeText)
                            {
                                xrPanelReportItemImages.HeightF = yLeftColumn + 25;
                            }
                        }
                    }
                    else
                    {
                        Visible = false;
                    }

                    // The band and report heights are reset to zero on every printed row, whether
                    // or not any images were found.
                    Detail.HeightF = 0;
                    HeightF = 0;
                }
                catch (Exception)
                {
                    // Failures are logged with the Ignore level and then rethrown, so printing
                    // still sees the exception.
                    _environment.Log(ErrorLogLevel.Ignore, this, nameof(SubReport_ReportItemImage_BeforePrint));
                    throw;
                }
            }

            #endregion
        }

        # region Dispose

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only references are dropped for the shared report, setting and template label; they
            // are not disposed here.
            _currentReport = null;
            _setting = null;
            _xrVersionLabel = null;
            // The style obtained from the master report is disposed, so it must not be used by
            // that report afterwards.
            _style?.Dispose();
            // Designer components are released only on an explicit dispose, not when called from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        # endregion

        # region Designer generated code

        // TTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTT
        // TT                                  TT
        // TT    DON'T code in this region     TT
        // TT                                  TT
        // TTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTT

        /// <summary>
        ///     DON'T MODIFY THE CONTENTS OF THIS METHOD!!!!!
        /// </summary>
        private void InitializeComponent()
        {
            #region Designer Created Control Objects Instantiation

                this.Detail = new DevExpress.XtraReports.UI.DetailBand();
                this.xrPanelReportItemImages = new DevExpress.XtraReports.UI.XRPanel();
                this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
                this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
                ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

            #endregion

            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                this.xrPanelReportItemImages
            });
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
            // SubReport_ReportItemImage
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_ReportItemImage_BeforePrint);

            #region Externally defined values

            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 3F);
            this.PageHeight = 0;
            this.PageWidth = 1760;
            this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25;
            this.Version = "18.2";

            #endregion

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        // TTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTT
        // TT                                  TT
        // TT    DON'T code in this region     TT
        // TT                                  TT
        // TTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTT

        # endregion
    }
}
