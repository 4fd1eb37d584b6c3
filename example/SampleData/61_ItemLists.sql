-- A collection for the item-list rules: collection and setting 61 (all versions of the chains printed), reports 611-613 (001-003)
-- Chains: 6101-6103 (three versions, its short and chapter change), sub-item chain 6104-6105 (parents 6102, 6103),
-- 6106 (not continued), permanent information 6107-6109; 6102 has only additional changes, 6105 is not printed by history.
INSERT INTO ReportCollections (ReportCollectionID, FolderID, CollectionShort, CollectionLong, GlobalReportTitle, SortingNumber) VALUES
    (61, 1, 'COORD', 'Coordination', 'Minutes of coordination meeting', 3);
CREATE TEMP TABLE ListSetting AS SELECT * FROM ReportCollectionSettings WHERE ReportCollectionSettingID = 1;
UPDATE ListSetting SET ReportCollectionSettingID = 61, PrintSettingsForItemContent = 0, N_entriesForPrintSettingsForItemContent = 2, Prepare_IgnoreDoNotPrintHistory = NULL,
    Prepare_IgnoreDoNotPrintItem = NULL, Prepare_PrintOnlyOpenItems = NULL, PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees = 0, IncludeAllPreviousItems = 0,
    IfPermanentInfoPrintOnlyLastEntry = 0, UseOptionalPDFPrinting = 0;
INSERT INTO ReportCollectionSettings SELECT * FROM ListSetting;
DROP TABLE ListSetting;
INSERT INTO Chapters (ChapterID, ReportCollectionID, ParentChapterID, SortingNumber, ChapterShort, ChapterLong, IsArchived) VALUES
    (611, 61, NULL, 1, '1', 'Open questions', 0), (612, 61, NULL, 2, '2', 'Works', 0);
INSERT INTO Reports (ReportID, ReportCollectionID, PredecessorID, CompanyID, AuthorID, MeetingLeaderID, ReportStatusModelID, ReportCode, ReportSubject, MeetingPlace, MeetingDate) VALUES
    (611, 61, NULL, 2, 2, 2, 2, '001', 'Coordination 1', 'Site office', '2024-04-02 00:00:00'),
    (612, 61, 611, 2, 2, 2, 2, '002', 'Coordination 2', 'Site office', '2024-04-09 00:00:00'),
    (613, 61, 612, 2, 2, 2, 1, '003', 'Coordination 3', 'Site office', '2024-04-16 00:00:00');
INSERT INTO ReportItems (ReportItemID, ReportID, RootID, ParentReportItemID, ChapterID, ItemStatusID, IsRoot, IsDeleted, ReportCode, ReportItemCode, SortingNumber, ReportItemShort,
    Reactivated, IsHistoryCompleted, ChangesWereMade, AdditionalChangesWereMade, NotPrintWholeItem, PrintThisItemByHistory) VALUES
    (6101, 611, NULL, NULL, 611, 1, 1, 0, '001', '01', 1, 'Scope', 0, 0, 1, 0, 0, 1),
    (6102, 612, 6101, NULL, 611, 1, 0, 0, '001', '01', 1, 'Scope', 0, 0, 0, 1, 0, 1),
    (6103, 613, 6101, NULL, 612, 2, 0, 0, '001', '01', 1, 'Scope of works', 0, 0, 1, 0, 0, 1),
    (6104, 612, NULL, 6102, 611, 1, 1, 0, '002', '01', 2, 'Tender documents', 0, 0, 1, 0, 0, 1),
    (6105, 613, 6104, 6103, 612, 1, 0, 0, '002', '01', 2, 'Tender documents', 0, 0, 1, 0, 0, 0),
    (6106, 611, NULL, NULL, 611, 5, 1, 0, '001', '02', 3, 'Survey', 0, 0, 1, 0, 0, 1),
    (6107, 611, NULL, NULL, 611, 3, 1, 0, '001', '03', 4, 'Site rules', 0, 0, 1, 0, 0, 1),
    (6108, 612, 6107, NULL, 611, 3, 0, 0, '001', '03', 4, 'Site rules', 0, 0, 1, 0, 0, 1),
    (6109, 613, 6107, NULL, 612, 3, 0, 0, '001', '03', 4, 'Site rules', 0, 0, 1, 0, 0, 1);
