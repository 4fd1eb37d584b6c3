/*
 * Builds the printed block for one report item in a DevExpress report. PrepareSubReport loads the
 * item's layout from the template XML. It then fills named placeholder controls with nested
 * subreports (involved persons, images before and after the text, free text, internal comment,
 * attributes, documents), or hides and removes each placeholder that the settings or the item type
 * exclude. At print time the report's BeforePrint handler reads the master report's current row,
 * picks a data source for the item type, and restacks the placeholders from top to bottom. The
 * rich text and version label handlers restyle the content through PrintingStaticMethods and the
 * master's styling helpers. The NewItemStyle fields are shared state: ApplyRTFModification and the
 * report's BeforePrint handler fill them, and the version label handler and
 * SetNewItemFormatForSubReports read them later.
 */
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Gartetix.GartetixX.Printing
{
    /// <summary>
    /// Several members cast MasterReport to SubReport_ReportItemChains and use the result directly.
    /// So the master must be that type, and it must already be assigned before PrepareSubReport
    /// reaches the involved subreport or the Gartetix7 style setup.
    /// </summary>
    public class SubReport_ReportItem : XtraReport
    {
        /// <summary>
        /// Its TemplateXML supplies the layout. Its TemplateReportItemChain feeds the free text,
        /// comment, attributes and documents subreports. Its TemplateID appears in the error log.
        /// </summary>
        private TemplateReportItem _templateReportItem;
        /// <summary>
        /// Only when this is non-null, and the template has the involved placeholder, is the
        /// involved subreport built.
        /// </summary>
        private TemplateInvolved _templateInvolved;
        /// <summary>
        /// May be null from the constructor. PrepareSubReport and the BeforePrint handlers read its
        /// members whenever the free text, comment or attributes placeholders exist, so those
        /// layouts need a setting.
        /// </summary>
        private ReportCollectionSetting _setting;
        /// <summary>
        /// Report the item is printed for. Its ReportID is compared with each row's ReportID, and
        /// its IsRoot flag hides the version label outright.
        /// </summary>
        private Report _originReport;
        /// <summary>
        /// Decides which nested subreports PrepareSubReport builds and how the report's BeforePrint
        /// handler picks its data source. It is also passed on to the RTF and formatting helpers.
        /// </summary>
        internal XRReportReportItemType ReportItemType;

        /// <summary>
        /// When true, a successful PrepareSubReport advances MessageProgress by one step.
        /// </summary>
        private bool _useProgress;
        /// <summary>
        /// Protocol view moves every control down, adds a page break, forces the attributes
        /// subreport on and changes the free text and comment visibility tests.
        /// </summary>
        private bool _prepareForProtocollView;
        /// <summary>
        /// Only passed on to SubReport_Attributes.
        /// </summary>
        private bool _showEmptyAttributes;
        private PrintType _printType;
        /// <summary>
        /// Counts ApplyRTFModification failures. Nothing in this class resets it, so only the first
        /// failure in this instance's lifetime gets a retry, and later ones are only logged.
        /// </summary>
        private int _rtfModRetry = 0;

        /// <summary>
        /// Looked up by name in the master's style sheet on every read. It is null when there is no
        /// master or the sheet has no style with that name. A null value changes which branch the
        /// report's BeforePrint handler takes for completed items.
        /// </summary>
        internal XRControlStyle _xrControlStyle_Completed
        {
            get
            {
                XRControlStyle xrControlStyle = null;

                if (MasterReport != null)
                {
                    xrControlStyle = MasterReport.StyleSheet.FirstOrDefault(s => s.Name == "xrControlStyleReportItemCompleted");
                }
                
                return xrControlStyle;
            }
        }

        /// <summary>
        /// Same lookup as the completed style, for the historic style name. It is passed to
        /// PrepareRTFModification next to the completed style.
        /// </summary>
        internal XRControlStyle _xrControlStyle_Historic
        {
            get
            {
                XRControlStyle xrControlStyle = null;

                if (MasterReport != null)
                {
                    xrControlStyle = MasterReport.StyleSheet.FirstOrDefault(s => s.Name == "xrControlStyleReportItemHistoric");
                }

                return xrControlStyle;
            }
        }

        /// <summary>
        /// One document server shared by the RTF modification and by the free text and comment
        /// subreports built here.
        /// </summary>
        RichEditDocumentServer _docServer;
        /// <summary>
        /// Set by PrepareSubReport to the involved placeholder's X and the computed content top. It
        /// stays at its default when no involved subreport is built.
        /// </summary>
        public PointF ContentPointForInvolvedSubReport;
        /// <summary>
        /// Created only for Gartetix7 templates that have a version label.
        /// XrVersionLabel_BeforePrint copies its font onto the label, and Dispose disposes it.
        /// </summary>
        XRControlStyle _xrControlStyle_VersionLabel;
        /// <summary>
        /// For Gartetix7 templates this is either the same object as the version label style or a
        /// new style built from the fallback font label. It stays null when neither label exists.
        /// </summary>
        internal XRControlStyle XrControlStyle_Fallback;
        /// <summary>
        /// Set in the report's BeforePrint handler from the setting's new-content font usage. When
        /// that handler's conditions fail, it keeps whatever value an earlier row left.
        /// </summary>
        internal ReportItemFontUsage NewItemStyle_Highlight;
        /// <summary>
        /// This and the following style flags are out values of PrepareRTFModification. They
        /// therefore reflect the last rich text that was processed, and the version label and
        /// nested subreports reuse them.
        /// </summary>
        internal Color? NewItemStyle_Forecolor;
        internal Color? NewItemStyle_Backcolor;
        internal bool NewItemStyle_Bold = false;
        internal bool NewItemStyle_Italic = false;
        internal bool NewItemStyle_Underline = false;

        /// <summary>
        /// Used for every error log and passed to every nested subreport.
        /// </summary>
        CurrentUserEnvironment _environment;

        /// <summary>
        /// Disposed in Dispose only when disposing is true and it was created.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;

        /// <summary>
        /// The constructor only builds the empty bands and stores its arguments. Layout loading and
        /// subreport wiring wait for PrepareSubReport, which must be called before the report is
        /// printed.
        /// </summary>
        public SubReport_ReportItem(CurrentUserEnvironment aEnvironment,
            RichEditDocumentServer aDocServer,
            TemplateReportItem aTemplateReportItem,
            TemplateInvolved aTemplateInvolved,
            Report aOriginReport,
            XRReportReportItemType aReportItemType,
            bool aUseProgress,
            PrintType aPrintType,
            ReportCollectionSetting aSetting = null,
            bool aPrepareForProtocollView = false,
            bool aShowEmptyAttributes = false)
        {
            InitializeComponent();
            _environment = aEnvironment;
            _templateReportItem = aTemplateReportItem;
            _templateInvolved = aTemplateInvolved;
            _setting = aSetting;
            _originReport = aOriginReport;
            ReportItemType = aReportItemType;
            _useProgress = aUseProgress;
            _prepareForProtocollView = aPrepareForProtocollView;
            _showEmptyAttributes = aShowEmptyAttributes;
            _printType = aPrintType;
            _docServer = aDocServer;
        }

        /// <summary>
        /// Returns true or throws: every exception is logged, marked in aStatus and rethrown, so
        /// the method never returns false. Each nested PrepareSubReport call writes the same out
        /// parameter. The final aStatus is therefore the status of the last nested subreport that
        /// was prepared, or Success when none was.
        /// </summary>
        public bool PrepareSubReport(out Status_PrintEngine aStatus)
        {
            aStatus = Status_PrintEngine.Success;
            try
            {
                // The template XML is parsed into an XmlDocument and written back into a memory
                // stream. Malformed XML throws in LoadXml and lands in the outer catch.
                using (System.IO.MemoryStream mStrm = new System.IO.MemoryStream())
                {
                    using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(mStrm))
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        doc.LoadXml(_templateReportItem.TemplateXML);
                        doc.WriteTo(writer);
                        writer.Flush();
                        // Rewinds the stream after writing, because LoadLayoutFromXml reads from
                        // the current position and would otherwise find nothing.
                        mStrm.Position = 0;
                        LoadLayoutFromXml(mStrm, false);
                    }
                }

                // Protocol view moves every Detail control down by one unit, then puts a page
                // break at Y 0, so each item starts on a fresh page above all of its own controls.
                if (_prepareForProtocollView)
                {
                    //Fix for Protocoll View with "Label Elements"
                    foreach (var xrControl in Detail.Controls)
                    {
                        var control = (XRControl) xrControl;
                        control.LocationF = new PointF(control.LocationF.X, control.LocationF.Y + 1);

                    }
                    Detail.Controls.Add(new XRPageBreak { LocationF = new PointF(0, 0), Name = "xrPageBreak_ForProtocollView" });
                }

                // Placeholders are found by name anywhere in the Detail band. Any of them may be
                // missing from a template, and every later block tests its control for null first.
                XRLabel xrLabelVersion = Bands[BandKind.Detail].FindControl("xrLabelReportItem_LabelVersion", true) as XRLabel;
                XRRichText xrRichTextContent = Bands[BandKind.Detail].FindControl("xrRichTextReportItem_Content", true) as XRRichText;
                XRSubreport xrSubReportRtfFreeText = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemRtfFreeText", true) as XRSubreport;
                XRSubreport xrSubReportImagesAfter = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemImagesAfter", true) as XRSubreport;
                XRSubreport xrSubReportRtfComment = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemRtfComment", true) as XRSubreport;
                XRSubreport xrSubReportAttributes = Bands[BandKind.Detail].FindControl("xrSubReport_Attributes", true) as XRSubreport;
                XRSubreport xrSubReportDocuments = Bands[BandKind.Detail].FindControl("xrSubReport_Documents", true) as XRSubreport;

                var xrLabel_Gartetix7FallbackFont = Bands[BandKind.Detail].FindControl("xrLabelReportItem_Gartetix7FallbackFont", true) as XRLabel;

                // The left offset comes from the rich text's X, or else the version label's width,
                // or else stays 0. For example, rich text at X 300 with width 1400 gives
                // leftPosition 300, a shared width of 1400 and a content top of Y + 1.
                float leftPosition = 0;
                float widthForContentsPlusImages = 0;
                float contentPositionTop = 0;
                if (xrRichTextContent != null)
                {
                    leftPosition = xrRichTextContent.LocationF.X;
                    contentPositionTop = xrRichTextContent.LocationF.Y + 1;
                    // Adds 3 units of bottom padding to the rich text and keeps its other padding
                    // values.
                    xrRichTextContent.Padding = new PaddingInfo(xrRichTextContent.Padding.Left, xrRichTextContent.Padding.Right, xrRichTextContent.Padding.Top, xrRichTextContent.Padding.Bottom + 3);
                    widthForContentsPlusImages = xrRichTextContent.WidthF;
                }
                else if (xrLabelVersion != null)
                {
                    leftPosition = xrLabelVersion.WidthF;
                }

                // The involved subreport needs both its placeholder and a non-null involved
                // template. When there was no rich text, contentPositionTop is still 0, and the
                // placeholder keeps its own Y.
                var xrSubReportInvolved = Bands[BandKind.Detail].FindControl(ClassReportItemContentSubReportName.xrSubreport_Involved.ToString(), true) as XRSubreport;
                if (xrSubReportInvolved != null && _templateInvolved != null)
                {
                    if (contentPositionTop == 0)
                    {
                        contentPositionTop = xrSubReportInvolved.LocationF.Y;
                    }
                    xrSubReportInvolved.LocationF = new PointF(xrSubReportInvolved.LocationF.X, contentPositionTop);
                    // This reads the master's header font, so the master must already be a
                    // SubReport_ReportItemChains here. The child is prepared before its
                    // MasterReport and ReportSource are set, the same order every nested subreport
                    // below uses.
                    SubReport_Involved subReportInvolved = new SubReport_Involved(_environment, _templateInvolved, _originReport, xrSubReportInvolved.WidthF, (MasterReport as SubReport_ReportItemChains).HeaderFont, _printType, _setting, _prepareForProtocollView);
                    subReportInvolved.PrepareSubReport(out aStatus);
                    subReportInvolved.MasterReport = this;
                    xrSubReportInvolved.ReportSource = subReportInvolved;
                    ContentPointForInvolvedSubReport = new PointF(xrSubReportInvolved.LocationF.X, contentPositionTop);
                }

                // The images-before subreport is built for the Default, SubReportHeader and
                // SubReportHistoric types. It gets true as its third argument and the version
                // label, while the images-after subreport gets false and null.
                var rightContent = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemImagesBefore", true) as XRSubreport;

                if (rightContent != null)
                {
                    if (ReportItemType == XRReportReportItemType.Default ||
                        ReportItemType == XRReportReportItemType.SubReportHeader ||
                        ReportItemType == XRReportReportItemType.SubReportHistoric)
                    {
                        SubReport_ReportItemImage subReportRightContent = new SubReport_ReportItemImage(_environment,                                                                                                        
                                                                                                        rightContent.WidthF,
                                                                                                        true,
                                                                                                        leftPosition,
                                                                                                        widthForContentsPlusImages <= 0 ? rightContent.WidthF : widthForContentsPlusImages,
                                                                                                        xrLabelVersion,
                                                                                                        _originReport,
                                                                                                        _prepareForProtocollView,
                                                                                                        _setting
                                                                                                        );

                        subReportRightContent.PrepareSubReport(out aStatus);
                        subReportRightContent.MasterReport = this;
                        rightContent.ReportSource = subReportRightContent;
                    }
                    else
                    {
                        // Other item types hide the placeholder and also remove it from its band,
                        // so it no longer takes part in the layout or in later control loops.
                        rightContent.Visible = false;
                        if (rightContent.Band != null)
                        {
                            rightContent.Band.Controls.Remove(rightContent);
                        }
                    }                    
                }

                if (xrSubReportRtfFreeText != null)
                {
                    // Free text prints when the report-level flag is explicitly true or the
                    // item-level flag is set. A null report-level flag counts as false, so only
                    // the item flag can enable it then.
                    if ((_setting.PrintFreeText_ForReport.HasValue && _setting.PrintFreeText_ForReport.Value) || _setting.PrintItemFreeText)
                    {
                        SubReport_ReportItemLabelAndRtfElement subReportRtfFreeText = new SubReport_ReportItemLabelAndRtfElement(_environment,
                                                                                                                                _docServer,
                                                                                                                                xrSubReportRtfFreeText.WidthF,
                                                                                                                                leftPosition,
                                                                                                                                ClassReportItemContentSubReportName.xrSubreport_ReportItemRtfFreeText.ToString(),
                                                                                                                                _setting,
                                                                                                                                _prepareForProtocollView);

                        // The second argument is true only for Default and SubReportHeader items,
                        // so historic and comment items prepare the free text with false.
                        subReportRtfFreeText.PrepareSubReport(_templateReportItem.TemplateReportItemChain,(ReportItemType == XRReportReportItemType.Default || ReportItemType == XRReportReportItemType.SubReportHeader), out aStatus);
                        subReportRtfFreeText.MasterReport = this;
                        xrSubReportRtfFreeText.ReportSource = subReportRtfFreeText;
                    }
                    else
                    {
                        xrSubReportRtfFreeText.Visible = false;
                        if (xrSubReportRtfFreeText.Band != null)
                        {
                            xrSubReportRtfFreeText.Band.Controls.Remove(xrSubReportRtfFreeText);
                        }
                    }
                }

                if (xrSubReportImagesAfter != null)
                {
                    if (ReportItemType == XRReportReportItemType.Default ||
                        ReportItemType == XRReportReportItemType.SubReportHeader ||
                        ReportItemType == XRReportReportItemType.SubReportHistoric)
                    {
                        SubReport_ReportItemImage subReportRightContent = new SubReport_ReportItemImage(_environment,
                                                                                                        xrSubReportImagesAfter.WidthF,
                                                                                                        false,
                                                                                                        leftPosition,
                                                                                                        widthForContentsPlusImages <= 0 ? xrSubReportImagesAfter.WidthF : widthForContentsPlusImages,
                                                                                                        null,
                                                                                                        _originReport,
                                                                                                        _prepareForProtocollView,
                                                                                                        _setting
                                                                                                        );
                        subReportRightContent.PrepareSubReport(out aStatus);
                        subReportRightContent.MasterReport = this;
                        xrSubReportImagesAfter.ReportSource = subReportRightContent;
                    }
                    else
                    {
                        xrSubReportImagesAfter.Visible = false;
                        if(xrSubReportImagesAfter.Band != null)
                        {
                            xrSubReportImagesAfter.Band.Controls.Remove(xrSubReportImagesAfter);
                        }
                    }
                }

                if (xrSubReportRtfComment != null)
                {
                    // The internal comment prints only when its report-level flag has a value and
                    // that value is true. Null or false hides and removes the placeholder.
                    if (_setting.PrintInternalNote_ForReport.HasValue && _setting.PrintInternalNote_ForReport.Value)
                    {
                        SubReport_ReportItemLabelAndRtfElement subReportRtfComment = new SubReport_ReportItemLabelAndRtfElement(_environment,
                                                                                                                                _docServer,
                                                                                                                                xrSubReportRtfComment.WidthF,
                                                                                                                                leftPosition,
                                                                                                                                ClassReportItemContentSubReportName.xrSubreport_ReportItemRtfComment.ToString(),
                                                                                                                                _setting,
                                                                                                                                _prepareForProtocollView);

                        subReportRtfComment.PrepareSubReport(_templateReportItem.TemplateReportItemChain, (ReportItemType == XRReportReportItemType.Default || ReportItemType == XRReportReportItemType.SubReportHeader), out aStatus);
                        subReportRtfComment.MasterReport = this;
                        xrSubReportRtfComment.ReportSource = subReportRtfComment;
                    }
                    else
                    {
                        xrSubReportRtfComment.Visible = false;
                        if (xrSubReportRtfComment.Band != null)
                        {
                            xrSubReportRtfComment.Band.Controls.Remove(xrSubReportRtfComment);
                        }
                    }
                }

                if (xrSubReportAttributes != null)
                {
                    // Attributes need the setting flag or protocol view, and even then only
                    // Default items get them. Every other combination hides and removes the
                    // placeholder in one of the two else branches.
                    if (_setting.PrintAttributes || _prepareForProtocollView)
                    {
                        if (ReportItemType == XRReportReportItemType.Default)
                        {

                            SubReport_Attributes subReportAttributes = new SubReport_Attributes(_environment,
                                                                                                xrSubReportAttributes.WidthF,
                                                                                                leftPosition,
                                                                                                _setting,
                                                                                                _prepareForProtocollView,
                                                                                                _showEmptyAttributes
                                                                                                );

                            subReportAttributes.PrepareSubReport(_templateReportItem.TemplateReportItemChain, out aStatus);
                            subReportAttributes.MasterReport = this;
                            xrSubReportAttributes.ReportSource = subReportAttributes;
                        }
                        else
                        {
                            xrSubReportAttributes.Visible = false;
                            if (xrSubReportAttributes.Band != null)
                            {
                                xrSubReportAttributes.Band.Controls.Remove(xrSubReportAttributes);
                            }
                        }

                    }
                    else
                    {
                        xrSubReportAttributes.Visible = false;
                        if (xrSubReportAttributes.Band != null)
                        {
                            xrSubReportAttributes.Band.Controls.Remove(xrSubReportAttributes);
                        }
                    }
                }

                // Documents are built whenever their placeholder exists, with no settings or item
                // type test in this method.
                if (xrSubReportDocuments != null)
                {
                    SubReport_ReportItemDocuments subReportDocuments = new SubReport_ReportItemDocuments(_environment,
                                                                                                        leftPosition,
                                                                                                        _setting);
                    subReportDocuments.PrepareSubReport(_templateReportItem.TemplateReportItemChain, out aStatus);
                    subReportDocuments.MasterReport = this;
                    xrSubReportDocuments.ReportSource = subReportDocuments;
                }

                // The remaining styling steps apply only to Gartetix7 templates with a setting.
                // The version label and rich text BeforePrint handlers are attached only in this
                // branch.
                if (_templateReportItem.Gartetix7Template && _setting != null)
                {
                    if (xrLabelVersion != null)
                    {
                        // The label style takes the label's colors, the master header font's
                        // family, and the label's own size and style. That font is then put back
                        // on the label at once.
                        _xrControlStyle_VersionLabel = new XRControlStyle();
                        _xrControlStyle_VersionLabel.BackColor = xrLabelVersion.BackColor;
                        _xrControlStyle_VersionLabel.ForeColor = xrLabelVersion.ForeColor;

                        Font changedFont = new DevExpress.Drawing.DXFont((MasterReport as SubReport_ReportItemChains).HeaderFont.Name, xrLabelVersion.Font.Size, xrLabelVersion.Font.Style);
                        _xrControlStyle_VersionLabel.Font = changedFont;
                        xrLabelVersion.Font = _xrControlStyle_VersionLabel.Font;
                        xrLabelVersion.BeforePrint += new BeforePrintEventHandler(XrVersionLabel_BeforePrint);
                    }

                    if (xrRichTextContent != null)
                    {
                        xrRichTextContent.BeforePrint += new BeforePrintEventHandler(XrRichText_BeforePrint);
                    }

                    // PrintOnlyItemShort keeps only the control named
                    // xrSubreport_ReportItemSubReportItemContent. Controls are gathered first and
                    // removed afterwards, because removing them while iterating Detail.Controls
                    // would change the collection during the foreach.
                    if (_setting.PrintOnlyItemShort)
                    {
                        List<XRControl> controlsToRemove = new List<XRControl>();
                        foreach (XRControl detailControl in Detail.Controls)
                        {
                            if (detailControl.Name != "xrSubreport_ReportItemSubReportItemContent")
                            {
                                controlsToRemove.Add(detailControl);
                            }
                        }
                        if (controlsToRemove.Any())
                        {
                            foreach (XRControl removeControl in controlsToRemove)
                            {
                                Detail.Controls.Remove(removeControl);
                            }
                        }
                        // Collapses the Detail band once the other controls are gone.
                        Detail.HeightF = 0;
                    }

                    // Default templates take the setting's text font: size 8 for the version
                    // label, and the configured size for the fallback font label.
                    if (_templateReportItem.DefaultTemplate)
                    {
                        Font setFont = new Font(_setting.Font_TextAndHeader_FontName, _setting.Font_TextAndHeader_Size);
                        if (xrLabelVersion != null)
                        {
                            xrLabelVersion.Font = new Font(_setting.Font_TextAndHeader_FontName, 8f);
                        }
                        if (xrLabel_Gartetix7FallbackFont != null)
                        {
                            xrLabel_Gartetix7FallbackFont.Font = setFont;
                        }
                    }
                    if (xrLabelVersion != null)
                    {
                        // The fallback style is the same object as the version label style, not a
                        // copy. Its font is then rebuilt from the label's current font. For
                        // example, a default template that just set the label to size 8 ends with
                        // size 8 in the header font family.
                        XrControlStyle_Fallback = _xrControlStyle_VersionLabel;
                        XrControlStyle_Fallback.BackColor = XrControlStyle_Fallback.BackColor;
                        XrControlStyle_Fallback.ForeColor = xrLabelVersion.ForeColor;

                        Font changedFont = new DevExpress.Drawing.DXFont((MasterReport as SubReport_ReportItemChains).HeaderFont.Name, xrLabelVersion.Font.Size, xrLabelVersion.Font.Style);
                        _xrControlStyle_VersionLabel.Font = changedFont;
                    }
                    else if (xrLabel_Gartetix7FallbackFont != null)
                    {
                        // Without a version label, the fallback style is built from the fallback
                        // font label instead, in the same way.
                        XrControlStyle_Fallback = new XRControlStyle();
                        XrControlStyle_Fallback.BackColor = xrLabel_Gartetix7FallbackFont.BackColor;
                        XrControlStyle_Fallback.ForeColor = xrLabel_Gartetix7FallbackFont.ForeColor;
                        Font changedFont = new DevExpress.Drawing.DXFont((MasterReport as SubReport_ReportItemChains).HeaderFont.Name, xrLabel_Gartetix7FallbackFont.Font.Size, xrLabel_Gartetix7FallbackFont.Font.Style);
                        XrControlStyle_Fallback.Font = changedFont;
                    }

                    if (xrRichTextContent != null && _setting.DoNotPrintItemContent)
                    {
                        // The expression bindings are cleared first, because a binding would
                        // otherwise replace the dash with data at print time.
                        xrRichTextContent.ExpressionBindings.Clear();
                        xrRichTextContent.Text = "-";
                    }
                   
                    //Spacing-fix
                    var spacingForSubReportHistoric = Bands[BandKind.Detail].FindControl("xrPanel_ReportItemHistoricBottomPadding", true) as XRPanel;
                    // A spacing panel is added only when the template has none, the item is
                    // historic and the configured space is above zero.
                    if (spacingForSubReportHistoric == null)
                    {
                        if (ReportItemType == XRReportReportItemType.SubReportHistoric && _setting.SpaceToNextItemInMM > 0)
                        {
                            // At 254 Dpi one unit is a tenth of a millimeter, so millimeters are
                            // multiplied by 10. For example, 5 mm becomes a panel 50 units high.
                            float spaceToNextItemInDpi =  _setting.SpaceToNextItemInMM * 10;

                            spacingForSubReportHistoric = new XRPanel
                            {
                                Dpi = 254F,
                                Name = "xrPanel_ReportItemHistoricBottomPadding",
                                WidthF = 1760,
                                HeightF = spaceToNextItemInDpi,
                                Padding = new PaddingInfo(0, 0, 0, 0, 254F),
                                LocationFloat = new DevExpress.Utils.PointFloat(0.0F, Detail.HeightF),
                            };

                            Detail.Controls.Add(spacingForSubReportHistoric);
                        }
                    }                    
                }
            }
            catch (Exception)
            {
                // Logs the template ID, sets the error status and rethrows with the original
                // stack, so callers still see the exception.
                _environment.Log(ErrorLogLevel.Error, this, "Error while loading ReportItemContentTemplate from TemplateId: " + _templateReportItem.TemplateID.ToString());
                aStatus = Status_PrintEngine.ErrorDuringStatusWriteOrLoad;
                throw;
            }

            if (_useProgress)
            {
                // Reached only after a successful preparation, since every failure rethrows above.
                MessageProgress.Step();
            }

            return true;
        }

        /// <summary>
        /// Takes the master's current row as the item. That is null when there is no row or the row
        /// is not a ReportItem. The rich text is rewritten first, and then the free text visibility
        /// is decided.
        /// </summary>
        void XrRichText_BeforePrint(object sender, CancelEventArgs e)
        {
            object currentRow = MasterReport.GetCurrentRow();
            ReportItem currentReportItem = null;
            if (currentRow != null)
            {
                currentReportItem = currentRow as ReportItem;
            }

            XRRichText xr = sender as XRRichText;
            ApplyRTFModification(_docServer, currentReportItem, xr);           

            #region Skip printing FreeText if next ReportItem has no new Content
            // The visibility test runs in protocol view or whenever free text printing is enabled
            // by either flag. It needs a current item from the master.
            if (_prepareForProtocollView || ((_setting.PrintFreeText_ForReport.HasValue && _setting.PrintFreeText_ForReport.Value) || _setting.PrintItemFreeText))
            {
                if (currentReportItem != null)
                {
                    // The previous item defaults to the master's item and is replaced by this
                    // report's own current row. The next item defaults the same way and is
                    // replaced by this report's next row. Both rows are cast directly, so any
                    // other row type throws.
                    ReportItem previousReportItem = currentReportItem;
                    object previousRow = GetCurrentRow();
                    if (previousRow != null)
                    {
                        previousReportItem = (ReportItem)previousRow;
                    }

                    ReportItem nextReportItem = currentReportItem;
                    object nextRow = GetNextRow();
                    if (nextRow != null)
                    {
                        nextReportItem = (ReportItem)nextRow;
                    }

                    XRSubreport xrSubReportRtfFreeText = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemRtfFreeText", true) as XRSubreport;
                    if (xrSubReportRtfFreeText != null)
                    {
                        // Free text is hidden when this report's row is a different item from the
                        // master's row and the next row has blank free text. For example, master
                        // row ID 7, own row ID 9 and empty next free text hides it, while own row
                        // ID 7 shows it.
                        if (previousReportItem.ReportItemID != currentReportItem.ReportItemID && nextReportItem != null && string.IsNullOrWhiteSpace(nextReportItem.ReportItemFreeText))
                        {
                            xrSubReportRtfFreeText.Visible = false;
                        }
                        else
                        {
                            xrSubReportRtfFreeText.Visible = true;
                        }
                    }
                }
            }
            #endregion

        }

        /// <summary>
        /// Does nothing when the rich text control is null. Otherwise it replaces the control's Rtf
        /// with the processed result and fills the NewItemStyle color and flag fields through out
        /// parameters. A missing row is passed as ID 0.
        /// </summary>
        internal void ApplyRTFModification(RichEditDocumentServer aDocServer, ReportItem aRowReportItem, XRRichText aXrRichTextContent)
        {
            if (aXrRichTextContent != null)
            {
                try
                {
                    aXrRichTextContent.Rtf = PrintingStaticMethods.PrepareRTFModification(_environment,
                                                                                        aDocServer,
                                                                                        aRowReportItem,
                                                                                        _setting,
                                                                                        aXrRichTextContent.Rtf,
                                                                                        (MasterReport as SubReport_ReportItemChains).ApplyNewContentStyling,
                                                                                        aRowReportItem != null ? aRowReportItem.ReportItemID : 0,
                                                                                        _originReport.ReportID,
                                                                                        ReportItemType,
                                                                                        _printType,
                                                                                        MasterReport,
                                                                                        _xrControlStyle_Completed,
                                                                                        _xrControlStyle_Historic,
                                                                                        out NewItemStyle_Forecolor,
                                                                                        out NewItemStyle_Backcolor,
                                                                                        out NewItemStyle_Bold,
                                                                                        out NewItemStyle_Italic,
                                                                                        out NewItemStyle_Underline);
                }
                catch (Exception exc)
                {
                    // The first failure logs the exception and calls the method once more with the
                    // same arguments. Once the counter is above 0, any failure is only logged,
                    // without the exception, so the recursion stops after one retry.
                    if(_rtfModRetry == 0)
                    {
                        // The format argument is the ReportItem object itself, so the logged text
                        // is whatever its ToString returns.
                        _environment.Log(ErrorLogLevel.Error, this, String.Format("Error during RTF Modification - ReportItemID: {0}", aRowReportItem), exc);
                        _rtfModRetry++;
                        ApplyRTFModification(aDocServer, aRowReportItem, aXrRichTextContent);
                    }
                    else
                    {
                        _environment.Log(ErrorLogLevel.Error, this, String.Format("Error during RTF Modification - No Retry - ReportItemID: {0}", aRowReportItem));
                    }                    
                }
            }
        }

        /// <summary>
        /// The label is hidden outright for a root origin report. With no current row, or for an
        /// orphan parent row, the label is left as it was.
        /// </summary>
        private void XrVersionLabel_BeforePrint(object sender, CancelEventArgs e)
        {
            XRLabel xr = sender as XRLabel;
            if (_originReport.IsRoot)
            {
                xr.Visible = false;
                return;
            }

            // Unlike the rich text handler, this uses this report's own current row, not the
            // master's.
            object currentRow = GetCurrentRow();
            if (currentRow != null)
            {
                xr.Font = _xrControlStyle_VersionLabel.Font;
                ReportItem currentReportItem = currentRow as ReportItem;
                if (!currentReportItem.ParentForOrphanedItem)
                {
                    if(currentReportItem.BindingListReportItemImages != null)
                    {
                        // Any non-deleted image placed in the header or before the text hides the
                        // label.
                        if(currentReportItem.BindingListReportItemImages.Any(s => !s.IsDeleted && s.ImagePositionIsHeaderOrBeforeText))
                        {
                            xr.Visible = false;
                            return;
                        }
                    }

                    // The label is also hidden for the origin report's own root item, unless that
                    // item is a subreport item.
                    if (currentReportItem.ReportID == _originReport.ReportID && currentReportItem.IsRoot && !currentReportItem._IsSubReportItem)
                    {
                        xr.Visible = false;
                        return;
                    }
                    else
                    {
                        xr.Visible = true;
                        if (MasterReport != null)
                        {
                            // The result of the completed or historic formatting is passed as the
                            // last argument of SetNewItemHighlight. That call's result then
                            // replaces it.
                            bool isCompletedOrHistoric = (MasterReport as SubReport_ReportItemChains).SetCompletedOrHistoricFormat(xr, ReportItemType);

                            if (_setting.ApplyNewStyleToItemVersion && MasterReport != null)
                            {
                                isCompletedOrHistoric = (MasterReport as SubReport_ReportItemChains).SetNewItemHighlight(xr, currentReportItem.ReportID, NewItemStyle_Highlight, NewItemStyle_Bold, NewItemStyle_Italic, NewItemStyle_Underline,false, true, isCompletedOrHistoric);
                            }

                            // After formatting, whatever style the label ended up with decides its
                            // font, so the style font wins over the one set earlier.
                            if (xr.Styles.Style != null)
                            {
                                xr.Font = xr.Styles.Style.Font;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs for each master row. The sender is this report, since InitializeComponent attaches
        /// the handler to its own BeforePrint. Comment and SubReportHeader items keep their data
        /// source. Default items bind CurrentItemForReport, and historic items go through
        /// SetVisibility.
        /// </summary>
        void SubReport_ReportItemContent_BeforePrint(object sender, CancelEventArgs e)
        {
            bool hideBandAndControls = false;

            try
            {
                SubReport_ReportItem subReport = sender as SubReport_ReportItem;
                object currentRow = MasterReport.GetCurrentRow();

                ReportItem currentReportItem = null;
                if (currentRow != null)
                {
                    currentReportItem = currentRow as ReportItem;

                    switch (ReportItemType)
                    {
                        case XRReportReportItemType.Comment:
                        case XRReportReportItemType.SubReportHeader:
                            break;
                        case XRReportReportItemType.Default:
                            // When dates should not print for each item, every current version is
                            // flagged before binding so that it skips the date.
                            if (!_setting.PrintDateOfReportForEachItem && currentReportItem.CurrentItemForReport != null)
                            {
                                currentReportItem.CurrentItemForReport.ForEach(s => s.DoNotApplyDateToReportItemVersion = true);
                            }
                            subReport.DataSource = currentReportItem.CurrentItemForReport;
                            // An orphan parent row hides every Detail control in the loop below.
                            hideBandAndControls = currentReportItem.ParentForOrphanedItem;
                            break;
                        case XRReportReportItemType.SubReportHistoric:
                            SetVisibility(currentReportItem, subReport);
                            break;
                    }
                }

                // New-content highlighting is skipped only when the item is completed, a completed
                // style exists and ApplyNewStyleToCompleted is off. Every other status combination
                // can set the highlight.
                if (_setting != null && currentReportItem.ItemStatus != null)
                {
                    if ((currentReportItem.ItemStatus.StatusType != ReportItemStatusType.Completed && _xrControlStyle_Completed != null) ||
                        (currentReportItem.ItemStatus.StatusType == ReportItemStatusType.Completed && _xrControlStyle_Completed == null) ||
                        (currentReportItem.ItemStatus.StatusType == ReportItemStatusType.Completed && _xrControlStyle_Completed != null && _setting.ApplyNewStyleToCompleted))
                    {
                        // The highlight also needs the master's ApplyNewContentStyling flag and a
                        // type other than SubReportHistoric.
                        if (MasterReport != null && (MasterReport as SubReport_ReportItemChains).ApplyNewContentStyling && ReportItemType != XRReportReportItemType.SubReportHistoric)
                        {
                            NewItemStyle_Highlight = _setting.Font_NewItemContent_ReportItemFontUsage;
                        }
                    }
                }


                // Every control is made visible or hidden here on each row. This resets any
                // visibility set on an earlier row before the tests below apply.
                if (!hideBandAndControls)
                {
                    foreach (var cntrl in Bands[BandKind.Detail].Controls)
                    {
                        var control = (XRControl)cntrl;
                        control.Visible = true;
                    }
                }
                else
                {
                    foreach (var cntrl in Bands[BandKind.Detail].Controls)
                    {
                        var control = (XRControl)cntrl;
                        control.Visible = false;
                    }
                }


                // A running Y cursor. Each placeholder is placed at its value, and then it moves
                // past the placeholder.
                float HeightDummy = 0;

                XRSubreport xSubReportImagesBefore = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemImagesBefore", true) as XRSubreport;

                XRLabel xrLabelVersion = Bands[BandKind.Detail].FindControl("xrLabelReportItem_LabelVersion", true) as XRLabel;
                XRRichText xrRichTextContent = Bands[BandKind.Detail].FindControl("xrRichTextReportItem_Content", true) as XRRichText;
                XRSubreport xrSubReportInvolved = Bands[BandKind.Detail].FindControl(ClassReportItemContentSubReportName.xrSubreport_Involved.ToString(), true) as XRSubreport;

                XRSubreport xrSubReportRtfFreeText = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemRtfFreeText", true) as XRSubreport;                
                XRSubreport xrSubReportImagesAfter = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemImagesAfter", true) as XRSubreport;
                XRSubreport xrSubReportRtfComment = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemRtfComment", true) as XRSubreport;
                XRSubreport xrSubReportAttributes = Bands[BandKind.Detail].FindControl("xrSubReport_Attributes", true) as XRSubreport;
                XRSubreport xrSubReportDocuments = Bands[BandKind.Detail].FindControl("xrSubReport_Documents", true) as XRSubreport;

                var xrPanelHistoricSpacing = Bands[BandKind.Detail].FindControl("xrPanel_ReportItemHistoricBottomPadding", true) as XRPanel;

                // The item for content tests is this report's own current row, falling back to the
                // master's item when that row is null.
                ReportItem currentReportItemForContent = currentReportItem;
                object currentRowForContent = GetCurrentRow();
                if (currentRowForContent != null)
                {
                    currentReportItemForContent = (ReportItem)currentRowForContent;
                }
                #region ShowContent / LabelLine
                bool ShowContent = false;
                // Only historic items can show extra content. This needs at least one historic
                // entry with a non-deleted image placed after the text.
                if(ReportItemType == XRReportReportItemType.SubReportHistoric)
                {
                    if (currentReportItem.HistoricItemsForReport != null && currentReportItem.HistoricItemsForReport.Any(s => s.BindingListReportItemImages.Any(ri => !ri.IsDeleted && !ri.ImagePositionIsHeaderOrBeforeText)))
                    {
                        ShowContent = true;
                    }
                }
                #endregion

                #region ShowAttachments
                bool ShowAttachments = false;
                // Non-deleted attribute values alone are enough. Otherwise the attachment print
                // setting decides which items' documents count.
                if (currentReportItem.ReportItemAttributeValues.Any(s => !s.IsDeleted))
                {
                    ShowAttachments = true;
                }
                if(!ShowAttachments)
                {
                    switch (_setting.PrintAttachments)
                    {
                        case PrintAttachmentRangeForPrint.NotPrint:
                            if(currentReportItem.ActualReportItemDocuments.Any(s => !s.IsDeleted))
                            {
                                ShowAttachments = true;
                            }
                            break;
                        // This case also counts historic entries that are not deleted and have any
                        // documents.
                        case PrintAttachmentRangeForPrint.PrintOnlyLastItemOfSection:
                            if(currentReportItem.ActualReportItemDocuments.Any(s => !s.IsDeleted) ||
                                (currentReportItem.HistoricItemsForReport != null && currentReportItem.HistoricItemsForReport.Any(s => !s.IsDeleted && s.ActualReportItemDocuments.Any())))
                            {
                                ShowAttachments = true;
                            }
                            break;
                        // This case looks only at the documents of this report's own current row.
                        case PrintAttachmentRangeForPrint.PrintForEachContentBox:                            
                            if (currentRowForContent != null)
                            {
                                currentReportItemForContent = (ReportItem)currentRowForContent;
                            }
                            if (currentReportItemForContent.ActualReportItemDocuments.Any(s => !s.IsDeleted))
                            {
                                ShowAttachments = true;
                            }
                            break;
                    }
                }
                #endregion


                // The line starts at the version label's bottom. The rich text bottom replaces it
                // when the line is still 0 or below, or when some free text, comment, attachment
                // or content follows and the rich text reaches at least as low. For example, label
                // bottom 60 and rich text bottom 200 with a free text placeholder gives 200.
                float leftLinePosition = 0;
                if (xrLabelVersion != null && leftLinePosition <= 0)
                {
                    leftLinePosition = xrLabelVersion.BoundsF.Bottom;
                }

                if (xrRichTextContent != null)
                {
                    if (leftLinePosition <= 0 || 
                        ((xrSubReportRtfFreeText != null || xrSubReportRtfComment != null) || ShowAttachments || ShowContent) && 
                        leftLinePosition <= xrRichTextContent.BoundsF.Bottom)
                    {
                        leftLinePosition = xrRichTextContent.BoundsF.Bottom;
                    }
                }

                // Whatever the outer test yields, the line moves only when it is still 0 or below
                // and the involved placeholder exists.
                if (xrSubReportInvolved != null ||
                        ((xrSubReportRtfFreeText != null || xrSubReportRtfComment != null) || ShowAttachments || ShowContent) &&
                        leftLinePosition <= xrRichTextContent?.BoundsF.Bottom)
                {
                    if (leftLinePosition <= 0 && xrSubReportInvolved != null)
                    {
                        leftLinePosition = xrSubReportInvolved.BoundsF.Bottom;
                    }
                }


                // For example, a line at 200 puts the cursor at 201.
                HeightDummy += leftLinePosition + 1;              

                if (xrSubReportRtfFreeText != null)
                {
                    // Free text is hidden when this report's own row is another item with blank
                    // free text. Otherwise it is shown again.
                    if (currentReportItemForContent.ReportItemID != currentReportItem.ReportItemID && string.IsNullOrWhiteSpace(currentReportItemForContent.ReportItemFreeText))
                    {
                        xrSubReportRtfFreeText.Visible = false;
                    }
                    else
                    {
                        xrSubReportRtfFreeText.Visible = true;
                    }

                    xrSubReportRtfFreeText.LocationF = new PointF(xrSubReportRtfFreeText.LocationF.X, HeightDummy);
                    // Each placeholder gets height 0 before the cursor adds its height plus 1, so
                    // every placed placeholder moves the cursor by exactly 1. From 201: free text
                    // at 201, images after at 202, comment at 203.
                    xrSubReportRtfFreeText.HeightF = 0;
                    HeightDummy += xrSubReportRtfFreeText.HeightF + 1;
                }
                else if(xrSubReportImagesAfter != null && ReportItemType == XRReportReportItemType.Default && currentReportItem != null)
                {
                    // Without a free text placeholder, a Default item with a non-deleted image
                    // adds a 10-unit gap before the images-after subreport.
                    if(currentReportItem.BindingListReportItemImages != null && currentReportItem.BindingListReportItemImages.Any(s => !s.IsDeleted))
                    {
                        HeightDummy += 10;
                    }
                }

                if (xrSubReportImagesAfter != null)
                {
                    xrSubReportImagesAfter.LocationF = new PointF(xrSubReportImagesAfter.LocationF.X, HeightDummy);
                    xrSubReportImagesAfter.HeightF = 0;
                    HeightDummy += xrSubReportImagesAfter.HeightF + 1;
                }

                if (xrSubReportRtfComment != null)
                {
                    // The comment is hidden only in protocol view, for a different row whose
                    // comment is blank. It reappears on later rows through the show-all loop
                    // above.
                    if (_prepareForProtocollView && currentReportItemForContent.ReportItemID != currentReportItem.ReportItemID && string.IsNullOrWhiteSpace(currentReportItemForContent.ReportItemComment))
                    {
                        xrSubReportRtfComment.Visible = false;
                    }
                    xrSubReportRtfComment.LocationF = new PointF(xrSubReportRtfComment.LocationF.X, HeightDummy);
                    xrSubReportRtfComment.HeightF = 0;
                    HeightDummy += xrSubReportRtfComment.HeightF + 1;
                }

                if (xrSubReportAttributes != null)
                {
                    xrSubReportAttributes.LocationF = new PointF(xrSubReportAttributes.LocationF.X, HeightDummy);
                    xrSubReportAttributes.HeightF = 0;
                    HeightDummy += xrSubReportAttributes.HeightF + 1;
                }

                if (xrSubReportDocuments != null)
                {
                    xrSubReportDocuments.LocationF = new PointF(xrSubReportDocuments.LocationF.X, HeightDummy);
                    xrSubReportDocuments.HeightF = 0;
                    HeightDummy += xrSubReportDocuments.HeightF + 1;
                }

                if (xrPanelHistoricSpacing != null)
                {
                    // The spacing panel keeps its height, so the cursor moves past the whole gap.
                    xrPanelHistoricSpacing.LocationF = new PointF(xrPanelHistoricSpacing.LocationF.X, HeightDummy);
                    HeightDummy += xrPanelHistoricSpacing.HeightF + 1;
                }

                

                // Band heights and the report height are zeroed after the controls are placed. The
                // stacked control positions set above are the layout this pass leaves.
                this.Detail.HeightF = 0;

                foreach (Band band in Bands)
                {
                    band.HeightF = 0;
                }
                this.HeightF = 0;
            }
            catch (Exception)
            {
                // Logs and rethrows, so a failed row stops printing and does not print a partial
                // layout.
                _environment.Log(ErrorLogLevel.Error, this, "Error while BeforePrint of Item.");
                throw;
            }
        }
       
        /// <summary>
        /// Applies the master's completed or historic formatting for this item type with true as
        /// the third argument. Returns false without touching anything when the control or the
        /// master is null.
        /// </summary>
        internal bool SetCompletedOrHistoricFormatForSubReports(DevExpress.XtraReports.UI.XRControl aControl)
        {
            bool isCompletedOrHistoric = false;

            if (aControl != null && MasterReport != null)
            {
                isCompletedOrHistoric = (MasterReport as SubReport_ReportItemChains).SetCompletedOrHistoricFormat(aControl, ReportItemType, true);
            }

            return isCompletedOrHistoric;
        }

        /// <summary>
        /// True only when the master's current row has exactly the type ReportItem and its list of
        /// involved IDs to cross through contains the given ID. A null row or any other type gives
        /// false.
        /// </summary>
        internal bool CheckIfInvolvedIsStrikedout(int aInvolvedId)
        {
            bool involvedIsStrikeout = false;
            

            object o = MasterReport.GetCurrentRow();
            if(o != null)
            {
                if (o.GetType() == typeof(ReportItem))
                {
                    ReportItem r = (ReportItem)o;
                    if (r.HistoricInvolvedIdsToBeCrossedThroughDateTime_ForReport.Contains(aInvolvedId))
                    {
                        involvedIsStrikeout = true;
                    }
                }
            }
            return involvedIsStrikeout;
        }

        /// <summary>
        /// Passes the NewItemStyle fields to the master's highlight helper. The result therefore
        /// depends on the rich text handler and the report's BeforePrint handler having already run
        /// for the current row. Returns false when the control or the master is null.
        /// </summary>
        internal bool SetNewItemFormatForSubReports(DevExpress.XtraReports.UI.XRControl aControl, int aElementReportId, bool aIsNameLabel, bool aSetBackColor, bool aResetStyle = false)
        {
            bool isCompletedOrHistoric = false;

            if (aControl != null && MasterReport != null)
            {
                isCompletedOrHistoric = (MasterReport as SubReport_ReportItemChains).SetNewItemHighlight(aControl, aElementReportId, NewItemStyle_Highlight, NewItemStyle_Bold, NewItemStyle_Italic, NewItemStyle_Underline, aIsNameLabel, aSetBackColor, aResetStyle);
            }

            return isCompletedOrHistoric;
        }

        /// <summary>
        /// Binds the historic entries to the given subreport and shows this report, or hides it.
        /// Hiding happens when there are no non-deleted entries or no setting. It also happens for
        /// permanent items when only the last entry should print outside protocol view.
        /// </summary>
        private void SetVisibility(ReportItem aReportItem, SubReport_ReportItem aSubReport)
        {
            if (aReportItem.HistoricItemsForReport != null && aReportItem.HistoricItemsForReport.Any(s => !s.IsDeleted))
            {
                if (_setting != null)
                {
                    if ((((_setting.IfPermanentInfoPrintOnlyLastEntry && aReportItem.ItemStatus.StatusType != ReportItemStatusType.Permanent))
                        || (!_setting.IfPermanentInfoPrintOnlyLastEntry)) || 
                        (_prepareForProtocollView && _setting.IfPermanentInfoPrintOnlyLastEntry && aReportItem.ItemStatus.StatusType == ReportItemStatusType.Permanent))
                    {
                        if (!_setting.PrintDateOfReportForEachItem && aReportItem.HistoricItemsForReport != null)
                        {
                            aReportItem.HistoricItemsForReport.ForEach(s => s.DoNotApplyDateToReportItemVersion = true);
                        }

                        List<ReportItem> reportItems = aReportItem.HistoricItemsForReport;

                        // Reversing first drops null entries and builds a new list, so the item's
                        // own list keeps its order. Without reversing, the item's list is bound as
                        // it is.
                        if(_setting.ReverseReportItemEntriesSequence)
                        {
                            reportItems = aReportItem.HistoricItemsForReport.Where(s => s != null).Reverse().ToList();
                        }

                        aSubReport.DataSource = reportItems;
                        this.Visible = true;
                    }
                    else
                    {
                        this.Visible = false;
                    }
                }
                else
                {
                    this.Visible = false;
                }
            }
            else
            {
                this.Visible = false;
            }
        }

        /// <summary>
        /// Clears the references to template, setting, report and document server, disposes the
        /// styles created in PrepareSubReport, then the designer container, and finally calls the
        /// base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _templateReportItem = null;
            _templateInvolved = null;
            _setting = null;
            _originReport = null;
            _docServer = null;

            if (_xrControlStyle_VersionLabel != null)
            {
                _xrControlStyle_VersionLabel.Dispose();
            }

            if (XrControlStyle_Fallback != null)
            {
                XrControlStyle_Fallback.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three bands with zero height and padding at 254 Dpi, so one unit is a tenth of a
        /// millimeter. Sets an A4 page of 2100 by 2970 units with zero margins and attaches the
        /// report's BeforePrint handler. LoadLayoutFromXml in PrepareSubReport later loads the
        /// template's layout into this report.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DetailBand();
            this.TopMargin = new TopMarginBand();
            this.BottomMargin = new BottomMarginBand();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 0F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.TopMargin.TextAlignment = TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 0F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = TextAlignment.TopLeft;
            // 
            // SubReport_ReportItem
            // 
            this.Bands.AddRange(new Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.Dpi = 254F;
            this.Margins = new DXMargins(0F, 0F, 0F, 0F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.2";
            this.BeforePrint += new BeforePrintEventHandler(this.SubReport_ReportItemContent_BeforePrint);
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
