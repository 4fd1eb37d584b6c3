/*
 * Builds a three-column attribute table for each master report row just before this subreport
 * prints, and hides the subreport when the row has nothing to show. The subreport's BeforePrint
 * handler first calls SetCollectionType, which reads the master report's current row and, for a
 * ReportItem or TaskItem, fills _attributeValues and _parentControlId. It then creates one table
 * row per distinct attribute, writes the label and joined value text, and adds the table to the
 * Detail band. The table's own BeforePrint handler later sets its font, column widths and padding
 * from the constructor's widths and the same _attributeValues. PrepareSubReport supplies the
 * template chain whose font replaces the setting's font when the chain is not the default.
 */
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Export.Rtf;
using DevExpress.XtraRichEdit.Fields;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Attribute = Gartetix.GartetixX.Data.Attribute;

namespace Gartetix.GartetixX.Printing
{
	/// <summary>
	/// Subreport with zero margins on a custom page of 1758 by 100 tenths of a millimetre; its
	/// visible height comes only from the generated table, since every band starts at height zero.
	/// </summary>
	public class SubReport_Attributes : DevExpress.XtraReports.UI.XtraReport
	{
		/// <summary>
		/// Set to -1 at the start of each SetCollectionType call; only values above zero lead to a
		/// table being built.
		/// </summary>
		private int _parentControlId;
		/// <summary>
		/// Outside protocol view this holds a LINQ Where query, which is lazy, so the print-flag
		/// filter runs again each time it is enumerated.
		/// </summary>
		private IEnumerable<AttributeValue> _attributeValues;
		private float _reportPageContentWidth;
		private float _tableContentStart;
		private ReportCollectionSetting _setting;
		private TemplateReportItemChain _templateReportItemChain;
		private bool _prepareForProtocollView;
		/// <summary>
		/// Ob auch Attribute angezeigt werden sollen, die keine Werte verknüpfen.
		/// </summary>
		private bool _showEmptyAttributes;
		private XRTable _attributesTable;
		private AttributeValueCollectionType _attributeType = AttributeValueCollectionType.ReportItem;
		private CurrentUserEnvironment _environment;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
		private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;

		public SubReport_Attributes(CurrentUserEnvironment aEnvironment, float aReportPageContentWidth, float aTableContentStart, ReportCollectionSetting aSetting = null, bool aPrepareForProtocollView = false, bool aShowEmptyAttributes = false)
		{
			InitializeComponent();
			
			_environment = aEnvironment;
			// Both offsets feed the width cap for labels in AttributesTable_BeforePrint; for
			// example, width 1000 and start 300 become 1010 and 290.
			_reportPageContentWidth = aReportPageContentWidth + 10f;
			_tableContentStart = aTableContentStart - 10f;
			_setting = aSetting;
			_prepareForProtocollView = aPrepareForProtocollView;
			_showEmptyAttributes = aShowEmptyAttributes;
		}


		/// <summary>
		/// Only stores the template chain; the status is set to OK and the method returns true.
		/// </summary>
		public bool PrepareSubReport(TemplateReportItemChain aTemplateReportItemChain, out Status_PrintEngine aStatus)
		{
			_templateReportItemChain = aTemplateReportItemChain;

			aStatus = Status_PrintEngine.OK;
			if (aStatus != Status_PrintEngine.OK) return false;

			return true;
		}


