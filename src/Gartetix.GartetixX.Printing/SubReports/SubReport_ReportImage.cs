/*
 * Builds a subreport that prints one header, footer or standalone project image block, with
 * optional RTF text and an author address or company name. The constructor only stores settings.
 * PrepareSubReport must run before printing: it queries the collection and project records, picks
 * one image and one text source, builds the picture, rich-text and label controls, and sets
 * IsEmpty. The BeforePrint handler then counts print passes in _iterationsForContent and, past a
 * threshold, hides or removes content. ResetIterations restarts that count.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Gartetix.GartetixX.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Log;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Office.Utils;
using System.Collections.Generic;
using DevExpress.XtraRichEdit;
using System.Data.Entity;
using Gartetix.GartetixX.Coop;

namespace Gartetix.GartetixX.Printing {
    public class SubReport_ReportImage : XtraReport {
        private string _rtfText = string.Empty;
		private int _reportCollectionId;
		private int _projectId;
		private IHeaderFooterImage _image;
		private ReportCollectionSetting _setting;
		private string[] _authorAddress;
		private float _reportPageContentWidth;
		/// <summary>
		/// Counts BeforePrint passes for the header address label or the footer content; it is
		/// compared against a threshold there and cleared only by ResetIterations.
		/// </summary>
		private int _iterationsForContent;

		private HeaderOrFooter _imagePosition;
		private ReportImagePrintFrom _imageFrom;
		private ReportImagePrintFrom _rtfTextFrom;
		/// <summary>
		/// Created once and reused by every TrimRtf call; disposed in Dispose.
		/// </summary>
		private RichEditDocumentServer _richEditDocumentServer = new RichEditDocumentServer();

		private XRLabel _labelControlProjectAuthor;
		private XRPictureBox _xrPictureBox;
		private XRRichText _xrRichText;

		public bool IsEmpty;
		private Status_SubReport_ReportImage _status;
		private CurrentUserEnvironment _environment;

		#region Constructor and Destructor
		public SubReport_ReportImage(CurrentUserEnvironment aEnvironment, float aReportPageContentWidth, float aDpiSetting, int aReportCollectionId, int aProjectId, HeaderOrFooter aImagePosition, ReportCollectionSetting aSetting, ReportImagePrintFrom aImageFrom = ReportImagePrintFrom.Item, ReportImagePrintFrom aRtfTextFrom = ReportImagePrintFrom.Item) {
			InitializeComponent();
			_environment = aEnvironment;
			_reportCollectionId = aReportCollectionId;
			_projectId = aProjectId;
			_setting = aSetting;
			_imagePosition = aImagePosition;
			_reportPageContentWidth = aReportPageContentWidth;
			_imageFrom = aImageFrom;
			_rtfTextFrom = aRtfTextFrom;
			// Convert.ToInt32 rounds the float width to the nearest whole unit. Dpi is set after
			// InitializeComponent, so the caller's value replaces the designer's 254.
			PageWidth = Convert.ToInt32(_reportPageContentWidth);
			Dpi = aDpiSetting;
		}
		#endregion

		#region public bool PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus)
		public bool PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus) {
			try {
				IHeaderFooterImage lSetupModelImage = null;
				// A collection id of 0 means no collection, so only the project image can be
				// found.
				if (_reportCollectionId != 0) {
					//Print SetupModelMaintenanceOverview Images and Text
					lSetupModelImage = aContext.ReportCollectionHeaderFooterImages.AsNoTracking().Include(s => s.BinaryImage).FirstOrDefault(hfi => hfi.ReportCollectionID == _reportCollectionId && (int)hfi.ImagePositionIsHeaderOrFooter == (int)_imagePosition && hfi.BinaryImageID.HasValue);
				}
				IHeaderFooterImage lProjectImage = aContext.ProjectHeaderFooterImages.Include(s => s.BinaryImage).AsNoTracking().FirstOrDefault(hfi => hfi.ProjectID == _projectId && (int)hfi.ImagePositionIsHeaderOrFooter == (int)_imagePosition && hfi.BinaryImageID.HasValue);

				string lModelHeaderOrFooterText = string.Empty;
				string lProjectHeaderOrFooterText = string.Empty;
				bool lProjectHasUsedTextToPrint = false;
				// Text is looked up only for header or footer positions. For HeaderOrFooter.None
				// both texts stay empty, and no text control is built later.
				if (_imagePosition != HeaderOrFooter.None) {
					// A collection's RTF is taken only when its plain HeaderText or FooterText is
					// not blank. The flag then makes Item mode below prefer the collection's image
					// slot.
					if (_reportCollectionId != 0 && !string.IsNullOrWhiteSpace(_imagePosition == HeaderOrFooter.Header ? aContext.ReportCollections.FirstOrDefault(s => s.ReportCollectionID == _reportCollectionId).HeaderText : aContext.ReportCollections.FirstOrDefault(s => s.ReportCollectionID == _reportCollectionId).FooterText)) {
						lModelHeaderOrFooterText = _imagePosition == HeaderOrFooter.Header ? aContext.ReportCollections.FirstOrDefault(s => s.ReportCollectionID == _reportCollectionId).HeaderRTF : aContext.ReportCollections.FirstOrDefault(s => s.ReportCollectionID == _reportCollectionId).FooterRTF;
						lProjectHasUsedTextToPrint = true;
					}
					if (!string.IsNullOrWhiteSpace(_imagePosition == HeaderOrFooter.Header ? aContext.Projects.FirstOrDefault(s => s.ProjectID == _projectId).HeaderText : aContext.Projects.FirstOrDefault(s => s.ProjectID == _projectId).FooterText)) {
						lProjectHeaderOrFooterText = _imagePosition == HeaderOrFooter.Header ? aContext.Projects.FirstOrDefault(s => s.ProjectID == _projectId).HeaderRTF : aContext.Projects.FirstOrDefault(s => s.ProjectID == _projectId).FooterRTF;
					}
				}
				// In Item mode the collection wins whenever it has an image or used text, even if
				// its image is null. For example, collection text with no collection image gives
				// _image = null, so the project image is not mixed with collection text.
				switch (_imageFrom) {
					case ReportImagePrintFrom.Item:
						if ((lSetupModelImage != null && lSetupModelImage.BinaryImage != null) || lProjectHasUsedTextToPrint) {
							_image = lSetupModelImage;
						} else if (lProjectImage != null && lProjectImage.BinaryImage != null) {
							_image = lProjectImage;
						}
						break;
					case ReportImagePrintFrom.Model:
						if (lSetupModelImage != null && lSetupModelImage.BinaryImage != null) {
							_image = lSetupModelImage;
						}
						break;
					case ReportImagePrintFrom.Project:
						if (lProjectImage != null && lProjectImage.BinaryImage != null) {
							_image = lProjectImage;
						}
						break;
				}
				// For the standalone position, DoNotPrintProjectImage clears whichever image was
				// picked, including a collection image.
				if (_imagePosition == HeaderOrFooter.None && _setting.DoNotPrintProjectImage) {
					_image = null;
				}

				if (_image == null || _image.BinaryImage == null) {
					_status = Status_SubReport_ReportImage.ImageIsNull;
				}

				if (_imagePosition != HeaderOrFooter.None) {
					switch (_rtfTextFrom) {
						// This mirrors the image choice. If the collection has an image, the
						// collection text is taken even when it is empty, so project text is not
						// printed next to a collection image.
						case ReportImagePrintFrom.Item:
							if (!string.IsNullOrWhiteSpace(lModelHeaderOrFooterText) || (lSetupModelImage != null && lSetupModelImage.BinaryImage != null)) {
								_rtfText = lModelHeaderOrFooterText;
							} else if (!string.IsNullOrWhiteSpace(lProjectHeaderOrFooterText)) {
								_rtfText = lProjectHeaderOrFooterText;
							}
							break;
						case ReportImagePrintFrom.Model:
							if (!string.IsNullOrWhiteSpace(lModelHeaderOrFooterText)) {
								_rtfText = lModelHeaderOrFooterText;
							}
							break;
						case ReportImagePrintFrom.Project:
							if (!string.IsNullOrWhiteSpace(lProjectHeaderOrFooterText)) {
								_rtfText = lProjectHeaderOrFooterText;
							}
							break;
					}
					// The status combines the image and text results. An image-null status becomes
					// BothAreNull, any other becomes TextIsNull.
					if (_rtfText == null) {
						if (_status == Status_SubReport_ReportImage.ImageIsNull) {
							_status = Status_SubReport_ReportImage.BothAreNull; //Both Image and Text are Null
						} else {
							_status = Status_SubReport_ReportImage.TextIsNull; //Text is null
						}
					}
				}

				// && binds tighter than ||, so this is true for a header with
				// PrintAuthorAddressOnCover, or for a footer with PrintCompanyNameOnEachPage.
				if (_imagePosition == HeaderOrFooter.Header && _setting?.PrintAuthorAddressOnCover == true || _imagePosition == HeaderOrFooter.Footer && _setting?.PrintCompanyNameOnEachPage == true) {
					int? lProjectAuthorId = aContext.Projects.FirstOrDefault(s => s.ProjectID == _projectId).ProjectAuthorID;
					if (lProjectAuthorId != null) {
						// Four lines: 0 holds the root company name, 2 the street address, 3 the
						// place line. Index 1 is never assigned here.
						_authorAddress = new string[4];
						//Get Company AND group over all companies!!!
						int lProjectAuthorId2 = aContext.Projects.FirstOrDefault(s => s.ProjectID == _projectId).ProjectAuthorID.Value;
						CompanyProjectData lCompany = aContext.CompanyProjectData.Include(c => c.Company).FirstOrDefault(cpd => cpd.CompanyProjectDataID == lProjectAuthorId2);

						if (lCompany != null) {
							_authorAddress[0] = lCompany.GetCompanyRootName(aContext);
							_authorAddress[2] = lCompany.CompanyAddress;
							// The place line uses the fullest form whose parts are all non-blank.
							// Country "XX", postal code "1000" and city "Town" give "XX-1000
							// Town". Without a country it is "1000 Town", and with only a city it
							// is "Town".
							if (!string.IsNullOrWhiteSpace(lCompany.CompanyCountry) && !string.IsNullOrWhiteSpace(lCompany.CompanyPostalCode) && !string.IsNullOrWhiteSpace(lCompany.CompanyCity)) {
								_authorAddress[3] = string.Format("{0}-{1} {2}", lCompany.CompanyCountry, lCompany.CompanyPostalCode, lCompany.CompanyCity);
							} else if (!string.IsNullOrWhiteSpace(lCompany.CompanyPostalCode) && !string.IsNullOrWhiteSpace(lCompany.CompanyCity)) {
								_authorAddress[3] = string.Format("{0} {1}", lCompany.CompanyPostalCode, lCompany.CompanyCity, lCompany.CompanyCity);
							} else if (!string.IsNullOrWhiteSpace(lCompany.CompanyCity)) {
								_authorAddress[3] = string.Format("{0}", lCompany.CompanyCity, lCompany.CompanyCity);
							}
						}
					} else {
						// With no author, the existing status is mapped to one of four
						// AddressIsNull values, so the earlier image and text result is kept in
						// the new value.
						switch (_status) {
							case Status_SubReport_ReportImage.ImageIsNull:
								_status = Status_SubReport_ReportImage.AddressIsNull1;
								break;
							case Status_SubReport_ReportImage.TextIsNull:
								_status = Status_SubReport_ReportImage.AddressIsNull2;
								break;
							case Status_SubReport_ReportImage.BothAreNull:
								_status = Status_SubReport_ReportImage.AddressIsNull3;
								break;
							default:
								_status = Status_SubReport_ReportImage.AddressIsNull4;
								break;
						}
					}
				} else {
					// A null address stops both the header address label and the footer company
					// label below.
					_authorAddress = null;
				}

				if (_image != null) {
					var lDocSizeMode = ImageSizeMode.Squeeze;
					float lStartPointX = 0;

					_xrPictureBox = new XRPictureBox();
					Detail.Controls.Add(_xrPictureBox);
					_xrPictureBox.Name = "xrPictureBoxHeaderFooter";
					_xrPictureBox.CanGrow = false;
					_xrPictureBox.CanShrink = false;
					_xrPictureBox.Dpi = 254f;

					// Sizes use the report unit of tenths of a millimetre, so a millimetre value
					// is multiplied by 10. With a content width of 1760 and an image 50 mm wide
					// (500 units), Center gives X = 880 − 250 = 630 and Right gives X = 1760 − 500
					// = 1260.
					_xrPictureBox.Image = _image.UsedImage;
					switch (_image.HorizontalAlignment) {
						case Alignment.Left:
							_xrPictureBox.LocationF = new PointF(_image.ImagePaddingLeftPrintInMM * 10, 0);
							break;
						case Alignment.Center:
							lStartPointX = Convert.ToSingle(_reportPageContentWidth / 2d - ((_image.ImageWidthPrintInMM * 10d) / 2d));
							_xrPictureBox.LocationF = new PointF(lStartPointX, 0);
							break;
						case Alignment.Right:
							lStartPointX = Convert.ToSingle(_reportPageContentWidth - (_image.ImageWidthPrintInMM * 10d));
							_xrPictureBox.LocationF = new PointF(lStartPointX, 0);
							break;
						case Alignment.Fill:
							_xrPictureBox.LocationF = new PointF(0, 0);
							lDocSizeMode = ImageSizeMode.ZoomImage;
							break;
					}

					_xrPictureBox.Sizing = lDocSizeMode;
					if (_image.HorizontalAlignment != Alignment.Fill) {
						_xrPictureBox.HeightF = Convert.ToSingle(_image.ImageHeightPrintInMM * 10d);
						_xrPictureBox.WidthF = Convert.ToSingle(_image.ImageWidthPrintInMM * 10d);
					} else {
						// Fill spans the full content width and keeps the pixel aspect ratio. An
						// 800×400 image gives a ratio of 0.5 and a height of round(1760 × 0.5) =
						// 880.
						var lHeightRatio = (float) _image.UsedImageHeight / (float) _image.UsedImageWidth;
						double lPictureHeight = Math.Round(_reportPageContentWidth * lHeightRatio);

						_xrPictureBox.Width = (int) _reportPageContentWidth;
						_xrPictureBox.Height = (int) lPictureHeight;
					}

					//Make Image Fit on Page
					if (_xrPictureBox.WidthF > _reportPageContentWidth) {
						_xrPictureBox.WidthF = _reportPageContentWidth;
					}
					//Shrink by Size not 0,0
					if (_xrPictureBox.SizeF.Height > _image.UsedImageHeight) {
						_xrPictureBox.Sizing = ImageSizeMode.StretchImage;
					}
				}

				// The text control is full width at the top and can grow. Its RTF is passed
				// through TrimRtf to drop trailing blank paragraphs.
				if (!string.IsNullOrWhiteSpace(_rtfText)) {
					_xrRichText = new XRRichText();

					_xrRichText.Name = "xrRichTextHeaderFooter";
					_xrRichText.BackColor = Color.Transparent;
					_xrRichText.CanGrow = true;
					_xrRichText.CanShrink = true;
					_xrRichText.Dpi = 254;
					_xrRichText.WidthF = _reportPageContentWidth;
					_xrRichText.LocationF = new PointF(0, 0);
					_xrRichText.Rtf = TrimRtf(_rtfText);
					this.Detail.Controls.Add(_xrRichText);
				}

				// The address label is also placed at (0,0). WordWrap is off and each of the four
				// array entries is one line, so unset entries give empty lines.
				if (_imagePosition == HeaderOrFooter.Header && _authorAddress != null && _setting.PrintAuthorAddressOnCover) {
					_labelControlProjectAuthor = new XRLabel();

					_labelControlProjectAuthor.Font = new Font(_setting.Font_Cover_FontName, 10f, FontStyle.Bold);
					_labelControlProjectAuthor.BackColor = Color.Transparent;
					_labelControlProjectAuthor.CanGrow = true;
					_labelControlProjectAuthor.CanShrink = true;
					_labelControlProjectAuthor.Dpi = 254;
					_labelControlProjectAuthor.WidthF = _reportPageContentWidth;
					_labelControlProjectAuthor.LocationF = new PointF(0, 0);
					_labelControlProjectAuthor.Multiline = true;
					_labelControlProjectAuthor.TextTrimming = StringTrimming.None;
					_labelControlProjectAuthor.WordWrap = false;
					_labelControlProjectAuthor.Lines = _authorAddress;
					Detail.Controls.Add(_labelControlProjectAuthor);
				}

				// The company name label takes the top of the band. All other controls already in
				// Detail are moved down by its height, so the name prints above the image and
				// text.
				if (_imagePosition == HeaderOrFooter.Footer && _authorAddress != null && _setting.PrintCompanyNameOnEachPage && _setting.PrintLicenceBelowFooter) {
					XRLabel lXRLabel = XRControlsGenerator.CreateXRLabel(_authorAddress[0], TextAlignment.BottomRight, 0, 0, _reportPageContentWidth, new PaddingInfo(0, 0, 0, 0, Dpi), 0);
					lXRLabel.Font = new Font("Arial", Convert.ToSingle(6), FontStyle.Bold, GraphicsUnit.Point, 0);
					Detail.Controls.Add(lXRLabel);
					float height = lXRLabel.HeightF;
					foreach (XRControl xrControl in Detail.Controls) {
						if (xrControl != lXRLabel) {
							xrControl.LocationF = new PointF(xrControl.LocationF.X, height);
						}
					}
				}

				// A standalone image starts a new page before each band entry except the first.
				if (_image != null && _imagePosition == HeaderOrFooter.None && _setting.PageBreakAfterProjectImage) {
					Detail.PageBreak = PageBreak.BeforeBandExceptFirstEntry;
				}
				// True only when no image was chosen and the text is blank. An address label alone
				// does not count as content.
				IsEmpty = _image == null;
				if (IsEmpty) {
					IsEmpty = string.IsNullOrWhiteSpace(_rtfText);
				}
			} catch (Exception ex) {
				// On any exception the method logs, reports the subreport status and returns
				// false. In that case the height reset below is skipped.
				_environment.Log(ErrorLogLevel.Critical, this, "Error while fetching Data for ImageSource", ex);
				aStatus = Status_PrintEngine.ReportSubreport_ReportImage;
				return false;
			}

			//Just give the image the right size (2.1cm+ at least) so no whitespace is left. rtf text and list resize into the correct height.
			Detail.HeightF = 0;
			for (int i = 0; i < Controls.Count; i++) {
				if (Controls[i] != null) {
					Controls[i].HeightF = 0;
				}
			}
			HeightF = 0;
			aStatus = Status_PrintEngine.OK;
			return true;
		}
		#endregion

		#region private void SubReport_ReportImage_BeforePrint(object sender, CancelEventArgs e)
		private void SubReport_ReportImage_BeforePrint(object sender, CancelEventArgs e) {
			// The header address label shows for counter values 0 to 2, then is hidden from the
			// fourth pass on. The counter rises on every pass, including after hiding.
			if (_imagePosition == HeaderOrFooter.Header && _authorAddress != null && _setting.PrintAuthorAddressOnCover) {
				int lTimesVisibleBeforeRemove = Coop.Coop.Instance.GartetixXDatabaseType == 3 ? 2 : 2;
				if (_iterationsForContent > lTimesVisibleBeforeRemove) {
					if (Detail.Controls.Contains(_labelControlProjectAuthor)) {
						_labelControlProjectAuthor.Visible = false;
					}
					Detail.HeightF = 0;
					HeightF = 0;
				}
				_iterationsForContent++;
			}

			if (_imagePosition == HeaderOrFooter.Footer && _setting.PrintFooterOnlyOnFirstPage) {
				//Make page visible multiple times before, because of release with link of report and therefore, so the footer is not blinking
				bool hasAnyContentBeforePrintAuthor = _setting.AnyElementsForToC && (_setting.ItemListAtTheBeginning || _setting.PrintToCForReportItemImages || _setting.ChapterListAtTheBeginning || _setting.PrintToCForReportItemDocuments);
				int lTimesVisibleBeforeRemove = 2;
				// Thresholds: 2 by default, 4 with ToC content, 7 when items start on the cover,
				// and 11 with both. Because the check is "greater than", the footer prints on
				// threshold + 1 passes before it is removed.
				if (_setting.StartPrintingItemsOnCover) {
					lTimesVisibleBeforeRemove = 7;
					if (hasAnyContentBeforePrintAuthor) {
						lTimesVisibleBeforeRemove += 4;
					}
				} else {
					if (hasAnyContentBeforePrintAuthor) {
						lTimesVisibleBeforeRemove += 2;
					}
				}

				if (_iterationsForContent > lTimesVisibleBeforeRemove) {
					// The picture and text controls are removed from the band, not just hidden,
					// and the band is collapsed to zero height. They are not added back, even
					// after ResetIterations.
					if (Detail.Controls.Contains(_xrPictureBox)) {
						Detail.Controls.Remove(_xrPictureBox);
					}
					if (Detail.Controls.Contains(_xrRichText)) {
						Detail.Controls.Remove(_xrRichText);
					}
					Detail.HeightF = 0;
					HeightF = 0;
				}
				_iterationsForContent++;
			}
		}
		#endregion

		#region private string TrimRtf(string aRTF) 
		/// <summary>
		/// Loads the RTF, walks paragraphs from the last one backward, and collects ranges until it
		/// reaches the first paragraph with visible text. It then deletes those ranges and returns
		/// the re-exported RTF. If every paragraph is blank, all of them are collected. On any
		/// failure the input is logged and returned unchanged.
		/// </summary>
		private string TrimRtf(string aRTF) {
			try {
				_richEditDocumentServer.RtfText = aRTF;
				var lRangeRemoveList = new List<DocumentRange>();

				for (int i = _richEditDocumentServer.Document.Paragraphs.Count - 1; i >= 0; i--) {
					DocumentRange range = _richEditDocumentServer.Document.Paragraphs[i].Range;
					if (!string.IsNullOrWhiteSpace(_richEditDocumentServer.Document.GetText(range))) {
						break;
					}
					lRangeRemoveList.Add(range);
				}

				// The ranges are deleted in the order they were collected, last paragraph first.
				for (int i = 0; i < lRangeRemoveList.Count; i++) {
					_richEditDocumentServer.Document.Delete(lRangeRemoveList[i]);
				}

				return _richEditDocumentServer.RtfText;
			} catch (Exception ex) {
				_environment.Log(ErrorLogLevel.Critical, this, "Error while trimming rtf.", ex);
				return aRTF;
			}
		}
		#endregion

		#region public void ResetIterations() 
		/// <summary>
		/// Restarts the pass counter, so BeforePrint shows the header label or footer content again
		/// up to the threshold. Footer controls already removed stay removed.
		/// </summary>
		public void ResetIterations() {
			_iterationsForContent = 0;
		}
		#endregion

		#region Release Resources
		/// <summary>
		/// The _disposed flag makes repeated calls do nothing. Owned controls and the document
		/// server are disposed only when disposing is true, and references are cleared in either
		/// case after the base dispose.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (_disposed)
				return;

			if (disposing) {
				components?.Dispose();

				//Release references to objects for GC
				if (_richEditDocumentServer != null) {
					_richEditDocumentServer.Dispose();
				}
				if (_labelControlProjectAuthor != null) {
					_labelControlProjectAuthor.Dispose();
				}
				if (_xrPictureBox != null) {
					_xrPictureBox.Dispose();
				}
				if (_xrRichText != null) {
					_xrRichText.Dispose();
				}
			}
			base.Dispose(disposing);

			//Release references to objects for GC
			_setting = null;
			_richEditDocumentServer = null;
			_labelControlProjectAuthor = null;
			_xrPictureBox = null;
			_xrRichText = null;
			_environment = null;
			_disposed = true;
		}
		private bool _disposed;
		#endregion

		#region Designer Code
		private IContainer components;

		private DetailBand Detail;
		private TopMarginBand TopMargin;
		private BottomMarginBand BottomMargin;

		/// <summary>
		/// Sets up the zero-height bands at 254 DPI in tenths of a millimetre, with no margins, a
		/// 1760 × 200 custom page, and the BeforePrint handler.
		/// </summary>
		private void InitializeComponent() {
			Detail = new DetailBand();
			TopMargin = new TopMarginBand();
			BottomMargin = new BottomMarginBand();
			((ISupportInitialize)this).BeginInit();
			Detail.Dpi = 254F;
			Detail.HeightF = 0F;
			Detail.Name = "Detail";
			Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
			Detail.TextAlignment = TextAlignment.TopLeft;
			TopMargin.Dpi = 254F;
			TopMargin.HeightF = 0F;
			TopMargin.Name = "TopMargin";
			TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
			TopMargin.TextAlignment = TextAlignment.TopLeft;
			BottomMargin.Dpi = 254F;
			BottomMargin.HeightF = 0F;
			BottomMargin.Name = "BottomMargin";
			BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
			BottomMargin.TextAlignment = TextAlignment.TopLeft;
			Bands.AddRange(new Band[] {
			Detail,
			TopMargin,
			BottomMargin});
			Dpi = 254F;
			Margins = new DevExpress.Drawing.DXMargins(0, 0, 0, 0);
			PageHeight = 200;
			PageWidth = 1760;
			PaperKind = System.Drawing.Printing.PaperKind.Custom;
			ReportUnit = ReportUnit.TenthsOfAMillimeter;
			SnapGridSize = 25F;
			Version = "18.1";
			BeforePrint += SubReport_ReportImage_BeforePrint;
			((ISupportInitialize)this).EndInit();
		}
		#endregion
	}
}
