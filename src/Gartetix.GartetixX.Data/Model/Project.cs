/*
 * Models the project tree and its print headings. A project owns folders, report collections point
 * to their folder by FolderID, and a collection's chapters nest through ParentChapter. Projects
 * and collections keep header and footer both as RTF and as plain text, each with its own header
 * and footer images. Chapter finds its depth by walking parent links, first loading missing ones
 * from an Entities context, and stops at a missing parent or a loop back to itself.
 * Report.GetMacroEntities follows the same collection, folder and project path.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Gartetix.GartetixX.Data;

public partial class Project
{
    public Project()
    {
        // Collections start empty, so new projects can take children without null checks.
        Folders = new HashSet<Folder>();
        HeaderFooterImages = new HashSet<ProjectHeaderFooterImage>();
        UserRightsProject = new HashSet<UserRightsProject>();
    }

    public int ProjectID { get; set; }
    public string ProjectShort { get; set; }
    public string ProjectLong { get; set; }
    public string ProjectNumber { get; set; }
    public string ProjectCodeOfClient { get; set; }
    public string ProjectDescription { get; set; }
    public string ProjectDescriptionBrief { get; set; }
    public string HeaderRTF { get; set; }
    public string HeaderText { get; set; }
    public string FooterRTF { get; set; }
    public string FooterText { get; set; }
    public int? ClientID { get; set; }
    public int? ProjectAuthorID { get; set; }

    public virtual CompanyProjectData Client { get; set; }
    public virtual CompanyProjectData ProjectAuthor { get; set; }
    public virtual ICollection<Folder> Folders { get; set; }
    public virtual ICollection<ProjectHeaderFooterImage> HeaderFooterImages { get; set; }
    public virtual ICollection<UserRightsProject> UserRightsProject { get; set; }

    /// <summary>The task items of this project in a reporting print (its data source).</summary>
    [NotMapped]
    public List<TaskItem> BindingTaskItems { get; set; }

    public string ProjectComplete => Text.Join(ProjectShort, ProjectLong);
}

public partial class Folder
{
    public int FolderID { get; set; }
    public int ProjectID { get; set; }
    public string FolderShort { get; set; }

    public virtual Project Project { get; set; }
}

public partial class UserRightsProject
{
    public int UserRightsProjectID { get; set; }
    public int ProjectID { get; set; }
}

public partial class ReportCollection
{
    public ReportCollection()
    {
        DocumentTags = new HashSet<DocumentTag>();
        HeaderFooterImages = new HashSet<ReportCollectionHeaderFooterImage>();
    }

    public int ReportCollectionID { get; set; }
    public int FolderID { get; set; }
    public string CollectionShort { get; set; }
    public string CollectionLong { get; set; }
    public string CollectionDocumentPath { get; set; }
    public string GlobalReportTitle { get; set; }
    public int SortingNumber { get; set; }
    public string HeaderRTF { get; set; }
    public string HeaderText { get; set; }
    public string FooterRTF { get; set; }
    public string FooterText { get; set; }

    public virtual Folder Folder { get; set; }
    /// <summary>The print settings; they share this collection's key.</summary>
    public virtual ReportCollectionSetting ReportCollectionSetting { get; set; }
    public virtual ICollection<DocumentTag> DocumentTags { get; set; }
    public virtual ICollection<ReportCollectionHeaderFooterImage> HeaderFooterImages { get; set; }

    /// <summary>
    /// The same key under another name; it always reads the same as ReportCollectionID.
    /// </summary>
    public int CollectionID => ReportCollectionID;
    public string CollectionComplete => Text.Join(CollectionShort, CollectionLong);
}

/// <summary>A chapter of a report collection; chapters nest by ParentChapter.</summary>
public partial class Chapter
{
    public int ChapterID { get; set; }
    public int ReportCollectionID { get; set; }
    public int? ParentChapterID { get; set; }
    public int SortingNumber { get; set; }
    public string ChapterShort { get; set; }
    public string ChapterLong { get; set; }
    public bool IsArchived { get; set; }

    public virtual Chapter ParentChapter { get; set; }

    /// <summary>The nesting level while printing (1 = top chapter, -1 = a project or collection heading, 0 = not yet known).</summary>
    [NotMapped]
    public int ChapterLevel_ForReporting { get; set; }

    public bool IsSubChapter => ParentChapterID.HasValue;
    /// <summary>
    /// A blank short name gives the long name, or an empty string. Otherwise the trimmed short name
    /// is bracketed before joining, so " 2.1 " and "Roof" pass "[2.1]" and "Roof" to Text.Join.
    /// </summary>
    public string ChapterComplete => string.IsNullOrWhiteSpace(ChapterShort) ? ChapterLong ?? string.Empty : Text.Join("[" + ChapterShort.Trim() + "]", ChapterLong);
    public string ChapterCompleteWOBrackets => Text.Join(ChapterShort, ChapterLong);

    /// <summary>1 for a top chapter, one more for each parent.</summary>
    public int GetChapterLevel(Entities aContext)
    {
        // Loads the whole chain first, so the walk below also counts parents not yet in memory.
        LoadParentChapters(aContext);
        int lLevel = 1;
        // The cap stops the walk at level 100 if parent links form a loop. A chapter whose parent
        // has no parent gives 2.
        for (var lParent = ParentChapter; lParent != null && lLevel < 100; lParent = lParent.ParentChapter)
        {
            lLevel++;
        }

        return lLevel;
    }

    /// <summary>Loads the chain of parent chapters from the context where it is not loaded yet.</summary>
    public void LoadParentChapters(Entities aContext)
    {
        for (var lChapter = this; lChapter.ParentChapterID.HasValue; lChapter = lChapter.ParentChapter)
        {
            int lParentId = lChapter.ParentChapterID.Value;
            // Queries the context only when the navigation is still null. The key is copied to a
            // local first, so the query compares with a plain value rather than the loop variable.
            lChapter.ParentChapter ??= aContext.Chapters.FirstOrDefault(s => s.ChapterID == lParentId);
            // Stops where no parent is found, since the next step would otherwise read a null
            // chapter. Also stops where the chain leads back to the start chapter, which would
            // otherwise repeat forever.
            if (lChapter.ParentChapter == null || lChapter.ParentChapter == this)
            {
                break;
            }
        }
    }
}

/// <summary>A tag of the document management export (name and value, the value may be a macro).</summary>
public partial class DocumentTag
{
    public int DocumentTagID { get; set; }
    public int ReportCollectionID { get; set; }
    public int? ReportID { get; set; }
    public string Name { get; set; }
    public string Value { get; set; }

    /// <summary>
    /// Not stored; these hold the name and value in prepared form, apart from the stored Name and
    /// Value.
    /// </summary>
    [NotMapped]
    public string PreparedName { get; set; }
    [NotMapped]
    public string PreparedValue { get; set; }
}
