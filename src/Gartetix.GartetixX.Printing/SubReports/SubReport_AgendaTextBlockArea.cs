/*
 * Builds a DevExpress subreport that prints an agenda's text blocks for one position, before or
 * after the main content. The constructor only stores its arguments; the data source and band
 * heights are set only when PrepareSubReport runs. That method gathers the agenda's blocks for the
 * position, loads missing templates through the given context, and appends the agenda's single RTF
 * field for that position as one more block. It then fills each block's BindingContentRTF,
 * replacing macros from a list built from the agenda's report or from a temporary follow-up
 * report. The rich-text control reads BindingContentRTF when it prints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Tools;

namespace Gartetix.GartetixX.Printing
{
  public class SubReport_AgendaTextBlockArea : DevExpress.XtraReports.UI.XtraReport
	{
    Single _reportPageContentWidth;
    Agenda _agenda;
    TextblockPosition _position;
    /// <summary>
    /// Null until PrepareSubReport runs; it then holds the blocks for _position plus any block made
    /// from the agenda's RTF field.
    /// </summary>
    List<AgendaTextBlock> _agendaTextBlocks;
    /// <summary>
    /// When true, PrepareSubReport advances MessageProgress twice per call.
    /// </summary>
    Boolean _useProgress;

    ReportCollectionSetting _setting;
    CurrentUserEnvironment _environment;

    public SubReport_AgendaTextBlockArea(CurrentUserEnvironment aEnvironment, Agenda aAgenda, TextblockPosition aPosition, Boolean aUseProgress, ReportCollectionSetting aSetting, Single aReportPageContentWidth, Single aDpiSetting)
      : base()
		{
			InitializeComponent();

      _environment = aEnvironment;

      _agenda = aAgenda;
      _position = aPosition;
      _reportPageContentWidth = aReportPageContentWidth;

      _useProgress = aUseProgress;

      _setting = aSetting;

      // Runs after InitializeComponent, so it replaces the 254 set there.
      this.Dpi = aDpiSetting;
    }

    #region Public Methods

    /// <summary>
    /// Prüft, ob die erforderlichen Vorausetzungen zum Druck vorhanden sind.
    /// </summary>
    /// <param name="aStatus">Rückgabe Fehlerstatus</param>
    /// <returns>Rückgabewert bei erfolgreichem prüfen True, Fehler False</returns>
    public Boolean PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus)
    {
      // Stays Unknown on success, and the method returns true even when _agenda is null; only the
      // catch block changes the status.
      aStatus = Status_PrintEngine.Unknown;

      if (_agenda != null)
      {
        try
        {
          // Missing templates are loaded for every block of the agenda, not only this position's,
          // and only when at least one block has this position; the macro loop later reads
          // TextBlockTemplate on each selected block.
          if (_agenda.AgendaTextBlocks.Any(s => s.AgendaTextBlockPosition == _position))
          {
            if (_agenda.AgendaTextBlocks.Any(s => s.TextBlockTemplate == null))
            {
              foreach (var tb in _agenda.AgendaTextBlocks.Where(s => s.TextBlockTemplate == null))
              {
                aContext.Entry(tb).Reference(s => s.TextBlockTemplate).Load();
              }
            }

            _agendaTextBlocks = _agenda.AgendaTextBlocks.Where(s => s.AgendaTextBlockPosition == _position).ToList();
          }

          // With no block at this position the list becomes empty, so the agenda's RTF field can
          // still be appended.
          if (_agendaTextBlocks == null)
          {
            _agendaTextBlocks = new List<AgendaTextBlock>();
          }

          if (_useProgress)
            MessageProgress.Step();

          // Hinzufügen der alten Textbausteine

          switch (_position)
          {
            case TextblockPosition.BeforeContent:
              // The field becomes a block numbered after the current highest SortingNumber, so it
              // prints after the selected blocks.
              if (!string.IsNullOrWhiteSpace(_agenda.AgendaBeforeContentRTF))
              {
                CreateAgendaTextBlockFromStringAndAdd(_agenda.AgendaBeforeContentRTF);
              }
              break;
            case TextblockPosition.AfterContent:
              if (!string.IsNullOrWhiteSpace(_agenda.AgendaAfterContentRTF))
              {
                CreateAgendaTextBlockFromStringAndAdd(_agenda.AgendaAfterContentRTF);
              }
              break;
          }

          if (_useProgress)
            MessageProgress.Step();

          if (_agendaTextBlocks != null && _agendaTextBlocks.Any())
          {
            List<Tuple<String, String>> macroList = null;
            if (_agenda.Report != null)
            {
              // The agenda's own report and its predecessor supply the macro values.
              macroList = _agenda.Report.CreateDocumentNumberMacroList(_agenda.ReportCollection.Folder.Project, _agenda.Report.Predecessor, _agenda.ReportCollection, _setting.CultureInfoForPrinting, _agenda);
            }
            else
            {
              // Temporäres Erstellen eines Reports für den Follow-Up Aufstellungsort,
              // da wir hier kein Report-Objekt haben!
              Report fReport = new Report();

              Report fPredecessor = null;
              String fReportCode = String.Empty;

              // Candidate predecessors are the reports in the agenda's collection, ordered by
              // ReportCode as strings; codes of equal width sort numerically, e.g. "009" before
              // "010".
              List<Report> fReportList = aContext.Reports.Where(s => s.ReportCollectionID == _agenda.ReportCollectionID).ToList();

              if (fReportList.Any())
              {
                fPredecessor = fReportList.OrderBy(s => s.ReportCode).Last();

                if (string.IsNullOrWhiteSpace(fPredecessor.FollowUpMeetingReportCode))
                {
                  // TryParse sets fReportNumber to 0 on failure, so "007" with 3 digits gives
                  // "008", but a non-numeric code gives "000".
                  Int32 fReportNumber = 1;
                  if (Int32.TryParse(fPredecessor.ReportCode, out fReportNumber))
                  {
                    fReportNumber++;
                  }

                  int fDigits = 3;
                  if (_agenda.ReportCollection.ReportCollectionSetting != null)
                  {
                    fDigits = _agenda.ReportCollection.ReportCollectionSetting.NumberOfDigitsForReportCode;
                  }
                  fReportCode = fReportNumber.ToString("D" + fDigits.ToString());
                }
                else
                {
                  // The predecessor already names the follow-up report's code, which is used as it
                  // stands.
                  fReportCode = fPredecessor.FollowUpMeetingReportCode;
                }
              }

              fReport.ReportCode = fReportCode;

              // With no reports in the collection, fPredecessor is null, every field below is null
              // and ReportCode stays empty.
              fReport.ReportCreationDate = fPredecessor?.FollowUpMeetingDate;
              fReport.MeetingDate = fPredecessor?.FollowUpMeetingDate;
              fReport.ReportSubject = fPredecessor?.FollowUpMeetingReportSubject;
              fReport.Company = fPredecessor?.FollowUpMeetingCompany;
              fReport.MeetingDateTimeFrom = fPredecessor?.FollowUpMeetingDateHourFrom;
              fReport.MeetingDateTimeTill = fPredecessor?.FollowUpMeetingDateHourTill;
              fReport.MeetingPlace = fPredecessor?.FollowUpMeetingMeetingPlace;

              // In this branch _agenda.Report is null, so fPredecessor is passed as the
              // predecessor.
              macroList = fReport.CreateDocumentNumberMacroList(_agenda.ReportCollection.Folder.Project, (_agenda.Report != null) ? _agenda.Report.Predecessor : fPredecessor, _agenda.ReportCollection, _setting.CultureInfoForPrinting, _agenda);
            }

            foreach (var fTextblock in _agendaTextBlocks)
            {
              // Starts from the template text on every call, so the replacement below never works
              // on a result from an earlier run.
              fTextblock.TextBlockTemplate.BindingContentRTF = fTextblock.TextBlockTemplate.ContentRTF;

              if (RichtextConverter.CheckRtfTextForVariables(fTextblock.TextBlockTemplate.ContentRTF))
              {
                fTextblock.TextBlockTemplate.BindingContentRTF = _environment.TrimRtf(StringTools.ExchangeMacroForText(macroList, fTextblock.TextBlockTemplate.BindingContentRTF));
              }
              else
              {
                fTextblock.TextBlockTemplate.BindingContentRTF = _environment.TrimRtf(fTextblock.TextBlockTemplate.BindingContentRTF);
              }
            }
          }

          Boolean fFoundData = false;
          if (_agendaTextBlocks != null && _agendaTextBlocks.Any())
          {
            // Sorting puts the block made from the agenda's RTF field last, since its number is
            // one above the highest.
            _agendaTextBlocks = _agendaTextBlocks.OrderBy(s => s.SortingNumber).ToList();

            this.DataSource = _agendaTextBlocks;
            fFoundData = true;
          }
          else
          {
            // Without data the rich-text control is removed, so the subreport prints none of its
            // content.
            if (this.Detail.Controls.Contains(this.xrRichTextTextblockRtf))
            {
              this.Detail.Controls.Remove(this.xrRichTextTextblockRtf);
            }
          }

          // Heights reset to zero; with data the detail band gets 25 report units.
          this.Detail.HeightF = 0.0F;
          this.HeightF = 0.0F;

          if (fFoundData)
          {
            this.Detail.HeightF += 25F;
          }
        }
        catch (Exception)
        {
          // Logs, sets the error status through the out parameter, then rethrows to the caller.
          _environment.Log(ErrorLogLevel.Error, this, "Error_SubReportInvitationData_LoadingData.PrepareSubReport");

          aStatus = Status_PrintEngine.Error_DataIsNull_DataRow;
          throw;
        }
      }

      return true;
    }

    #endregion

    #region Private Methdos

    /// <summary>
    /// Example: existing numbers 2 and 5 give 6; an empty list gives 1. The list must be non-null,
    /// which PrepareSubReport ensures before calling.
    /// </summary>
    private void CreateAgendaTextBlockFromStringAndAdd(String aText)
    {
      AgendaTextBlock fTextblock = new AgendaTextBlock();

      if (_agendaTextBlocks != null && _agendaTextBlocks.Any())
      {
        fTextblock.SortingNumber = _agendaTextBlocks.Max(s => s.SortingNumber) + 1;
      }
      else
      {
        fTextblock.SortingNumber = 1;
      }

      fTextblock.TextBlockTemplate = new TextBlockTemplate()
      {
        ContentRTF = _environment.TrimRtf(aText)
      };

      _agendaTextBlocks.Add(fTextblock);
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Releases the designer container before the base report's own cleanup.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer generated code

    /// <summary>
    /// Initializes component
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubReport_AgendaTextBlockArea));
      this.Detail = new DevExpress.XtraReports.UI.DetailBand();
      this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
      this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
      this.xrRichTextTextblockRtf = new DevExpress.XtraReports.UI.XRRichText();
      this.objectDataSource_AgendaTextBlock = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource();
      ((System.ComponentModel.ISupportInitialize)(this.xrRichTextTextblockRtf)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.objectDataSource_AgendaTextBlock)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      // 
      // Detail
      // 
      this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrRichTextTextblockRtf});
      this.Detail.Dpi = 254F;
      this.Detail.HeightF = 50.48F;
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
      // xrRichTextTextblockRtf
      // 
      this.xrRichTextTextblockRtf.Dpi = 254F;
      this.xrRichTextTextblockRtf.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[TextBlockTemplate].[BindingContentRTF]")});
      this.xrRichTextTextblockRtf.Font = new DevExpress.Drawing.DXFont("Times New Roman", 9.75F);
      this.xrRichTextTextblockRtf.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
      this.xrRichTextTextblockRtf.Name = "xrRichTextTextblockRtf";
      this.xrRichTextTextblockRtf.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 30, 0, 254F);
      this.xrRichTextTextblockRtf.SerializableRtfString = resources.GetString("xrRichTextTextblockRtf.SerializableRtfString");
      this.xrRichTextTextblockRtf.SizeF = new System.Drawing.SizeF(1760F, 50.48F);
      this.xrRichTextTextblockRtf.StylePriority.UsePadding = false;
      // 
      // objectDataSource_AgendaTextBlock
      // 
      this.objectDataSource_AgendaTextBlock.DataSource = typeof(Gartetix.GartetixX.Data.AgendaTextBlock);
      this.objectDataSource_AgendaTextBlock.Name = "objectDataSource_AgendaTextBlock";
      // 
      // SubReport_AgendaTextBlockArea
      // 
      this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
      this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSource_AgendaTextBlock});
      this.DataSource = this.objectDataSource_AgendaTextBlock;
      this.Dpi = 254F;
      this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
      this.PageHeight = 2794;
      this.PageWidth = 1760;
      this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
      this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
      this.SnapGridSize = 25F;
      this.Version = "18.2";
      ((System.ComponentModel.ISupportInitialize)(this.xrRichTextTextblockRtf)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.objectDataSource_AgendaTextBlock)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }

    #endregion
    #endregion
    private DevExpress.XtraReports.UI.DetailBand Detail;
    private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
    private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
    /// <summary>
    /// Bound on BeforePrint to TextBlockTemplate.BindingContentRTF of the current block.
    /// </summary>
    private XRRichText xrRichTextTextblockRtf;
    private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource_AgendaTextBlock;
  }
}
