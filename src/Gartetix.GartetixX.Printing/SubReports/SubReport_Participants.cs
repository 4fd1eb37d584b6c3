/*
 * Builds a participant-list subreport from a stored template and participant rows. The constructor
 * only stores its inputs, and PrepareSubReport must run before the report is rendered. It sorts
 * the rows, loads the layout from the template XML, and then takes one of two paths. For Gartetix7
 * templates with a setting, it localizes header labels, records their texts in the public fields,
 * applies the configured font and wires BeforePrint handlers that fill comments and bullet images
 * from the current row. Otherwise it prefixes name labels with a gender-based salutation taken
 * from the template. The sorted rows then become the data source of DetailReportParticipants.
 */
using DevExpress.Drawing;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Controls;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;

namespace Gartetix.GartetixX.Printing
{
    public partial class SubReport_Participants : XtraReport
    {
        #region Privates

        /// <summary>
        /// PrepareSubReport replaces this with a sorted sequence. OrderBy is deferred, so the sort
        /// itself runs only when the report enumerates the rows.
        /// </summary>
        IEnumerable<ParticipantMailingItem> _participantDataSource;
        TemplateParticipant _template;
        /// <summary>
        /// Optional; when null, PrepareSubReport skips the whole localization and font branch. The
        /// BeforePrint handlers that read it are only attached inside that branch.
        /// </summary>
        ReportCollectionSetting _setting;
        CurrentUserEnvironment _environment;

        #endregion Privates

        /// <summary>
        /// Filled by PrepareSubReport from the header label, and stays empty outside the Gartetix7
        /// branch.
        /// </summary>
        public string TableHeaderText = string.Empty;
        /// <summary>
        /// Keyed by control name and filled with Add. A second PrepareSubReport call on the same
        /// instance throws ArgumentException on the first repeated name.
        /// </summary>
        public Dictionary<string, string> TableRowHeaderTexts = new Dictionary<string, string>();

        /// <summary>
        /// InitializeComponent builds the designer bands and the typed data source. The arguments
        /// are only stored, and no template or data work happens until PrepareSubReport.
        /// </summary>
        public SubReport_Participants(CurrentUserEnvironment aEnvironment, TemplateParticipant aTemplate, IEnumerable<ParticipantMailingItem> aParticipantDataSource, ReportCollectionSetting aSetting = null)
        {
            InitializeComponent();

            _environment = aEnvironment;
            _participantDataSource = aParticipantDataSource;
            _template = aTemplate;
            _setting = aSetting;
        }