		private void SubReport_Attributes_BeforePrint(object sender, CancelEventArgs e)
		{
			// Removes any table left from an earlier print pass so tables do not accumulate in the
			// band.
			Detail.Controls.Clear();

			SetCollectionType(sender);

			if (_parentControlId > 0)
			{
				try
				{
					// With no values the subreport is hidden, except in protocol view with empty
					// attributes requested.
					if (((_attributeValues == null) || !_attributeValues.Any()) && !(_prepareForProtocollView && _showEmptyAttributes))
					{
						this.Visible = false;
						return;
					}
					this.Visible = true;
					// One entry per distinct AttributeID, ordered by short name; when several
					// values share an attribute, the Attribute object of the first value is kept.
					List<Attribute> lAttributesToAdd = _attributeValues
						.Select(av => av.Attribute)
						.DistinctBy(a => a.AttributeID)
						.OrderBy(s => s.AttributeShort)
						.ToList()
					;

					int lCountOfRows = lAttributesToAdd.Count;
					// With no attributes in protocol view, two rows are built: row 0 gets a
					// placeholder marker in its label cell and row 1 stays blank.
					if (_prepareForProtocollView && !lAttributesToAdd.Any())
					{
						lCountOfRows = 2;
					}

					// Cell 0 holds the section heading (set only in row 0, later), cell 1 the
					// attribute label, and cell 2 the values joined with ", ".
					_attributesTable = XRControlsGenerator.CreateXRTable(lCountOfRows, 3, TextAlignment.TopJustify, BorderSide.None, 1.0f);
					_attributesTable.Name = "xrTableReportItem_Attributes";
					_attributesTable.WidthF = _reportPageContentWidth;

					if (_prepareForProtocollView && !lAttributesToAdd.Any())
					{
						_attributesTable.Rows[0].Name = "xrTableRowReportItem_Attributes#0";
						_attributesTable.Rows[0].Cells[0].Name = "xrTableCellReportItem_AttributesTitle#0";
						_attributesTable.Rows[0].Cells[1].Name = "xrTableCellReportItem_Attribute#0";
						_attributesTable.Rows[0].Cells[1].Text += "§!Empty|Empty|Empty!§";
					}

					for (int i = 0; i < lAttributesToAdd.Count; i++)
					{
						_attributesTable.Rows[i].Name = "xrTableRowReportItem_Attributes#" + i;
						_attributesTable.Rows[i].Cells[0].Name = "xrTableCellReportItem_AttributesTitle#" + i;
						_attributesTable.Rows[i].Cells[1].Name = "xrTableCellReportItem_Attribute#" + i;
						_attributesTable.Rows[i].Cells[2].Name = "xrTableCellReportItem_AttributeValue#" + i;

						// In protocol view, an attribute with neither name print flag shows its
						// short name; otherwise PrintedName gets a trailing colon only when at
						// least one of its values is non-blank.
						if (_prepareForProtocollView && !lAttributesToAdd[i].PrintAttributeShort && !lAttributesToAdd[i].PrintAttributeLong)
							_attributesTable.Rows[i].Cells[1].Text = lAttributesToAdd[i].AttributeShort + ": ";
						else if (_attributeValues
							.Where(av => av.AttributeID == lAttributesToAdd[i].AttributeID)
							.Any(s => !string.IsNullOrWhiteSpace(s.Value))
						)
							_attributesTable.Rows[i].Cells[1].Text = lAttributesToAdd[i].PrintedName + ": ";
						else
							_attributesTable.Rows[i].Cells[1].Text = lAttributesToAdd[i].PrintedName;
						_attributesTable.Rows[i].Cells[1].TextAlignment = TextAlignment.TopRight;

						// Each value of this attribute is appended to cell 2 followed by ", ", and
						// the final separator is cut after the loop.
						foreach (AttributeValue att in _attributeValues.Where(av => av.AttributeID == lAttributesToAdd[i].AttributeID))
						{
							switch (lAttributesToAdd[i].AttributeDataType)
							{
								case AttributeDataType.Numeric:
								case AttributeDataType.Numeric_Calculate:
								case AttributeDataType.MultipleValues:
								{
									int? lOptionId = null;

									lOptionId = att.AttributeOptionID;
									int lOptionIdInText = 0;
									// The option id comes from AttributeOptionID, or else from
									// Value parsed as an integer; a value with neither adds
									// nothing. For example, Value "17" with no option id looks up
									// option 17.
									if (lOptionId.HasValue || int.TryParse(att.Value, out lOptionIdInText))
									{
										if (!lOptionId.HasValue)
											lOptionId = lOptionIdInText;

										AttributeOption option = lAttributesToAdd[i].AttributeOptions.FirstOrDefault(ao => ao.AttributeOptionID == lOptionId);
										if (option != null)
										{
											// For MultipleValues the option print flags choose
											// between the short name, the long name or both;
											// Numeric and Numeric_Calculate print the short name.
											if (lAttributesToAdd[i].AttributeDataType == AttributeDataType.MultipleValues)
											{
												if (lAttributesToAdd[i].PrintOptionShort && lAttributesToAdd[i].PrintOptionLong)
													_attributesTable.Rows[i].Cells[2].Text += option.AttributeOptionShort + " " + option.AttributeOptionLong + ", ";
												else if (lAttributesToAdd[i].PrintOptionShort && !lAttributesToAdd[i].PrintOptionLong)
													_attributesTable.Rows[i].Cells[2].Text += option.AttributeOptionShort + ", ";
												else if (lAttributesToAdd[i].PrintOptionLong && lAttributesToAdd[i].PrintOptionLong)
													_attributesTable.Rows[i].Cells[2].Text += option.AttributeOptionLong + ", ";
												else if (_prepareForProtocollView)
													_attributesTable.Rows[i].Cells[2].Text += option.AttributeOptionShort + ", ";
												else
													_attributesTable.Rows[i].Cells[2].Text = string.Empty;
											}
											else
											{
												_attributesTable.Rows[i].Cells[2].Text += option.AttributeOptionShort + ", ";
											}
										}
										else if (_prepareForProtocollView)
										{
											// In protocol view, an id with no matching option
											// prints the placeholder marker instead.
											_attributesTable.Rows[i].Cells[2].Text += "§!Empty|Empty|Empty!§, ";
										}
									}
								}
								break;

								case AttributeDataType.Text:
								case AttributeDataType.MultipleLines:
								case AttributeDataType.Hyperlink:
								case AttributeDataType.Email:
								{
									// A null value is replaced with an empty string on the data
									// object itself, not only in the printed text.
									if (att.Value == null)
										att.Value = string.Empty;
									_attributesTable.Rows[i].Cells[2].Text += att.Value.ToString() + ", ";
								}
								break;

								case AttributeDataType.Boolean:
								{
									bool lResult;
									// Strings that do not parse as a boolean add nothing; the
									// words come from the localized resources for the printing
									// culture.
									if (bool.TryParse(att.Value, out lResult))
										_attributesTable.Rows[i].Cells[2].Text += (lResult ? ProLocalization.resMan.GetString("True", _setting.CultureInfoForPrinting) : ProLocalization.resMan.GetString("False", _setting.CultureInfoForPrinting)) + ", ";
								}
								break;

								case AttributeDataType.Unknown:
								{
									if (!_attributesTable.Rows[i].Cells[2].Multiline)
									{
										_attributesTable.Rows[i].Cells[2].Multiline = true;
									}
									_attributesTable.Rows[i].Cells[2].Text += att.Value + ", ";
								}
								break;

								case AttributeDataType.DateTime:
								{
									DateTime lDate = new DateTime();
									// Parsing uses the current thread culture, while output uses
									// the printing culture's short date pattern; text that does
									// not parse is skipped.
									if (DateTime.TryParse(att.Value, out lDate))
									{
										_attributesTable.Rows[i].Cells[2].Text += lDate.ToString("d", _setting.CultureInfoForPrinting) + ", ";
									}
								}
								break;

								case AttributeDataType.MultilineRTF:
								{
									// Each RTF value becomes a separate rich-text control inside
									// cell 2 instead of adding to its Text; because the row height
									// is set from each control in turn, the last one added decides
									// it.
									XRRichText lRichText = new XRRichText();
									lRichText.Rtf = att.Value;
									lRichText.Location = new Point(0, 0);
									_attributesTable.Rows[i].Cells[2].Controls.Add(lRichText);

									_attributesTable.Rows[i].HeightF = lRichText.Size.Height;
									_attributesTable.Rows[i].Cells[2].Size = lRichText.Size;
								}
								break;
							}
						}

						if (!string.IsNullOrEmpty(_attributesTable.Rows[i].Cells[2].Text))
						{
							// Any non-empty cell 2 text at this point ends with the two-character
							// separator appended above, so "A, B, " becomes "A, B".
							_attributesTable.Rows[i].Cells[2].Text = _attributesTable.Rows[i].Cells[2].Text.Substring(0, _attributesTable.Rows[i].Cells[2].Text.Length - 2);
						}
					}

					Detail.Controls.Add(_attributesTable);
					// Sizing is deferred to the table's own BeforePrint; Dispose detaches this
					// handler from the table stored in _attributesTable.
					_attributesTable.BeforePrint += new BeforePrintEventHandler(AttributesTable_BeforePrint);
				}
				catch (Exception ex)
				{
					// Logs the collection type and parent id, then rethrows so the failure still
					// reaches the print pipeline.
					_environment.Log(Log.ErrorLogLevel.Error, this, "AttributeType: " + _attributeType.ToString() + ", ID: " + _parentControlId.ToString() + "; ERROR while trying to print Attributes", ex);
					throw;
				}
			}
		}


