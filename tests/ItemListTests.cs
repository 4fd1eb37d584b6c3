/*
 * Exercises the print engine's item selection. Each test creates a TestDatabase, optionally
 * changes settings or items with SQL, opens an entity context, and calls
 * SetReportItemIdsToBePrintedFromThisItem or GetReportItemsListToBePrinted. BuildList sorts the
 * ids of the returned items and joins them into a string, so each theory row can compare a whole
 * selection in one assertion. BuildList also requires that the status is not a database error and
 * that no rows are left in SearchValues after the call. One static environment is passed to every
 * call.
 */
using Gartetix.GartetixX.Data;

using Xunit;

namespace Gartetix.GartetixX.Printing.Tests;

/// <summary>
/// The item lists a print rests on (sample collection 61, report 613 = "003"; see example/SampleData/61_ItemLists.sql) and the two jobs on them:
/// the ids printed for one item (J6) and the check of the attachments (J18).
/// </summary>
public class ItemListTests
{
    /// <summary>
    /// A single instance is shared by all tests; the tests only pass it into the printing methods.
    /// </summary>
    private static readonly CurrentUserEnvironment _environment = new CurrentUserEnvironment();

    [Fact]
    public void SetReportItemIdsToBePrintedFromThisItem_GivesTheLastVersionAndTheParentOfASubItem()
    {
        var lDatabase = new TestDatabase();
        using (var lContext = lDatabase.OpenEntities())
        {
            // The method fills the item's ReportItemIdsToBePrintedFromThisItem and returns true;
            // it does not return the ids themselves.
            Assert.True(PrintingStaticMethods.SetReportItemIdsToBePrintedFromThisItem(_environment, 6, null, out _, lContext));

            // The comparison keeps order: the item itself comes first, then the parent of the
            // sub-item.
            Assert.Equal(new[] { 6, 4 }, lContext.ReportItems.First(s => s.ReportItemID == 6).ReportItemIdsToBePrintedFromThisItem);
        }
    }

    [Fact]
    public void SetReportItemIdsToBePrintedFromThisItem_FailsForAnItemThatIsNotThere()
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            // When the id is absent from the data, the call returns false and gives the reason
            // through the out status rather than throwing.
            Assert.False(PrintingStaticMethods.SetReportItemIdsToBePrintedFromThisItem(_environment, 999, null, out var lStatus, lContext));

