namespace Gartetix.GartetixX.Printing
{
    partial class XtraReportExportPdfProject
    {
        private System.ComponentModel.IContainer components = null;

        #region Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XtraReportExportPdfProject));
            this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabelAddressbookProject = new DevExpress.XtraReports.UI.XRLabel();
            this.xrRichTextFilter = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelProjectName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelProjectNameLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabelGewerkeTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.xrRichText1 = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabel31 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel30 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel29 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel28 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel27 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel26 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel23 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel22 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel21 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel18 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelCompany = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelUrl = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEMail = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelFax = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPhone2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPhoneMain = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel7 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel6 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabelEmployeeFunction = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEmployeeDepartment = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel4 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel5 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPhoneMainEmp = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPhone2Emp = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelFaxEmp = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEMailEmp = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelPerson = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEmployeeShort = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel24 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel25 = new DevExpress.XtraReports.UI.XRLabel();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.xrSubreportPageHeader = new DevExpress.XtraReports.UI.XRSubreport();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.xrSubreportPageFooter = new DevExpress.XtraReports.UI.XRSubreport();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // topMarginBand1
            // 
            this.topMarginBand1.Dpi = 254F;
            this.topMarginBand1.HeightF = 127F;
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelAddressbookProject,
            this.xrRichTextFilter,
            this.xrLabelProjectName,
            this.xrLabelProjectNameLabel});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 237.9264F;
            this.Detail.Name = "Detail";
            // 
            // xrLabelAddressbookProject
            // 
            this.xrLabelAddressbookProject.Dpi = 254F;
            this.xrLabelAddressbookProject.Font = new DevExpress.Drawing.DXFont("Tahoma", 15.75F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrLabelAddressbookProject.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLabelAddressbookProject.Name = "xrLabelAddressbookProject";
            this.xrLabelAddressbookProject.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelAddressbookProject.SizeF = new System.Drawing.SizeF(1760F, 58.42F);
            this.xrLabelAddressbookProject.StylePriority.UseFont = false;
            this.xrLabelAddressbookProject.Text = "Project Addressbook";
            // 
            // xrRichTextFilter
            // 
            this.xrRichTextFilter.CanShrink = true;
            this.xrRichTextFilter.Dpi = 254F;
            this.xrRichTextFilter.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrRichTextFilter.LocationFloat = new DevExpress.Utils.PointFloat(8.074442E-05F, 79.49406F);
            this.xrRichTextFilter.Name = "xrRichTextFilter";
            this.xrRichTextFilter.SerializableRtfString = resources.GetString("xrRichTextFilter.SerializableRtfString");
            this.xrRichTextFilter.SizeF = new System.Drawing.SizeF(1760F, 58.4199F);
            // 
            // xrLabelProjectName
            // 
            this.xrLabelProjectName.Dpi = 254F;
            this.xrLabelProjectName.Font = new DevExpress.Drawing.DXFont("Tahoma", 11.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrLabelProjectName.LocationFloat = new DevExpress.Utils.PointFloat(211.6581F, 161.7264F);
            this.xrLabelProjectName.Name = "xrLabelProjectName";
            this.xrLabelProjectName.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelProjectName.SizeF = new System.Drawing.SizeF(1548.342F, 50.80003F);
            this.xrLabelProjectName.StylePriority.UseFont = false;
            // 
            // xrLabelProjectNameLabel
            // 
            this.xrLabelProjectNameLabel.Dpi = 254F;
            this.xrLabelProjectNameLabel.Font = new DevExpress.Drawing.DXFont("Tahoma", 11.25F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrLabelProjectNameLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 161.7264F);
            this.xrLabelProjectNameLabel.Name = "xrLabelProjectNameLabel";
            this.xrLabelProjectNameLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelProjectNameLabel.SizeF = new System.Drawing.SizeF(211.6582F, 50.80002F);
            this.xrLabelProjectNameLabel.StylePriority.UseFont = false;
            this.xrLabelProjectNameLabel.Text = "Project:";
            // 
            // bottomMarginBand1
            // 
            this.bottomMarginBand1.Dpi = 254F;
            this.bottomMarginBand1.HeightF = 84F;
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1,
            this.DetailReport1});
            this.DetailReport.DataMember = "dataTableComp";
            this.DetailReport.Dpi = 254F;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelGewerkeTitle,
            this.xrRichText1,
            this.xrLabel31,
            this.xrLabel30,
            this.xrLabel29,
            this.xrLabel28,
            this.xrLabel27,
            this.xrLabel26,
            this.xrLabel23,
            this.xrLabel22,
            this.xrLabel21,
            this.xrLabel18,
            this.xrLabelCompany,
            this.xrLine1,
            this.xrLabelUrl,
            this.xrLabelEMail,
            this.xrLabelFax,
            this.xrLabelPhone2,
            this.xrLabelPhoneMain,
            this.xrLabel7,
            this.xrLabel6,
            this.xrLabel1});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 187.9601F;
            this.Detail1.KeepTogether = true;
            this.Detail1.Name = "Detail1";
            // 
            // xrLabelGewerkeTitle
            // 
            this.xrLabelGewerkeTitle.Dpi = 254F;
            this.xrLabelGewerkeTitle.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 152.4F);
            this.xrLabelGewerkeTitle.Name = "xrLabelGewerkeTitle";
            this.xrLabelGewerkeTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelGewerkeTitle.SizeF = new System.Drawing.SizeF(259.292F, 25.40001F);
            this.xrLabelGewerkeTitle.Text = "Funktionen :";
            this.xrLabelGewerkeTitle.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelGewerkeTitle_BeforePrint);
            // 
            // xrRichText1
            // 
            this.xrRichText1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Html", null, "dataTableComp.CompanyFunctionsText")});
            this.xrRichText1.Dpi = 254F;
            this.xrRichText1.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrRichText1.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 152.3998F);
            this.xrRichText1.Name = "xrRichText1";
            this.xrRichText1.SerializableRtfString = resources.GetString("xrRichText1.SerializableRtfString");
            this.xrRichText1.SizeF = new System.Drawing.SizeF(607.2694F, 25.40025F);
            // 
            // xrLabel31
            // 
            this.xrLabel31.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel31.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyCountryForDataBinding")});
            this.xrLabel31.Dpi = 254F;
            this.xrLabel31.LocationFloat = new DevExpress.Utils.PointFloat(303.0178F, 127F);
            this.xrLabel31.Name = "xrLabel31";
            this.xrLabel31.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel31.SizeF = new System.Drawing.SizeF(240.7455F, 25.39999F);
            this.xrLabel31.StylePriority.UseBorders = false;
            // 
            // xrLabel30
            // 
            this.xrLabel30.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyStateForDataBinding")});
            this.xrLabel30.Dpi = 254F;
            this.xrLabel30.LocationFloat = new DevExpress.Utils.PointFloat(543.7632F, 127F);
            this.xrLabel30.Name = "xrLabel30";
            this.xrLabel30.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel30.SizeF = new System.Drawing.SizeF(349.6749F, 25.39999F);
            // 
            // xrLabel29
            // 
            this.xrLabel29.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyCountry")});
            this.xrLabel29.Dpi = 254F;
            this.xrLabel29.LocationFloat = new DevExpress.Utils.PointFloat(183.9468F, 127F);
            this.xrLabel29.Name = "xrLabel29";
            this.xrLabel29.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel29.SizeF = new System.Drawing.SizeF(119.071F, 25.39999F);
            // 
            // xrLabel28
            // 
            this.xrLabel28.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyCity")});
            this.xrLabel28.Dpi = 254F;
            this.xrLabel28.LocationFloat = new DevExpress.Utils.PointFloat(336.55F, 101.5999F);
            this.xrLabel28.Name = "xrLabel28";
            this.xrLabel28.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel28.SizeF = new System.Drawing.SizeF(556.8878F, 25.40001F);
            // 
            // xrLabel27
            // 
            this.xrLabel27.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyPostalCode")});
            this.xrLabel27.Dpi = 254F;
            this.xrLabel27.LocationFloat = new DevExpress.Utils.PointFloat(183.9468F, 101.5999F);
            this.xrLabel27.Name = "xrLabel27";
            this.xrLabel27.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel27.SizeF = new System.Drawing.SizeF(150.7998F, 25.40001F);
            this.xrLabel27.Text = "xrLabel27";
            // 
            // xrLabel26
            // 
            this.xrLabel26.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyAddress")});
            this.xrLabel26.Dpi = 254F;
            this.xrLabel26.LocationFloat = new DevExpress.Utils.PointFloat(183.9468F, 76.19997F);
            this.xrLabel26.Name = "xrLabel26";
            this.xrLabel26.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel26.SizeF = new System.Drawing.SizeF(709.4913F, 25.40002F);
            this.xrLabel26.Text = "xrLabel26";
            // 
            // xrLabel23
            // 
            this.xrLabel23.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyHomepage")});
            this.xrLabel23.Dpi = 254F;
            this.xrLabel23.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 126.9998F);
            this.xrLabel23.Name = "xrLabel23";
            this.xrLabel23.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel23.SizeF = new System.Drawing.SizeF(607.2694F, 25.4F);
            this.xrLabel23.Text = "xrLabel23";
            // 
            // xrLabel22
            // 
            this.xrLabel22.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyFax")});
            this.xrLabel22.Dpi = 254F;
            this.xrLabel22.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 76.19997F);
            this.xrLabel22.Name = "xrLabel22";
            this.xrLabel22.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel22.SizeF = new System.Drawing.SizeF(607.2694F, 25.39999F);
            this.xrLabel22.Text = "xrLabel22";
            // 
            // xrLabel21
            // 
            this.xrLabel21.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanySecondaryPhoneNumber")});
            this.xrLabel21.Dpi = 254F;
            this.xrLabel21.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 50.79987F);
            this.xrLabel21.Name = "xrLabel21";
            this.xrLabel21.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel21.SizeF = new System.Drawing.SizeF(607.2694F, 25.40001F);
            this.xrLabel21.Text = "xrLabel21";
            // 
            // xrLabel18
            // 
            this.xrLabel18.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyShort")});
            this.xrLabel18.Dpi = 254F;
            this.xrLabel18.LocationFloat = new DevExpress.Utils.PointFloat(183.9468F, 25.40002F);
            this.xrLabel18.Name = "xrLabel18";
            this.xrLabel18.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel18.SizeF = new System.Drawing.SizeF(709.4913F, 25.39999F);
            this.xrLabel18.Text = "xrLabel18";
            // 
            // xrLabelCompany
            // 
            this.xrLabelCompany.Dpi = 254F;
            this.xrLabelCompany.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrLabelCompany.LocationFloat = new DevExpress.Utils.PointFloat(0F, 25.40002F);
            this.xrLabelCompany.Name = "xrLabelCompany";
            this.xrLabelCompany.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelCompany.SizeF = new System.Drawing.SizeF(177.2666F, 25.4F);
            this.xrLabelCompany.StylePriority.UseFont = false;
            this.xrLabelCompany.Text = "Company:";
            // 
            // xrLine1
            // 
            this.xrLine1.Dpi = 254F;
            this.xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLine1.Name = "xrLine1";
            this.xrLine1.SizeF = new System.Drawing.SizeF(1760F, 21.37833F);
            // 
            // xrLabelUrl
            // 
            this.xrLabelUrl.Dpi = 254F;
            this.xrLabelUrl.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 127F);
            this.xrLabelUrl.Name = "xrLabelUrl";
            this.xrLabelUrl.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelUrl.SizeF = new System.Drawing.SizeF(259.292F, 25.39999F);
            this.xrLabelUrl.Text = "URL:";
            this.xrLabelUrl.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelUrl_BeforePrint);
            // 
            // xrLabelEMail
            // 
            this.xrLabelEMail.Dpi = 254F;
            this.xrLabelEMail.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 101.5999F);
            this.xrLabelEMail.Name = "xrLabelEMail";
            this.xrLabelEMail.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEMail.SizeF = new System.Drawing.SizeF(259.292F, 25.4F);
            this.xrLabelEMail.Text = "E-Mail:";
            this.xrLabelEMail.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelEMail_BeforePrint);
            // 
            // xrLabelFax
            // 
            this.xrLabelFax.Dpi = 254F;
            this.xrLabelFax.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 76.19997F);
            this.xrLabelFax.Name = "xrLabelFax";
            this.xrLabelFax.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelFax.SizeF = new System.Drawing.SizeF(259.292F, 25.39999F);
            this.xrLabelFax.Text = "Fax:";
            this.xrLabelFax.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelFax_BeforePrint);
            // 
            // xrLabelPhone2
            // 
            this.xrLabelPhone2.Dpi = 254F;
            this.xrLabelPhone2.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 50.79987F);
            this.xrLabelPhone2.Name = "xrLabelPhone2";
            this.xrLabelPhone2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPhone2.SizeF = new System.Drawing.SizeF(259.292F, 25.4F);
            this.xrLabelPhone2.Text = "Phone 2:";
            this.xrLabelPhone2.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelPhone2_BeforePrint);
            // 
            // xrLabelPhoneMain
            // 
            this.xrLabelPhoneMain.Dpi = 254F;
            this.xrLabelPhoneMain.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 25.40002F);
            this.xrLabelPhoneMain.Name = "xrLabelPhoneMain";
            this.xrLabelPhoneMain.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPhoneMain.SizeF = new System.Drawing.SizeF(259.292F, 25.39999F);
            this.xrLabelPhoneMain.Text = "Phone Main:";
            this.xrLabelPhoneMain.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelPhoneMain_BeforePrint);
            // 
            // xrLabel7
            // 
            this.xrLabel7.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyMainPhoneNumber")});
            this.xrLabel7.Dpi = 254F;
            this.xrLabel7.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 25.39993F);
            this.xrLabel7.Name = "xrLabel7";
            this.xrLabel7.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel7.SizeF = new System.Drawing.SizeF(607.2694F, 25.4F);
            this.xrLabel7.Text = "xrLabel7";
            // 
            // xrLabel6
            // 
            this.xrLabel6.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyMainEmailAddress")});
            this.xrLabel6.Dpi = 254F;
            this.xrLabel6.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 101.6F);
            this.xrLabel6.Name = "xrLabel6";
            this.xrLabel6.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel6.SizeF = new System.Drawing.SizeF(607.27F, 25.40001F);
            // 
            // xrLabel1
            // 
            this.xrLabel1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyLong")});
            this.xrLabel1.Dpi = 254F;
            this.xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(183.9468F, 50.79987F);
            this.xrLabel1.Name = "xrLabel1";
            this.xrLabel1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel1.SizeF = new System.Drawing.SizeF(709.4913F, 25.40001F);
            this.xrLabel1.Text = "xrLabel1";
            // 
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2});
            this.DetailReport1.DataMember = "dataTableComp.CompanyEmployee";
            this.DetailReport1.Dpi = 254F;
            this.DetailReport1.Level = 0;
            this.DetailReport1.Name = "DetailReport1";
            // 
            // Detail2
            // 
            this.Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelEmployeeFunction,
            this.xrLabelEmployeeDepartment,
            this.xrLabel4,
            this.xrLabel5,
            this.xrLabelPhoneMainEmp,
            this.xrLabelPhone2Emp,
            this.xrLabelFaxEmp,
            this.xrLabelEMailEmp,
            this.xrLine2,
            this.xrLabelPerson,
            this.xrLabel2,
            this.xrLabelEmployeeShort,
            this.xrLabel24,
            this.xrLabel25});
            this.Detail2.Dpi = 254F;
            this.Detail2.HeightF = 138.6155F;
            this.Detail2.KeepTogether = true;
            this.Detail2.Name = "Detail2";
            this.Detail2.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.Detail2_BeforePrint);
            // 
            // xrLabelEmployeeFunction
            // 
            this.xrLabelEmployeeFunction.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeDefaultFunction")});
            this.xrLabelEmployeeFunction.Dpi = 254F;
            this.xrLabelEmployeeFunction.LocationFloat = new DevExpress.Utils.PointFloat(336.5503F, 101.6F);
            this.xrLabelEmployeeFunction.Name = "xrLabelEmployeeFunction";
            this.xrLabelEmployeeFunction.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEmployeeFunction.SizeF = new System.Drawing.SizeF(556.8876F, 25.40001F);
            this.xrLabelEmployeeFunction.Text = "xrLabelEmployeeFunction";
            // 
            // xrLabelEmployeeDepartment
            // 
            this.xrLabelEmployeeDepartment.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeDepartment")});
            this.xrLabelEmployeeDepartment.Dpi = 254F;
            this.xrLabelEmployeeDepartment.LocationFloat = new DevExpress.Utils.PointFloat(336.5503F, 76.20013F);
            this.xrLabelEmployeeDepartment.Name = "xrLabelEmployeeDepartment";
            this.xrLabelEmployeeDepartment.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEmployeeDepartment.SizeF = new System.Drawing.SizeF(556.8876F, 25.39986F);
            this.xrLabelEmployeeDepartment.Text = "xrLabelEmployeeDepartment";
            this.xrLabelEmployeeDepartment.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelEmployeeDepartment_BeforePrint);
            // 
            // xrLabel4
            // 
            this.xrLabel4.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeMainEmailAddress")});
            this.xrLabel4.Dpi = 254F;
            this.xrLabel4.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 101.5998F);
            this.xrLabel4.Name = "xrLabel4";
            this.xrLabel4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel4.SizeF = new System.Drawing.SizeF(607.2694F, 25.40001F);
            this.xrLabel4.Text = "xrLabel4";
            // 
            // xrLabel5
            // 
            this.xrLabel5.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeMainPhoneNumber")});
            this.xrLabel5.Dpi = 254F;
            this.xrLabel5.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 25.39977F);
            this.xrLabel5.Name = "xrLabel5";
            this.xrLabel5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel5.SizeF = new System.Drawing.SizeF(607.2694F, 25.4F);
            this.xrLabel5.Text = "xrLabel5";
            // 
            // xrLabelPhoneMainEmp
            // 
            this.xrLabelPhoneMainEmp.Dpi = 254F;
            this.xrLabelPhoneMainEmp.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 25.39993F);
            this.xrLabelPhoneMainEmp.Name = "xrLabelPhoneMainEmp";
            this.xrLabelPhoneMainEmp.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPhoneMainEmp.SizeF = new System.Drawing.SizeF(259.2915F, 25.4F);
            this.xrLabelPhoneMainEmp.Text = "Phone Main";
            this.xrLabelPhoneMainEmp.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelPhoneMainEmp_BeforePrint);
            // 
            // xrLabelPhone2Emp
            // 
            this.xrLabelPhone2Emp.Dpi = 254F;
            this.xrLabelPhone2Emp.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 50.79987F);
            this.xrLabelPhone2Emp.Name = "xrLabelPhone2Emp";
            this.xrLabelPhone2Emp.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPhone2Emp.SizeF = new System.Drawing.SizeF(259.292F, 25.4F);
            this.xrLabelPhone2Emp.Text = "Phone 2";
            this.xrLabelPhone2Emp.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelPhone2Emp_BeforePrint);
            // 
            // xrLabelFaxEmp
            // 
            this.xrLabelFaxEmp.Dpi = 254F;
            this.xrLabelFaxEmp.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 76.19997F);
            this.xrLabelFaxEmp.Name = "xrLabelFaxEmp";
            this.xrLabelFaxEmp.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelFaxEmp.SizeF = new System.Drawing.SizeF(259.292F, 25.40001F);
            this.xrLabelFaxEmp.Text = "Fax";
            this.xrLabelFaxEmp.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelFaxEmp_BeforePrint);
            // 
            // xrLabelEMailEmp
            // 
            this.xrLabelEMailEmp.Dpi = 254F;
            this.xrLabelEMailEmp.LocationFloat = new DevExpress.Utils.PointFloat(893.4381F, 101.6F);
            this.xrLabelEMailEmp.Name = "xrLabelEMailEmp";
            this.xrLabelEMailEmp.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEMailEmp.SizeF = new System.Drawing.SizeF(259.292F, 25.4F);
            this.xrLabelEMailEmp.Text = "E-Mail";
            this.xrLabelEMailEmp.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.xrLabelEMailEmp_BeforePrint);
            // 
            // xrLine2
            // 
            this.xrLine2.Dpi = 254F;
            this.xrLine2.LocationFloat = new DevExpress.Utils.PointFloat(183.9468F, 0F);
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.SizeF = new System.Drawing.SizeF(1576.053F, 25.4F);
            // 
            // xrLabelPerson
            // 
            this.xrLabelPerson.Dpi = 254F;
            this.xrLabelPerson.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.xrLabelPerson.LocationFloat = new DevExpress.Utils.PointFloat(183.9468F, 25.39993F);
            this.xrLabelPerson.Name = "xrLabelPerson";
            this.xrLabelPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelPerson.SizeF = new System.Drawing.SizeF(150.7998F, 25.4F);
            this.xrLabelPerson.StylePriority.UseFont = false;
            this.xrLabelPerson.Text = "Person:";
            // 
            // xrLabel2
            // 
            this.xrLabel2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeLongName")});
            this.xrLabel2.Dpi = 254F;
            this.xrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(336.5503F, 50.79987F);
            this.xrLabel2.Name = "xrLabel2";
            this.xrLabel2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel2.SizeF = new System.Drawing.SizeF(556.8876F, 25.40001F);
            // 
            // xrLabelEmployeeShort
            // 
            this.xrLabelEmployeeShort.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeShort")});
            this.xrLabelEmployeeShort.Dpi = 254F;
            this.xrLabelEmployeeShort.LocationFloat = new DevExpress.Utils.PointFloat(336.5503F, 25.39993F);
            this.xrLabelEmployeeShort.Name = "xrLabelEmployeeShort";
            this.xrLabelEmployeeShort.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelEmployeeShort.SizeF = new System.Drawing.SizeF(556.8876F, 25.4F);
            // 
            // xrLabel24
            // 
            this.xrLabel24.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeSecondaryPhoneNumber")});
            this.xrLabel24.Dpi = 254F;
            this.xrLabel24.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 50.79987F);
            this.xrLabel24.Name = "xrLabel24";
            this.xrLabel24.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel24.SizeF = new System.Drawing.SizeF(607.2694F, 25.40001F);
            this.xrLabel24.Text = "xrLabel24";
            // 
            // xrLabel25
            // 
            this.xrLabel25.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "dataTableComp.CompanyEmployee.EmployeeFax")});
            this.xrLabel25.Dpi = 254F;
            this.xrLabel25.LocationFloat = new DevExpress.Utils.PointFloat(1152.73F, 76.19997F);
            this.xrLabel25.Name = "xrLabel25";
            this.xrLabel25.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel25.SizeF = new System.Drawing.SizeF(607.2694F, 25.39999F);
            this.xrLabel25.Text = "xrLabel25";
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrSubreportPageHeader});
            this.PageHeader.Dpi = 254F;
            this.PageHeader.HeightF = 58.42F;
            this.PageHeader.Name = "PageHeader";
            // 
            // xrSubreportPageHeader
            // 
            this.xrSubreportPageHeader.Dpi = 254F;
            this.xrSubreportPageHeader.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrSubreportPageHeader.Name = "xrSubreportPageHeader";
            this.xrSubreportPageHeader.SizeF = new System.Drawing.SizeF(1760F, 58.42F);
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrSubreportPageFooter});
            this.PageFooter.Dpi = 254F;
            this.PageFooter.HeightF = 58.42F;
            this.PageFooter.Name = "PageFooter";
            // 
            // xrSubreportPageFooter
            // 
            this.xrSubreportPageFooter.Dpi = 254F;
            this.xrSubreportPageFooter.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrSubreportPageFooter.Name = "xrSubreportPageFooter";
            this.xrSubreportPageFooter.SizeF = new System.Drawing.SizeF(1760F, 58.42F);
            // 
            // XtraReportExportPdfProject
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.topMarginBand1,
            this.Detail,
            this.bottomMarginBand1,
            this.DetailReport,
            this.PageHeader,
            this.PageFooter});
            this.DataSourceSchema = resources.GetString("$this.DataSourceSchema");
            this.Dpi = 254F;
            this.Font = new DevExpress.Drawing.DXFont("Tahoma", 8.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.Margins = new DevExpress.Drawing.DXMargins(200F, 140F, 127F, 84F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.XRLabel xrLabelAddressbookProject;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel31;
        private DevExpress.XtraReports.UI.XRLabel xrLabel30;
        private DevExpress.XtraReports.UI.XRLabel xrLabel29;
        private DevExpress.XtraReports.UI.XRLabel xrLabel28;
        private DevExpress.XtraReports.UI.XRLabel xrLabel27;
        private DevExpress.XtraReports.UI.XRLabel xrLabel26;
        private DevExpress.XtraReports.UI.XRLabel xrLabel23;
        private DevExpress.XtraReports.UI.XRLabel xrLabel22;
        private DevExpress.XtraReports.UI.XRLabel xrLabel21;
        private DevExpress.XtraReports.UI.XRLabel xrLabel18;
        private DevExpress.XtraReports.UI.XRLabel xrLabelCompany;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRLabel xrLabelUrl;
        private DevExpress.XtraReports.UI.XRLabel xrLabelEMail;
        private DevExpress.XtraReports.UI.XRLabel xrLabelFax;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPhone2;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPhoneMain;
        private DevExpress.XtraReports.UI.XRLabel xrLabel7;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPhoneMainEmp;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPhone2Emp;
        private DevExpress.XtraReports.UI.XRLabel xrLabelFaxEmp;
        private DevExpress.XtraReports.UI.XRLabel xrLabelEMailEmp;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPerson;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabelEmployeeShort;
        private DevExpress.XtraReports.UI.XRLabel xrLabel24;
        private DevExpress.XtraReports.UI.XRLabel xrLabel25;
        private DevExpress.XtraReports.UI.XRLabel xrLabelProjectName;
        private DevExpress.XtraReports.UI.XRLabel xrLabelProjectNameLabel;
        private DevExpress.XtraReports.UI.XRLabel xrLabelEmployeeFunction;
        private DevExpress.XtraReports.UI.XRLabel xrLabelEmployeeDepartment;
        private DevExpress.XtraReports.UI.XRLabel xrLabelGewerkeTitle;
        private DevExpress.XtraReports.UI.XRRichText xrRichText1;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextFilter;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportPageHeader;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportPageFooter;
    }
}
