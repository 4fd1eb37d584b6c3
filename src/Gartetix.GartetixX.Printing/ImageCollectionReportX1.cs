/*
 * Builds a printable report of one image collection: each image, its formatted attributes and its
 * rich-text attributes, exported to a PDF file the user picks. The constructor first loads the
 * images through Entity Framework into three linked DataTables, sorted by the "Raumnummer"
 * attribute when one exists. Only if that load succeeds does it show the save dialog, which binds
 * the DataSet to the outer detail band. The caller then reads createReportSuccessful and calls
 * ExportReport, which writes the PDF on the UI thread and opens it. While the report prints, the
 * picture box handler goes back to the database for each image row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using Image = Gartetix.GartetixX.Data.Image;

namespace Gartetix.GartetixX.Printing
{
    /// <summary>
    /// Report listing the images of an image collection together with their attributes.
    /// </summary>
    public class ImageCollectionReportX1 : XtraReport
    {
        #region field
        /// <summary>
        /// Set to true only as the last step of a CreateReportTable run that threw nothing; the
        /// constructor opens the save dialog only when it is true.
        /// </summary>
        private bool loadingEntitiesFinished;

        private SaveFileDialog saveFileDialogPDF = new SaveFileDialog();
        /// <summary>
        /// Set only when the user confirms the save dialog; ExportReport writes to this path, so it
        /// must be called after that.
        /// </summary>
        private string PdfFilePath;
        /// <summary>
        /// Callers read this flag. FillReportFields sets it to true when binding works. It is false
        /// when the chosen file is locked or binding fails, and it keeps its default of false if
        /// the dialog is cancelled or loading failed.
        /// </summary>
        public bool createReportSuccessful;

        // too long fillings from bin file -> loading all images to a image list before creating the report , for speed increasement
        List<Image> ImageList = new List<Image>();
        private List<string> _tempFileList = new List<string>();

        /// <summary>
        /// Gets its three tables and two relations at the end of CreateReportTable and is then
        /// bound to DetailReport by FillReportFields.
        /// </summary>
        DataSet dataSetForReport = new DataSet();
        /// <summary>
        /// Added to the DataSet first without a name, so the DataSet names it "Table1", the name
        /// the designer bindings use.
        /// </summary>
        DataTable imageTable = new DataTable();
        DataTable attributeTable = new DataTable();
        DataTable richTextTable = new DataTable();
        /// <summary>
        /// Used as the default file name in the save dialog, so it must be set before
        /// ShowFileDialog runs.
        /// </summary>
        string _imageCollectionName;

        #endregion

        #region Constructor

        /// <summary>
        /// Initiating the report and casting all parameters there
        /// </summary>
        /// <param name="aImageIdList"></param>
        /// <param name="aImageCollection"></param>
        /// <param name="aAttributeList"></param>
        public ImageCollectionReportX1(List<Int32> aImageIdList, ImageCollection aImageCollection, List<Gartetix.GartetixX.Data.Attribute> aAttributeList)
        {
            // Controls must exist before their texts are set below.
            InitializeComponent();
            // Runs before the collection name is stored, so any exception from it is logged inside
            // it and the constructor goes on.
            CreateReportTable(aImageIdList, aImageCollection, aAttributeList);
            _imageCollectionName = aImageCollection.CollectionLong;
            xrLabel3.Text = ProLocalization.resMan.GetString("Attributes");
            xrPageInfo1.Format = ProLocalization.resMan.GetString("ImagePrintPage");
            // A failed load leaves this false, so no dialog appears and createReportSuccessful
            // stays false.
            if (loadingEntitiesFinished)
            {
                ShowFileDialog();
            }
        }

        #endregion

        #region private Methods
        /// <summary>
        /// Loads the images, sorts them, and fills the image, attribute and rich-text tables row by
        /// row, then links them by ImageId. Any exception is logged and leaves the report unloaded.
        /// </summary>
        private void CreateReportTable(List<Int32> aImageIdList, ImageCollection aImageCollection, List<Gartetix.GartetixX.Data.Attribute> aAttributeList)
        {
            // The context lives only for this method. Include pulls each image's attribute values
            // and their Attribute in the same query.
            using (Entities context = CurrentState.GetDefaultEntities(disableProxyCreation: false))
            {
                try
                {
                    // getting the ImageAttributeValues here to get them in 1 call (not with every image)
                    if (aImageIdList.Count > 0)
                    {
                        // Ids that are deleted or belong to another collection are dropped, so the
                        // report can hold fewer images than ids passed.
                        ImageList.AddRange(context.Images.Where(i => aImageIdList.Contains(i.ImageID) && !i.IsDeleted
                         && i.ImageCollectionID == aImageCollection.ImageCollectionID)
                       .Include("ImageAttributeValues.Attribute").ToList());
                    }
                    else
                    {
                        // An empty id list means every non-deleted image of the collection.
                        ImageList.AddRange(context.Images.Where(i => !i.IsDeleted
                         && i.ImageCollectionID == aImageCollection.ImageCollectionID)
                       .Include("ImageAttributeValues.Attribute").ToList());
                    }

                    attributeTable.Columns.Add("ImageId", typeof(int));
                    attributeTable.Columns.Add("AttributeName", typeof(string));
                    attributeTable.Columns.Add("AttributeValue", typeof(string));

                    richTextTable.Columns.Add("ImageId", typeof(Int32));
                    richTextTable.Columns.Add("AttributeName", typeof(string));
                    richTextTable.Columns.Add("AttributeValue", typeof(string));

                    imageTable.Columns.Add("ImageId", typeof(int));
                    imageTable.Columns.Add("Image", typeof(Bitmap));
                    imageTable.Columns.Add("CollectionNumber", typeof(string));

                    // If no attribute has this name, no sort is done and the images keep the order
                    // the query returned.
                    Gartetix.GartetixX.Data.Attribute lRaumnummerAttribut = context.Attributes.FirstOrDefault(a => a.AttributeLong == "Raumnummer");

                    if (lRaumnummerAttribut != null)
                    {
                        // if attribute Raumnummer is there, all options are loaded for sorting the images
                        List<AttributeOption> lRaumnummerOptionsList = null;
                        AttributeDataType lRaumnummerAttributeType = lRaumnummerAttribut.AttributeDataType;
                        Int32 lRaumnummerAttributeId = lRaumnummerAttribut.AttributeID;

                        switch (lRaumnummerAttributeType)
                        {
                            case AttributeDataType.OptionList:
                            case AttributeDataType.MultiOptionList:
                            case AttributeDataType.Table:
                                // Options are loaded once here so the sort comparison does not
                                // query the database for each pair.
                                lRaumnummerOptionsList = context.AttributeOptions.Where(att => !att.IsDeleted && att.AttributeID == lRaumnummerAttributeId).ToList();
                                break;
                        }

                        // Orders by the Raumnummer text with string CompareTo, then by ImageNumber
                        // on ties. For example, "A12" sorts before "A3" because '1' < '3'. Images
                        // without a matching value or option keep the placeholder and sort after
                        // real values.
                        ImageList.Sort(delegate (Image aImage1, Image aImage2)
                        {
                            String lValueAttribute1String = "ZZZZZZZZZZZZ"; //Placeholder, in der Attribut nicht gefunden wird, steht hier der String, damit dies als letztes ausgegeben wird
                            String lValueAttribute2String = "ZZZZZZZZZZZZ"; //Placeholder, in der Attribut nicht gefunden wird, steht hier der String, damit dies als letztes ausgegeben wird
                            ImageAttributeValue lValueAttribute1 = aImage1.ImageAttributeValues.FirstOrDefault(a => a.AttributeID == lRaumnummerAttributeId);
                            ImageAttributeValue lValueAttribute2 = aImage2.ImageAttributeValues.FirstOrDefault(a => a.AttributeID == lRaumnummerAttributeId);

                            switch (lRaumnummerAttributeType)
                            {
                                case AttributeDataType.OptionList:
                                case AttributeDataType.MultiOptionList:
                                case AttributeDataType.Table:
                                    if (lValueAttribute1 != null)
                                        lValueAttribute1String = lRaumnummerOptionsList.FirstOrDefault(o => o.AttributeOptionID == lValueAttribute1.AttributeOptionID || o.AttributeOptionID.ToString() == lValueAttribute1.Value)?.AttributeOptionComplete ?? lValueAttribute1String;
                                    if (lValueAttribute2 != null)
                                        lValueAttribute2String = lRaumnummerOptionsList.FirstOrDefault(o => o.AttributeOptionID == lValueAttribute2.AttributeOptionID || o.AttributeOptionID.ToString() == lValueAttribute2.Value)?.AttributeOptionComplete ?? lValueAttribute2String;
                                    break;
                                default:
                                    if (lValueAttribute1 != null)
                                        lValueAttribute1String = lValueAttribute1.Value;
                                    if (lValueAttribute2 != null)
                                        lValueAttribute2String = lValueAttribute2.Value;
                                    break;
                            }

                            if (lValueAttribute1String.CompareTo(lValueAttribute2String) == 0)
                                return aImage1.ImageNumber.CompareTo(aImage2.ImageNumber);
                            return lValueAttribute1String.CompareTo(lValueAttribute2String);
                        });
                    }

                    for (int ll = 0; ll < ImageList.Count; ll++)
                    {
                        Image ll_image = ImageList[ll];

                        // Each image's first attribute row is its number, built from two
                        // three-digit parts. For example, SortingNumber 7 and ImageNumber 42 give
                        // "007.042".
                        attributeTable.Rows.Add(new object[] { ll_image.ImageID, "Bildnummer", aImageCollection.SortingNumber.ToString("D3") + "." + ll_image.ImageNumber.ToString("D3") });

                        for (int i_atExist = 0; i_atExist < ll_image.ImageAttributeValues.Count; i_atExist++)
                        {
                            // The collection is copied to a list on each pass only so it can be
                            // indexed.
                            Gartetix.GartetixX.Data.Attribute ll_Att = ll_image.ImageAttributeValues.ToList()[i_atExist].Attribute;
                            ImageAttributeValue ll_AttVal = ll_image.ImageAttributeValues.ToList()[i_atExist];
                            // A null attribute list prints every attribute; otherwise attributes
                            // not in the list are skipped.
                            if (aAttributeList != null && !aAttributeList.Any(a => a.AttributeID == ll_Att.AttributeID))
                                continue;
                            String ll_AddToTable = String.Empty;
                            // A Raumnummer row is moved to the front of the table by
                            // AddAttributeToTable, so among its image's rows it comes before the
                            // number row.
                            Boolean ll_AtFirst = ll_Att.AttributeLong == "Raumnummer";
                            switch (ll_Att.AttributeDataType)
                            {
                                case AttributeDataType.OptionList:
                                case AttributeDataType.MultiOptionList:
                                case AttributeDataType.Table:
                                    // The option id and the value are merged and split on ',' and
                                    // ';'. For example, option 12 with value "15, 18" gives
                                    // "12;15, 18", which becomes ["12", "15", "18"].
                                    List<string> ll_OptionIds = (ll_AttVal.AttributeOptionID + ";" + ll_AttVal.Value).Split(',', ';').Select(s => s.Trim()).ToList();
                                    // Queries the non-deleted options of this attribute for every
                                    // value and joins the matching complete texts with ", ". Ids
                                    // with no matching option are left out.
                                    AddAttributeToTable(attributeTable, ll_Att.AttributeLong, string.Join(", ", context.AttributeOptions.Where(att => !att.IsDeleted && att.AttributeID == ll_Att.AttributeID).ToList().Where(o => ll_OptionIds.Contains(o.AttributeOptionID.ToString())).Select(o => o.AttributeOptionComplete)), ll_image.ImageID, ll_AtFirst);
                                    break;
                                case AttributeDataType.Richtext:
                                    // Rich text goes to its own table and bypasses
                                    // AddAttributeToTable, so it is never moved to the front and
                                    // is printed by the rich-text band.
                                    richTextTable.Rows.Add(new object[] { ll_AttVal.ImageID, ll_Att.AttributeLong, ll_AttVal.Value });
                                    break;
                                case AttributeDataType.Boolean:
                                    bool ll_bool = false;
                                    // A value that does not parse as a boolean, including an empty
                                    // one, prints as "No".
                                    if (Boolean.TryParse(ll_AttVal.Value, out ll_bool))
                                        ll_AddToTable = ll_bool ? ProLocalization.resMan.GetString("Yes") : ProLocalization.resMan.GetString("No");
                                    else
                                        ll_AddToTable = ProLocalization.resMan.GetString("No");
                                    AddAttributeToTable(attributeTable, ll_Att.AttributeLong, ll_AddToTable, ll_image.ImageID, ll_AtFirst);
                                    break;
                                case AttributeDataType.Date:
                                    // A parsable date is shown in short date form; anything else
                                    // is printed as stored.
                                    AddAttributeToTable(attributeTable, ll_Att.AttributeLong, DateTime.TryParse(ll_AttVal.Value, out DateTime ll_Date) ? ll_Date.ToShortDateString() : ll_AttVal.Value, ll_image.ImageID, ll_AtFirst);
                                    break;
                                default: //Int, decimal, varchar multiline
                                    AddAttributeToTable(attributeTable, ll_Att.AttributeLong, ll_AttVal.Value, ll_image.ImageID, ll_AtFirst);
                                    break;
                            }
                        }

                        // An image with no BinaryImage gets a null bitmap; the picture box handler
                        // then sets a path instead.
                        imageTable.Rows.Add(new object?[] { ll_image.ImageID, ll_image.BinaryImage?.Image, aImageCollection.SortingNumber });
                    }
                    // Adding order sets the default names Table1, Table2 and Table3.
                    dataSetForReport.Tables.Add(imageTable);
                    dataSetForReport.Tables.Add(attributeTable);
                    dataSetForReport.Tables.Add(richTextTable);
                    // The relation names must match the DataMember strings of the nested bands.
                    // They are added after all rows exist, when the constraints check each child
                    // ImageId against the image rows.
                    dataSetForReport.Relations.Add("ImageAttributeValue", imageTable.Columns["ImageId"], attributeTable.Columns["ImageId"]);
                    dataSetForReport.Relations.Add("ImageAttributeValueRichText", imageTable.Columns["ImageId"], richTextTable.Columns["ImageId"]);
                    loadingEntitiesFinished = true;
                }
                catch (Exception ex)
                {
                    ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, this, "CreateReportTable(List<int> aImageIdList, ImageCollection aImageCollection, List<Gartetix.GartetixX.Data.Attribute> aAttributeList)", ex);
                }
            }
        }

        /// <summary>
        /// Helping function for adding attributes to the dataset
        /// </summary>
        /// <param name="aDataTable"></param>
        /// <param name="aName"></param>
        /// <param name="aValue"></param>
        /// <param name="imageID"></param>
        /// <param name="aAtFirst"></param>
        private void AddAttributeToTable(DataTable aDataTable, String aName, String aValue, Int32 imageID, Boolean aAtFirst = false)
        {
            // Columns are set by position, so the target table must have the layout ImageId,
            // AttributeName, AttributeValue.
            DataRow lComplexRow = aDataTable.NewRow();
            lComplexRow[0] = imageID;
            lComplexRow[1] = aName;
            lComplexRow[2] = aValue;
            // InsertAt 0 places the row ahead of every row in the table, across all images; the
            // relation still links it only to its own image.
            if (!aAtFirst)
                aDataTable.Rows.Add(lComplexRow);
            else
                aDataTable.Rows.InsertAt(lComplexRow, 0);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Export attachment report to *.pdf file
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public bool ExportReport(ImageCollectionReportX1 report)
        {
            try
            {
                // The options are changed on the report passed in, not necessarily on this
                // instance.
                PdfExportOptions pdfOptions = report.ExportOptions.Pdf;
                pdfOptions.ConvertImagesToJpeg = true;
                pdfOptions.Compressed = true;
                pdfOptions.ImageQuality = PdfJpegImageQuality.High;
                pdfOptions.NeverEmbeddedFonts = "Courier New";
                // The export runs through the first open form's Invoke, so it runs on that form's
                // UI thread. At least one form must be open, or the exception is logged and false
                // is returned.
                Form lForm = Application.OpenForms[0];
                lForm.Invoke((Action)(() =>
                {
                    report.ExportToPdf(PdfFilePath, pdfOptions);
                }));
                // Opens the written file; failures in StartProcess are swallowed, so they do not
                // change the result.
                StartProcess(PdfFilePath);
                return true;
            }
            catch (Exception exceptionReport)
            {
                ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, this, "ExportReport(ImageCollectionReportX1 report)", exceptionReport);
                return false;
            }
        }

        /// <summary>
        /// Opens save dialog to know where to export the file
        /// </summary>
        private void ShowFileDialog()
        {
            // Both the extension and the filter come from localized resources.
            saveFileDialogPDF.FileName = _imageCollectionName;
            saveFileDialogPDF.DefaultExt = ProLocalization.resMan.GetString("SaveFileDialogAddressExportPdfDefaultExtension");// Default extension is *.pdf
            saveFileDialogPDF.Filter = ProLocalization.resMan.GetString("SaveFileDialogAddressExportPdf");// Filter files by extensions

            // Show save file dialog box
            DialogResult lResult = saveFileDialogPDF.ShowDialog();

            // if OK is pressed
            if (lResult == DialogResult.OK)
            {
                // The path is stored before the checks, so it is set even when export is then
                // refused.
                PdfFilePath = saveFileDialogPDF.FileName;
                // This returns false both for a file held open elsewhere and for a file that does
                // not exist, so File.Exists is needed to tell them apart.
                bool lFileWritable = TryToClosePdfFile(PdfFilePath);
                bool lFileExists = File.Exists(PdfFilePath);

                //file doesn't exist or file was not opened with another program
                if (lFileWritable || !lFileExists)
                {
                    FillReportFields();
                }
                else
                {
                    // The user is told the file cannot be written, and the report stays unbound.
                    MessageBox.Show(ProLocalization.resMan.GetString("NotificCantExportPdf"), ProLocalization.resMan.GetString("Notice"));
                    createReportSuccessful = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Checking if pdf file is opened by another program
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static bool TryToClosePdfFile(string fileName)
        {
            try
            {
                // FileMode.Open with FileShare.None succeeds only if the file exists and no other
                // handle is open on it.
                using (Stream stream = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    stream.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creating optional DetailReports (e.g. Images only in one DetailReport Band are displayed)
        /// </summary>
        public void FillReportFields()
        {
            try
            {
                // DetailReport's DataMember "Table1" selects the image table, and its nested bands
                // follow the two relations.
                this.DetailReport.DataSource = dataSetForReport;
                createReportSuccessful = true;
            }
            catch (Exception exceptionReportFields)
            {
                ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "FillReportFieldsImageCollection", "Error adding datasource to detail report", exceptionReportFields);
                createReportSuccessful = false;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Prepares a process with the report file
        /// </summary>
        /// <param name="path"></param>
        private void StartProcess(string path)
        {
            // Any exception from starting the process, such as a path with no associated program,
            // is caught and ignored.
            Process lProcess = new Process();
            try
            {
                lProcess.StartInfo.FileName = path;
                lProcess.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// No Label (for the attribute) is shown when there is no value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xrRichText1_BeforePrint(object sender, CancelEventArgs e)
        {
            // Cancelling the print hides empty rich-text boxes, so no blank bordered box is
            // printed.
            if (string.IsNullOrWhiteSpace(((XRRichText)sender).Text))
            {
                e.Cancel = true;
            }
        }

        private void xrPictureBoxImage_BeforePrint(object sender, CancelEventArgs e)
        {
            XRPictureBox lPictureBox = (XRPictureBox)sender;
            // Reads the ImageId of the image row that DetailReport is printing, and uses a new
            // context per row.
            Int32 lImageId = Convert.ToInt32(this.DetailReport.GetCurrentColumnValue("ImageId"));

            using (Entities context = CurrentState.GetDefaultEntities(disableProxyCreation: false))
            {
                Image lDatabaseImage = context.Images.FirstOrDefault(i => i.ImageID == lImageId);

                // A positive BinaryImageID keeps the bitmap bound from Table1.Image.
                if (lDatabaseImage.BinaryImageID > 0)
                {
                    return;
                }

                // Without a stored binary, the repository path is used first, then the original
                // path.
                if (!string.IsNullOrEmpty(lDatabaseImage.RepositoryImagePath))
                {
                    lPictureBox.ImageUrl = lDatabaseImage.RepositoryImagePath;
                    return;
                }

                lPictureBox.ImageUrl = lDatabaseImage.OriginalImagePath;
            }
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when set; the report's own teardown is left to the base
            // class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageCollectionReportX1));
            xrPictureBoxImage = new XRPictureBox();
            OddStyle = new XRControlStyle();
            TableHeader = new XRControlStyle();
            BottomMargin = new BottomMarginBand();
            TopMargin = new TopMarginBand();
            GroupHeader = new XRControlStyle();
            Detail = new DetailBand();
            EvenStyle = new XRControlStyle();
            ReportHeading = new XRControlStyle();
            DetailReport = new DetailReportBand();
            Detail1 = new DetailBand();
            xrLabel3 = new XRLabel();
            DetailReport1 = new DetailReportBand();
            Detail2 = new DetailBand();
            xrRichText1 = new XRRichText();
            ReportFooter = new ReportFooterBand();
            xrLabel2 = new XRLabel();
            DetailReport2 = new DetailReportBand();
            Detail3 = new DetailBand();
            xrTable1 = new XRTable();
            xrTableRow1 = new XRTableRow();
            xrTableCell1 = new XRTableCell();
            xrTableCell2 = new XRTableCell();
            PageHeader = new PageHeaderBand();
            xrLabel1 = new XRLabel();
            PageFooter = new PageFooterBand();
            xrPageInfo1 = new XRPageInfo();
            xrLabel4 = new XRLabel();
            ((ISupportInitialize) xrRichText1).BeginInit();
            ((ISupportInitialize) xrTable1).BeginInit();
            ((ISupportInitialize) this).BeginInit();
            // 
            // xrPictureBoxImage
            // 
            xrPictureBoxImage.BackColor = Color.Gainsboro;
            xrPictureBoxImage.BorderColor = Color.Silver;
            xrPictureBoxImage.Borders = BorderSide.All;
            xrPictureBoxImage.DataBindings.AddRange(new XRBinding[] { new XRBinding("Image", null, "Table1.Image") });
            xrPictureBoxImage.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrPictureBoxImage.Name = "xrPictureBoxImage";
            xrPictureBoxImage.Padding = new PaddingInfo(0, 5, 0, 0, 100F);
            xrPictureBoxImage.SizeF = new SizeF(774F, 482.2917F);
            xrPictureBoxImage.Sizing = ImageSizeMode.Squeeze;
            xrPictureBoxImage.StylePriority.UseBackColor = false;
            xrPictureBoxImage.StylePriority.UseBorderColor = false;
            xrPictureBoxImage.StylePriority.UseBorders = false;
            xrPictureBoxImage.StylePriority.UsePadding = false;
            xrPictureBoxImage.BeforePrint += xrPictureBoxImage_BeforePrint;
            // 
            // OddStyle
            // 
            OddStyle.Font = new DevExpress.Drawing.DXFont("Segoe UI", 11.25F);
            OddStyle.ForeColor = Color.FromArgb(89, 18, 1);
            OddStyle.Name = "OddStyle";
            OddStyle.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // TableHeader
            // 
            TableHeader.BackColor = Color.FromArgb(191, 167, 137);
            TableHeader.Font = new DevExpress.Drawing.DXFont("Bernard MT Condensed", 20.25F);
            TableHeader.ForeColor = Color.FromArgb(89, 18, 1);
            TableHeader.Name = "TableHeader";
            TableHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // BottomMargin
            // 
            BottomMargin.BackColor = Color.Transparent;
            BottomMargin.HeightF = 0F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            BottomMargin.StylePriority.UseBackColor = false;
            BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            TopMargin.HeightF = 0F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // GroupHeader
            // 
            GroupHeader.Font = new DevExpress.Drawing.DXFont("Bernard MT Condensed", 15.75F);
            GroupHeader.ForeColor = Color.FromArgb(166, 67, 32);
            GroupHeader.Name = "GroupHeader";
            // 
            // Detail
            // 
            Detail.HeightF = 0F;
            Detail.KeepTogetherWithDetailReports = true;
            Detail.Name = "Detail";
            Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // EvenStyle
            // 
            EvenStyle.BackColor = Color.FromArgb(211, 217, 207);
            EvenStyle.Font = new DevExpress.Drawing.DXFont("Segoe UI", 11.25F);
            EvenStyle.ForeColor = Color.FromArgb(89, 18, 1);
            EvenStyle.Name = "EvenStyle";
            EvenStyle.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // ReportHeading
            // 
            ReportHeading.Font = new DevExpress.Drawing.DXFont("Bernard MT Condensed", 36F, DevExpress.Drawing.DXFontStyle.Bold);
            ReportHeading.ForeColor = Color.FromArgb(112, 135, 153);
            ReportHeading.Name = "ReportHeading";
            ReportHeading.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // DetailReport
            // 
            DetailReport.Bands.AddRange(new Band[] { Detail1, DetailReport1, DetailReport2 });
            DetailReport.DataMember = "Table1";
            DetailReport.Level = 0;
            DetailReport.Name = "DetailReport";
            DetailReport.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            DetailReport.PageBreak = PageBreak.BeforeBand;
            // 
            // Detail1
            // 
            Detail1.Controls.AddRange(new XRControl[] { xrLabel3, xrPictureBoxImage });
            Detail1.HeightF = 516.75F;
            Detail1.KeepTogether = true;
            Detail1.KeepTogetherWithDetailReports = true;
            Detail1.MultiColumn.ColumnWidth = 400F;
            Detail1.MultiColumn.Mode = MultiColumnMode.UseColumnCount;
            Detail1.Name = "Detail1";
            // 
            // xrLabel3
            // 
            xrLabel3.BackColor = Color.FromArgb(53, 129, 204);
            xrLabel3.BorderColor = Color.LightGray;
            xrLabel3.Borders = BorderSide.None;
            xrLabel3.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte) (0))) });
            xrLabel3.ForeColor = Color.White;
            xrLabel3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 493.75F);
            xrLabel3.Name = "xrLabel3";
            xrLabel3.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel3.SizeF = new SizeF(774.0001F, 23F);
            xrLabel3.StylePriority.UseBackColor = false;
            xrLabel3.StylePriority.UseBorderColor = false;
            xrLabel3.StylePriority.UseBorders = false;
            xrLabel3.StylePriority.UseFont = false;
            xrLabel3.StylePriority.UseForeColor = false;
            xrLabel3.StylePriority.UseTextAlignment = false;
            xrLabel3.Text = "Attributes";
            xrLabel3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // DetailReport1
            // 
            DetailReport1.Bands.AddRange(new Band[] { Detail2, ReportFooter });
            DetailReport1.DataMember = "Table1.ImageAttributeValueRichText";
            DetailReport1.Level = 1;
            DetailReport1.Name = "DetailReport1";
            // 
            // Detail2
            // 
            Detail2.Controls.AddRange(new XRControl[] { xrRichText1 });
            Detail2.HeightF = 40.29163F;
            Detail2.Name = "Detail2";
            // 
            // xrRichText1
            // 
            xrRichText1.BorderColor = Color.Silver;
            xrRichText1.Borders = BorderSide.All;
            xrRichText1.DataBindings.AddRange(new XRBinding[] { new XRBinding("Rtf", null, "Table1.ImageAttributeValueRichText.AttributeValue") });
            xrRichText1.Font = new DevExpress.Drawing.DXFont("Calibri", 11.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte) (0))) });
            xrRichText1.ForeColor = Color.FromArgb(64, 64, 64);
            xrRichText1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 4.999987F);
            xrRichText1.Name = "xrRichText1";
            xrRichText1.Padding = new PaddingInfo(5, 5, 5, 5, 100F);
            xrRichText1.SerializableRtfString = resources.GetString("xrRichText1.SerializableRtfString");
            xrRichText1.SizeF = new SizeF(774F, 35.29164F);
            xrRichText1.StylePriority.UseBorderColor = false;
            xrRichText1.StylePriority.UseBorders = false;
            xrRichText1.StylePriority.UseFont = false;
            xrRichText1.StylePriority.UseForeColor = false;
            xrRichText1.StylePriority.UsePadding = false;
            xrRichText1.BeforePrint += xrRichText1_BeforePrint;
            // 
            // ReportFooter
            // 
            ReportFooter.Controls.AddRange(new XRControl[] { xrLabel2 });
            ReportFooter.HeightF = 15.625F;
            ReportFooter.Name = "ReportFooter";
            // 
            // xrLabel2
            // 
            xrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabel2.Name = "xrLabel2";
            xrLabel2.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel2.SizeF = new SizeF(100F, 15F);
            // 
            // DetailReport2
            // 
            DetailReport2.Bands.AddRange(new Band[] { Detail3 });
            DetailReport2.DataMember = "Table1.ImageAttributeValue";
            DetailReport2.Level = 0;
            DetailReport2.Name = "DetailReport2";
            // 
            // Detail3
            // 
            Detail3.Controls.AddRange(new XRControl[] { xrTable1 });
            Detail3.HeightF = 25F;
            Detail3.MultiColumn.Mode = MultiColumnMode.UseColumnCount;
            Detail3.Name = "Detail3";
            // 
            // xrTable1
            // 
            xrTable1.BorderColor = Color.Silver;
            xrTable1.Font = new DevExpress.Drawing.DXFont("Calibri", 11.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte) (0))) });
            xrTable1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable1.Name = "xrTable1";
            xrTable1.Padding = new PaddingInfo(5, 0, 0, 0, 100F);
            xrTable1.Rows.AddRange(new XRTableRow[] { xrTableRow1 });
            xrTable1.SizeF = new SizeF(774.0001F, 25F);
            xrTable1.StylePriority.UseBorderColor = false;
            xrTable1.StylePriority.UseFont = false;
            xrTable1.StylePriority.UsePadding = false;
            // 
            // xrTableRow1
            // 
            xrTableRow1.Cells.AddRange(new XRTableCell[] { xrTableCell1, xrTableCell2 });
            xrTableRow1.Name = "xrTableRow1";
            xrTableRow1.Weight = 1D;
            // 
            // xrTableCell1
            // 
            xrTableCell1.Borders = BorderSide.Left | BorderSide.Bottom;
            xrTableCell1.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Table1.ImageAttributeValue.AttributeName") });
            xrTableCell1.Name = "xrTableCell1";
            xrTableCell1.StylePriority.UseBorders = false;
            xrTableCell1.StylePriority.UseTextAlignment = false;
            xrTableCell1.Text = "xrTableCell1";
            xrTableCell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell1.Weight = 0.51917312188357961D;
            // 
            // xrTableCell2
            // 
            xrTableCell2.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
            xrTableCell2.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Table1.ImageAttributeValue.AttributeValue") });
            xrTableCell2.Name = "xrTableCell2";
            xrTableCell2.StylePriority.UseBorders = false;
            xrTableCell2.StylePriority.UseTextAlignment = false;
            xrTableCell2.Text = "xrTableCell2";
            xrTableCell2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell2.Weight = 1.4808270358300024D;
            // 
            // PageHeader
            // 
            PageHeader.Controls.AddRange(new XRControl[] { xrLabel1 });
            PageHeader.HeightF = 17.08333F;
            PageHeader.Name = "PageHeader";
            // 
            // xrLabel1
            // 
            xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabel1.Name = "xrLabel1";
            xrLabel1.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel1.SizeF = new SizeF(774F, 17.08333F);
            // 
            // PageFooter
            // 
            PageFooter.Controls.AddRange(new XRControl[] { xrPageInfo1, xrLabel4 });
            PageFooter.HeightF = 23F;
            PageFooter.Name = "PageFooter";
            // 
            // xrPageInfo1
            // 
            xrPageInfo1.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte) (0))) });
            xrPageInfo1.Format = "Page {0}/{1}";
            xrPageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(674.0001F, 0F);
            xrPageInfo1.Name = "xrPageInfo1";
            xrPageInfo1.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrPageInfo1.SizeF = new SizeF(99.99994F, 23F);
            xrPageInfo1.StylePriority.UseFont = false;
            xrPageInfo1.StylePriority.UseTextAlignment = false;
            xrPageInfo1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // xrLabel4
            // 
            xrLabel4.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte) (0))) });
            xrLabel4.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabel4.Name = "xrLabel4";
            xrLabel4.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel4.SizeF = new SizeF(181.25F, 23F);
            xrLabel4.StylePriority.UseFont = false;
            xrLabel4.StylePriority.UseTextAlignment = false;
            xrLabel4.Text = "GartetixX: FotoDoc";
            xrLabel4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // ImageCollectionReportX1
            // 
            Bands.AddRange(new Band[] { Detail, TopMargin, BottomMargin, DetailReport, PageHeader, PageFooter });
            DataMember = "Categories";
            DataSourceSchema = resources.GetString("$this.DataSourceSchema");
            Margins = new DevExpress.Drawing.DXMargins(26F, 27F, 0F, 0F);
            PageHeight = 1169;
            PageWidth = 827;
            PaperKind = PaperKind.A4;
            StyleSheet.AddRange(new XRControlStyle[] { GroupHeader, ReportHeading, TableHeader, EvenStyle, OddStyle });
            Version = "15.1";
            ((ISupportInitialize) xrRichText1).EndInit();
            ((ISupportInitialize) xrTable1).EndInit();
            ((ISupportInitialize) this).EndInit();
        }

        private System.ComponentModel.IContainer components;
        private XRPictureBox xrPictureBoxImage;
        private XRControlStyle OddStyle;
        private XRControlStyle TableHeader;
        private BottomMarginBand BottomMargin;
        private TopMarginBand TopMargin;
        private XRControlStyle GroupHeader;
        private DetailBand Detail;
        private XRControlStyle EvenStyle;
        private XRControlStyle ReportHeading;
        /// <summary>
        /// The outer band bound to Table1. FillReportFields sets its source, and the picture box
        /// handler reads the current ImageId from it.
        /// </summary>
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        private PageHeaderBand PageHeader;
        private XRLabel xrLabel1;
        private XRLabel xrLabel3;
        private XRLabel xrLabel2;
        /// <summary>
        /// The nested band that follows the ImageAttributeValueRichText relation, with one
        /// rich-text box per rich-text row.
        /// </summary>
        private DetailReportBand DetailReport1;
        private DetailBand Detail2;
        private XRRichText xrRichText1;
        private ReportFooterBand ReportFooter;
        private PageFooterBand PageFooter;
        private XRPageInfo xrPageInfo1;
        private XRLabel xrLabel4;
        /// <summary>
        /// The nested band that follows the ImageAttributeValue relation, printing one name and
        /// value row per attribute row.
        /// </summary>
        private DetailReportBand DetailReport2;
        private DetailBand Detail3;
        private XRTable xrTable1;
        private XRTableRow xrTableRow1;
        private XRTableCell xrTableCell1;
        private XRTableCell xrTableCell2;

        #endregion
    }
}