        /// <summary>
        /// Returns true on success with aStatus still Unknown. On any failure it logs, sets aStatus
        /// to ParticipantDataSourceFehlerhaft or ParticipantTemplateFehlerhaft, and rethrows, so
        /// false is never returned.
        /// </summary>
        public bool PrepareSubReport(out Status_PrintEngine aStatus)
        {
            aStatus = Status_PrintEngine.Unknown;

            try
            {
                // A null or empty sequence is left unsorted, and it is still assigned as the data
                // source at the end.
                if (_participantDataSource != null && _participantDataSource.Any())
                {
                    _participantDataSource = _participantDataSource.OrderBy(s => s.SortingNumber).ThenBy(s => s.ParticipantShortName);
                }
            }
            catch (Exception)
            {
                // Count() enumerates the source again just to report its size in the log.
                _environment.Log(ErrorLogLevel.Content, this, "Error while sorting Data for ParticipantDataSource count: " + (_participantDataSource != null ? _participantDataSource.Count().ToString() : "null"));

                aStatus = Status_PrintEngine.ParticipantDataSourceFehlerhaft;
                throw;
            }

            try
            {
                // The template XML is parsed and rewritten into a memory stream because
                // LoadLayoutFromXml reads from a stream.
                using (MemoryStream ms = new MemoryStream())
                {
                    using (XmlWriter xw = XmlWriter.Create(ms))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(_template.TemplateXML);
                        doc.WriteTo(xw);
                        xw.Flush();
                        // Flush pushes the buffered XML into ms, and rewinding to 0 lets the
                        // loader read from the start instead of the end of the written data.
                        ms.Position = 0;
                        LoadLayoutFromXml(ms, false);
                    }
                }

                // Both conditions are needed. Without a setting, there is no language, font or
                // salutation choice to apply.
                if (_template.Gartetix7Template && _setting != null)
                {
                    string fontName = _setting.Font_ParticipantMailing_FontName;
                    float fontSize = _setting.Font_ParticipantMailing_Size;

                    foreach (XRControl pix in Detail.Controls)
                    {
                        // Only controls carrying a binding with this EventName are localized.
                        // Their per-language texts are stored as bindings whose PropertyName is
                        // gartetixX_ followed by the language.
                        if (pix.ExpressionBindings.Any(s => s.EventName == "expression_Gartetix.GartetixX.Localization"))
                        {
                            ExpressionBinding eB = null;

                            // Any language other than German, Italian or French falls through to
                            // the English binding.
                            switch (_setting.PrintLanguage)
                            {
                                case PrintLanguage.German:
                                    eB = pix.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_German");
                                    break;

                                case PrintLanguage.Italian:
                                    eB = pix.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_Italian");
                                    break;

                                case PrintLanguage.French:
                                    eB = pix.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_French");
                                    break;

                                case PrintLanguage.English:
                                default:
                                    eB = pix.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_English");
                                    break;
                            }

                            // A matching binding's expression becomes the fixed text, and that
                            // binding is removed from the control. Without one, default templates
                            // look up a resource string keyed by the control name in the print
                            // culture, and other templates keep their text.
                            if (eB != null)
                            {
                                pix.Text = eB.Expression;
                                pix.ExpressionBindings.Remove(eB);
                            }
                            else if (_template.DefaultTemplate)
                            {
                                pix.Text = ProLocalization.resMan.GetString(pix.Name, _setting.CultureInfoForPrinting);
                            }

                            // The header label feeds TableHeaderText, and every other localized
                            // label is recorded under its own name.
                            if (pix.Name == "xrLabelParticipantHeaderRow_HeaderText")
                            {
                                TableHeaderText = pix.Text;
                            }
                            else
                            {
                                TableRowHeaderTexts.Add(pix.Name, pix.Text);
                            }
                        }
                    }

                    // Runs when no localized header text was found in the first loop. FindControl
                    // searches the detail band including nested controls.
                    if (string.IsNullOrWhiteSpace(TableHeaderText))
                    {
                        if (Bands[BandKind.Detail].FindControl("xrLabelParticipantHeaderRow_HeaderText", true) is XRLabel pix)
                        {
                            // Unlike the first loop, a missing language binding falls back to the
                            // resource string whether or not the template is the default one.
                            if (string.IsNullOrWhiteSpace(pix.Text))
                            {
                                ExpressionBinding eB = null;

                                switch (_setting.PrintLanguage)
                                {
                                    case PrintLanguage.German:
                                        eB = pix.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_German");
                                        break;

                                    case PrintLanguage.Italian:
                                        eB = pix.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_Italian");
                                        break;

                                    case PrintLanguage.French:
                                        eB = pix.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_French");
                                        break;

                                    case PrintLanguage.English:
                                    default:
                                        eB = pix.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_English");
                                        break;
                                }

                                if (eB != null)
                                {
                                    pix.Text = eB.Expression;
                                    pix.ExpressionBindings.Remove(eB);
                                }
                                else
                                {
                                    pix.Text = ProLocalization.resMan.GetString(pix.Name, _setting.CultureInfoForPrinting);
                                }
                            }

                            TableHeaderText = pix.Text;

                            // Default templates print the header two points larger than the body
                            // font, so a configured size of 9 gives 11. The font style is kept
                            // from the template.
                            if (_template.DefaultTemplate)
                            {
                                pix.Font = new DXFont(fontName, fontSize + 2, pix.Font.Style);
                            }
                        }
                    }

                    // Name labels get the optional salutation and the configured font. The four
                    // flag controls get the image handler and the comment label gets the
                    // substitute handler. Each other control gets the configured font, while flag
                    // and comment controls keep the template font.
                    foreach (XRControl pix in DetailParticipants.Controls)
                    {
                        if (pix.Name == "xrLabelParticipantContentRow_ShortName" || pix.Name == "xrLabelParticipantContentRow_LongName")
                        {
                            string aReplace = string.Empty;

                            if (pix.Name == "xrLabelParticipantContentRow_ShortName")
                            {
                                aReplace = "[ParticipantShortName]";
                            }
                            else
                            {
                                aReplace = "[ParticipantLongName]";
                            }

                            // The Gartetix7 value means names print without a prefix.
                            if (_setting.SalutationForGartetix7Participants != SalutationForGartetix.Gartetix7)
                            {
                                string aReplaceSalutation = string.Empty;

                                switch (_setting.SalutationForGartetix7Participants)
                                {
                                    case SalutationForGartetix.HrFr:
                                        // Gender 0 gives the male resource and gender 1 the female
                                        // resource, each followed by a space. Any other gender
                                        // gives nothing, and the result is joined to the name
                                        // field. With a female resource "Frau" and the name
                                        // "Muster", gender 1 prints "Frau Muster".
                                        aReplaceSalutation = "Iif([ParticipantGender] == 0, '" + (ProLocalization.resMan.GetString("SalutationForGartetix7_HrFr_Male", _setting.CultureInfoForPrinting)) +
                                               " ' , Iif([ParticipantGender] == 1, '" + (ProLocalization.resMan.GetString("SalutationForGartetix7_HrFr_Female", _setting.CultureInfoForPrinting)) + " ', '')) + " + aReplace;
                                        break;

                                    case SalutationForGartetix.HerrFrau:
                                        aReplaceSalutation = "Iif([ParticipantGender] == 0, '" + (ProLocalization.resMan.GetString("SalutationForGartetix7_HerrFrau_Male", _setting.CultureInfoForPrinting)) +
                                               " ' , Iif([ParticipantGender] == 1, '" + (ProLocalization.resMan.GetString("SalutationForGartetix7_HerrFrau_Female", _setting.CultureInfoForPrinting)) + " ', '')) + " + aReplace;
                                        break;

                                    case SalutationForGartetix.MrMs:
                                        aReplaceSalutation = "Iif([ParticipantGender] == 0, '" + (ProLocalization.resMan.GetString("SalutationForGartetix7_MrMs_Male", _setting.CultureInfoForPrinting)) +
                                               " ' , Iif([ParticipantGender] == 1, '" + (ProLocalization.resMan.GetString("SalutationForGartetix7_MrMs_Female", _setting.CultureInfoForPrinting)) + " ', '')) + " + aReplace;
                                        break;
                                }

                                // Stays empty when the setting matches none of the three cases,
                                // and then the label keeps its template text.
                                if (!string.IsNullOrWhiteSpace(aReplaceSalutation))
                                {
                                    pix.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", aReplaceSalutation));
                                }
                            }

                            pix.Font = new DXFont(fontName, fontSize, pix.Font.Style);
                        }
                        else if (pix.Name == "xrLabelParticipantContentRow_Present" || pix.Name == "xrLabelParticipantContentRow_PartiallyPresent"
                            || pix.Name == "xrLabelParticipantContentRow_ReceivesMail" || pix.Name == "xrLabelParticipantContentRow_Invitation")
                        {
                            // lPictureBox_BeforePrint treats the sender as an XRPictureBox, so
                            // these four controls are expected to be picture boxes.
                            pix.BeforePrint += lPictureBox_BeforePrint;
                        }
                        else if (pix.Name == "xrLabelParticipantContentRow_Comment")
                        {
                            pix.BeforePrint += xrLabelComment_BeforePrint;
                        }
                        else
                        {
                            pix.Font = new DXFont(fontName, fontSize, pix.Font.Style);
                        }
                    }
                }
                else
                {
                    // The non-Gartetix7 path uses differently named labels and takes salutations
                    // from the template itself. It changes nothing when all four salutation texts
                    // are blank.
                    foreach (XRControl pix in DetailParticipants.Controls)
                    {
                        if (!string.IsNullOrWhiteSpace(_template.Salutation_Male) || !string.IsNullOrWhiteSpace(_template.Salutation_Female)
                            || !string.IsNullOrWhiteSpace(_template.Salutation_Neutral) || !string.IsNullOrWhiteSpace(_template.Salutation_Unknown))
                        {
                            if (pix.Name == "xrLabel_ContentParticipantShortName" || pix.Name == "xrLabel_ContentParticipantLongName")
                            {
                                string aReplace = string.Empty;

                                if (pix.Name == "xrLabel_ContentParticipantShortName")
                                {
                                    aReplace = "[ParticipantShortName]";
                                }
                                else
                                {
                                    aReplace = "[ParticipantLongName]";
                                }

                                string aReplaceSalutation = string.Empty;

                                // Single quotes are doubled so each salutation stays inside its
                                // quoted literal in the expression. A null salutation adds nothing
                                // before the appended space. Genders 0 to 3 map to Male, Female,
                                // Neutral and Unknown, and any other value gives no prefix. With
                                // Salutation_Female "Ms" and the name "Doe", gender 1 prints "Ms
                                // Doe".
                                aReplaceSalutation = "Iif([ParticipantGender] == 0, '" + (_template.Salutation_Male?.Replace("'", "''")) +
                                       " ' , Iif([ParticipantGender] == 1, '" + (_template.Salutation_Female?.Replace("'", "''")) +
                                       " ' , Iif([ParticipantGender] == 2, '" + (_template.Salutation_Neutral?.Replace("'", "''")) +
                                       " ', Iif([ParticipantGender] == 3, '" + (_template.Salutation_Unknown?.Replace("'", "''")) + " ','')))) + " + aReplace;

                                if (!string.IsNullOrWhiteSpace(aReplaceSalutation))
                                {
                                    pix.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", aReplaceSalutation));
                                }
                            }
                        }
                    }
                }

                // Replaces the designer's ObjectDataSource, which only declares
                // ParticipantMailingItem as the row type, with the actual rows.
                DetailReportParticipants.DataSource = _participantDataSource;
            }
            catch (Exception)
            {
                // Any failure in layout loading, localization or binding setup lands here and is
                // logged with the template id before rethrowing.
                _environment.Log(ErrorLogLevel.Content, this, $"Error while loading ParticipantTemplate from TemplateId: {_template.TemplateID.ToString()}");

                aStatus = Status_PrintEngine.ParticipantTemplateFehlerhaft;
                throw;
            }