		/// <summary>
		/// A null row or a row of any other type leaves _parentControlId at -1, while
		/// _attributeValues and _attributeType keep their values from the previous row.
		/// </summary>
		private void SetCollectionType(object aCurrentControl)
		{
			_parentControlId = -1;

			object lCurrentRow = MasterReport.GetCurrentRow();

			if (lCurrentRow != null)
			{
				// Exact type comparison, so a subclass of ReportItem or TaskItem is not
				// recognised.
				if (lCurrentRow.GetType() == typeof(ReportItem))
				{
					_attributeType = AttributeValueCollectionType.ReportItem;

					// Protocol view keeps all report item values; otherwise, and always for task
					// items, only values whose attribute has at least one print flag set are kept.
					if (_prepareForProtocollView)
					{
						_attributeValues = ((ReportItem)lCurrentRow).ReportItemAttributeValues;
					}
					else
					{
						_attributeValues = ((ReportItem)lCurrentRow).ReportItemAttributeValues
							.Where(s => s.Attribute.PrintAttributeLong || s.Attribute.PrintAttributeShort || s.Attribute.PrintOptionLong || s.Attribute.PrintOptionShort)
						;
					}

					_parentControlId = ((ReportItem)lCurrentRow).ReportItemID;
				}
				else if (lCurrentRow.GetType() == typeof(TaskItem))
				{
					_attributeType = AttributeValueCollectionType.TaskItem;
					_attributeValues = ((TaskItem)lCurrentRow).TaskItemAttributeValues
						.Where(s => s.Attribute.PrintAttributeLong || s.Attribute.PrintAttributeShort || s.Attribute.PrintOptionLong || s.Attribute.PrintOptionShort)
					;

					_parentControlId = ((TaskItem)lCurrentRow).TaskItemID;
				}
			}
		}


