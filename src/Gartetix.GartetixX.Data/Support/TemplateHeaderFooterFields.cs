/*
 * Gives a header/footer layout read-only string fields drawn from the project, collection, report,
 * setting and licence passed to the constructor. Each field returns null when its source is null,
 * except Licence. Dispose only drops the references, so any read after it returns null, except
 * Licence.
 */
namespace Gartetix.GartetixX.Data;

/// <summary>
/// The data row of a user-designed header/footer layout: its expression bindings name these properties, e.g. [ProjectShort].
/// </summary>
public class TemplateHeaderFooterFields : IDisposable
{
    private Project _project;
    private ReportCollection _collection;
    private Report _report;
    private LicenceCoreData _licence;
    private ReportCollectionSetting _setting;

    public TemplateHeaderFooterFields(Project aProject, ReportCollection aCollection, ReportCollectionSetting aSetting, Report aReport, LicenceCoreData aLicence)
    {
        _project = aProject;
        _collection = aCollection;
        _setting = aSetting;
        _report = aReport;
        _licence = aLicence;
    }

    public string ProjectShort => _project?.ProjectShort;

    public string ProjectLong => _project?.ProjectLong;

    public string ProjectNumber => _project?.ProjectNumber;

    public string CollectionShort => _collection?.CollectionShort;

    public string CollectionLong => _collection?.CollectionLong;

    public string ReportCode => _report?.ReportCode;

    public string ReportSubject => _report?.ReportSubject;

    public string DocumentNumber => _report?.DocumentNumber;

    /// <summary>
    /// Formats the date with the short date pattern "d" of the printing culture. Without a setting
    /// the culture is null, which falls back to the current culture. A meeting with no date gives
    /// null.
    /// </summary>
    public string MeetingDate => _report?.MeetingDate?.ToString("d", _setting?.CultureInfoForPrinting);

    /// <summary>
    /// This field is never null. Without licence data an empty LicenceCoreData gives the unlicensed
    /// line, and the licence number is requested whenever one is present.
    /// </summary>
    public string Licence => (_licence ?? new LicenceCoreData()).GetMandatoryLicenceString(_setting?.CultureInfoForPrinting, true);

    /// <summary>
    /// After this, Licence prints the unlicensed line.
    /// </summary>
    public void Dispose()
    {
        _project = null;
        _collection = null;
        _setting = null;
        _report = null;
        _licence = null;
    }
}
