// Stand-in for DevExpress XtraReports (not available here): loads the stand-in's own plain layout XML.
//
// Layout XML format (what LoadLayoutFromXml reads):
//   <XtraReport Dpi="254" ReportUnit="TenthsOfAMillimeter" PageWidth="2100" Margins="200,140,127,84">   root = the report; its attributes set report properties
//     <Styles><XRControlStyle Name="Title" Font="Arial;12;Bold" ForeColor="Navy"/></Styles>   replaces the StyleSheet
//     <DetailBand Name="Detail" HeightF="20">                        one element per band or control, named by its type name
//       <XRLabel Name="lblName" Text="..." LocationF="0,0" SizeF="100,20" StyleName="Title">
//         <ExpressionBinding EventName="BeforePrint" PropertyName="Text" Expression="[Name]"/>
//         <XRBinding PropertyName="Text" DataMember="Table.Column"/>
//       </XRLabel>
//       <XRPanel Name="pnl" ...> nested controls as child elements </XRPanel>
//       <XRTable ...><XRTableRow ...><XRTableCell Text="..."/></XRTableRow></XRTable>
//     </DetailBand>
//     <DetailReportBand Name="DetailReport" Level="0" DataMember="Table.Relation"><DetailBand .../></DetailReportBand>
//   </XtraReport>
// Attributes are public settable properties, converted by type (invariant culture): numbers, bool, enums (flags as
// "Top, Bottom"), Color (name or #RRGGBB), PointF/SizeF "x,y", PaddingInfo "l,r,t,b[,dpi]", DXMargins "l,r,t,b",
// DXFont "Name;Size[;Style]", Image as base64. StyleName picks a style by name. Unknown elements/attributes throw only
// when throwOnError is true. Loading replaces the report's bands and styles, and every instance field of the report's
// class whose name equals a loaded component's Name is pointed at that component.
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI;

internal static class LayoutXml
{
    public static void Load(XtraReport aReport, Stream aStream, bool aThrowOnError)
    {
        var lXml = new XmlDocument();
        try
        {
            lXml.Load(aStream);
        }
        catch (XmlException) when (!aThrowOnError)
        {
            return;
        }
        var lRoot = lXml.DocumentElement;
        var lLoaded = new List<Component>();
        var lStyles = lRoot.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Styles").SelectMany(e => e.ChildNodes.OfType<XmlElement>()).ToList();
        if (lStyles.Count > 0)
        {
            aReport.StyleSheet.Clear();
        }
        foreach (var lElement in lStyles)
        {
            var lStyle = new XRControlStyle();
            Apply(aReport, lStyle, lElement, aThrowOnError);
            aReport.StyleSheet.Add(lStyle);
            lLoaded.Add(lStyle);
        }
        aReport.Bands.Clear();
        Apply(aReport, aReport, lRoot, aThrowOnError);
        ReadChildren(aReport, aReport, lRoot, aThrowOnError, lLoaded);
        for (var lType = aReport.GetType(); lType != null && lType != typeof(XtraReport); lType = lType.BaseType)
        {
            foreach (var lField in lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var lComponent = lLoaded.FirstOrDefault(c => Name(c) == lField.Name && lField.FieldType.IsInstanceOfType(c));
                if (lComponent != null)
                {
                    lField.SetValue(aReport, lComponent);
                }
            }
        }
    }

    private static string Name(Component aComponent) => aComponent is XRControl lControl ? lControl.Name : ((XRControlStyle)aComponent).Name;

