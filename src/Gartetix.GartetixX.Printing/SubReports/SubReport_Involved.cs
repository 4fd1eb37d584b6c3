/*
 * Renders the involved persons or entities of one report item as a DevExpress subreport. The
 * constructor only stores its inputs. PrepareSubReport must then run once to load the layout from
 * the template XML, size the named controls to the content width, build the salutation expression,
 * fonts and field-held control styles, and hook the per-control BeforePrint handlers. At print
 * time the report's own BeforePrint handler takes the master row's involved entities, sorts them,
 * may prepend a synthetic completed entry, and binds them as the data source. Per row, the
 * handlers style the picture, name and attribute labels and stack the visible date labels in the
 * dates panel, asking the SubReport_ReportItem master for completed, historic, new-item and
 * strikethrough decisions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Linq;

using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraReports.UI;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.XtraPrinting;

using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Controls;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;


namespace Gartetix.GartetixX.Printing
{
  /// <summary>
  /// Subreport bound to a list of InvolvedEntity rows. All layout and style state sits in the
  /// fields below and is built by PrepareSubReport, so an instance is not ready for printing until
  /// that method has returned true.
  /// </summary>
  public class SubReport_Involved : DevExpress.XtraReports.UI.XtraReport
  {
    /// <summary>
    /// Total width available to the subreport, in report units. The name, attribute and date
    /// controls are sized to this width minus the right edge of the responsibility picture.
    /// </summary>
    private float                   _contentWidth;

    /// <summary>
    /// Supplies the layout XML, the two flags (Gartetix7Template, DefaultTemplate) that pick the
    /// preparation path and fonts, and the four salutations used by the simpler path.
    /// </summary>
    private TemplateInvolved        _template;
    /// <summary>
    /// Print settings; may be null. When null, PrepareSubReport takes the simpler path and attaches
    /// no per-control handlers, so the handlers that read this field only run when it was set.
    /// </summary>
    private ReportCollectionSetting _setting;
    /// <summary>
    /// The report being printed. Rows whose ReportID equals its ReportID count as new for
    /// highlighting, and it is passed on to due-date classification.
    /// </summary>
    private Data.Report             _originReport;
    /// <summary>
    /// Domino, CSV and Excel keep template sizes for some controls and change width and text
    /// handling in the handlers.
    /// </summary>
    private PrintType               _printType;

    /// <summary>
    /// Schedule styles for due, not-due and overdue dates, built from the due-date label's font.
    /// Later code reads only their Font.Bold, ForeColor and BackColor. They stay null when the
    /// template has no due-date label.
    /// </summary>
    private XRControlStyle          _xrControlStyle_Due;
    private XRControlStyle          _xrControlStyle_NotDue;
    private XRControlStyle          _xrControlStyle_OverDue;

    /// <summary>
    /// Fallback styles copied from the first template control found. The involved style is
    /// left-aligned; the date style is right-aligned.
    /// </summary>
    private XRControlStyle          _xrControlStyle_Default_Involved;
    private XRControlStyle          _xrControlStyle_Default_Date;

    /// <summary>
    /// Created only when the settings show no responsibility icon. In that case responsible rows
    /// are marked by this bold-flipped font instead of a picture.
    /// </summary>
    private XRControlStyle          _xrControlStyle_IsResponsible;

    /// <summary>
    /// Style for due-date labels of post appointments, combining the due-date label's face with the
    /// reschedule size, colours and font flags from the settings.
    /// </summary>
    private XRControlStyle          _xrControlStyle_PostAppointment;

    /// <summary>
    /// Only the font's OriginalFontName is used; size and bold/italic/underline come from the
    /// template control that first receives the chain font.
    /// </summary>
    private System.Drawing.Font     _chainFont;

    /// <summary>
    /// When true, the name label's new-item formatting is applied to the whole label, as it is for
    /// Domino.
    /// </summary>
    private Boolean                 _prepareForProtocollView;


    /// <summary>
    /// Used for logging in PrepareSubReport and for text measurement in the name label handler.
    /// </summary>
    private CurrentUserEnvironment  _environment;


    #region constructor

    /// <summary>
    /// Stores the arguments after designer setup and loads no template. PrepareSubReport must
    /// follow. aSetting defaults to null and aPrepareForProtocollView to false.
    /// </summary>
    public SubReport_Involved(CurrentUserEnvironment aEnvironment, TemplateInvolved aTemplate, Data.Report aOriginReport, float aContentWidth, System.Drawing.Font aChainFont, PrintType aPrintType, ReportCollectionSetting aSetting = null, Boolean aPrepareForProtocollView = false)
    {
      // Builds the empty bands and the typed object data source, and hooks
      // SubReport_Involved_BeforePrint, before any field is assigned.
      InitializeComponent();

      _environment = aEnvironment;

      _template = aTemplate;
      _setting  = aSetting;

      _originReport = aOriginReport;
      _contentWidth = aContentWidth;

      _chainFont  = aChainFont;

      _prepareForProtocollView = aPrepareForProtocollView;

      _printType  = aPrintType;
    }

    #endregion

    #region PrepareSubReport

    /// <summary>
    /// On success it returns true and aStatus stays Undefined. It returns false with
    /// Error_PrepareDesignerError when sizing or handler hooking throws. Any other exception is
    /// logged, sets Error_PrepareFrame_StaticTextTemplate and is rethrown.
    /// </summary>
    public bool PrepareSubReport(out Status_PrintEngine aStatus)
    {
      aStatus = Status_PrintEngine.Undefined;

      try
      {
        // The template XML is parsed into an XmlDocument and written back out, because
        // LoadLayoutFromXml takes a stream. Malformed XML throws here and reaches the outer catch.
        using (MemoryStream lFs = new MemoryStream())
        {
          using (XmlWriter writer = XmlWriter.Create(lFs))
          {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(_template.TemplateXML);

            doc.WriteTo(writer);

            // Flush must come before the rewind. Without it, part of the layout could still sit in
            // the writer's buffer and the loader would read an incomplete stream. Position goes
            // back to 0 because writing left it at the end.
            writer.Flush();
            lFs.Position = 0;

            // Replaces the designer layout with the template's. The controls looked up by name
            // below exist only if the template defines them, so each lookup may yield null.
            this.LoadLayoutFromXml(lFs, false);
          }
        }

        // The detailed path needs both the template flag and settings. Otherwise only the
        // salutation binding is built and no per-row handlers are attached.
        if (_template.Gartetix7Template && _setting != null)
        {
          // FindControl with true also searches nested containers. The as cast gives null for a
          // missing control or one of another type, and every later use checks for that.
          XRPictureBox lXrPicture = this.Bands[BandKind.Detail].FindControl("xrPictureBoxInvolved_IsResponsible", true) as XRPictureBox;
          XRLabel      lXrLabel   = this.Bands[BandKind.Detail].FindControl("xrLabelInvolved_InvolvedName", true) as XRLabel;

          XRLabel lXrLabelAttrShort = this.Bands[BandKind.Detail].FindControl("xrLabelInvolved_AttributeShort", true) as XRLabel;
          XRLabel lXrLabelAttrLong  = this.Bands[BandKind.Detail].FindControl("xrLabelInvolved_AttributeLong", true) as XRLabel;

          XRPanel lXrPanelDates = this.Bands[BandKind.Detail].FindControl("xrPanelInvolved_Dates", true) as XRPanel;

          // The four date labels are searched only inside the dates panel, so without a panel they
          // all stay null.
          XRLabel lXrLabel_DueDate    = null;
          XRLabel lXrLabel_End        = null;
          XRLabel lXrLabel_BeforeDue  = null;
          XRLabel lXrLabel_Start      = null;
          if (lXrPanelDates != null)
          {
            lXrLabel_DueDate   = lXrPanelDates.FindControl("xrLabelInvolved_DueDate", true) as XRLabel;
            lXrLabel_End       = lXrPanelDates.FindControl("xrLabelInvolved_ActualCompleteDate", true) as XRLabel;
            lXrLabel_BeforeDue = lXrPanelDates.FindControl("xrLabelInvolved_ToBeginDate", true) as XRLabel;
            lXrLabel_Start     = lXrPanelDates.FindControl("xrLabelInvolved_ActualBeginDate", true) as XRLabel;
          }

          XRControl lXrPictureOrLabel;

          try
          {
            // Left offset for the text controls: the picture box's right edge, or 0 without a
            // picture. Example: content width 1800 and picture RightF 60 give controls 1740 wide
            // starting at X 60.
            Single lXrPictureBoxWidth = 0;
            if (lXrPicture != null)
            {
              lXrPictureBoxWidth = lXrPicture.RightF;

              lXrPicture.BeforePrint += lXrInvolvedIsResponsiblePictureBox_BeforePrint;
            }

            if (lXrLabel != null)
            {
              // Wenn wir im Domino sind kann es nur eine Person sein (entweder Gruppe oder wenn user angelegt User) deshalb alle gleich
              if (_printType != PrintType.Domino && _printType != PrintType.CSV && _printType != PrintType.Excel)
              {
                // Fills the rest of the row to the right of the picture. For Domino, CSV and Excel
                // the template's own width and position are kept.
                lXrLabel.WidthF = _contentWidth - lXrPictureBoxWidth;
                lXrLabel.LocationF = new PointF(lXrPictureBoxWidth, lXrLabel.LocationF.Y);
              }
                
              // Alignment and background are overridden for every print type, including those
              // whose size was left untouched.
              lXrLabel.TextAlignment = TextAlignment.TopLeft;

              lXrLabel.BackColor     = Color.Transparent;

              // Per row, this handler resets the name label to the default style, sizes it for CSV
              // and Excel, and applies new-item or responsible formatting.
              lXrLabel.BeforePrint  += lXrInvolvedNameLabel_BeforePrint;
            }
            
            if (lXrLabelAttrShort != null)
            {
              if (_printType != PrintType.Domino && _printType != PrintType.CSV && _printType != PrintType.Excel)
              {
                lXrLabelAttrShort.WidthF = _contentWidth - lXrPictureBoxWidth;
                // The attribute labels take the name label's Y when it exists, otherwise their
                // own. Both attribute labels share one handler that only applies new-item
                // highlighting.
                lXrLabelAttrShort.LocationF = new PointF(lXrPictureBoxWidth, lXrLabel?.LocationF.Y ?? lXrLabelAttrShort.LocationF.Y);
              }

              lXrLabelAttrShort.TextAlignment = TextAlignment.TopLeft;

              lXrLabelAttrShort.BackColor     = Color.Transparent;

              lXrLabelAttrShort.BeforePrint  += lXrLabel_BeforePrint;
            }
            
            if (lXrLabelAttrLong != null)
            {
              if (_printType != PrintType.Domino && _printType != PrintType.CSV && _printType != PrintType.Excel)
              {
                lXrLabelAttrLong.WidthF = _contentWidth - lXrPictureBoxWidth;
                lXrLabelAttrLong.LocationF = new PointF(lXrPictureBoxWidth, lXrLabel?.LocationF.Y ?? lXrLabelAttrLong.LocationF.Y);
              }
              
              lXrLabelAttrLong.TextAlignment = TextAlignment.TopLeft;

              lXrLabelAttrLong.BackColor     = Color.Transparent;

              lXrLabelAttrLong.BeforePrint  += lXrLabel_BeforePrint;
            }

            if (lXrPanelDates != null)
            {
              // Only Domino keeps the template size for the dates panel; CSV and Excel still
              // stretch it, unlike the labels above.
              if (_printType != PrintType.Domino)
              {
                lXrPanelDates.WidthF = _contentWidth - lXrPictureBoxWidth;
                lXrPanelDates.LocationF = new PointF(lXrPictureBoxWidth, lXrLabel?.LocationF.Y ?? lXrPanelDates.LocationF.Y);
              }

              lXrPanelDates.BackColor     = Color.Transparent;

              // Per row, this handler stacks the visible date labels from the top of the panel and
              // sets the panel height to their total.
              lXrPanelDates.BeforePrint  += lXrInvolvedDatePanel_BeforePrint;

              if (lXrLabel_DueDate != null)
              {
                // Each date label spans the panel's full width, read after the panel was resized
                // above, so the resize must stay before these assignments.
                lXrLabel_DueDate.WidthF  = lXrPanelDates.Bounds.Width;
                lXrLabel_DueDate.BackColor = Color.Transparent;
              }

              if (lXrLabel_End != null)
              {
                lXrLabel_End.WidthF      = lXrPanelDates.Bounds.Width;
                lXrLabel_End.BackColor   = Color.Transparent;
              }

              if (lXrLabel_BeforeDue != null)
              {
                lXrLabel_BeforeDue.WidthF  = lXrPanelDates.Bounds.Width;
                lXrLabel_BeforeDue.BackColor = Color.Transparent;
              }

              if (lXrLabel_Start != null)
              {
                lXrLabel_Start.WidthF    = lXrPanelDates.Bounds.Width;
                lXrLabel_Start.BackColor = Color.Transparent;
              }
            }
          }
          catch (Exception pEx)
          {
            // Returns false instead of rethrowing, unlike the outer catch. The salutation, font
            // and style steps below are then skipped.
            _environment.Log(Log.ErrorLogLevel.Debug, this, "Error while creating StyleSheet for ReportItemChains", pEx);
            aStatus = Status_PrintEngine.Error_PrepareDesignerError;
            return false;
          }

          //Z.1. Anrede
          //
          //   Keine Anrede für Funktion (PersonIsTrue = false)          => Niemand
          //   Format: 0: Hr. Fr. Nachname
          //           1: Herr Frau Nachname
          //           2: Herr / Frau Nachname
          //
          //        Für Männer (InvolvedGender = 0) und Frauen (InvolvedGender = 1) werden die Anrede nach Formatbestimmung angelegt                      => Hr. Herr / Hr. Fr. / Herr Frau / Herr / Frau ... Hans Nachname
          //
          //        Für Neutral (InvolvedGender =2 ) und Unbekannt (InvolvedGender = 3) gibt es keine Anrede                                         => ... Hans Nachname
          if (lXrLabel != null)
          {
            // Stays empty when SalutationForGartetix7Involved matches none of the three cases;
            // then no binding is added and the label keeps its template text.
            var       lExpression = string.Empty;

            switch (_setting.SalutationForGartetix7Involved)
            {
              case SalutationForGartetix.sfPHrFrM1F2:
                // DevExpress criteria expression evaluated per row. A person of gender 0 gets the
                // male resource and a person of gender 1 the female one, each followed by a space.
                // Anyone else gets no prefix before the display name. Example: a person of gender
                // 1 with display name D prints the female text, a space, then D.
                lExpression = "Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 0, '" + ProLocalization.resMan.GetString("SalutationForGartetix7_HrFr_Male", _setting.CultureInfoForPrinting) + " ' , Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 1, '" 
                                                                                                                                    + ProLocalization.resMan.GetString("SalutationForGartetix7_HrFr_Female", _setting.CultureInfoForPrinting) + " ', '')) + [InvolvedDisplayName_ForReport]";
                break;
              case SalutationForGartetix.sfPHerrFrauM1F2:
                // Same expression shape, using the HerrFrau salutation resources in the printing
                // culture.
                lExpression = "Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 0, '" + ProLocalization.resMan.GetString("SalutationForGartetix7_HerrFrau_Male", _setting.CultureInfoForPrinting) + " ' , Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 1, '" 
                                                                                                                                    + ProLocalization.resMan.GetString("SalutationForGartetix7_HerrFrau_Female", _setting.CultureInfoForPrinting) + " ', '')) + [InvolvedDisplayName_ForReport]";
                break;
              case SalutationForGartetix.sfPHerrFrauM2F3:
                // Same expression shape, using the MrMs salutation resources in the printing
                // culture.
                lExpression = "Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 0, '" + ProLocalization.resMan.GetString("SalutationForGartetix7_MrMs_Male", _setting.CultureInfoForPrinting) + " ' , Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 1, '" 
                                                                                                                                    + ProLocalization.resMan.GetString("SalutationForGartetix7_MrMs_Female", _setting.CultureInfoForPrinting) + " ', '')) + [InvolvedDisplayName_ForReport]";
                break;
            }

            // only add binding if we need it - because it's slow!
            if (!string.IsNullOrWhiteSpace(lExpression))
              lXrLabel.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", lExpression));
          }

          // A default template gives all seven text controls one cached 8-point font in the
          // settings' text-and-header face. Other templates get the chain font instead.
          if (_template.DefaultTemplate)
          {
            Font lDefaultFont = CacheManager.CheckFontCache(_setting.Font_TextAndHeader_FontName, 8f, false, false, false, false, 1);

            foreach (XRControl lXrControl in new XRControl[] { lXrLabel, lXrLabel_DueDate, lXrLabel_End, lXrLabel_BeforeDue, lXrLabel_Start, lXrLabelAttrShort, lXrLabelAttrLong })
            {
              if (lXrControl != null)
                lXrControl.Font = (DXFont)lDefaultFont;
            }
          }
          else
          {
            // Placeholder only. The first non-null control makes ApplyChainFont replace it with a
            // cached font, and the ref flag makes every later control reuse that same font.
            // Example: if the name label is null and the due-date label is 9 pt italic, every
            // present control gets the chain face at 9 pt italic.
            Font    lChainFont        = new Font("Calibri", 12f);
            Boolean lChainFontCreated = false;

            ApplyChainFont(lXrLabel, ref lChainFont, ref lChainFontCreated);
            ApplyChainFont(lXrLabel_DueDate, ref lChainFont, ref lChainFontCreated);
            ApplyChainFont(lXrLabel_End, ref lChainFont, ref lChainFontCreated);
            ApplyChainFont(lXrLabel_BeforeDue, ref lChainFont, ref lChainFontCreated);
            ApplyChainFont(lXrLabel_Start, ref lChainFont, ref lChainFontCreated);
            ApplyChainFont(lXrLabelAttrShort, ref lChainFont, ref lChainFontCreated);
            ApplyChainFont(lXrLabelAttrLong, ref lChainFont, ref lChainFontCreated);
          }

          // Schedule and post-appointment styles are derived from the due-date label after the
          // font step above, so they inherit the font just assigned there. Without a due-date
          // label they stay null.
          if (lXrLabel_DueDate != null)
          {
            _xrControlStyle_Due     = CreateScheduleStyle(lXrLabel_DueDate, _setting.Font_ScheduleDue_BackColor, _setting.Font_ScheduleDue_ForeColor, _setting.Font_ScheduleDue_Bold, "xrControlStyleInvolvedDue");
            _xrControlStyle_NotDue  = CreateScheduleStyle(lXrLabel_DueDate, _setting.Font_ScheduleNotDue_BackColor, _setting.Font_ScheduleNotDue_ForeColor, _setting.Font_ScheduleNotDue_Bold, "xrControlStyleInvolvedNotDue");
            _xrControlStyle_OverDue = CreateScheduleStyle(lXrLabel_DueDate, _setting.Font_ScheduleOverDue_BackColor, _setting.Font_ScheduleOverDue_ForeColor, _setting.Font_ScheduleOverDue_Bold, "xrControlStyleInvolvedOverDue");

            _xrControlStyle_PostAppointment = new XRControlStyle();
            // Keeps the label's face and style but uses the reschedule size from the settings when
            // it differs from the label's size.
            if (lXrLabel_DueDate.Font.Size != _setting.Font_ItemReschedule_Size)
            {
              _xrControlStyle_PostAppointment.Font = new DXFont(lXrLabel_DueDate.Font.Name, _setting.Font_ItemReschedule_Size, lXrLabel_DueDate.Font.Style);
            }
            else
            {
              _xrControlStyle_PostAppointment.Font = lXrLabel_DueDate.Font;
            }

            _xrControlStyle_PostAppointment.BackColor = _setting.Font_ItemReschedule_BackColor;
            _xrControlStyle_PostAppointment.ForeColor = _setting.Font_ItemReschedule_ForeColor;

            // Each flag flips the matching style bit with XOR on the current post-appointment
            // font.
            if (_setting.Font_ItemReschedule_Bold)
            {
              _xrControlStyle_PostAppointment.Font = new DXFont(_xrControlStyle_PostAppointment.Font, _xrControlStyle_PostAppointment.Font.Style ^ DXFontStyle.Bold);
            }
            if (_setting.Font_ItemReschedule_Italic)
            {
              _xrControlStyle_PostAppointment.Font = new DXFont(_xrControlStyle_PostAppointment.Font, _xrControlStyle_PostAppointment.Font.Style ^ DXFontStyle.Italic);
            }
            if (_setting.Font_ItemReschedule_Underline)
            {
              _xrControlStyle_PostAppointment.Font = new DXFont(_xrControlStyle_PostAppointment.Font, _xrControlStyle_PostAppointment.Font.Style ^ DXFontStyle.Underline);
            }

            _xrControlStyle_PostAppointment.Name = "xrControlStyleInvolvedPostAppointment";
            // Added to the report's StyleSheet like every other style built here; Dispose releases
            // it through the field.
            this.StyleSheet.Add(_xrControlStyle_PostAppointment);
          }

          lXrPictureOrLabel = null;

          _xrControlStyle_Default_Involved = new XRControlStyle();
          _xrControlStyle_Default_Date     = new XRControlStyle();

          // The default styles copy the first present control, in this order: due date, name,
          // short attribute, long attribute. With none present, both styles stay empty but are
          // still added.
          if (lXrLabel_DueDate != null)
            lXrPictureOrLabel = lXrLabel_DueDate;
          else if (lXrLabel != null)
            lXrPictureOrLabel = lXrLabel;
          else if (lXrLabelAttrShort != null)
            lXrPictureOrLabel = lXrLabelAttrShort;
          else if (lXrLabelAttrLong != null)
            lXrPictureOrLabel = lXrLabelAttrLong;

          if (lXrPictureOrLabel != null)
          {
            _xrControlStyle_Default_Involved.BackColor     = lXrPictureOrLabel.BackColor;
            _xrControlStyle_Default_Involved.ForeColor     = lXrPictureOrLabel.ForeColor;
            // Each default style gets its own font copy, so later changes to the source control's
            // font do not reach them.
            _xrControlStyle_Default_Involved.Font          = lXrPictureOrLabel.Font.Clone();
            _xrControlStyle_Default_Involved.TextAlignment = TextAlignment.TopLeft;
            _xrControlStyle_Default_Involved.Name          = "xrControlStyleInvolvedDueDateDefault";

            _xrControlStyle_Default_Date.BackColor     = lXrPictureOrLabel.BackColor;
            _xrControlStyle_Default_Date.ForeColor     = lXrPictureOrLabel.ForeColor;
            _xrControlStyle_Default_Date.Font          = lXrPictureOrLabel.Font.Clone();
            _xrControlStyle_Default_Date.TextAlignment = TextAlignment.TopRight;
            _xrControlStyle_Default_Date.Name          = "xrControlStyleInvolvedDueDateDefault";
          }

          this.StyleSheet.Add(_xrControlStyle_Default_Involved);
          this.StyleSheet.Add(_xrControlStyle_Default_Date);

          // With no responsibility icon, responsible rows are marked by a style whose font flips
          // the bold bit of the default involved font, keeping its face, size and left alignment.
          if (_setting.ResponsibilitySign == ResponsibilitySign.rsNone)
          {
            _xrControlStyle_IsResponsible = new XRControlStyle();
            _xrControlStyle_IsResponsible.Font          = new DXFont(_xrControlStyle_Default_Involved.Font.Name, _xrControlStyle_Default_Involved.Font.SizeInPoints, _xrControlStyle_Default_Involved.Font.Style ^ DXFontStyle.Bold);
            _xrControlStyle_IsResponsible.Name          = "xrControlStyleInvolvedIsResponsibleBold";
            _xrControlStyle_IsResponsible.TextAlignment = _xrControlStyle_Default_Involved.TextAlignment;
            this.StyleSheet.Add(_xrControlStyle_IsResponsible);
          }
        }
        else
        {
          // Simpler path: the template's own salutations cover all four gender values (0 male, 1
          // female, 2 neutral, 3 unknown). Non-persons get no prefix. Example: a person of gender
          // 2 prints the neutral salutation, a space, then the display name.
          var lExpression = string.Empty;
          var lXrLabel = this.Bands[BandKind.Detail].FindControl("xrLabelInvolved_InvolvedName",
                                                                 true) as XRLabel;

          if (lXrLabel != null)
          {
            lExpression = "Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 0, '" + _template.Salutation_Male +
                          " ' , Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 1, '" +
                          _template.Salutation_Female +
                          " ' , Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 2, '" + _template.Salutation_Neutral +
                          " ', Iif([InvolvedIsPerson_ForReport] == true && [InvolvedGender_ForReport] == 3, '" + _template.Salutation_Unknown + " ','')))) + [InvolvedDisplayName_ForReport]";

            // only add binding if we need it - because it's slow!
            if (!string.IsNullOrWhiteSpace(lExpression))
              lXrLabel.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", lExpression));
          }
        }

        // Applies on both paths, so a template band colour never shows behind the rows.
        this.Detail.BackColor = Color.Transparent;
      }
      catch (Exception)
      {
        // Logs without the exception object. aStatus is written through the out reference before
        // the rethrow, so the caller's variable holds the error status even though the exception
        // propagates.
        _environment.Log(Log.ErrorLogLevel.Debug, this, "Error while loading InvolvedTemplate from TemplateId: " + _template.TemplateID.ToString(), null);
        aStatus = Status_PrintEngine.Error_PrepareFrame_StaticTextTemplate;
        throw;
      }

      return true;
    }

    #endregion

    #region ApplyChainFont

    /// <summary>
    /// Null controls are skipped without creating the font, so the first non-null control fixes
    /// size and bold/italic/underline for all. Strikeout is requested off.
    /// </summary>
    private void ApplyChainFont(XRControl aXrControl, ref Font aChainFont, ref Boolean aChainFontCreated)
    {
      if (aXrControl == null)
        return;

      if (!aChainFontCreated)
      {
        aChainFont = CacheManager.CheckFontCache(_chainFont.OriginalFontName, aXrControl.Font.SizeInPoints, aXrControl.Font.Bold, aXrControl.Font.Italic, aXrControl.Font.Underline, false, 1);
        aChainFontCreated = true;
      }

      // Explicit conversion from the cached System.Drawing font to the DXFont that the control
      // property expects.
      aXrControl.Font = (DXFont)aChainFont;
    }

    #endregion

    #region CreateScheduleStyle

    /// <summary>
    /// Sets only background, foreground and font. With aBold the label font's bold bit is flipped;
    /// without it, a font of the same face and size but regular style is built, so italic or
    /// underline on the label is not carried over. The style is registered in the StyleSheet and
    /// returned for the field.
    /// </summary>
    private XRControlStyle CreateScheduleStyle(XRLabel aDateLabel, Color aBackColor, Color aForeColor, Boolean aBold, String aName)
    {
      var lXrControlStyle = new XRControlStyle();

      lXrControlStyle.BackColor = aBackColor;
      lXrControlStyle.ForeColor = aForeColor;

      if (aBold)
      {
        lXrControlStyle.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Bold);
      }
      else
      {
        lXrControlStyle.Font = new DXFont(aDateLabel.Font.Name, aDateLabel.Font.SizeInPoints);
      }

      lXrControlStyle.Name = aName;
      this.StyleSheet.Add(lXrControlStyle);

      return lXrControlStyle;
    }

    #endregion

    #region lXrInvolvedIsResponsiblePictureBox_BeforePrint

    /// <summary>
    /// Runs per row. The first block applies new-item highlighting when that is enabled, a master
    /// exists, the master's completed/historic call returns false, and the row belongs to the
    /// origin report and is not the synthetic entry. The second block acts only on an XRPictureBox
    /// and chooses the responsibility icon.
    /// </summary>
    private void lXrInvolvedIsResponsiblePictureBox_BeforePrint(object sender, CancelEventArgs e)
    {
      if (_setting.HighlightNewInvolved && this.MasterReport != null && sender is XRControl)
      {
        XRControl lXrControl = sender as XRControl;

        // Casts the master to SubReport_ReportItem. When its completed/historic call returns true,
        // new-item formatting is skipped for this picture.
        if (!((SubReport_ReportItem)this.MasterReport).SetCompletedOrHistoricFormatForSubReports(lXrControl))
        {
          var lInvolved = this.GetCurrentRow() as InvolvedEntity;

          if (lInvolved != null && _originReport.ReportID == lInvolved.ReportID && !lInvolved.InvolvedIsSpecialReportEntry)
            ((SubReport_ReportItem)this.MasterReport).SetNewItemFormatForSubReports(lXrControl, lInvolved.ReportID, true, true);
        }
      }

      if (sender.GetType() == typeof(XRPictureBox))
      {
        XRPictureBox lXrPictureBox = sender as XRPictureBox;

        lXrPictureBox.BackColor = Color.Transparent;
        
        // Moved to the back of the z-order so text controls overlapping it are drawn above the
        // picture.
        lXrPictureBox.SendToBack();

        var lInvolved = this.GetCurrentRow() as InvolvedEntity;

        // Z.6. Zuständige PIC
        if (lInvolved != null && _setting != null && _setting.ResponsibilitySign != ResponsibilitySign.rsNone)
        {
          // With rsNone the template image is left as it is. Otherwise responsible rows get the
          // icon for the chosen sign and all other rows get no image, so no icon lingers from a
          // previous row.
          if (lInvolved.EntityIsResponsible)
          {
            switch (_setting.ResponsibilitySign)
            {
              case ResponsibilitySign.rsDefault:
                lXrPictureBox.Image = ReportPaintingTools.gIcon_IsResponsibleArrow;
                break;
              case ResponsibilitySign.rsHook:
                lXrPictureBox.Image = ReportPaintingTools.gIcon_IsResponsibleCheck;
                break;
              case ResponsibilitySign.rsAsteriks:
                lXrPictureBox.Image = ReportPaintingTools.gIcon_IsResponsibleAsterisk;
                break;
            }

            // Squeeze shrinks an icon larger than the box to fit, without enlarging smaller ones.
            lXrPictureBox.Sizing = ImageSizeMode.Squeeze;
          }
          else
          {
            lXrPictureBox.Image = null;
          }
        }
      }
    }

    #endregion

    #region lXrLabel_BeforePrint

    /// <summary>
    /// Shared by both attribute labels. Unlike the picture handler, ApplyNewStyleToCompleted lets
    /// new-item formatting also apply when the master reported a completed or historic format.
    /// </summary>
    private void lXrLabel_BeforePrint(object sender, CancelEventArgs e)
    {
      if (_setting.HighlightNewInvolved && this.MasterReport != null)
      {
        XRControl lXrControl = sender as XRControl;

        if (!((SubReport_ReportItem)this.MasterReport).SetCompletedOrHistoricFormatForSubReports(lXrControl) || _setting.ApplyNewStyleToCompleted)
        {
          var lInvolved = this.GetCurrentRow() as InvolvedEntity;

          if (lInvolved != null && _originReport.ReportID == lInvolved.ReportID && !lInvolved.InvolvedIsSpecialReportEntry)
            ((SubReport_ReportItem)this.MasterReport).SetNewItemFormatForSubReports(lXrControl, lInvolved.ReportID, true, true);
        }
      }
    }

    #endregion

    #region lXrInvolvedNameLabel_BeforePrint

    /// <summary>
    /// Per row, it sizes the name label for CSV and Excel, resets it to the default involved style,
    /// lets the master apply completed/historic and new-item formatting, and finally may switch to
    /// the responsible style. Rows that are null or synthetic are left untouched.
    /// </summary>
    private void lXrInvolvedNameLabel_BeforePrint(object sender, CancelEventArgs e)
    {
      Boolean lLabelBkForSpecial = false;

      var lXrLabel = sender as XRLabel;
      var lInvolved = this.GetCurrentRow() as InvolvedEntity;

      if (lInvolved != null && !lInvolved.InvolvedIsSpecialReportEntry)
      {
        // nur für CSV und Excel
        if (_printType == PrintType.CSV || _printType == PrintType.Excel)
        {
          // For CSV and Excel, a row with a planned due date gets a label narrowed to its measured
          // text width, measured with ten times the current width as the limit. Without one, the
          // label stretches to the content width minus its X, e.g. 1800 − 60 = 1740. Widths are
          // only assigned when they change.
          if (lInvolved.DueDateIsToBe.HasValue)
          {
            var lMeasure = PrintingStaticMethods.MeasureStringForPrint(_environment, lXrLabel.Text, (Font)(lXrLabel.Styles.Style != null ? lXrLabel.Styles.Style.Font : lXrLabel.Font), this.ReportUnit, lXrLabel.Width * 10);

            if (lXrLabel.WidthF != lMeasure.Width)
            {
              lXrLabel.WidthF = lMeasure.Width;
            }
          }
          else
          {
            if (lXrLabel.WidthF != _contentWidth - lXrLabel.LocationF.X)
            {
              lXrLabel.WidthF = _contentWidth - lXrLabel.LocationF.X;
            }
          }
        }
        // One label control serves every row, so this reset keeps a previous row's bold or
        // coloured formatting from carrying over.
        lXrLabel.Styles.Style = _xrControlStyle_Default_Involved;
        lXrLabel.Font = _xrControlStyle_Default_Involved.Font;

        // erst mal die SubReports formatieren, wenn es history ist
        bool lSetCompletedOrHistoricFormatForSubReportsResult = ((SubReport_ReportItem)this.MasterReport).SetCompletedOrHistoricFormatForSubReports(lXrLabel);

        // New-item formatting is considered when the master applied no completed/historic format,
        // or when ApplyNewStyleToCompleted is on and the master item is of type Current.
        if (!lSetCompletedOrHistoricFormatForSubReportsResult || (_setting.ApplyNewStyleToCompleted && this.MasterReport != null && ((SubReport_ReportItem)this.MasterReport).ReportItemType == XRReportReportItemType.xrReportItemType_Current))
        {
          if (_setting.HighlightNewInvolved && _originReport.ReportID == lInvolved.ReportID && this.MasterReport != null)
          {
            bool lFormatWhole = false;

            // lFormatWhole is true when the row has none of the four dates, in protocol view, or
            // for Domino; it is passed on to the master's new-item formatter.
            if ((!lInvolved.DueDateIsToBe.HasValue && !lInvolved.DueDateActual.HasValue && !lInvolved.StartDateIsToBe.HasValue && !lInvolved.StartDateActual.HasValue) || _prepareForProtocollView || _printType == PrintType.Domino)
            {
              lFormatWhole = true;
            }

            // Records whether the master declined new-item formatting for a row whose entity is
            // not responsible.
            if (!((SubReport_ReportItem)this.MasterReport).SetNewItemFormatForSubReports(lXrLabel, lInvolved.ReportID, true, lFormatWhole, lSetCompletedOrHistoricFormatForSubReportsResult) && !lInvolved.EntityIsResponsible)
            {
              lLabelBkForSpecial = true;
            }
            else
            {
              lLabelBkForSpecial = false;
            }
          }
        }

        // Z.6. Zuständige PIC
        if (!lLabelBkForSpecial && _xrControlStyle_IsResponsible != null && lInvolved.EntityIsResponsible)
        {
          // The responsible style replaces whatever style the master set, but only when the rsNone
          // path created it.
          lXrLabel.Styles.Style = _xrControlStyle_IsResponsible;
        }

        if (lXrLabel.Styles.Style != null)
        {
          // Changes the assigned style object itself, which every row and control using that style
          // shares.
          lXrLabel.Styles.Style.TextAlignment = TextAlignment.TopLeft;
        }
      }
    }

    #endregion

    #region lXrInvolvedDatePanel_BeforePrint

    /// <summary>
    /// Per row, it shows only the date labels whose values exist, stacked from Y 0, and sets the
    /// panel height to their total. The synthetic completed entry instead shows its text in the
    /// first panel control.
    /// </summary>
    private void lXrInvolvedDatePanel_BeforePrint(object sender, CancelEventArgs e)
    {
      var lXrPanelDates = sender as XRPanel;
      var lInvolved     = this.GetCurrentRow() as InvolvedEntity;

      var lPanelTop     = 0f;

      // The else branch covers the synthetic completed entry added in
      // SubReport_Involved_BeforePrint.
      if (lXrPanelDates != null && lInvolved != null && !lInvolved.InvolvedIsSpecialReportEntry)
      {
        if (_setting != null)
        {
          SubReport_ReportItem      lMasterReport_ReportItem = null;

          if (this.MasterReport != null)
          {
            lMasterReport_ReportItem = this.MasterReport as SubReport_ReportItem;
          }

          if (lMasterReport_ReportItem != null)
          {
            var lInvolvedName       = this.Bands[BandKind.Detail].FindControl("xrLabelInvolved_InvolvedName", true) as XRLabel;
            var lInvolvedAttrShort  = this.Bands[BandKind.Detail].FindControl("xrLabelInvolved_AttributeShort", true) as XRLabel;

            var lInvolvedAttrLong   = this.Bands[BandKind.Detail].FindControl("xrLabelInvolved_AttributeLong", true) as XRLabel;

            var lPanelDates         = this.Bands[BandKind.Detail].FindControl("xrPanelInvolved_Dates", true) as XRPanel;

            // Date labels are searched in the sender panel on every row, so this handler relies on
            // no state from PrepareSubReport for them.
            var lXrLabel_DueDate   = lXrPanelDates.FindControl("xrLabelInvolved_DueDate", true) as XRLabel;
            var lXrLabel_End       = lXrPanelDates.FindControl("xrLabelInvolved_ActualCompleteDate", true) as XRLabel;
            var lXrLabel_BeforeDue = lXrPanelDates.FindControl("xrLabelInvolved_ToBeginDate", true) as XRLabel;
            var lXrLabel_Start     = lXrPanelDates.FindControl("xrLabelInvolved_ActualBeginDate", true) as XRLabel;

            var lStartXy = new System.Drawing.PointF(0, 0);

            // Fixed stacking order: due, planned start, actual start, actual completion. Each
            // shown label goes at the running point and moves it down by its height. Example: due
            // and actual completion present, each 40 high, put due at Y 0 and completion at Y 40,
            // giving a panel 80 high. Missing dates hide their label and take no space.
            if (lInvolved.DueDateIsToBe.HasValue)
            {
              lStartXy = SetStyleAndTextForDateLabel(lXrLabel_DueDate, lStartXy, lInvolved, InvolvedDateType.IDT_DueDate, lMasterReport_ReportItem);
            }
            else if (lInvolved.IsPostAppointment)
            {
              // A post appointment without a planned due date still shows the due label; its date
              // then stays the current time inside SetStyleAndTextForDateLabel.
              lStartXy = SetStyleAndTextForDateLabel(lXrLabel_DueDate, lStartXy, lInvolved, InvolvedDateType.IDT_DueDate, lMasterReport_ReportItem);
            }
            else if (lXrLabel_DueDate != null)
            {
              lXrLabel_DueDate.Visible = false;
            }

            if (lInvolved.StartDateIsToBe.HasValue)
            {
              lStartXy = SetStyleAndTextForDateLabel(lXrLabel_BeforeDue, lStartXy, lInvolved, InvolvedDateType.IDT_StartDateIsToBe, lMasterReport_ReportItem);
            }
            else if (lXrLabel_BeforeDue != null)
            {
              lXrLabel_BeforeDue.Visible = false;
            }

            if (lInvolved.StartDateActual.HasValue)
            {
              lStartXy = SetStyleAndTextForDateLabel(lXrLabel_Start, lStartXy, lInvolved, InvolvedDateType.IDT_StartDateActual, lMasterReport_ReportItem);
            }
            else if (lXrLabel_Start != null)
            {
              lXrLabel_Start.Visible = false;
            }

            if (lInvolved.DueDateActual.HasValue)
            {
              lStartXy = SetStyleAndTextForDateLabel(lXrLabel_End, lStartXy, lInvolved, InvolvedDateType.IDT_DueDateActual, lMasterReport_ReportItem);
            }
            else if (lXrLabel_End != null)
            {
              lXrLabel_End.Visible = false;
            }

            // Panel height equals the bottom of the last shown label.
            lPanelTop = lStartXy.Y;
          }
          else
          {
            // Das enspricht der normalen Alten Version.
            foreach (XRControl lXrControl in lXrPanelDates.Controls)
            {
              lXrControl.Styles.Style = _xrControlStyle_Default_Date;
              lPanelTop += lXrControl.HeightF;
            }
          }
        }
        else
        {
          // Hier wird noch der gesamte panel formatiert
          foreach (XRControl lXrControl in lXrPanelDates.Controls)
          {
            // Without settings, the style is cleared and the default date values are copied
            // straight onto each control.
            lXrControl.Styles.Style = null;
            lXrControl.BackColor    = _xrControlStyle_Default_Date.BackColor;
            lXrControl.ForeColor    = _xrControlStyle_Default_Date.ForeColor;
            lXrControl.Font         = _xrControlStyle_Default_Date.Font;
            lXrControl.TextAlignment = _xrControlStyle_Default_Date.TextAlignment;

            lPanelTop += lXrControl.HeightF;
          }
        }
      }
      else
      {
        bool lInvolvedWasVisible = false;

        // The first panel control shows the synthetic entry's text at the origin, the rest are
        // hidden, and the panel takes only the first control's height.
        foreach (XRControl lXrControl in lXrPanelDates.Controls)
        {
          if (!lInvolvedWasVisible)
          {
            lXrControl.Text = lInvolved.InvolvedSpecialDisplayName;
            lXrControl.LocationF = new PointF(0, 0);
          
            lXrControl.Visible = true;
            lPanelTop = lXrControl.HeightF;

            lInvolvedWasVisible = true;

            ((SubReport_ReportItem)this.MasterReport).SetCompletedOrHistoricFormatForSubReports(lXrControl);
          }
          else
          {
            lXrControl.Visible = false;
          }
        }
      }

      // If no control contributed height, the panel gets this fixed height rather than collapsing
      // to zero.
      if (lPanelTop == 0)
        lPanelTop = 33.7f;

      lXrPanelDates.HeightF = lPanelTop;

      this.Detail.HeightF = 0;
      this.HeightF = 0;
    }
    #endregion

    #region SetStyleAndTextForDateLabel

    /// <summary>
    /// Places, fills and formats one date label. aCurrentLabelPoint is a value copy, so the moved
    /// point is only seen through the return value, which callers must assign back. A null label
    /// returns the point unchanged and takes no space.
    /// </summary>
    private PointF SetStyleAndTextForDateLabel(XRLabel aDateLabel, PointF aCurrentLabelPoint, InvolvedEntity aInvolved, InvolvedDateType aType, SubReport_ReportItem aMasterReport_ReportItem)
    {
      if (aDateLabel != null)
      {
        aDateLabel.LocationF = aCurrentLabelPoint;
        aDateLabel.Visible = true;

        // Example: a point at Y 40 and a label 35 high return Y 75 for the next label.
        aCurrentLabelPoint.Y = aCurrentLabelPoint.Y + aDateLabel.HeightF;

        // Default for the due-type classification. It is overwritten for every type except a due
        // date without a planned value, i.e. a post appointment.
        DateTime lDate = DateTime.Now;

        Boolean lIsPostAppointment = false;
        String  lText              = string.Empty;
        String  lAbbr              = string.Empty;

        switch (aType)
        {
          case InvolvedDateType.IDT_DueDate:
            if (aInvolved.DueDateIsToBe.HasValue)
            {
              lDate = aInvolved.DueDateIsToBe.Value;
            }

            // Lead text rules: a post appointment gets the abbreviation and a space. Otherwise the
            // due-date lead text appears only when any other date exists, so a row with just a due
            // date prints the bare date.
            if (aInvolved.IsPostAppointment)
            {
              lAbbr = string.Format("{0} ", ProLocalization.resMan.GetString("PostAppointmentAbbreviation", _setting.CultureInfoForPrinting));
              lIsPostAppointment = true;
            }
            else if (aInvolved.DueDateActual.HasValue || aInvolved.StartDateIsToBe.HasValue || aInvolved.StartDateActual.HasValue)
            {
              lAbbr = string.Format("{0}: ", ProLocalization.resMan.GetString("InvolvedDueDateLeadText", _setting.CultureInfoForPrinting));
            }

            if (!string.IsNullOrWhiteSpace(aInvolved.InvolvedDueDate_ForReport))
            {
              lText = string.Format("{0}{1}", lAbbr, aInvolved.InvolvedDueDate_ForReport);
            }
            else
            {
              lText = lAbbr;
            }
            break;
          case InvolvedDateType.IDT_DueDateActual:
            // Value is read without a check because the panel handler passes this type only when
            // the date exists; the same holds for the two cases below.
            lDate = aInvolved.DueDateActual.Value;
            lAbbr = string.Format("{0}: ", ProLocalization.resMan.GetString("InvolvedActualCompleteDateLeadText", _setting.CultureInfoForPrinting));
            lText = string.Format("{0}{1}", lAbbr, aInvolved.InvolvedActualCompleteDate_ForReport);
            break;
          case InvolvedDateType.IDT_StartDateIsToBe:
            lDate = aInvolved.StartDateIsToBe.Value;
            lAbbr = string.Format("{0}: ", ProLocalization.resMan.GetString("InvolvedToBeBeginDateLeadText", _setting.CultureInfoForPrinting));
            lText = string.Format("{0}{1}", lAbbr, aInvolved.InvolvedToBeginDate_ForReport);
            break;
          case InvolvedDateType.IDT_StartDateActual:
            lDate = aInvolved.StartDateActual.Value;
            lAbbr = string.Format("{0}: ", ProLocalization.resMan.GetString("InvolvedActualBeginDateLeadText", _setting.CultureInfoForPrinting));
            lText = string.Format("{0}{1}", lAbbr, aInvolved.InvolvedActualBeginDate_ForReport);
            break;
        }

        if (!string.IsNullOrWhiteSpace(lText))
        {
          aDateLabel.Text = lText;
        }
        else
        {
          aDateLabel.Text = string.Empty;
        }

        // Asked for every label; its result decides below whether new-item and schedule formatting
        // may still change the label.
        bool lSetCompletedOrHistoricFormatForSubReportsResult = aMasterReport_ReportItem.SetCompletedOrHistoricFormatForSubReports(aDateLabel);

        // Current, Scheduling and History items get full formatting here. Any other item type only
        // gets the master's new-item formatting in the else-if below.
        if (aMasterReport_ReportItem.ReportItemType == XRReportReportItemType.xrReportItemType_Current || aMasterReport_ReportItem.ReportItemType == XRReportReportItemType.xrReportItemType_Scheduling || aMasterReport_ReportItem.ReportItemType == XRReportReportItemType.xrReportItemType_History)
        {
          if (lIsPostAppointment)
          {
            Boolean lAppliedNewFormating = false;

            // A new row gets a fresh style copied from the post-appointment style, so new-item
            // colours change the copy and not the shared style. History items are excluded.
            aDateLabel.Styles.Style = _xrControlStyle_PostAppointment;

            if (!lSetCompletedOrHistoricFormatForSubReportsResult && _setting.HighlightNewInvolved && _originReport.ReportID == aInvolved.ReportID && aMasterReport_ReportItem.ReportItemType != XRReportReportItemType.xrReportItemType_History)
            {
              aDateLabel.Styles.Style = new XRControlStyle { Font = _xrControlStyle_PostAppointment.Font, ForeColor = _xrControlStyle_PostAppointment.ForeColor, BackColor = _xrControlStyle_PostAppointment.BackColor };
              if (_setting.Font_NewItemContent_ReportItemFontUsage != ReportItemFontUsage.ritfNone)
              {
                switch (_setting.Font_NewItemContent_ReportItemFontUsage)
                {
                  case ReportItemFontUsage.ritfForeColor:
                    aDateLabel.Styles.Style.ForeColor = _setting.Font_NewItemContent_ForeColor;
                    lAppliedNewFormating = true;
                    break;
                  case ReportItemFontUsage.ritfBackColor:
                    aDateLabel.Styles.Style.BackColor = _setting.Font_NewItemContent_BackColor;
                    lAppliedNewFormating = true;
                    break;
                  case ReportItemFontUsage.ritfForeAndBackColor:
                    aDateLabel.Styles.Style.ForeColor = _setting.Font_NewItemContent_ForeColor;
                    aDateLabel.Styles.Style.BackColor = _setting.Font_NewItemContent_BackColor;
                    lAppliedNewFormating = true;
                    break;
                }
              }

              if (_setting.Font_NewItemContent_Bold || _setting.Font_NewItemContent_Italic || _setting.Font_NewItemContent_Underline)
              {
                if (_setting.Font_NewItemContent_Bold)
                {
                  // Font flags flip bits on the label's own font, not on the style.
                  aDateLabel.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Bold);
                  lAppliedNewFormating = true;
                }
                if (_setting.Font_NewItemContent_Italic)
                {
                  aDateLabel.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Italic);
                  lAppliedNewFormating = true;
                }
                if (_setting.Font_NewItemContent_Underline)
                {
                  aDateLabel.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Underline);
                  lAppliedNewFormating = true;
                }
              }
            }

            // Without any new-item change, the label font is reset to the post-appointment font.
            if (!lAppliedNewFormating)
              aDateLabel.Font = _xrControlStyle_PostAppointment.Font;
          }
          else
          {
            // Schedule colours are enabled per item-type group: Current and Scheduling share one
            // setting, History has its own.
            bool lColor = (_setting.ApplyScheduleColorFor_CurrentItems && (aMasterReport_ReportItem.ReportItemType == XRReportReportItemType.xrReportItemType_Current || aMasterReport_ReportItem.ReportItemType == XRReportReportItemType.xrReportItemType_Scheduling)) ||
                          (_setting.ApplyScheduleColorFor_HistoryItems && aMasterReport_ReportItem.ReportItemType == XRReportReportItemType.xrReportItemType_History);

            if (!lSetCompletedOrHistoricFormatForSubReportsResult || _setting.ApplyNewStyleToCompleted)
            {
              if (_setting.HighlightNewInvolved && _originReport.ReportID == aInvolved.ReportID && aMasterReport_ReportItem.ReportItemType != XRReportReportItemType.xrReportItemType_History)
              {
                if (_setting.Font_NewItemContent_ReportItemFontUsage != ReportItemFontUsage.ritfNone)
                {
                  // The style is cleared so the new-item colours are set directly on the label.
                  aDateLabel.Styles.Style = null;
                  switch (_setting.Font_NewItemContent_ReportItemFontUsage)
                  {
                    case ReportItemFontUsage.ritfForeColor:
                      aDateLabel.ForeColor = _setting.Font_NewItemContent_ForeColor;
                      break;
                    case ReportItemFontUsage.ritfBackColor:
                      aDateLabel.BackColor = _setting.Font_NewItemContent_BackColor;
                      break;
                    case ReportItemFontUsage.ritfForeAndBackColor:
                      aDateLabel.ForeColor = _setting.Font_NewItemContent_ForeColor;
                      aDateLabel.BackColor = _setting.Font_NewItemContent_BackColor;
                      break;
                    default:
                      if (aDateLabel.Styles.Style == null && !lSetCompletedOrHistoricFormatForSubReportsResult)
                      {
                        aDateLabel.Styles.Style = _xrControlStyle_Default_Date;
                      }
                      break;
                  }
                }

                if (_setting.Font_NewItemContent_Bold || _setting.Font_NewItemContent_Italic || _setting.Font_NewItemContent_Underline)
                {
                  if (_setting.Font_NewItemContent_Bold)
                  {
                    aDateLabel.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Bold);
                  }
                  if (_setting.Font_NewItemContent_Italic)
                  {
                    aDateLabel.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Italic);
                  }
                  if (_setting.Font_NewItemContent_Underline)
                  {
                    aDateLabel.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Underline);
                  }
                }
              }
            }

            // Schedule colours further need a status on the report item, no actual completion
            // date, and the colour setting for that status type. Rows with an actual completion
            // date are never coloured.
            if (lColor)
            {
              lColor = false;
              if (aInvolved.ReportItem.ItemStatus != null)
              {
                if (!aInvolved.DueDateActual.HasValue)
                { 
                  lColor = (_setting.ApplyScheduleColorFor_Completed           && aInvolved.ReportItem.ItemStatus.StatusType == ReportItemStatusType.isCompleted) ||
                                              (_setting.ApplyScheduleColorFor_InProgress          && aInvolved.ReportItem.ItemStatus.StatusType == ReportItemStatusType.isInProgress) ||
                                              (_setting.ApplyScheduleColorFor_OneTimeInfo         && aInvolved.ReportItem.ItemStatus.StatusType == ReportItemStatusType.isInformation) ||
                                              (_setting.ApplyScheduleColorFor_Open                && aInvolved.ReportItem.ItemStatus.StatusType == ReportItemStatusType.isOpen) ||
                                              (_setting.ApplyScheduleColorFor_PermanentInfo       && aInvolved.ReportItem.ItemStatus.StatusType == ReportItemStatusType.isInformationFixed) ||
                                              (_setting.ApplyScheduleColorFor_PermanentTemplate   && aInvolved.ReportItem.ItemStatus.StatusType == ReportItemStatusType.isTemplate);
                      
                }
              }
            }

            // The last argument is true for every master type except Current.
            var lInvolvedDateDueType = PrintingStaticMethods.GetInvolvedDateDueType(aInvolved.ReportItem.ItemStatus, _setting, _originReport, lDate, aMasterReport_ReportItem.ReportItemType != XRReportReportItemType.xrReportItemType_Current);

            if (lColor) 
            {
              // The style is cleared, then each due type flips the bold bit if its style font is
              // bold and copies colours as described below.
              aDateLabel.Styles.Style = null;
              switch (lInvolvedDateDueType)
              {
                case InvolvedDate_DueType.IDDT_Overdue:
                  if (_xrControlStyle_OverDue.Font.Bold)
                  {
                    aDateLabel.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Bold);
                  }
                  // ForeColor is copied only when its Name is neither of these two strings, and
                  // BackColor below only when it is none of three; otherwise the label keeps its
                  // current colour.
                  if (_xrControlStyle_OverDue.ForeColor.Name != "ff000000")
                  {
                    if (_xrControlStyle_OverDue.ForeColor.Name != "000000")
                    {
                      aDateLabel.ForeColor = _xrControlStyle_OverDue.ForeColor;
                    }
                  }
                  if (_xrControlStyle_OverDue.BackColor.Name != "ffffffff")
                  {
                    if (_xrControlStyle_OverDue.BackColor.Name != "00ffffff")
                    {
                      if (_xrControlStyle_OverDue.BackColor.Name != "ffffff")
                      {
                        aDateLabel.BackColor = _xrControlStyle_OverDue.BackColor;
                      }
                    }
                  }

                  // Set to true so the default-font fallback after the switch is skipped for every
                  // classified row.
                  lSetCompletedOrHistoricFormatForSubReportsResult = true;
                  break;
                case InvolvedDate_DueType.IDDT_Due:
                  if (_xrControlStyle_Due.Font.Bold)
                  {
                    aDateLabel.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Bold);
                  }
                  if (_xrControlStyle_Due.ForeColor.Name != "ff000000")
                  {
                    if (_xrControlStyle_Due.ForeColor.Name != "000000")
                    {
                      aDateLabel.ForeColor = _xrControlStyle_Due.ForeColor;
                    }
                  }
                  if (_xrControlStyle_Due.BackColor.Name != "ffffffff")
                  { 
                    if (_xrControlStyle_Due.BackColor.Name != "00ffffff")
                    {
                      if (_xrControlStyle_Due.BackColor.Name != "ffffff")
                      {
                        aDateLabel.BackColor = _xrControlStyle_Due.BackColor;
                      }
                    }
                  }

                  lSetCompletedOrHistoricFormatForSubReportsResult = true;
                  break;
                case InvolvedDate_DueType.IDDT_NotDue:
                  if (_xrControlStyle_NotDue.Font.Bold)
                  {
                    aDateLabel.Font = new DXFont(aDateLabel.Font, aDateLabel.Font.Style ^ DXFontStyle.Bold);
                  }
                  if (_xrControlStyle_NotDue.ForeColor.Name != "ff000000")
                  {
                    if (_xrControlStyle_NotDue.ForeColor.Name != "000000")
                    {
                      aDateLabel.ForeColor = _xrControlStyle_NotDue.ForeColor;
                    }
                  }
                  if (_xrControlStyle_NotDue.BackColor.Name != "ffffffff")
                  {
                    if (_xrControlStyle_NotDue.BackColor.Name != "00ffffff")
                    {
                      if (_xrControlStyle_NotDue.BackColor.Name != "ffffff")
                      {
                        aDateLabel.BackColor = _xrControlStyle_NotDue.BackColor;
                      }
                    }
                  }

                  lSetCompletedOrHistoricFormatForSubReportsResult = true;
                  break;
              }

              // Reached with false only when the due type matched none of the three cases and the
              // master applied no completed/historic format; the label then falls back to the
              // default date font.
              if (!lSetCompletedOrHistoricFormatForSubReportsResult)
              {
                aDateLabel.Font = _xrControlStyle_Default_Date.Font;
              }
            }
          }

          // Changes the assigned style object itself and copies the label font into it, so this
          // font becomes the style font for every label sharing that style.
          if (aDateLabel.Styles.Style != null)
          {
            aDateLabel.Styles.Style.TextAlignment = TextAlignment.TopRight;
            aDateLabel.Styles.Style.Font          = aDateLabel.Font;
          }
        }
        else if (_setting.HighlightNewInvolved && _originReport.ReportID == aInvolved.ReportID && this.MasterReport != null)
        {
          ((SubReport_ReportItem)this.MasterReport).SetNewItemFormatForSubReports(aDateLabel, aInvolved.ReportID, false, true, lSetCompletedOrHistoricFormatForSubReportsResult);
        }

        // An undefined setting counts as OnlyStrikethrough. Any value other than the two
        // strikethrough ones leaves the font untouched.
        var lCrossThrough = _setting.CrossThroughInvolvedDateTimeBlock;
        if (lCrossThrough == AlwaysNeverReportItemDefined.anridUndefined)
          lCrossThrough = AlwaysNeverReportItemDefined.anridOnlyStrikethrough;

        if (lCrossThrough == AlwaysNeverReportItemDefined.anridOnlyStrikethrough || lCrossThrough == AlwaysNeverReportItemDefined.anridAlwaysStrikethrough)
        {
          DXFont lFont = aDateLabel.Font;
          if (aDateLabel.Styles.Style != null)
            lFont = aDateLabel.Styles.Style.Font;

          // Always strikes the font. Only strikes it when the master reports this involved entity
          // as struck out, and otherwise removes an existing strikeout.
          if (lCrossThrough == AlwaysNeverReportItemDefined.anridAlwaysStrikethrough || (lCrossThrough == AlwaysNeverReportItemDefined.anridOnlyStrikethrough && aMasterReport_ReportItem.CheckIfInvolvedIsStrikedout(aInvolved.InvolvedEntityID)))
          {
            if (!lFont.Strikeout)
            {
              // A cached font is fetched with the same face, size and flags and only the strikeout
              // flag changed.
              lFont = (DXFont)CacheManager.CheckFontCache(lFont.Name, lFont.Size, lFont.Bold, lFont.Italic, lFont.Underline, true, 1);
            }
          }
          else
          {
            if (lFont.Strikeout)
            {
              lFont = (DXFont)CacheManager.CheckFontCache(lFont.Name, lFont.Size, lFont.Bold, lFont.Italic, lFont.Underline, false, 1);
            }
          }

          // The font goes back to where it was read from, the style or the label, and only when it
          // changed.
          if (aDateLabel.Styles.Style != null)
          {
            if (aDateLabel.Styles.Style.Font != lFont)
            {
              aDateLabel.Styles.Style.Font = lFont;
            }
          }
          else if (aDateLabel.Font != lFont)
          {
            aDateLabel.Font = lFont;
          }
        }

        // For Domino, text without any space gets a leading apostrophe.
        if (_printType == PrintType.Domino && !aDateLabel.Text.Contains(" "))
        {
          aDateLabel.Text = "'" + aDateLabel.Text;
        }
      }

      return aCurrentLabelPoint;
    }
    #endregion

    #region SubReport_Involved_BeforePrint

    /// <summary>
    /// Runs before the subreport prints for each master row. It binds that row's involved entities
    /// and hides the subreport when there is nothing to show.
    /// </summary>
    private void SubReport_Involved_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
    {
      SubReport_Involved lSubReport_Involved;

      lSubReport_Involved = sender as SubReport_Involved;

      object lMasterRow;
      // The master row is cast to ReportItem, so this subreport expects a master bound to
      // ReportItem rows. A null row leaves data source and visibility unchanged.
      lMasterRow = this.MasterReport.GetCurrentRow();

      if (lMasterRow != null)
      {
        ReportItem lReportItem;

        lReportItem = (ReportItem)lMasterRow;

        if (lReportItem.InvolvedEntities != null)
        {
          // A completed history item shows even with no involved entities, because it still gets
          // the synthetic entry. A null or empty list otherwise hides the subreport.
          if (lReportItem.InvolvedEntities.Count > 0 || lReportItem.IsHistoryCompleted)
          {
            // Sorted by sorting number, then display name. Example: (2, A), (1, C), (1, B) print
            // as (1, B), (1, C), (2, A).
            var lInvolveds = lReportItem.InvolvedEntities.OrderBy(s => s.InvolvedSortingNumber).ThenBy(s => s.InvolvedDisplayName_ForReport).ToList();

            if (lReportItem.IsHistoryCompleted)
            {
              // The synthetic entry carries only the localized completed text, plus the short
              // completion date when one exists; the row handlers recognise it by
              // InvolvedIsSpecialReportEntry.
              InvolvedEntity lSpecial = new InvolvedEntity();
              lSpecial.InvolvedIsSpecialReportEntry = true;
              lSpecial.InvolvedSpecialDisplayName = ProLocalization.resMan.GetString("CompletedLowerCase", _setting.CultureInfoForPrinting);

              if (lReportItem.HistoryCompletedDate != null && lReportItem.HistoryCompletedDate.HasValue)
              {
                lSpecial.InvolvedSpecialDisplayName += string.Format(" {0}", lReportItem.HistoryCompletedDate.Value.ToShortDateString());
              }

              // Inserted at index 0 so it prints above all involved entities.
              lInvolveds.Insert(0, lSpecial);
            }

            // The sender is this report; the sorted list replaces the typed object data source for
            // this master row.
            lSubReport_Involved.DataSource = lInvolveds;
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
    }
    #endregion

    #region Report Is Being Disposed

    /// <summary>
    /// Drops references to the inputs and disposes every style created in PrepareSubReport,
    /// whatever the value of disposing, before the designer components and the base report.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      _template = null;
      _setting = null;
      _originReport = null;

      _chainFont = null;

      // Each style was also added to the StyleSheet; the null checks cover styles never created,
      // e.g. when no due-date label exists or PrepareSubReport did not run.
      if (_xrControlStyle_Due !=  null)
        _xrControlStyle_Due.Dispose();

      if (_xrControlStyle_NotDue != null)
        _xrControlStyle_NotDue.Dispose();
      
      if (_xrControlStyle_OverDue != null)
        _xrControlStyle_OverDue.Dispose();

      if (_xrControlStyle_Default_Involved != null)
        _xrControlStyle_Default_Involved.Dispose();
      
      if (_xrControlStyle_Default_Date != null)
        _xrControlStyle_Default_Date.Dispose();

      if (_xrControlStyle_IsResponsible != null)
        _xrControlStyle_IsResponsible.Dispose();
      
      if (_xrControlStyle_PostAppointment != null)
        _xrControlStyle_PostAppointment.Dispose();

      // Designer components are disposed only on an explicit Dispose call.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Component Designer generated code

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraReports.UI.DetailBand Detail;
    private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
    private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
    /// <summary>
    /// Typed to InvolvedEntity for design-time binding; SubReport_Involved_BeforePrint replaces it
    /// with a concrete list for each master row.
    /// </summary>
    private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSourceInvolved;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.Detail = new DevExpress.XtraReports.UI.DetailBand();
      this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
      this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
      this.objectDataSourceInvolved = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceInvolved)).BeginInit();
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
      // objectDataSourceInvolved
      // 
      this.objectDataSourceInvolved.DataSource = typeof(Gartetix.GartetixX.Data.InvolvedEntity);
      this.objectDataSourceInvolved.Name = "objectDataSourceInvolved";
      // 
      // SubReport_Involved
      // 
      this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
      this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSourceInvolved});
      this.DataSource = this.objectDataSourceInvolved;
      this.Dpi = 254F;
      this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
      this.PageHeight = 2970;
      this.PageWidth = 2100;
      this.PaperKind = System.Drawing.Printing.PaperKind.A4;
      this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
      this.SnapGridSize = 25F;
      this.Version = "18.1";
      this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_Involved_BeforePrint);
      ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceInvolved)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }

    #endregion

  }
}