            Assert.Equal(Status_PrintEngine.ReportItemNotFound, lStatus);
        }
    }

    [Theory]
    [InlineData("/nonexistent/GartetixX/Site plan.pdf", Status_PrintEngine.FILE_MISSING, "DOC-2")]
    [InlineData("", Status_PrintEngine.SUCCESSFUL, "")]
    public void GetReportItemsListToBePrinted_WithDocumentCheck_ListsTheMissingAttachments(string aPath, Status_PrintEngine aStatus, string aMissing)
    {
        var lDatabase = new TestDatabase();
        // An empty path in a row is the case where the attachment is present: a real PDF is
        // written into the database folder and its path is used instead.
        if (aPath.Length == 0)
        {
            aPath = TestFiles.CreatePdf(Path.Combine(lDatabase.Folder, "Site plan.pdf"), "Site plan");
        }

        // Points document 2 at the chosen path, so the check finds the file either present or
        // absent.
        lDatabase.Execute($"UPDATE ReportItemDocuments SET DocumentFullPath = '{aPath}' WHERE ReportItemDocumentID = 2");
        using (var lContext = lDatabase.OpenEntities())
        {
            // Passing true as the fourth argument turns the document check on; the returned list
            // is ignored because only the status and MissingDocuments are asserted.
            PrintingStaticMethods.GetReportItemsListToBePrinted(_environment, lContext.Reports.First(s => s.ReportID == 2), lContext, true, false, out var lStatus, out _);

            Assert.Equal(aStatus, lStatus);
            // MissingDocuments is static and is read after the call; when the file is present,
            // joining its codes gives an empty string.
            Assert.Equal(aMissing, string.Join(",", PrintingStaticMethods.MissingDocuments.Select(s => s.Code)));
        }
    }

    /// <summary>
    /// Each row updates collection setting 61 and gives the expected sorted ids for report 613. For
    /// example, content setting 3 alone gives 6103,6109, and adding IncludeAllPreviousItems widens
    /// this to six ids.
    /// </summary>
    [Theory]
    [InlineData("PrintSettingsForItemContent = 0", "6101,6102,6103,6104,6105,6107,6108,6109")]
    [InlineData("PrintSettingsForItemContent = 0, Prepare_PrintOnlyOpenItems = 1", "6102,6104,6105")]
    [InlineData("PrintSettingsForItemContent = 1", "6103,6105,6109")]
    [InlineData("PrintSettingsForItemContent = 2", "6102,6103,6104,6105,6108,6109")]
    [InlineData("PrintSettingsForItemContent = 3", "6103,6109")]
    [InlineData("PrintSettingsForItemContent = 3, IfPermanentInfoPrintOnlyLastEntry = 1", "6103,6109")]
    [InlineData("PrintSettingsForItemContent = 3, IncludeAllPreviousItems = 1", "6101,6102,6103,6107,6108,6109")]
    public void GetReportItemsListToBePrinted_SelectsTheItemsPerSetting(string aSetting, string aExpectedIds)
    {
        // The row text is placed inside an UPDATE statement, so one row can set several columns
        // separated by commas.
        Assert.Equal(aExpectedIds, BuildList("UPDATE ReportCollectionSettings SET " + aSetting + " WHERE ReportCollectionSettingID = 61", false, null));
    }

    /// <summary>
    /// The last two rows differ only in aIncludeAdditionalChanges: with the content-or-differences
    /// filter on, 6102 is left out unless additional changes are included.
    /// </summary>
    [Theory]
    [InlineData("UPDATE ReportItems SET HistoricItemIdsToNotBePrintedAsString = '6101,6108' WHERE ReportItemID = 6103", false, "6102,6103,6104,6105,6107,6109")]
    [InlineData("UPDATE ReportItems SET HistoricItemIdsToNotBePrintedAsString = '6101' WHERE ReportItemID = 6103; UPDATE ReportCollectionSettings SET Prepare_IgnoreDoNotPrintHistory = 1", false, "6101,6102,6103,6104,6105,6107,6108,6109")]
    [InlineData("UPDATE ReportCollectionSettings SET PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees = 1", false, "6101,6103,6104,6105,6107,6108,6109")]
    [InlineData("UPDATE ReportCollectionSettings SET PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees = 1", true, "6101,6102,6103,6104,6105,6107,6108,6109")]
    public void GetReportItemsListToBePrinted_ExcludesHistoryAndUnchangedItemsThroughSearchValues(string aSql, bool aIncludeAdditionalChanges, string aExpectedIds)
    {
        Assert.Equal(aExpectedIds, BuildList(aSql, aIncludeAdditionalChanges, null));
    }

    [Fact]
    public void GetReportItemsListToBePrinted_GivesEveryVersionOfAChainTheChapterAndShortOfItsCurrentVersion()
    {
        // No SQL runs here, so the stored sample settings apply; the checks run inside BuildList
        // while the context is open.
        BuildList(null, false, aItems =>
        {
            Assert.All(aItems, s => Assert.Equal("2", s.Chapter.ChapterShort));
            // An item counts as part of the 6101 chain if it is 6101 or has RootID 6101; every
            // such item must carry the current short text.
            Assert.All(aItems.Where(s => s.ReportItemID == 6101 || s.RootID == 6101), s => Assert.Equal("Scope of works", s.ReportItemShort));
        });
    }

    [Fact]
    public void GetReportItemsListToBePrinted_AddsTheParentOfASubItemWhoseParentChainIsNotPrinted()
    {
        // NotPrintWholeItem on 6103, combined with content setting 1, must bring 6103 into the
        // list flagged as ParentForOrphanedItem.
        var lIds = BuildList("UPDATE ReportItems SET NotPrintWholeItem = 1 WHERE ReportItemID = 6103; UPDATE ReportCollectionSettings SET PrintSettingsForItemContent = 1", false,
            aItems => Assert.True(aItems.Single(s => s.ReportItemID == 6103).ParentForOrphanedItem));

        // These are the same ids as content setting 1 gives without NotPrintWholeItem; the
        // difference is the flag on 6103.
        Assert.Equal("6103,6105,6109", lIds);
    }

    /// <summary>
    /// Same settings as the list theory, but for item 6103 alone; setting 3 with
    /// IncludeAllPreviousItems gives seven ids here, against six for the whole list.
    /// </summary>
    [Theory]
    [InlineData("PrintSettingsForItemContent = 0", "6101,6102,6103")]
    [InlineData("PrintSettingsForItemContent = 1", "6103")]
    [InlineData("PrintSettingsForItemContent = 2", "6102,6103")]
    [InlineData("PrintSettingsForItemContent = 3", "6103,6109")]
    [InlineData("PrintSettingsForItemContent = 3, IncludeAllPreviousItems = 1", "6101,6102,6103,6104,6107,6108,6109")]
    [InlineData("PrintSettingsForItemContent = 0, PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees = 1", "6101,6103")]
    public void SetReportItemIdsToBePrintedFromThisItem_SelectsTheIdsPerSetting(string aSetting, string aExpectedIds)
    {
        var lDatabase = new TestDatabase();
        lDatabase.Execute("UPDATE ReportCollectionSettings SET " + aSetting + " WHERE ReportCollectionSettingID = 61");
        using (var lContext = lDatabase.OpenEntities())
        {
            Assert.True(PrintingStaticMethods.SetReportItemIdsToBePrintedFromThisItem(_environment, 6103, null, out _, lContext));

            // The ids are sorted before joining because each row lists them in ascending order.
            Assert.Equal(aExpectedIds, string.Join(",", lContext.ReportItems.First(s => s.ReportItemID == 6103).ReportItemIdsToBePrintedFromThisItem.OrderBy(s => s)));
            // As in BuildList, the call must leave SearchValues empty.
            Assert.Equal(0L, lDatabase.Scalar("SELECT COUNT(*) FROM SearchValues"));
        }
    }

    /// <summary>The sorted ids of the items printed for report 613 after aSql; aCheck sees the items.</summary>
    private static string BuildList(string aSql, bool aIncludeAdditionalChanges, Action<List<ReportItem>> aCheck)
    {
        var lDatabase = new TestDatabase();
        // A null aSql leaves the sample data as it is.
        if (aSql != null)
        {
            lDatabase.Execute(aSql);
        }

        using (var lContext = lDatabase.OpenEntities())
        {
            // false turns the document check off; aIncludeAdditionalChanges is passed through
            // unchanged.
            var lItems = PrintingStaticMethods.GetReportItemsListToBePrinted(_environment, lContext.Reports.First(s => s.ReportID == 613), lContext, false, aIncludeAdditionalChanges,
                out var lStatus, out _);

            // Only a database error fails here; any other status is accepted, so the filtering is
            // judged by the ids alone.
            Assert.NotEqual(Status_PrintEngine.DatabaseError, lStatus);
            // Rows left in SearchValues after the selection fail every test that uses this helper.
            Assert.Equal(0L, lDatabase.Scalar("SELECT COUNT(*) FROM SearchValues"));
            // The callback runs while the context is still open, before the ids are reduced to a
            // string.
            aCheck?.Invoke(lItems);
            return string.Join(",", lItems.Select(s => s.ReportItemID).OrderBy(s => s));
        }
    }
}