            return true;
        }

        /// <summary>
        /// For the current row with a substitute, the label text becomes the localized
        /// "SubstitutedBy" caption followed by a colon and the substitute's EmployeeShort. Rows
        /// without a substitute keep the template text. Rows must be ParticipantMailingItem, or the
        /// direct cast throws InvalidCastException.
        /// </summary>
        private void xrLabelComment_BeforePrint(object sender, CancelEventArgs e)
        {
            object currentData = DetailReportParticipants.GetCurrentRow();

            if (currentData != null)
            {
                if (((ParticipantMailingItem)currentData).SubstituteEmployeeProjectData != null)
                {
                    (sender as XRLabel).Text = string.Format("{0}: {1}", ProLocalization.resMan.GetString("SubstitutedBy", _setting.CultureInfoForPrinting), ((ParticipantMailingItem)currentData).SubstituteEmployeeProjectData.EmployeeShort);
                }
            }
        }

        /// <summary>
        /// Maps the control name to the matching flag on the current row: a filled circle when the
        /// flag is true and an empty one when it is false. Controls with other names are left
        /// unchanged.
        /// </summary>
        private void lPictureBox_BeforePrint(object sender, CancelEventArgs e)
        {
            XRPictureBox aPictureBox = sender as XRPictureBox;
            object currentData = DetailReportParticipants.GetCurrentRow();

            if (currentData != null)
            {
                ParticipantMailingItem aData = currentData as ParticipantMailingItem;
                System.Drawing.Image aImage = null;

                switch (aPictureBox.Name)
                {
                    case "xrLabelParticipantContentRow_Present":
                        aImage = aData.Present ? ReportPaintingTools.gIcon_SmallBulletCircleFilled : ReportPaintingTools.gIcon_SmallBulletCircleEmpty;
                        break;

                    case "xrLabelParticipantContentRow_PartiallyPresent":
                        aImage = aData.PartiallyPresent ? ReportPaintingTools.gIcon_SmallBulletCircleFilled : ReportPaintingTools.gIcon_SmallBulletCircleEmpty;
                        break;

                    case "xrLabelParticipantContentRow_ReceivesMail":
                        aImage = aData.ReceivesMail ? ReportPaintingTools.gIcon_SmallBulletCircleFilled : ReportPaintingTools.gIcon_SmallBulletCircleEmpty;
                        break;

                    case "xrLabelParticipantContentRow_Invitation":
                        aImage = aData.ParticipantInvitation ? ReportPaintingTools.gIcon_SmallBulletCircleFilled : ReportPaintingTools.gIcon_SmallBulletCircleEmpty;
                        break;

                    default:
                        break;
                }

                if (aImage != null)
                {
                    aPictureBox.Image = aImage;
                    // Squeeze shrinks a larger icon to fit the control and does not enlarge a
                    // smaller one.
                    aPictureBox.Sizing = DevExpress.XtraPrinting.ImageSizeMode.Squeeze;
                }
            }
        }

        /// <summary>
        /// References and header texts are dropped whether called from Dispose or from a finalizer.
        /// Designer components are disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _participantDataSource = null;
            _template = null;
            _setting = null;
            TableRowHeaderTexts?.Clear();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
