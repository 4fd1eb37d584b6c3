/*
 * Builds the page-header block of an agenda printout as a DevExpress report whose Detail band is
 * filled with controls at run time. The constructor stores the agenda, print settings, user
 * environment and printable content width, and sizes the page. PrepareSubReport must then be
 * called with an open data context: it loads and picks a header image according to the
 * ReportImagePrintFrom mode, then stacks the picture, a headline and a three-column info table
 * downward using a running Y coordinate. Positions and sizes are in tenths of a millimetre, the
 * ReportUnit set in InitializeComponent, so millimetre values from the image record are multiplied
 * by 10.
 */
using System;
using System.Text;
using DevExpress.XtraPrinting;
using System.ComponentModel;
using System.Data.Entity;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using DevExpress.XtraReports.UI;


namespace Gartetix.GartetixX.Printing
{
	
	/// <summary>
    /// Produces a Printable Report for the Page Header of an Agenda
    /// </summary>
	public class SubReport_AgendaHeader : DevExpress.XtraReports.UI.XtraReport
	{

		#region instance variables
        
        /// <summary>
        /// Agenda being printed; PrepareSubReport dereferences its ReportCollection, Folder and
        /// Project, so these navigation properties must be loaded beforehand.
        /// </summary>
        private Agenda _agenda = null;
		/// <summary>
		/// Print settings that supply the cover font name, the culture for localized labels and the
		/// report-code digit count.
		/// </summary>
		private ReportCollectionSetting _setting = null;
		/// <summary>
		/// Header image chosen in PrepareSubReport; null means no picture is placed and the
		/// headline starts at the top of the band.
		/// </summary>
		private IHeaderFooterImage _image = null;
		/// <summary>
		/// Decides where the header image is looked up: collection first with project fallback,
		/// collection only, or project only.
		/// </summary>
		private ReportImagePrintFrom _imageFrom = ReportImagePrintFrom.ReportCollection;

        /// <summary>
        /// Usable page width in report units (tenths of a millimetre); it caps image width and sets
        /// the width of the headline and table.
        /// </summary>
        private float _reportPageContentWidth = 0.0F;
		/// <summary>
		/// Used for logging the image-fetch error and for measuring label text.
		/// </summary>
		private CurrentUserEnvironment _environment;
		
		#endregion instance variables

		/// <summary>
		/// The only band that receives content; both margin bands are set to zero height by the
		/// designer code.
		/// </summary>
		private DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
		private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;

		/// <summary>
		/// Constructor
		/// </summary>
		public SubReport_AgendaHeader(CurrentUserEnvironment aEnvironment, float aReportPageContentWidth, float aDpiSetting, Agenda aAgenda, ReportCollectionSetting aSetting, ReportImagePrintFrom aImageFrom = ReportImagePrintFrom.ReportCollection)
		{
			// Must run first: it creates the bands and sets designer defaults (Dpi 254, PageWidth
			// 1760) that the following lines overwrite.
			InitializeComponent();

			this._environment = aEnvironment;
			this._reportPageContentWidth = aReportPageContentWidth;
			this._agenda = aAgenda;
			this._setting = aSetting;
			this._imageFrom = aImageFrom;
			// Overrides the 254 set by InitializeComponent.
			this.Dpi = aDpiSetting;

			// Convert.ToInt32 rounds to the nearest integer and sends halves to even, so 1760.5
			// becomes 1760 and 1761.5 becomes 1762.
			this.PageWidth = Convert.ToInt32(this._reportPageContentWidth);
		}	//	constructor

