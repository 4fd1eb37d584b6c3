/*
 * Builds a printable agenda document on a DevExpress report. The constructor fixes paper size,
 * margins and the usable content width. PrepareReport must then be called with an Entity Framework
 * context: it loads the agenda and its related data, then builds the layout. If the settings hold
 * a stored XML header/footer template, its bands are merged into this report; otherwise a
 * generated header sub-report and page footer are used. The upper text blocks, project data and
 * lower text blocks are stacked down the Detail band in that order. Any exception is logged and
 * turns into a false result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Xml;
using DevExpress.Drawing;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;

namespace Gartetix.GartetixX.Printing
{
	public class AgendaComplete : XtraReport
	{
		#region Constructors

		public AgendaComplete(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence,
			int aAgendaId, bool aUseProgress, ReportCollectionSetting aDifferingSetting = null,
			PaperKind aPaperKind = PaperKind.A4, Margins aPaperMargins = null)
		{
			// Initialising
			InitializeComponent();
			// The stored arguments are only used later by PrepareReport, so the constructor does
			// no data access itself.
			this._environment = aEnvironment;
			this._licence = aLicence;
			this._agendaId = aAgendaId;
			this._useProgress = aUseProgress;
			// A null setting here is allowed: PrepareReport then takes the setting from the
			// agenda's report collection.
			this.Setting = aDifferingSetting;
			this.PaperKind = aPaperKind;

			// The margins passed in are rejected when they would leave no printable width or
			// height. For example, on A4 at 2100 units wide, Left 1100 plus Right 1000 gives 2100,
			// which is not less than the page width, so the defaults are used.
			if (aPaperMargins is null || aPaperMargins.Left + aPaperMargins.Right >= this.PageWidth ||
				aPaperMargins.Top + aPaperMargins.Bottom >= this.PageHeight)
			{
				this.Margins = new Margins(200, 140, 127, 84);
			}
			else
			{
				this.Margins = new Margins(aPaperMargins.Left, aPaperMargins.Right, aPaperMargins.Top,
					aPaperMargins.Bottom);
			}

			// With the default margins on A4 this is 2100 - 200 - 140 = 1760 units. Every
			// sub-report is sized to this width.
			this.ContentWidth = this.PageWidth - this.Margins.Left - this.Margins.Right;

			if (this._useProgress)
			{
				MessageProgress.Step();
			}
		}

		#endregion

		#region Methods

		public bool PrepareReport(Entities aContext, out Status_PrintEngine aStatus)
		{
			aStatus = Status_PrintEngine.Start;
			try
			{
				// FirstOrDefault gives null for an unknown id. The next line then throws, and the
				// catch below turns that into a false result.
				this.Agenda = aContext.Agendas.Include(x=>x.AgendaCompany).Include(x=>x.Report).Include(x=>x.Report.Predecessor).Include(x=>x.ReportCollection.ReportCollectionSetting).Include(s => s.ReportCollection.Folder.Project)
					.FirstOrDefault(x => x.AgendaID == this._agendaId);
				this.Project = this.Agenda.ReportCollection.Folder.Project;
				if (this._useProgress) MessageProgress.Step();
				aContext.Entry(this.Agenda.ReportCollection.Folder.Project)
						.Reference(s => s.Client);
				aContext.Entry(this.Agenda.ReportCollection.Folder.Project)
						.Reference(s => s.ProjectAuthor);
				aContext.Entry(this.Agenda).Collection(s => s.AgendaProjectDatas).Load();
				aContext.Entry(this.Agenda).Collection(s => s.AgendaTextBlocks).Load();

				// Include TextBlockTemplates for names and similar.
				aContext.AgendaTextBlocks.Where(s => s.AgendaID == this._agendaId)
					.Include(s => s.TextBlockTemplate)
					.Load();

				if (this.Setting is null)
				{
					this.Setting = this.Agenda.ReportCollection.ReportCollectionSetting;
					aContext.Entry(this.Setting).Reference(s => s.TemplateHeaderFooter);
					aContext.Entry(this.Setting).Reference(s => s.TemplateReportCoreData);
					aContext.Entry(this.Setting).Reference(s => s.TemplateParticipants);
				}

				if (this._useProgress) MessageProgress.Step();

				// This loads company and employee project data for the agenda's project into the
				// same context before any sub-report is prepared.
				XControllerDataLoad.LoadAllViableCompanyAndEmployeeProjectDatasFromContext(this._environment,
					this.Agenda.ReportCollection.Folder.ProjectID,
					aContext, this._useProgress);


				if (this._useProgress) MessageProgress.Step();

				aContext.ReportCollectionHeaderFooterImages
					.Where(hfi => hfi.ReportCollectionID == this.Setting.ReportCollectionSettingID)
					.Include(s => s.BinaryImage)
					.Load();

				if (this._useProgress) MessageProgress.Step();
			}
			catch (Exception e)
			{
				// The data-loading failure is logged, and no layout is built when it fails.
				this._environment.Log(ErrorLogLevel.Error, this, "Error while preparing Agenda", e);
				return false;
			}


			// This is a running vertical cursor. Each sub-report placed in the Detail band takes
			// its current value, then the cursor moves down by that sub-report's height.
			DevExpress.Utils.PointFloat newSubreportLocation = new DevExpress.Utils.PointFloat(0, 0);
			try
			{
				// 254 matches the report unit of tenths of a millimetre, which is 254 units per
				// inch.
				float mmdpisetting = 254f;
				if (this.Setting.TemplateHeaderFooter is not null)
				{
					XtraReport headerFooterReport = new XtraReport();
					// The template XML is parsed and written into a memory stream, because
					// LoadLayoutFromXml reads from a stream.
					using (MemoryStream stream = new MemoryStream())
					{
						using (XmlWriter writer = XmlWriter.Create(stream))
						{
							XmlDocument doc = new XmlDocument();
							doc.LoadXml(this.Setting.TemplateHeaderFooter.TemplateXML);
							doc.WriteTo(writer);
							writer.Flush();
							// The writer leaves the stream at its end, so it must be rewound
							// before the layout can be read.
							stream.Position = 0;
							headerFooterReport.LoadLayoutFromXml(stream, false);
						}
					}
					//hide the detail band if its there
					if (headerFooterReport.Bands[BandKind.Detail] is not null)
					{
						// Only the template's header and footer bands are wanted, so its Detail
						// band is hidden and given no height.
						headerFooterReport.Bands[BandKind.Detail].Visible = false;
						headerFooterReport.Bands[BandKind.Detail].HeightF = 0;
					}
					// These fields are the values that the template's bindings show. They are
					// filled from the project, collection, setting, report and licence.
					this.Setting.TemplateHeaderFooter.Fields = new TemplateHeaderFooterFields(
						this.Project,
						this.Setting.ReportCollection, this.Setting, this.Agenda.Report, this._licence);

					//merging
					// ReportHeader
					if (this.Bands[BandKind.ReportHeader] is not null && headerFooterReport.Bands[BandKind.ReportHeader] is not null)
					{
						this.Bands.Remove(this.Bands[BandKind.ReportHeader]);
					}

					if (this.Bands[BandKind.ReportHeader] is null && headerFooterReport.Bands[BandKind.ReportHeader] is not null)
					{
						this.Bands.Add(headerFooterReport.Bands[BandKind.ReportHeader]);
					}

					if (this.Bands[BandKind.ReportFooter] is not null && headerFooterReport.Bands[BandKind.ReportFooter] is not null)
					{
						this.Bands.Remove(this.Bands[BandKind.ReportFooter]);
					}

					if (this.Bands[BandKind.ReportFooter] is null && headerFooterReport.Bands[BandKind.ReportFooter] is not null)
					{
						this.Bands.Add(headerFooterReport.Bands[BandKind.ReportFooter]);
					}

					if (this.Bands[BandKind.PageFooter] is not null && headerFooterReport.Bands[BandKind.PageFooter] is not null)
					{
						this.Bands.Remove(this.Bands[BandKind.PageFooter]);
					}

					if (this.Bands[BandKind.PageFooter] is null && headerFooterReport.Bands[BandKind.PageFooter] is not null)
					{
						this.Bands.Add(headerFooterReport.Bands[BandKind.PageFooter]);
					}



					// for datasource binding 
					this.DataSource = new List<TemplateHeaderFooterFields>() { this.Setting.TemplateHeaderFooter.Fields };

				}
				else
				{
					//old dynamically generated template
					XRSubreport subReport_Header = new XRSubreport();
					// In the generated-header path, the header sub-report goes first at the top of
					// the Detail band.
					SubReport_AgendaHeader header = new SubReport_AgendaHeader(this._environment, this.ContentWidth, mmdpisetting,
						this.Agenda, this.Setting);
					// aStatus is overwritten by each sub-report's PrepareSubReport. The last value
					// written is the one the failure log below reports.
					header.PrepareSubReport(aContext, out aStatus);
					subReport_Header.ReportSource = header;
					if (subReport_Header.ReportSource is not null)
					{
						subReport_Header.LocationFloat = newSubreportLocation;
						newSubreportLocation.Y += subReport_Header.HeightF;
						this.Detail.Controls.Add(subReport_Header);
					}
				}


				if (this._useProgress) MessageProgress.Step();

				// This leaves a 15-unit (1.5 mm) gap before the upper text blocks.
				newSubreportLocation.Y += 15;

				XRSubreport subReport_AgendaTextB1 = new XRSubreport();
				SubReport_AgendaTextBlockArea textBlockB1 = new SubReport_AgendaTextBlockArea(this._environment,
					this.Agenda, TextblockPosition.Upper, this._useProgress,
					this.Setting, this.ContentWidth, mmdpisetting);
				textBlockB1.PrepareSubReport(aContext, out aStatus);
				subReport_AgendaTextB1.ReportSource = textBlockB1;
				if (subReport_AgendaTextB1.ReportSource is not null)
				{
					subReport_AgendaTextB1.LocationFloat = newSubreportLocation;
					// The text-block areas add 10 extra units of spacing below themselves. The
					// project-data area adds none.
					newSubreportLocation.Y += subReport_AgendaTextB1.HeightF + 10;
					this.Detail.Controls.Add(subReport_AgendaTextB1);
				}

				if (this._useProgress) MessageProgress.Step();

				XRSubreport subReport_AgendaProjectData = new XRSubreport();
				SubReport_AgendaProjectData agendaProjectData = new SubReport_AgendaProjectData(
					this.Agenda.AgendaProjectDatas, this.Setting, this._useProgress, true, this.ContentWidth,
					mmdpisetting);
				agendaProjectData.PrepareSubReport(aContext, out aStatus);
				subReport_AgendaProjectData.ReportSource = agendaProjectData;
				if (subReport_AgendaProjectData.ReportSource is not null)
				{
					subReport_AgendaProjectData.LocationFloat = newSubreportLocation;
					newSubreportLocation.Y += subReport_AgendaProjectData.HeightF;
					this.Detail.Controls.Add(subReport_AgendaProjectData);
				}

				if (this._useProgress) MessageProgress.Step();

				XRSubreport subReport_AgendaTextB2 = new XRSubreport();
				SubReport_AgendaTextBlockArea textBlockB2 = new SubReport_AgendaTextBlockArea(this._environment,
					this.Agenda, TextblockPosition.Lower, this._useProgress,
					this.Setting, this.ContentWidth, mmdpisetting);
				textBlockB2.PrepareSubReport(aContext, out aStatus);
				subReport_AgendaTextB2.ReportSource = textBlockB2;
				if (subReport_AgendaTextB2.ReportSource is not null)
				{
					subReport_AgendaTextB2.LocationFloat = newSubreportLocation;
					newSubreportLocation.Y += subReport_AgendaTextB2.HeightF + 10;
					this.Detail.Controls.Add(subReport_AgendaTextB2);
				}

				XRSubreport subReport_FooterImage = null;
				SubReport_ReportImage image = null;
				// The footer image is only built in the generated-template path, where it is later
				// placed into the page footer sub-report.
				if (this.Setting.TemplateHeaderFooter is null) //old dynamically generated template
				{
					subReport_FooterImage = new XRSubreport();
					subReport_FooterImage.Name = "xrSubReport_FooterImage";
					subReport_FooterImage.Dpi = this._globalDpiSetting;
					subReport_FooterImage.WidthF = this.ContentWidth;
					image = new SubReport_ReportImage(
						this._environment,
						this.ContentWidth, this._globalDpiSetting,
						this.Setting.ReportCollectionSettingID, this.Project.ProjectID, HeaderOrFooter.Footer,
						this.Setting);
					image.PrepareSubReport(aContext, out aStatus);
					subReport_FooterImage.ReportSource = image;

					if (this._useProgress) MessageProgress.Step();
				}

				// When punch holes on the left edge are turned off, the watermark image is
				// removed.
				if (this.Setting is not null && this.Setting.PunchHolesOnLeftEdge == false)
				{
					this.Watermark.Image = null;
				}

				XRSubreport subReport_PageFooter = null;
				SubReport_PageFooter pageFooter = null;
				if (this.Setting.TemplateHeaderFooter is null) //old dynamically generated template
				{
					subReport_PageFooter = new XRSubreport();
					subReport_PageFooter.Dpi = this._globalDpiSetting;
					subReport_PageFooter.WidthF = this.ContentWidth;
					pageFooter = new SubReport_PageFooter(this._environment,
						this.Setting.TemplateHeaderFooter,
						this._licence,
						this.ContentWidth,
						this._globalDpiSetting,
						this.Agenda.Report,
						this.Agenda.ReportCollection,
						this.Setting,
						Agenda.ReportCollection.Folder.Project, false, null, null, null, Agenda.AgendaDocumentNumber);
					pageFooter.PrepareSubReport(aContext, out aStatus);
					subReport_PageFooter.ReportSource = pageFooter;


					// subReport_FooterImage is always created in this branch, because the same
					// condition built it above.
					if (subReport_FooterImage.ReportSource is not null)
					{
						pageFooter.SetDetail(subReport_FooterImage);
					}
				}

				// This is null in the stored-template path, where the template's page footer band
				// is used instead.
				if (subReport_PageFooter is not null && subReport_PageFooter.ReportSource is not null)
				{
					this.PageFooter.Controls.Add(subReport_PageFooter);
					// The footer sub-report sits 30 units (3 mm) below the top of the page footer
					// band.
					subReport_PageFooter.LocationF = new PointF(0, 30);
				}

				if (this._useProgress) MessageProgress.Step();
			}
			catch (Exception e)
			{
				this._environment.Log(ErrorLogLevel.Error, this,
					"Error while preparing Agenda. " + aStatus.ToString(), e);
				return false;
			}

			if (this._useProgress) MessageProgress.Step();

			return true;
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is only disposed when called from Dispose() and not from a finaliser, and
			// only if a container was created.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
			this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
			this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.Detail.Dpi = 254F;
			this.Detail.HeightF = 0F;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			this.TopMargin.Dpi = 254F;
			this.TopMargin.HeightF = 75F;
			this.TopMargin.Name = "TopMargin";
			this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			this.BottomMargin.Dpi = 254F;
			this.BottomMargin.HeightF = 75F;
			this.BottomMargin.Name = "BottomMargin";
			this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			this.PageFooter.Dpi = 254F;
			this.PageFooter.HeightF = 0F;
			this.PageFooter.Name = "PageFooter";
			// 
			// PrintDocument_Agenda
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
			this.Detail,
			this.TopMargin,
			this.BottomMargin,
			this.PageFooter});
			this.Dpi = 254F;
			this.Margins = new DevExpress.Drawing.DXMargins(254F, 254F, 75, 75F);
			this.PageHeight = 2970;
			this.PageWidth = 2100;
			this.PaperKind = System.Drawing.Printing.PaperKind.A4;
			this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
			this.SnapGridSize = 25F;
			this.Version = "19.2";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		#endregion

		#region Properties&Variables

		private int _agendaId;
		/// <summary>
		/// 254 units per inch, the same value as the report's Dpi and the mmdpisetting used for
		/// layout.
		/// </summary>
		private float _globalDpiSetting = 254; //zehntelmm of zoll
		private bool _useProgress;

		/// <summary>
		/// Agenda and Project are set by PrepareReport. They stay null until it has run.
		/// </summary>
		public Agenda Agenda;
		public Project Project;
		/// <summary>
		/// This is either the differing setting passed to the constructor or, when that was null,
		/// the agenda's collection setting.
		/// </summary>
		public ReportCollectionSetting Setting;
		/// <summary>
		/// Page width minus the left and right margins, computed once in the constructor.
		/// </summary>
		public float ContentWidth;
		
		
		private CurrentUserEnvironment _environment;
		private LicenceCoreData _licence;

		private IContainer components;
		private DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
		private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
		private DevExpress.XtraReports.UI.PageFooterBand PageFooter;

		#endregion
	}
}