		private void AttributesTable_BeforePrint(object sender, CancelEventArgs e)
		{

			XRTable lTableAttributes = (XRTable)sender;
			// Padding is cleared before AdjustSize so the size is computed without it, then the
			// width is forced back to the content width.
			lTableAttributes.Padding = new PaddingInfo();
			lTableAttributes.AdjustSize();
			lTableAttributes.WidthF = _reportPageContentWidth;

			// Uses the setting's text font at 8 points, or the template's default font at the same
			// size when a non-default template chain was supplied.
			Font lFont = CacheManager.CheckFontCache(_setting.Font_TextAndHeader_FontName, 8f, false, false, false, false, 1);

			if ((_templateReportItemChain != null) && !_templateReportItemChain.DefaultTemplate)
			{
				lFont = CacheManager.CheckFontCache(_templateReportItemChain.DefaultFontName, 8f, false, false, false, false, 1);
			}

			lTableAttributes.Font = (DevExpress.Drawing.DXFont)lFont;

			SizeF lLeftColumnSize = new SizeF(0f, 0f);
			// Labels are measured against half the space to the right of the heading column, for
			// example (1010 - 290) / 2 = 360; Convert.ToInt32 rounds halves to even.
			int lRightMaxColumnWidthPixels = Convert.ToInt32((_reportPageContentWidth - _tableContentStart) / 2);

			if ((_attributeValues != null) && _attributeValues.Any())
			{
				// Cell 1 takes the width of the widest measured label, so the right-aligned labels
				// line up against the values.
				foreach (XRTableRow row in lTableAttributes.Rows)
				{
					SizeF lSizeRow = PrintingStaticMethods.MeasureStringForPrint(_environment, row.Cells[1].Text, (Font)lTableAttributes.Font, this.ReportUnit, lRightMaxColumnWidthPixels);
					if (lSizeRow.Width > lLeftColumnSize.Width)
						lLeftColumnSize = lSizeRow;
				}

				// Only row 0 gets the localized heading; the other rows keep an empty cell 0 of
				// the same width, which indents their labels.
				lTableAttributes.Rows[0].Cells[0].Text = ProLocalization.resMan.GetString("Attributes", _setting.CultureInfoForPrinting) + ":";
				lTableAttributes.Rows[0].Cells[0].TextAlignment = TextAlignment.TopRight;

				foreach (XRTableRow row in lTableAttributes.Rows)
				{
					row.Cells[0].WidthF = _tableContentStart;
					// PaddingInfo takes left, right, top and bottom: right padding is removed from
					// cell 0 here, and left padding from cell 2 below, so neighbouring cells sit
					// close together.
					row.Cells[0].Padding = new PaddingInfo(
						row.Cells[0].Padding.Left,
						0,
						row.Cells[0].Padding.Top,
						row.Cells[0].Padding.Bottom,
						row.Cells[0].Padding.Dpi
					);

					row.Cells[1].WidthF = lLeftColumnSize.Width;

					row.Cells[2].Padding = new PaddingInfo(
						0,
						row.Cells[2].Padding.Right,
						row.Cells[2].Padding.Top,
						row.Cells[2].Padding.Bottom,
						row.Cells[2].Padding.Dpi
					);
				}
			}
			else if (_prepareForProtocollView && _showEmptyAttributes)
			{
				// Empty protocol layout gets the same heading and first-column widths, with no
				// label measurement.
				lTableAttributes.Rows[0].Cells[0].Text = ProLocalization.resMan.GetString("Attributes", _setting.CultureInfoForPrinting) + ":";
				lTableAttributes.Rows[0].Cells[0].TextAlignment = TextAlignment.TopRight;

				foreach (XRTableRow row in lTableAttributes.Rows)
				{
					row.Cells[0].WidthF = _tableContentStart;
					row.Cells[0].Padding = new PaddingInfo(
						row.Cells[0].Padding.Left,
						0,
						row.Cells[0].Padding.Top,
						row.Cells[0].Padding.Bottom,
						row.Cells[0].Padding.Dpi
					);

					row.Cells[1].WidthF = lLeftColumnSize.Width;

				}

			}

		}


		protected override void Dispose(bool disposing)
		{
			// Drops references to row data and settings, and unhooks the table handler before the
			// components and base report are disposed.
			_attributeValues = null;
			_setting = null;
			_templateReportItemChain = null;
			if (_attributesTable != null)
				_attributesTable.BeforePrint -= new BeforePrintEventHandler(AttributesTable_BeforePrint);
			if (disposing && (components != null))
			{
				components.Dispose();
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
			// SubReport_Attributes
			//
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
			this.Detail,
			this.TopMargin,
			this.BottomMargin});
			Dpi = 254F;
			this.Margins = new DevExpress.Drawing.DXMargins(0f, 0f, 0f, 0f);
			this.PageHeight = 100;
			this.PageWidth = 1758;
			this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
			this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
			this.SnapGridSize = 25F;
			this.Version = "18.1";
			this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_Attributes_BeforePrint);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion
	}
}