        /// <summary>
        /// Prepares the internal representation (XtraReport) for a subsequent pdf printing
		/// Assumes that the Agenda is already loaded in every the necessary detail, e.g. the project for which the report collection is created
        /// </summary>
		public bool PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus)
		{
			// Calibri at 10/10 bold/16 bold is the fallback used when no settings object is given.
			Font contentFont = CacheManager.CheckFontCache("Calibri", 10.0F);
			Font contentFontBold = CacheManager.CheckFontCache("Calibri", 10.0F, true);
			Font headlineFont = CacheManager.CheckFontCache("Calibri", 16.0F, true);

			// With settings present, all three fonts switch to the cover font name at the same
			// sizes.
			if (this._setting != null)
			{
				if (this._setting.TemplateReportCoreData == null || this._setting.TemplateReportCoreData.DefaultTemplate)
				{
					contentFont = CacheManager.CheckFontCache(this._setting.Font_Cover_FontName, 10.0F);
					contentFontBold = CacheManager.CheckFontCache(this._setting.Font_Cover_FontName, 10.0F, true);
					headlineFont = CacheManager.CheckFontCache(this._setting.Font_Cover_FontName, 16.0F, true);
				}
				else
				{
					contentFont = CacheManager.CheckFontCache(this._setting.Font_Cover_FontName, 10.0F);
					contentFontBold = CacheManager.CheckFontCache(this._setting.Font_Cover_FontName, 10.0F, true);
					headlineFont = CacheManager.CheckFontCache(this._setting.Font_Cover_FontName, 16.0F, true);
				}
			}

			// aStatus is changed again only on the image-data error path below; callers read
			// success from the boolean return value.
			aStatus = Status_PrintEngine.PrepareFailed;


            try
            {
				//	get the ImageData
				var imageQuery = from hfi in aContext.ReportCollectionHeaderFooterImages.Include(s => s.BinaryImage) where hfi.ReportCollectionID == this._agenda.ReportCollection.ReportCollectionID select hfi;
				imageQuery.Load();

                switch (this._imageFrom)
                {
                    // A header image counts only if it is placed in the header and has a positive
                    // BinaryImageID; otherwise the project's images are loaded and searched with
                    // the same rule.
                    case ReportImagePrintFrom.ReportCollection:
                        //	select the "Header Image" for the report collection
                        this._image = this._agenda.ReportCollection.HeaderFooterImages.FirstOrDefault(hfi => hfi.ImagePositionIsHeaderOrFooter == HeaderOrFooter.Header && hfi.BinaryImageID.HasValue && hfi.BinaryImageID > 0);
                        if (this._image == null)
                        {
                            //	select the header/footer or header image from the project
                            var imageQueryProject = from hfi in aContext.ProjectHeaderFooterImages.Include(s => s.BinaryImage) where hfi.ProjectID == this._agenda.ReportCollection.Folder.ProjectID select hfi;
                            imageQueryProject.Load();
                            this._image = this._agenda.ReportCollection.Folder.Project.HeaderFooterImages.FirstOrDefault(hfi => hfi.ImagePositionIsHeaderOrFooter == HeaderOrFooter.Header && hfi.BinaryImageID.HasValue && hfi.BinaryImageID > 0);
                        }
                        break;
                    // Same rule as the first case, but with no project fallback, so _image can
                    // stay null.
                    case ReportImagePrintFrom.ReportCollectionOnly:
                        //	select the "Header Image" for the report collection
                        this._image = this._agenda.ReportCollection.HeaderFooterImages.FirstOrDefault(hfi => hfi.ImagePositionIsHeaderOrFooter == HeaderOrFooter.Header && hfi.BinaryImageID.HasValue && hfi.BinaryImageID > 0);
						break;
                    case ReportImagePrintFrom.ProjectOnly:
                        //	select the header/footer or header image from the project
                        var imageQueryProject2 = from hfi in aContext.ProjectHeaderFooterImages.Include(s => s.BinaryImage) where hfi.ProjectID == this._agenda.ReportCollection.Folder.ProjectID select hfi;
                        imageQueryProject2.Load();
                        this._image = this._agenda.ReportCollection.Folder.Project.HeaderFooterImages.FirstOrDefault(hfi => hfi.ImagePositionIsHeaderOrFooter == HeaderOrFooter.Header && hfi.BinaryImageID.HasValue && hfi.BinaryImageID > 0);
						break;
				}

				//	dummy for the use of images
				if (this._image != null)
				{
					// Reads BinaryImage inside the try so that any failure to load the image data
					// is logged and reported as ErrorWhileGettingImageSourceData instead of
					// surfacing later while the picture is built.
					_ = this._image.BinaryImage;
				}
			}
            catch (Exception exImageData)
            {
                // On any exception the method stops before building controls, so the Detail band
                // keeps whatever controls it had.
                this._environment.Log(ErrorLogLevel.ERROR, this, "Error while fetching Data for ImageSource", exImageData);
                aStatus = Status_PrintEngine.ErrorWhileGettingImageSourceData;
                return false;
            }

			//	clear all preexisting/old xrcontrols
			this.Detail.Controls.Clear();
			

			#region ImageContext; Dynamic Generation of the XtraReport
			//	Generating Elements on the fly - dynamically on the reportfile
			//	https://supportcenter.devexpress.com/ticket/details/q499858/how-to-design-xtrareport-which-equal-to-xtrareport-printdesign
			//	https://documentation.devexpress.com/#XtraReports/DevExpressXtraReportsUIXRControlControls_TopLevelControlstopic
			//	Also has examples with parameter

			float nextYCoordinate = 0.0F;
			if (this._image != null)
			{
				// Widths in millimetres become report units by multiplying by 10; for example a 50
				// mm wide image is 500 units on a 1760-unit page.
				XRPictureBox xrImage = XRControlsGenerator.CreateXRPicture(this._image.UsedImage, this._image.ImageWidthPrintInMM, this._image.ImageHeightPrintInMM, this._reportPageContentWidth);
                // Squeeze is the default sizing; only Fill switches to zoom.
                var xrImageSizing = ImageSizeMode.Squeeze;
				var newXrImageLocationX = 0.0F;
				switch (this._image.HorizontalAlignment)
				{
					case (Alignment.Left):
						// Left alignment uses the image's left padding, also converted from
						// millimetres.
						xrImage.LocationF = new PointF(this._image.ImagePaddingLeftPrintInMM * 10, 0);
						break;
					case (Alignment.Center):
						//	the halved difference between the width of the control and the width of the image
						newXrImageLocationX = Convert.ToSingle(this._reportPageContentWidth / 2 - (this._image.ImageWidthPrintInMM * 10) / 2);
						xrImage.LocationF = new PointF(newXrImageLocationX, 0);
						break;
					case (Alignment.Right):
						//	the width of the control minus the width of the image
						newXrImageLocationX = Convert.ToSingle(this._reportPageContentWidth - (this._image.ImageWidthPrintInMM * 10));
						xrImage.LocationF = new PointF(newXrImageLocationX, 0);
						break;
					case (Alignment.Fill):
						xrImage.LocationF = new PointF(0, 0);
						xrImageSizing = ImageSizeMode.ZoomImage;		//	fit to control dimensions
						break;
				}
				xrImage.Sizing = xrImageSizing;

				// Non-fill images take their printed size straight from the millimetre settings.
				if (this._image.HorizontalAlignment != Alignment.Fill)
				{
					xrImage.HeightF = Convert.ToSingle(this._image.ImageHeightPrintInMM * 10);
					xrImage.WidthF = Convert.ToSingle(this._image.ImageWidthPrintInMM * 10);
				}
				else
				{
					// Fill keeps the pixel aspect ratio across the full width; a 2000x500 pixel
					// image on 1760 units gives ratio 0.25 and height 440.
					var heightRatio = (float)this._image.UsedImageHeight / (float)this._image.UsedImageWidth;
					var printWidthInMM = _reportPageContentWidth * heightRatio;
					var mathPrintWidthInMM = Math.Round(printWidthInMM);
					xrImage.Width = (int)this._reportPageContentWidth;
					xrImage.Height = (int)mathPrintWidthInMM;
				}

				// Caps the picture at the content width, for example a 200 mm (2000-unit) image on
				// a 1760-unit page.
				if (xrImage.WidthF > this._reportPageContentWidth)
				{
					xrImage.WidthF = this._reportPageContentWidth;
				}

				//	if image height is larger than image height in binary then reset the sizing to stretch
				if (xrImage.SizeF.Height > (this._image.UsedImageHeight))
				{
					xrImage.Sizing = ImageSizeMode.StretchImage;
				};
				
				this.Detail.Controls.Add(xrImage);
				// Running Y coordinate: the headline starts directly below the picture, or at 0
				// when no image was found.
				nextYCoordinate = xrImage.LocationF.Y + xrImage.HeightF;
			}

			
			
			//	HeadLine
			XRLabel xrHeadline = XRControlsGenerator.CreateXRLabel(ProLocalization.resMan.GetString("InvitationList", this._setting.CultureInfoForPrinting), TextAlignment.MiddleLeft, 0, nextYCoordinate, this._reportPageContentWidth, padding: new PaddingInfo(0, this.Dpi), 0.0F, "");
			if (this._agenda != null && !string.IsNullOrEmpty(this._agenda.AgendaHeadline))
			{
				xrHeadline.Text = this._agenda.AgendaHeadline;
				xrHeadline.Font = headlineFont;
			}

			this.Detail.Controls.Add(xrHeadline);
			nextYCoordinate += xrHeadline.HeightF;

			//	7 rows with 3 columns
			var xrProjectContent = XRControlsGenerator.CreateXRTable(7, 3, TextAlignment.MiddleLeft, BorderSide.None, 1.0F);
			xrProjectContent.Font = contentFont;
			xrProjectContent.LocationF = new PointF(0f, nextYCoordinate);
			xrProjectContent.WidthF = this._reportPageContentWidth;
			// One third of the content width, rounded; for 1760 units this is 587, passed to every
			// label measurement.
			var minimumColumnWidth = Convert.ToInt32(this._reportPageContentWidth / 3.0F);

			var firstColumnWidth = 0.0F;
			
			#region Project Content
			xrProjectContent.Rows[0].Cells[0].Text = ProLocalization.resMan.GetString("Project", this._setting.CultureInfoForPrinting) + ":";
			// firstColumnWidth becomes the widest measured label among rows 0 to 2; the optional
			// rows set later take this same width.
			firstColumnWidth = PrintingStaticMethods.MeasureStringForPrint(this._environment, xrProjectContent.Rows[0].Cells[0].Text, (Font)xrProjectContent.Font, this.ReportUnit, minimumColumnWidth).Width;
			xrProjectContent.Rows[0].Cells[1].Text = this._agenda.ReportCollection.Folder.Project.ProjectLong;
			xrProjectContent.Rows[0].Cells[1].Font = contentFontBold;
			// Each value cell in column 1 gets a left padding of 10 while keeping its other
			// padding values.
			xrProjectContent.Rows[0].Cells[1].Padding = new PaddingInfo(10, xrProjectContent.Rows[0].Cells[1].Padding.Right, xrProjectContent.Rows[0].Cells[1].Padding.Top, xrProjectContent.Rows[0].Cells[1].Padding.Bottom, xrProjectContent.Rows[0].Cells[1].Padding.Dpi);
			xrProjectContent.Rows[0].Cells[2].Text = ProLocalization.resMan.GetString("ProjectNumberShort", this._setting.CultureInfoForPrinting) + ": " + this._agenda.ReportCollection.Folder.Project.ProjectShort;
			xrProjectContent.Rows[0].Cells[2].TextAlignment = TextAlignment.MiddleRight;
			// The third column takes whatever width the first two leave, so the project short
			// number is right-aligned against the table edge.
			xrProjectContent.Rows[0].Cells[2].WidthF = xrProjectContent.WidthF - xrProjectContent.Rows[0].Cells[0].WidthF - xrProjectContent.Rows[0].Cells[1].WidthF;
			
			xrProjectContent.Rows[1].Cells[0].Text = ProLocalization.resMan.GetString("CoPi_NextMeetingSubject", this._setting.CultureInfoForPrinting) + ":";
			var firstColumnWidthCandidate = PrintingStaticMethods.MeasureStringForPrint(this._environment, xrProjectContent.Rows[1].Cells[0].Text, (Font)xrProjectContent.Font, this.ReportUnit, minimumColumnWidth).Width;
			if (firstColumnWidth < firstColumnWidthCandidate)
			{
				firstColumnWidth = firstColumnWidthCandidate;
			}
			// Report code defaults to 1 padded to the configured digit count, 3 when unset or not
			// positive; "D3" gives "001", "D5" gives "00001".
			int digitNo = 3;
			if (this._setting != null && this._setting.NumberOfDigitsForReportCode > 0)
			{
				digitNo = this._setting.NumberOfDigitsForReportCode;
			}
			string reportCode = 1.ToString("D" + digitNo.ToString());

			//	check first, if the agenda is already a Report, in which case the report code is only looked up from the agenda table
			if (this._agenda.Report != null)
			{
				// An agenda that already has a report shows that report's code unchanged.
				reportCode = this._agenda.Report.ReportCode;
			}
			else
            {
				// Otherwise the collection's reports are sorted by ReportCode as strings,
				// materialized, and the last one supplies its follow-up code; with no reports the
				// padded default stays.
				var lastReportWithoutOriginalOnly = aContext.Reports.Where(s => s.ReportCollectionID == this._agenda.ReportCollectionID)
					.OrderBy(s => s.ReportCode).ToList().LastOrDefault();
				if (lastReportWithoutOriginalOnly != null)
				{
					reportCode = lastReportWithoutOriginalOnly.FollowUpMeetingReportCode;
				}
            }
			
			xrProjectContent.Rows[1].Cells[1].Text = this._agenda.ReportCollection.CollectionComplete + " " + ProLocalization.resMan.GetString("Number_Colon", this._setting.CultureInfoForPrinting) + " " + reportCode;
			xrProjectContent.Rows[1].Cells[1].Padding = new PaddingInfo(10, xrProjectContent.Rows[1].Cells[1].Padding.Right, xrProjectContent.Rows[1].Cells[1].Padding.Top, xrProjectContent.Rows[1].Cells[1].Padding.Bottom, xrProjectContent.Rows[1].Cells[1].Padding.Dpi);

			// The appointment label is set only when some date or time exists, which is exactly
			// when the content string built below is non-empty, so label and value stay in the
			// same row.
			if (this._agenda.AgendaDate.HasValue || this._agenda.AgendaDateTimeFrom.HasValue || this._agenda.AgendaDateTimeTill.HasValue)
			{
				xrProjectContent.Rows[2].Cells[0].Text = ProLocalization.resMan.GetString("Appointment", this._setting.CultureInfoForPrinting) + ":";
			}
			// Row 2's label is measured even when it is empty, which cannot widen the column.
			firstColumnWidthCandidate = PrintingStaticMethods.MeasureStringForPrint(this._environment, xrProjectContent.Rows[2].Cells[0].Text, (Font)xrProjectContent.Font, this.ReportUnit, minimumColumnWidth).Width;
			if (firstColumnWidth < firstColumnWidthCandidate)
			{
				firstColumnWidth = firstColumnWidthCandidate;
			}

			// Index of the next free row; each optional block that writes a row advances it, so
			// missing values leave no gap rows.
			int nextContentCellRow = 2;
			
			if (this._agenda != null)
			{
				StringBuilder aContentStringBuilder = new StringBuilder(40);

				//	Build the string, seperate from data in the context
				if (this._agenda.AgendaDateTimeFrom.HasValue || this._agenda.AgendaDateTimeTill.HasValue)
				{
					//	Time From//Until Date
					if (this._agenda.AgendaDate.HasValue)
					{
						aContentStringBuilder.Append(this._agenda.AgendaDate.Value.ToShortDateString());
					}
					aContentStringBuilder.Append(ProLocalization.resMan.GetString("ToDo_Time", this._setting.CultureInfoForPrinting));
					if (this._agenda.AgendaDate.HasValue)
					{
						aContentStringBuilder.Append(": ");
					}
					
					if (this._agenda.AgendaDateTimeFrom.HasValue)
					{
						aContentStringBuilder.Append(ProLocalization.resMan.GetString("From", this._setting.CultureInfoForPrinting) + " ");
						aContentStringBuilder.Append(this._agenda.AgendaDateTimeFrom.Value.ToShortTimeString() + " ");
					}
					if (this._agenda.AgendaDateTimeTill.HasValue)
					{
						aContentStringBuilder.Append(ProLocalization.resMan.GetString("UntilLowerCase", this._setting.CultureInfoForPrinting) + " ");
						aContentStringBuilder.Append(this._agenda.AgendaDateTimeTill.Value.ToShortTimeString());
					}
				}
				else if ((this._agenda.AgendaDate.HasValue))
				{
					//	Date Only
					aContentStringBuilder.Append(this._agenda.AgendaDate.Value.ToShortDateString());
				}

				//	Check whether the string is empty or only contains white spaces
				if (!string.IsNullOrWhiteSpace(aContentStringBuilder.ToString()))
				{
					//	in this case, the string makes sense, so we apply it to the cell
					xrProjectContent.Rows[nextContentCellRow].Cells[1].Text = aContentStringBuilder.ToString();
					//	padding
					xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding = new PaddingInfo(10, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Right, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Top, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Bottom, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Dpi);

					// The date row is consumed only when text was produced; otherwise the place
					// row moves up to row 2.
					nextContentCellRow++;
				}

				//	Check whether the place has been defined first
				if (!string.IsNullOrWhiteSpace(this._agenda.AgendaMeetingPlace))
				{
					xrProjectContent.Rows[nextContentCellRow].Cells[0].Text = ProLocalization.resMan.GetString("ReportMeetingPlace", this._setting.CultureInfoForPrinting) + ":";
					xrProjectContent.Rows[nextContentCellRow].Cells[1].Text = this._agenda.AgendaMeetingPlace;
					//	padding
					xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding = new PaddingInfo(10, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Right, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Top, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Bottom, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Dpi);

					nextContentCellRow++;
				}

				//	put in the company details
				if (this._agenda.AgendaCompany != null)
				{
					// Company rows show the short name, then an address row only if at least one
					// address part is non-blank.
					xrProjectContent.Rows[nextContentCellRow].Cells[0].Text = ProLocalization.resMan.GetString("Company", this._setting.CultureInfoForPrinting) + ":";
					xrProjectContent.Rows[nextContentCellRow].Cells[1].Text = this._agenda.AgendaCompany.CompanyShort;
					//	padding
					xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding = new PaddingInfo(10, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Right, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Top, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Bottom, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Dpi);
					nextContentCellRow++;
					
					//	since we have definitly one company contact, we can put in address for that contact if given
					var concatAddress = string.Empty;

					// Parts are joined as country, postal code, city, address, each non-blank part
					// except the last followed by a space; for example "X", "12345", "Town", "Road
					// 1" give "X 12345 Town Road 1".
					var countryPart = !String.IsNullOrWhiteSpace(this._agenda.AgendaCompany.CompanyCountry) ? this._agenda.AgendaCompany.CompanyCountry + " " : string.Empty;
					var postalCodePart = !String.IsNullOrWhiteSpace(this._agenda.AgendaCompany.CompanyPostalCode) ? this._agenda.AgendaCompany.CompanyPostalCode + " " : string.Empty;
					var cityPart = !String.IsNullOrWhiteSpace(this._agenda.AgendaCompany.CompanyCity) ? this._agenda.AgendaCompany.CompanyCity + " " : string.Empty;
					var addressPart = !String.IsNullOrWhiteSpace(this._agenda.AgendaCompany.CompanyAddress) ? this._agenda.AgendaCompany.CompanyAddress : string.Empty;

					concatAddress = $"{countryPart}{postalCodePart}{cityPart}{addressPart}";

					if (!string.IsNullOrWhiteSpace(concatAddress))
					{
						xrProjectContent.Rows[nextContentCellRow].Cells[0].Text = ProLocalization.resMan.GetString("Address", this._setting.CultureInfoForPrinting) + ":";
						xrProjectContent.Rows[nextContentCellRow].Cells[1].Text = concatAddress;	//Address
						//	padding
						xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding = new PaddingInfo(10, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Right, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Top, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Bottom, xrProjectContent.Rows[nextContentCellRow].Cells[1].Padding.Dpi);

						nextContentCellRow++;
					}
				}
			}

			//	iterate through the rows and adapt the width of the first column
			foreach (XRTableRow tableRow in xrProjectContent)
			{
				tableRow.Cells[0].WidthF = firstColumnWidth;
			}
			#endregion Project Content

			this.Detail.Controls.Add(xrProjectContent);
			// Advances past the table height, the last element stacked in the band.
			nextYCoordinate += xrProjectContent.HeightF;
			#endregion ImageContext; Dynamic Generation of the XtraReport

			return true;
		}	//	PrepareSubReport

	#region ************************ Component Designer generated code ***************************
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer component container only on explicit disposal, then lets the
			// base report release its own resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer-managed container that Dispose releases when it is non-null.
		/// </summary>
		private IContainer components;

		#region Designer generated code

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

			this.Detail.Dpi = 254F;
			this.Detail.HeightF = 0F;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			this.TopMargin.Dpi = 254F;
			this.TopMargin.HeightF = 0F;
			this.TopMargin.Name = "TopMargin";
			this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			this.BottomMargin.Dpi = 254F;
			this.BottomMargin.HeightF = 0F;
			this.BottomMargin.Name = "BottomMargin";
			this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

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
			this.Version = "19.2";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}

		#endregion
	#endregion
	}	//	SubReport_AgendaHeader
}
