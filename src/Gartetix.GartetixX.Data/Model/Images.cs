/*
 * Keeps images and documents as stored bytes, along with the records that place them: header and
 * footer images of projects and collections, images of report and task items, photo documentation
 * images, and documents of report items. Each image record reaches its picture through its
 * BinaryImage navigation, whose Image decodes ImageData on first read and caches it. Both header
 * and footer classes implement IHeaderFooterImage, so print code can size either one by
 * UsedImageWidth and UsedImageHeight. A report item document is looked up in the database or on
 * disk, as StoredInDatabase chooses.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Gartetix.GartetixX.Data;

/// <summary>An image stored in the database.</summary>
public partial class BinaryImage
{
    /// <summary>
    /// Cache for the decoded picture. Once set, it is returned as is, so replacing ImageData
    /// afterwards does not change Image on the same instance.
    /// </summary>
    private System.Drawing.Image _image;

    public int BinaryImageID { get; set; }
    public byte[] ImageData { get; set; }

    /// <summary>The stored bytes as an image (decoded once); null without data.</summary>
    public System.Drawing.Image Image
    {
        get
        {
            // Null or empty bytes return null without decoding, and a later read tries again.
            if (_image == null && ImageData != null && ImageData.Length > 0)
            {
                // The MemoryStream is left open because System.Drawing needs the source stream for
                // as long as the image is used. Bytes that are not a valid image make FromStream
                // throw ArgumentException.
                _image = System.Drawing.Image.FromStream(new MemoryStream(ImageData));
            }

            return _image;
        }
    }
}

/// <summary>A document stored in the database.</summary>
public partial class BinaryDocument
{
    public int BinaryDocumentID { get; set; }
    public byte[] OriginalDocument { get; set; }
}

/// <summary>A header or footer image of a project or of a report collection.</summary>
public interface IHeaderFooterImage
{
    BinaryImage BinaryImage { get; }
    Alignment HorizontalAlignment { get; }
    double ImageWidthPrintInMM { get; }
    double ImageHeightPrintInMM { get; }
    float ImagePaddingLeftPrintInMM { get; }
    System.Drawing.Image UsedImage { get; }
    /// <summary>
    /// Pixel size of UsedImage, unlike the print sizes in millimetres above.
    /// </summary>
    int UsedImageWidth { get; }
    int UsedImageHeight { get; }
}

public partial class ProjectHeaderFooterImage : IHeaderFooterImage
{
    public int ProjectHeaderFooterImageID { get; set; }
    public int ProjectID { get; set; }
    public int? BinaryImageID { get; set; }
    public HeaderOrFooter ImagePositionIsHeaderOrFooter { get; set; }
    public Alignment HorizontalAlignment { get; set; }
    public double ImageWidthPrintInMM { get; set; }
    public double ImageHeightPrintInMM { get; set; }
    public float ImagePaddingLeftPrintInMM { get; set; }

    public virtual BinaryImage BinaryImage { get; set; }

    public System.Drawing.Image UsedImage => BinaryImage?.Image;
    /// <summary>
    /// Zero when no BinaryImage is loaded or it has no bytes. When there are bytes, this read
    /// decodes the image if it is not cached yet.
    /// </summary>
    public int UsedImageWidth => UsedImage?.Width ?? 0;
    public int UsedImageHeight => UsedImage?.Height ?? 0;
}

public partial class ReportCollectionHeaderFooterImage : IHeaderFooterImage
{
    public int ReportCollectionHeaderFooterImageID { get; set; }
    public int ReportCollectionID { get; set; }
    public int? BinaryImageID { get; set; }
    public HeaderOrFooter ImagePositionIsHeaderOrFooter { get; set; }
    public Alignment HorizontalAlignment { get; set; }
    public double ImageWidthPrintInMM { get; set; }
    public double ImageHeightPrintInMM { get; set; }
    public float ImagePaddingLeftPrintInMM { get; set; }

    public virtual BinaryImage BinaryImage { get; set; }

    public System.Drawing.Image UsedImage => BinaryImage?.Image;
    public int UsedImageWidth => UsedImage?.Width ?? 0;
    public int UsedImageHeight => UsedImage?.Height ?? 0;
}

/// <summary>An image attached to a report item.</summary>
public partial class ReportItemImage
{
    public int ReportItemImageID { get; set; }
    public int ReportItemID { get; set; }
    /// <summary>
    /// Nullable: the record may have no stored image, and UsedImage then reads null when no
    /// BinaryImage is loaded.
    /// </summary>
    public int? BinaryImageID { get; set; }
    public string Code { get; set; }
    public int SortingNumber { get; set; }
    public string ImageNameCustomized { get; set; }
    public bool ImagePositionIsHeaderOrBeforeText { get; set; }
    public ImageLayoutSetting ImageLayoutSetting { get; set; }
    public int ImageStandardWidth { get; set; }
    public double ModifiedImageWidthInMM { get; set; }
    public double ModifiedImageHeightInMM { get; set; }
    public bool IsDeleted { get; set; }

    public virtual ReportItem ReportItem { get; set; }
    public virtual BinaryImage BinaryImage { get; set; }

    public System.Drawing.Image UsedImage => BinaryImage?.Image;
}

/// <summary>An image attached to a task item.</summary>
public partial class TaskItemImage
{
    public int TaskItemImageID { get; set; }
    public int TaskItemID { get; set; }
    public int? BinaryImageID { get; set; }
    public string Code { get; set; }
    public int SortingNumber { get; set; }
    public string ImageNameCustomized { get; set; }
    public double ModifiedImageWidthInMM { get; set; }
    public double ModifiedImageHeightInMM { get; set; }
    public bool IsDeleted { get; set; }

    public virtual BinaryImage BinaryImage { get; set; }

    public System.Drawing.Image UsedImage => BinaryImage?.Image;
}

/// <summary>A document attached to a report item, stored in the database or as a file.</summary>
public partial class ReportItemDocument
{
    public int ReportItemDocumentID { get; set; }
    public int ReportItemID { get; set; }
    public int? BinaryDocumentID { get; set; }
    public AttachmentType AttachmentType { get; set; }
    public string Code { get; set; }
    public int SortingNumber { get; set; }
    public string DocumentNameCustomized { get; set; }
    /// <summary>The extension without dot, lower case ("pdf").</summary>
    public string DocumentExtension { get; set; }
    public string DocumentFullPath { get; set; }
    /// <summary>
    /// Decides how FileExists answers. True means only a BinaryDocumentID is needed; false means
    /// DocumentFullPath must name an existing file, which is checked on disk at each read.
    /// </summary>
    public bool StoredInDatabase { get; set; }
    public bool IsDeleted { get; set; }

    public virtual BinaryDocument BinaryDocument { get; set; }

    /// <summary>Whether the document is there: its database copy, or its file.</summary>
    public bool FileExists => StoredInDatabase ? BinaryDocumentID.HasValue : !string.IsNullOrWhiteSpace(DocumentFullPath) && File.Exists(DocumentFullPath);
    /// <summary>
    /// Name "Plan" with extension "pdf" gives "Plan.pdf". A blank extension returns the name alone,
    /// which may be null.
    /// </summary>
    public string DocumentNameWithExtension => string.IsNullOrWhiteSpace(DocumentExtension) ? DocumentNameCustomized : $"{DocumentNameCustomized}.{DocumentExtension}";
}

/// <summary>An image of a photo documentation (image collection).</summary>
public partial class Image
{
    public Image()
    {
        // Starts with an empty set, so attribute values can be added to a new image without a null
        // check.
        ImageAttributeValues = new HashSet<ImageAttributeValue>();
    }

    public int ImageID { get; set; }
    public int ImageCollectionID { get; set; }
    public int? BinaryImageID { get; set; }
    public int ImageNumber { get; set; }
    public string RepositoryImagePath { get; set; }
    public string OriginalImagePath { get; set; }
    public bool IsDeleted { get; set; }

    public virtual BinaryImage BinaryImage { get; set; }
    public virtual ICollection<ImageAttributeValue> ImageAttributeValues { get; set; }
}

public partial class ImageCollection
{
    public int ImageCollectionID { get; set; }
    public string CollectionLong { get; set; }
    public int SortingNumber { get; set; }
}