    private static void ReadChildren(XtraReport aReport, XRControl aParent, XmlElement aElement, bool aThrowOnError, List<Component> aLoaded)
    {
        foreach (var lElement in aElement.ChildNodes.OfType<XmlElement>())
        {
            switch (lElement.Name)
            {
                case "Styles":
                    continue;
                case "ExpressionBinding":
                    aParent.ExpressionBindings.Add(new ExpressionBinding(lElement.GetAttribute("EventName"), lElement.GetAttribute("PropertyName"), lElement.GetAttribute("Expression")));
                    continue;
                case "XRBinding":
                    aParent.DataBindings.Add(new XRBinding(lElement.GetAttribute("PropertyName"), null, lElement.GetAttribute("DataMember")));
                    continue;
            }
            var lType = typeof(XRControl).Assembly.GetType("DevExpress.XtraReports.UI." + lElement.Name);
            if (lType == null || !typeof(XRControl).IsAssignableFrom(lType) || lType.IsAbstract || typeof(XtraReport).IsAssignableFrom(lType))
            {
                if (aThrowOnError)
                {
                    throw new XmlException("Unknown layout element: " + lElement.Name);
                }
                continue;
            }
            var lControl = (XRControl)Activator.CreateInstance(lType);
            aParent.Controls.Add(lControl);
            Apply(aReport, lControl, lElement, aThrowOnError);
            aLoaded.Add(lControl);
            ReadChildren(aReport, lControl, lElement, aThrowOnError, aLoaded);
        }
    }

    private static void Apply(XtraReport aReport, object aTarget, XmlElement aElement, bool aThrowOnError)
    {
        foreach (XmlAttribute lAttribute in aElement.Attributes)
        {
            if (lAttribute.Name == "StyleName" && aTarget is XRControl lControl)
            {
                lControl.Styles.Style = aReport.StyleSheet.FirstOrDefault(s => s.Name == lAttribute.Value);
                continue;
            }
            var lProperty = aTarget.GetType().GetProperty(lAttribute.Name, BindingFlags.Public | BindingFlags.Instance);
            try
            {
                if (lProperty == null || !lProperty.CanWrite)
                {
                    throw new XmlException("Unknown layout attribute: " + aElement.Name + "." + lAttribute.Name);
                }
                lProperty.SetValue(aTarget, Convert(lAttribute.Value, lProperty.PropertyType), null);
            }
            catch (Exception) when (!aThrowOnError)
            {
            }
        }
    }

    private static object Convert(string aText, Type aType)
    {
        var lCulture = CultureInfo.InvariantCulture;
        float[] Numbers() => aText.Split(',').Select(s => float.Parse(s.Trim(), lCulture)).ToArray();
        if (aType == typeof(string))
        {
            return aText;
        }
        if (aType.IsEnum)
        {
            return Enum.Parse(aType, aText, true);
        }
        if (aType == typeof(Color))
        {
            return ColorTranslator.FromHtml(aText);
        }
        if (aType == typeof(PointF) || aType == typeof(PointFloat))
        {
            var lPoint = new PointF(Numbers()[0], Numbers()[1]);
            return aType == typeof(PointF) ? lPoint : (PointFloat)lPoint;
        }
        if (aType == typeof(SizeF))
        {
            return new SizeF(Numbers()[0], Numbers()[1]);
        }
        if (aType == typeof(PaddingInfo))
        {
            var lValues = Numbers();
            return new PaddingInfo((int)lValues[0], (int)lValues[1], (int)lValues[2], (int)lValues[3], lValues.Length > 4 ? lValues[4] : 0F);
        }
        if (aType == typeof(DXMargins))
        {
            var lValues = Numbers();
            return new DXMargins(lValues[0], lValues[1], lValues[2], lValues[3]);
        }
        if (aType == typeof(DXFont))
        {
            var lParts = aText.Split(';');
            return new DXFont(lParts[0].Trim(), float.Parse(lParts[1].Trim(), lCulture), lParts.Length > 2 ? (DXFontStyle)Enum.Parse(typeof(DXFontStyle), lParts[2], true) : DXFontStyle.Regular);
        }
        if (aType == typeof(Image))
        {
            return Image.FromStream(new MemoryStream(System.Convert.FromBase64String(aText)));
        }
        return System.Convert.ChangeType(aText, Nullable.GetUnderlyingType(aType) ?? aType, lCulture);
    }
}
