/*
 * Lays out and prints one block per task item of a project inside a larger DevExpress report. The
 * constructor only stores the environment, width and settings, so PrepareSubReport must run before
 * printing: it applies fonts and localized captions and attaches nested subreports for attributes,
 * comments and images. When the report prints, its BeforePrint handler binds to the task items of
 * the master report's current Project row and collapses heights and stacks the lower controls. The
 * description's BeforePrint passes its RTF through a static RichEditDocumentServer kept in
 * PrintingStaticMethods, with one retry on failure.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using System;
using System.ComponentModel;
using System.Drawing;

using Gartetix.GartetixX.Printing.TaskTemplates;


namespace Gartetix.GartetixX.Printing;
/// <summary>
/// Uses DPI 254 and tenths of a millimetre, so every coordinate below counts 0.1 mm units.
/// </summary>
public class SubReport_TaskItem : XtraReport
{
    private float _reportContentWidth;
    /// <summary>
    /// Defaults to null in the constructor, but PrepareSubReport reads it without a check, so it
    /// must be set before that call.
    /// </summary>
    private ReportCollectionSetting _setting;
    /// <summary>
    /// Counts failures of PrepareRTFModification: 0 allows one retry, 1 makes the next failure
    /// rethrow.
    /// </summary>
    private int _rtfModRetry;
    /// <summary>
    /// Stays null unless PrepareSubReport finds the task code label.
    /// </summary>
    public XRControlStyle XrControlStyle_Fallback;
    private CurrentUserEnvironment _environment;

    public SubReport_TaskItem(CurrentUserEnvironment aEnvironment, float aReportContentWidth, ReportCollectionSetting
        aSetting = null)
    {
        InitializeComponent();
        Name = "xrSubreport_TaskItem";

        _environment = aEnvironment;
        _reportContentWidth = aReportContentWidth;
        _setting = aSetting;
    }

    /// <summary>
    /// Always returns true; aStatus ends as whatever the last nested PrepareSubReport wrote, or Ok
    /// if none ran.
    /// </summary>
    public bool PrepareSubReport(out Status_PrintEngine aStatus)
    {
        aStatus = Status_PrintEngine.Ok;

        WidthF = _reportContentWidth;

        DevExpress.XtraReports.UI.XRLabel lXrLabel_TaskItemCode;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_TaskSubject;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_TaskItemPriority;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_TaskItemStatus;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_MeetingTime;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_InvolvedDisplayName;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_Location;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_Phone;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_Mail;
        DevExpress.XtraReports.UI.XRRichText lXrRichText;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_Time;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_Location_Caption;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_Phone_Caption;
        DevExpress.XtraReports.UI.XRLabel lXrLabel_Mail_Caption;
        DevExpress.XtraReports.UI.XRLine lXrLine_TaskItemBottomLine;
        Font lRTFDescriptionTitleFont;
        Font lXrFontComment;
        Font lXrFontTitle;

        // Three fonts derive from the settings: the title font, an underlined copy of it for
        // captions, and a comment font in the same family at the short-and-code size.
        lXrFontTitle = new Font(_setting.Font_TextAndHeader_FontName, _setting.Font_TextAndHeader_Size);
        lRTFDescriptionTitleFont = new Font(lXrFontTitle.FontFamily, lXrFontTitle.Size, FontStyle.Underline);
        lXrFontComment = new Font(lXrFontTitle.FontFamily, _setting.Font_ShortAndCode_Size);
        // A new Font(family, size) starts as Regular, so each XOR adds its flag. With bold and
        // italic set, Regular ^ Bold = Bold, then Bold ^ Italic = Bold|Italic. Each using disposes
        // the font it replaces.
        if (_setting.Font_ShortAndCode_Bold)
        {
            using (Font lReplacedFont = lXrFontComment) lXrFontComment = new Font(lReplacedFont, lReplacedFont.Style ^ FontStyle.Bold);
        }
        if (_setting.Font_ShortAndCode_Italic)
        {
            using (Font lReplacedFont = lXrFontComment) lXrFontComment = new Font(lReplacedFont, lReplacedFont.Style ^ FontStyle.Italic);
        }
        if (_setting.Font_ShortAndCode_Underline)
        {
            using (Font lReplacedFont = lXrFontComment) lXrFontComment = new Font(lReplacedFont, lReplacedFont.Style ^ FontStyle.Underline);
        }

        // FindControl with true also searches nested containers, and "as" gives null for a missing
        // or differently typed control, so each label is null-checked below.
        lXrLabel_TaskItemCode = this.Bands[BandKind.Detail].FindControl("xrLabel_TaskItemCode", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_TaskSubject = this.Bands[BandKind.Detail].FindControl("xrLabel_TaskSubject", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_TaskItemPriority = this.Bands[BandKind.Detail].FindControl("xrLabel_TaskItemPriority", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_TaskItemStatus = this.Bands[BandKind.Detail].FindControl("xrLabel_TaskItemStatus", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_MeetingTime = this.Bands[BandKind.Detail].FindControl("xrLabel_MeetingTime", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_InvolvedDisplayName = this.Bands[BandKind.Detail].FindControl("xrLabel_InvolvedDisplayName", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_Location = this.Bands[BandKind.Detail].FindControl("xrLabel_Location", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_Phone = this.Bands[BandKind.Detail].FindControl("xrLabel_Phone", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_Mail = this.Bands[BandKind.Detail].FindControl("xrLabel_Mail", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrRichText = this.Bands[BandKind.Detail].FindControl("xrRichText_Description", true) as DevExpress.XtraReports.UI.XRRichText;
        lXrLabel_Time = this.Bands[BandKind.Detail].FindControl("xrLabel_TimeLabel", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_Location_Caption = this.Bands[BandKind.Detail].FindControl("xrLabel_LocationLabel", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_Phone_Caption = this.Bands[BandKind.Detail].FindControl("xrLabel_PhoneLabel", true) as DevExpress.XtraReports.UI.XRLabel;
        lXrLabel_Mail_Caption = this.Bands[BandKind.Detail].FindControl("xrLabel_MailLabel", true) as DevExpress.XtraReports.UI.XRLabel;

        lXrLine_TaskItemBottomLine = this.Bands[BandKind.Detail].FindControl("xrLine_TaskItemBottomLine", true) as DevExpress.XtraReports.UI.XRLine;

        if (lXrLabel_TaskItemCode != null)
        {
            lXrLabel_TaskItemCode.Font = lXrFontComment;

            // Fallback style in case some Line in TaskItemTable exceeds readable space and is therefore
            // deleted in a following step to show remaining lines
            XrControlStyle_Fallback = new XRControlStyle();
            // Copies the code label's colours but uses the title font, not the comment font the
            // label itself just got.
            XrControlStyle_Fallback.BackColor = lXrLabel_TaskItemCode.BackColor;
            XrControlStyle_Fallback.ForeColor = lXrLabel_TaskItemCode.ForeColor;
            XrControlStyle_Fallback.Font = lXrFontTitle;
        }
        if (lXrLabel_TaskSubject != null)
        {
            lXrLabel_TaskSubject.Font = lXrFontComment;
        }
        if (lXrLabel_TaskItemPriority != null)
        {
            lXrLabel_TaskItemPriority.Font = lXrFontComment;
        }
        if (lXrLabel_TaskItemStatus != null)
        {
            lXrLabel_TaskItemStatus.Font = lXrFontComment;
        }
        if (lXrLabel_MeetingTime != null)
        {
            lXrLabel_MeetingTime.Font = lXrFontTitle;
        }
        if (lXrLabel_InvolvedDisplayName != null)
        {
            lXrLabel_InvolvedDisplayName.Font = lXrFontTitle;
        }
        if (lXrLabel_Location != null)
        {
            lXrLabel_Location.Font = lXrFontTitle;
        }
        if (lXrLabel_Phone != null)
        {
            lXrLabel_Phone.Font = lXrFontTitle;
        }
        if (lXrLabel_Mail != null)
        {
            lXrLabel_Mail.Font = lXrFontTitle;
        }
        if (lXrLabel_Time != null)
        {
            lXrLabel_Time.Font = lRTFDescriptionTitleFont;
            // Replaces the designer's English caption with the localized resource plus a colon.
            lXrLabel_Time.Text = ProLocalization.resMan.GetString("Scheduled") + ":";
        }
        if (lXrLabel_Location_Caption != null)
        {
            lXrLabel_Location_Caption.Font = lRTFDescriptionTitleFont;
            lXrLabel_Location_Caption.Text = ProLocalization.resMan.GetString("ReportMeetingPlace") + ":";
        }
        if (lXrLabel_Phone_Caption != null)
        {
            lXrLabel_Phone_Caption.Font = lRTFDescriptionTitleFont;
            lXrLabel_Phone_Caption.Text = ProLocalization.resMan.GetString("PhoneShort") + ":";
        }
        if (lXrLabel_Mail_Caption != null)
        {
            lXrLabel_Mail_Caption.Font = lRTFDescriptionTitleFont;
            lXrLabel_Mail_Caption.Text = ProLocalization.resMan.GetString("EMail") + ":";
        }

        //
        // Print Task Attributes
        //
        if (xrSubreport_TaskAttributes != null)
        {
            // The subject label's X (338.6667 in the designer) is passed as an offset to the
            // attributes subreport; this line needs that label to exist.
            SubReport_Attributes lAttributesAsRTF = new SubReport_Attributes(_environment, _reportContentWidth, lXrLabel_TaskSubject.LocationF.X, _setting, false, false);
            // Each nested PrepareSubReport overwrites aStatus, so only the last one's status
            // reaches the caller.
            lAttributesAsRTF.PrepareSubReport(null, out aStatus);
            // MasterReport is set so the nested report can reach this report's current row when it
            // prints.
            lAttributesAsRTF.MasterReport = this;
            xrSubreport_TaskAttributes.ReportSource = lAttributesAsRTF;
        }
        //
        // Print TaskItemComments
        //
        if (xrSubreport_TaskComments != null)
        {
            SubReport_TaskComments lCommentAsRTF = new SubReport_TaskComments(_environment, _reportContentWidth, _setting);
            lCommentAsRTF.PrepareSubReport(out aStatus);
            lCommentAsRTF.MasterReport = this;
            xrSubreport_TaskComments.ReportSource = lCommentAsRTF;
        }
        //
        // Print TaskItemImages
        //
        if (xrSubreport_TaskImages != null)
        {
            // Falls back to 0 when the subject label is missing.
            SubReport_TaskImages lDocItemImageAsRTF = new SubReport_TaskImages(_environment, _reportContentWidth,
                lXrLabel_TaskSubject != null ? lXrLabel_TaskSubject.BoundsF.Left : 0, _setting,
                2);
            lDocItemImageAsRTF.PrepareSubReport(out aStatus);
            lDocItemImageAsRTF.MasterReport = this;
            xrSubreport_TaskImages.ReportSource = lDocItemImageAsRTF;
        }
        return true;
    }

    /// <summary>
    /// Runs for each print of this subreport; if the master has no current row, the designer's
    /// TaskItem data source stays in place.
    /// </summary>
    private void SubReport_TaskItem_BeforePrint(object sender, CancelEventArgs e)
    {
        object lCurrRow = MasterReport.GetCurrentRow();

        if (lCurrRow != null)
        {
            // The cast assumes the master report iterates Project objects.
            this.DataSource = ((Project)lCurrRow).BindingTaskItems;
        }

        XRRichText lXrRichText_Description = this.Bands[BandKind.Detail].FindControl("xrRichText_Description", true) as XRRichText;
        XRSubreport lXrSubreport_TaskComments = this.Bands[BandKind.Detail].FindControl("xrSubreport_TaskComments", true) as XRSubreport;
        XRSubreport lXrSubreport_TaskItemImages = this.Bands[BandKind.Detail].FindControl("xrSubreport_TaskImages", true) as XRSubreport;

        // Tracks the running bottom edge used to stack comments, then images, below the
        // description.
        float lLocY = 0;

        if (lXrRichText_Description != null)
        {
            // With the designer layout this is 177.9057 + 58.42004 = 236.32574; the height is
            // zeroed only after it has been read.
            lLocY = lXrRichText_Description.BoundsF.Bottom;
            if (lLocY <= lXrRichText_Description.BoundsF.Bottom)
            {
                lLocY = lXrRichText_Description.BoundsF.Bottom;
            }
            lXrRichText_Description.HeightF = 0;
        }
        if (lXrSubreport_TaskComments != null)
        {
            // Moves comments to the running bottom. With the designer size the bottom equals its
            // top, so lLocY stays 236.32574.
            lXrSubreport_TaskComments.LocationF = new PointF(lXrSubreport_TaskComments.LocationF.X, lLocY);
            if (lLocY <= lXrSubreport_TaskComments.BoundsF.Bottom)
            {
                lLocY = lXrSubreport_TaskComments.BoundsF.Bottom;
            }
            lXrSubreport_TaskComments.HeightF = 0;
        }
        // Adds one unit (0.1 mm), so the images start at 237.32574 in the example.
        lLocY++; // Just some space
        if (lXrSubreport_TaskItemImages != null)
        {
            lXrSubreport_TaskItemImages.LocationF = new PointF(lXrSubreport_TaskItemImages.LocationF.X, lLocY);
            if (lLocY <= lXrSubreport_TaskItemImages.BoundsF.Bottom)
            {
                lLocY = lXrSubreport_TaskItemImages.BoundsF.Bottom;
            }

            lXrSubreport_TaskItemImages.HeightF = 0;
        }
        lLocY++; // Just some space
        // Zeroes the Detail band and every other band, and then the report itself, after positions
        // have been computed.
        Detail.HeightF = 0;
        foreach (Band lBand in this.Bands)
        {
            lBand.HeightF = 0;
        }

        this.HeightF = 0;
    }


    /// <summary>
    /// Only a non-blank description is rewritten; an empty one keeps its RTF untouched.
    /// </summary>
    private void xrRichText_Description_BeforePrint(object sender, CancelEventArgs e)
    {
        if (sender is XRRichText rtf)
        {
            if (!string.IsNullOrWhiteSpace(rtf.Text))
            {
                rtf.Rtf = PrepareRTFModification(rtf);
            }
        }
    }

    /// <summary>
    /// Loads the control's RTF into the shared static server, applies the task-specific changes and
    /// returns the resulting RTF. The server is reused, so each call replaces its previous content.
    /// </summary>
    internal string PrepareRTFModification(XRRichText aXrRichText)
    {
        // Progress marker written to the log: 0 before the server exists, 1 after creating it, 2
        // after loading the RTF, 3 after the modification.
        int i = 0;
        try
        {
            // Creates the server lazily on first use; later calls and other instances reuse it.
            if (PrintingStaticMethods.RichEditDocumentServerForItems == null)
            {
                PrintingStaticMethods.RichEditDocumentServerForItems = new RichEditDocumentServer();
                i = 1;
            }

            if (PrintingStaticMethods.RichEditDocumentServerForItems != null)
            {
                PrintingStaticMethods.RichEditDocumentServerForItems.RtfText = aXrRichText.Rtf;
                i = 2;

                PrintingStaticMethods.ApplyRTFModificationForTasks(_environment,
                    PrintingStaticMethods.RichEditDocumentServerForItems, _setting);

                i = 3;
                // A success resets the counter, so the next description gets its own single retry.
                _rtfModRetry = 0;

                return PrintingStaticMethods.RichEditDocumentServerForItems.RtfText;
            }
            return aXrRichText.Rtf;
        }
        catch (Exception exp)
        {
            // The first failure logs with the exception and calls itself once with the same
            // control. If that also fails, the else branch logs without the exception and rethrows
            // to the report engine.
            if (_rtfModRetry == 0)
            {
                _environment.Log(ErrorLogLevel.Error, this, $@"Error during RTF Modification {i.ToString()}", exp);
                _rtfModRetry++;

                return PrepareRTFModification(aXrRichText);
            }
            else
            {
                _environment.Log(ErrorLogLevel.Error, this, $@"Error during RTF Modification - Retry {i.ToString()}", null);
                throw;
            }
        }
    }

    /// <summary>
    /// Disposes the designer container, which holds objectDataSource_TaskItem, before the base
    /// report cleans up.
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
    /// Designer-created controls. PrepareSubReport and BeforePrint look several of them up again by
    /// name, so renaming a control's Name breaks those lookups silently.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
    private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
    private DevExpress.XtraReports.UI.DetailBand Detail;
    private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource_TaskItem;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_TaskItemCode;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_TaskSubject;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_Location;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_Mail;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_Phone;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_MeetingTime;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_InvolvedDisplayName;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_TaskItemPriority;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_TaskItemStatus;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_LocationLabel;
    private DevExpress.XtraReports.UI.XRRichText xrRichText_Description;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_TimeLabel;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_MailLabel;
    private DevExpress.XtraReports.UI.XRLabel xrLabel_PhoneLabel;
    private DevExpress.XtraReports.UI.XRSubreport xrSubreport_TaskImages;
    private DevExpress.XtraReports.UI.XRSubreport xrSubreport_TaskComments;
    private DevExpress.XtraReports.UI.XRLine xrLine_TaskItemBottomLine;
    private DevExpress.XtraReports.UI.XRSubreport xrSubreport_TaskAttributes;

    /// <summary>
    /// Builds an A4 (2100 x 2970) layout with zero margins. It binds each label to a TaskItem
    /// property through BeforePrint expression bindings and hooks up both BeforePrint handlers. The
    /// description's Rtf comes from DescriptionRTF, and the subreport placeholders have zero or
    /// near-zero height at Y 236.3258.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubReport_TaskItem));
        this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
        this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
        this.Detail = new DevExpress.XtraReports.UI.DetailBand();
        this.xrLine_TaskItemBottomLine = new DevExpress.XtraReports.UI.XRLine();
        this.xrSubreport_TaskImages = new DevExpress.XtraReports.UI.XRSubreport();
        this.xrSubreport_TaskComments = new DevExpress.XtraReports.UI.XRSubreport();
        this.xrLabel_MailLabel = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_PhoneLabel = new DevExpress.XtraReports.UI.XRLabel();
        this.xrRichText_Description = new DevExpress.XtraReports.UI.XRRichText();
        this.xrLabel_TimeLabel = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_LocationLabel = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_InvolvedDisplayName = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_TaskItemPriority = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_TaskItemStatus = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_Location = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_Mail = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_Phone = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_MeetingTime = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_TaskSubject = new DevExpress.XtraReports.UI.XRLabel();
        this.xrLabel_TaskItemCode = new DevExpress.XtraReports.UI.XRLabel();
        this.objectDataSource_TaskItem = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
        this.xrSubreport_TaskAttributes = new DevExpress.XtraReports.UI.XRSubreport();
        ((System.ComponentModel.ISupportInitialize)(this.xrRichText_Description)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.objectDataSource_TaskItem)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        // 
        // TopMargin
        // 
        this.TopMargin.Dpi = 254F;
        this.TopMargin.HeightF = 0F;
        this.TopMargin.Name = "TopMargin";
        // 
        // BottomMargin
        // 
        this.BottomMargin.Dpi = 254F;
        this.BottomMargin.HeightF = 0F;
        this.BottomMargin.Name = "BottomMargin";
        // 
        // Detail
        // 
        this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrSubreport_TaskAttributes,
            this.xrLine_TaskItemBottomLine,
            this.xrSubreport_TaskImages,
            this.xrSubreport_TaskComments,
            this.xrLabel_MailLabel,
            this.xrLabel_PhoneLabel,
            this.xrRichText_Description,
            this.xrLabel_TimeLabel,
            this.xrLabel_LocationLabel,
            this.xrLabel_InvolvedDisplayName,
            this.xrLabel_TaskItemPriority,
            this.xrLabel_TaskItemStatus,
            this.xrLabel_Location,
            this.xrLabel_Mail,
            this.xrLabel_Phone,
            this.xrLabel_MeetingTime,
            this.xrLabel_TaskSubject,
            this.xrLabel_TaskItemCode});
        this.Detail.Dpi = 254F;
        this.Detail.HeightF = 278.3675F;
        this.Detail.Name = "Detail";
        // 
        // xrLine_TaskItemBottomLine
        // 
        this.xrLine_TaskItemBottomLine.Dpi = 254F;
        this.xrLine_TaskItemBottomLine.LocationFloat = new DevExpress.Utils.PointFloat(0F, 248.3675F);
        this.xrLine_TaskItemBottomLine.Name = "xrLine_TaskItemBottomLine";
        this.xrLine_TaskItemBottomLine.SizeF = new System.Drawing.SizeF(1760F, 30F);
        // 
        // xrSubreport_TaskImages
        // 
        this.xrSubreport_TaskImages.Dpi = 254F;
        this.xrSubreport_TaskImages.LocationFloat = new DevExpress.Utils.PointFloat(0.0001614888F, 236.3258F);
        this.xrSubreport_TaskImages.Name = "xrSubreport_TaskImages";
        this.xrSubreport_TaskImages.SizeF = new System.Drawing.SizeF(386.2917F, 0F);
        // 
        // xrSubreport_TaskComments
        // 
        this.xrSubreport_TaskComments.Dpi = 254F;
        this.xrSubreport_TaskComments.LocationFloat = new DevExpress.Utils.PointFloat(0F, 236.3258F);
        this.xrSubreport_TaskComments.Name = "xrSubreport_TaskComments";
        this.xrSubreport_TaskComments.SizeF = new System.Drawing.SizeF(386.2917F, 0F);
        // 
        // xrLabel_MailLabel
        // 
        this.xrLabel_MailLabel.Dpi = 254F;
        this.xrLabel_MailLabel.LocationFloat = new DevExpress.Utils.PointFloat(1238.667F, 177.9058F);
        this.xrLabel_MailLabel.Multiline = true;
        this.xrLabel_MailLabel.Name = "xrLabel_MailLabel";
        this.xrLabel_MailLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_MailLabel.SizeF = new System.Drawing.SizeF(137.5833F, 58.42F);
        this.xrLabel_MailLabel.StylePriority.UseTextAlignment = false;
        this.xrLabel_MailLabel.Text = "Mail:";
        this.xrLabel_MailLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
        // 
        // xrLabel_PhoneLabel
        // 
        this.xrLabel_PhoneLabel.Dpi = 254F;
        this.xrLabel_PhoneLabel.LocationFloat = new DevExpress.Utils.PointFloat(1238.667F, 119.4858F);
        this.xrLabel_PhoneLabel.Multiline = true;
        this.xrLabel_PhoneLabel.Name = "xrLabel_PhoneLabel";
        this.xrLabel_PhoneLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_PhoneLabel.SizeF = new System.Drawing.SizeF(137.5834F, 58.41999F);
        this.xrLabel_PhoneLabel.StylePriority.UseTextAlignment = false;
        this.xrLabel_PhoneLabel.Text = "Phone:";
        this.xrLabel_PhoneLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
        // 
        // xrRichText_Description
        // 
        this.xrRichText_Description.Dpi = 254F;
        this.xrRichText_Description.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[DescriptionRTF]")});
        this.xrRichText_Description.Font = new DevExpress.Drawing.DXFont("Arial", 9.75F);
        this.xrRichText_Description.LocationFloat = new DevExpress.Utils.PointFloat(338.6664F, 177.9057F);
        this.xrRichText_Description.Name = "xrRichText_Description";
        this.xrRichText_Description.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrRichText_Description.SerializableRtfString = resources.GetString("xrRichText_Description.SerializableRtfString");
        this.xrRichText_Description.SizeF = new System.Drawing.SizeF(900.0002F, 58.42004F);
        this.xrRichText_Description.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrRichText_Description_BeforePrint);
        // 
        // xrLabel_TimeLabel
        // 
        this.xrLabel_TimeLabel.Dpi = 254F;
        this.xrLabel_TimeLabel.Font = new DevExpress.Drawing.DXFont("Arial", 9.75F, DevExpress.Drawing.DXFontStyle.Underline);
        this.xrLabel_TimeLabel.LocationFloat = new DevExpress.Utils.PointFloat(132.2917F, 61.0658F);
        this.xrLabel_TimeLabel.Multiline = true;
        this.xrLabel_TimeLabel.Name = "xrLabel_TimeLabel";
        this.xrLabel_TimeLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_TimeLabel.SizeF = new System.Drawing.SizeF(206.375F, 58.42F);
        this.xrLabel_TimeLabel.StylePriority.UseFont = false;
        this.xrLabel_TimeLabel.StylePriority.UseTextAlignment = false;
        this.xrLabel_TimeLabel.Text = "Scheduled:";
        this.xrLabel_TimeLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
        // 
        // xrLabel_LocationLabel
        // 
        this.xrLabel_LocationLabel.Dpi = 254F;
        this.xrLabel_LocationLabel.Font = new DevExpress.Drawing.DXFont("Arial", 9.75F, DevExpress.Drawing.DXFontStyle.Underline);
        this.xrLabel_LocationLabel.LocationFloat = new DevExpress.Utils.PointFloat(132.2917F, 119.4857F);
        this.xrLabel_LocationLabel.Multiline = true;
        this.xrLabel_LocationLabel.Name = "xrLabel_LocationLabel";
        this.xrLabel_LocationLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_LocationLabel.SizeF = new System.Drawing.SizeF(206.375F, 58.42F);
        this.xrLabel_LocationLabel.StylePriority.UseFont = false;
        this.xrLabel_LocationLabel.StylePriority.UseTextAlignment = false;
        this.xrLabel_LocationLabel.Text = "Location:";
        this.xrLabel_LocationLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
        // 
        // xrLabel_InvolvedDisplayName
        // 
        this.xrLabel_InvolvedDisplayName.Dpi = 254F;
        this.xrLabel_InvolvedDisplayName.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TaskItemInvolvedDisplayName]")});
        this.xrLabel_InvolvedDisplayName.LocationFloat = new DevExpress.Utils.PointFloat(1238.667F, 61.0658F);
        this.xrLabel_InvolvedDisplayName.Multiline = true;
        this.xrLabel_InvolvedDisplayName.Name = "xrLabel_InvolvedDisplayName";
        this.xrLabel_InvolvedDisplayName.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_InvolvedDisplayName.SizeF = new System.Drawing.SizeF(521.3331F, 58.42F);
        // 
        // xrLabel_TaskItemPriority
        // 
        this.xrLabel_TaskItemPriority.Dpi = 254F;
        this.xrLabel_TaskItemPriority.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TaskItemPriority].[DisplayName]")});
        this.xrLabel_TaskItemPriority.LocationFloat = new DevExpress.Utils.PointFloat(1238.667F, 0F);
        this.xrLabel_TaskItemPriority.Multiline = true;
        this.xrLabel_TaskItemPriority.Name = "xrLabel_TaskItemPriority";
        this.xrLabel_TaskItemPriority.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_TaskItemPriority.SizeF = new System.Drawing.SizeF(250F, 58.42F);
        this.xrLabel_TaskItemPriority.Text = "xrLabel_TaskItemPriority";
        // 
        // xrLabel_TaskItemStatus
        // 
        this.xrLabel_TaskItemStatus.Dpi = 254F;
        this.xrLabel_TaskItemStatus.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TaskItemStatus].[DisplayName]")});
        this.xrLabel_TaskItemStatus.LocationFloat = new DevExpress.Utils.PointFloat(1488.667F, 0F);
        this.xrLabel_TaskItemStatus.Multiline = true;
        this.xrLabel_TaskItemStatus.Name = "xrLabel_TaskItemStatus";
        this.xrLabel_TaskItemStatus.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_TaskItemStatus.SizeF = new System.Drawing.SizeF(271.3333F, 58.42F);
        this.xrLabel_TaskItemStatus.Text = "xrLabel_TaskItemStatus";
        // 
        // xrLabel_Location
        // 
        this.xrLabel_Location.Dpi = 254F;
        this.xrLabel_Location.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Location]")});
        this.xrLabel_Location.LocationFloat = new DevExpress.Utils.PointFloat(338.6664F, 119.4857F);
        this.xrLabel_Location.Multiline = true;
        this.xrLabel_Location.Name = "xrLabel_Location";
        this.xrLabel_Location.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_Location.SizeF = new System.Drawing.SizeF(900.0002F, 58.42001F);
        this.xrLabel_Location.Text = "xrLabel_Location";
        // 
        // xrLabel_Mail
        // 
        this.xrLabel_Mail.Dpi = 254F;
        this.xrLabel_Mail.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Mail]")});
        this.xrLabel_Mail.LocationFloat = new DevExpress.Utils.PointFloat(1376.25F, 177.9058F);
        this.xrLabel_Mail.Multiline = true;
        this.xrLabel_Mail.Name = "xrLabel_Mail";
        this.xrLabel_Mail.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_Mail.SizeF = new System.Drawing.SizeF(383.7495F, 58.41994F);
        this.xrLabel_Mail.Text = "xrLabel_Mail";
        // 
        // xrLabel_Phone
        // 
        this.xrLabel_Phone.Dpi = 254F;
        this.xrLabel_Phone.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Phone]")});
        this.xrLabel_Phone.LocationFloat = new DevExpress.Utils.PointFloat(1376.25F, 119.4858F);
        this.xrLabel_Phone.Multiline = true;
        this.xrLabel_Phone.Name = "xrLabel_Phone";
        this.xrLabel_Phone.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_Phone.SizeF = new System.Drawing.SizeF(383.7495F, 58.41996F);
        this.xrLabel_Phone.Text = "xrLabel_Phone";
        // 
        // xrLabel_MeetingTime
        // 
        this.xrLabel_MeetingTime.Dpi = 254F;
        this.xrLabel_MeetingTime.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[FormattedMeetingDateTime]")});
        this.xrLabel_MeetingTime.LocationFloat = new DevExpress.Utils.PointFloat(338.6667F, 61.0658F);
        this.xrLabel_MeetingTime.Multiline = true;
        this.xrLabel_MeetingTime.Name = "xrLabel_MeetingTime";
        this.xrLabel_MeetingTime.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_MeetingTime.SizeF = new System.Drawing.SizeF(900F, 58.42F);
        this.xrLabel_MeetingTime.Text = "xrLabel_MeetingTime";
        this.xrLabel_MeetingTime.TextFormatString = "{0:d}";
        // 
        // xrLabel_TaskSubject
        // 
        this.xrLabel_TaskSubject.Dpi = 254F;
        this.xrLabel_TaskSubject.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Subject]")});
        this.xrLabel_TaskSubject.LocationFloat = new DevExpress.Utils.PointFloat(338.6667F, 0F);
        this.xrLabel_TaskSubject.Multiline = true;
        this.xrLabel_TaskSubject.Name = "xrLabel_TaskSubject";
        this.xrLabel_TaskSubject.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_TaskSubject.SizeF = new System.Drawing.SizeF(900F, 58.42F);
        this.xrLabel_TaskSubject.Text = "xrLabel_TaskSubject";
        // 
        // xrLabel_TaskItemCode
        // 
        this.xrLabel_TaskItemCode.Dpi = 254F;
        this.xrLabel_TaskItemCode.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TaskItemCodeFormatted]")});
        this.xrLabel_TaskItemCode.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
        this.xrLabel_TaskItemCode.Multiline = true;
        this.xrLabel_TaskItemCode.Name = "xrLabel_TaskItemCode";
        this.xrLabel_TaskItemCode.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_TaskItemCode.SizeF = new System.Drawing.SizeF(338.6667F, 61.0658F);
        this.xrLabel_TaskItemCode.Text = "xrLabel_TaskItemCode";
        // 
        // objectDataSource_TaskItem
        // 
        this.objectDataSource_TaskItem.DataSource = typeof(Gartetix.GartetixX.Data.TaskItem);
        this.objectDataSource_TaskItem.Name = "objectDataSource_TaskItem";
        // 
        // xrSubreport_TaskAttributes
        // 
        this.xrSubreport_TaskAttributes.Dpi = 254F;
        this.xrSubreport_TaskAttributes.LocationFloat = new DevExpress.Utils.PointFloat(0F, 236.3258F);
        this.xrSubreport_TaskAttributes.Name = "xrSubreport_TaskAttributes";
        this.xrSubreport_TaskAttributes.SizeF = new System.Drawing.SizeF(386.2917F, 3.051758E-05F);
        // 
        // SubReport_TaskItem
        // 
        this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.TopMargin,
            this.BottomMargin,
            this.Detail});
        this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSource_TaskItem});
        this.DataSource = this.objectDataSource_TaskItem;
        this.Dpi = 254F;
        this.Font = new DevExpress.Drawing.DXFont("Arial", 9.75F);
        this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
        this.PageHeight = 2970;
        this.PageWidth = 2100;
        this.PaperKind = System.Drawing.Printing.PaperKind.A4;
        this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
        this.SnapGridSize = 25F;
        this.Version = "19.2";
        this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_TaskItem_BeforePrint);
        ((System.ComponentModel.ISupportInitialize)(this.xrRichText_Description)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.objectDataSource_TaskItem)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }
}
