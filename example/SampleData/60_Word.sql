-- A second collection whose settings print through Word (UseOptionalPDFPrinting): collection and setting 60, report 601 with three items
INSERT INTO ReportCollections (ReportCollectionID, FolderID, CollectionShort, CollectionLong, CollectionDocumentPath, GlobalReportTitle, SortingNumber) VALUES
    (60, 1, 'SITE', 'Site coordination', NULL, 'Minutes of site meeting', 2);
CREATE TEMP TABLE WordSetting AS SELECT * FROM ReportCollectionSettings WHERE ReportCollectionSettingID = 1;
UPDATE WordSetting SET ReportCollectionSettingID = 60, UseOptionalPDFPrinting = 1, PrintSettingsForItemContent = 0;
INSERT INTO ReportCollectionSettings SELECT * FROM WordSetting;
DROP TABLE WordSetting;
INSERT INTO Chapters (ChapterID, ReportCollectionID, ParentChapterID, SortingNumber, ChapterShort, ChapterLong, IsArchived) VALUES
    (60, 60, NULL, 1, '1', 'Site logistics', 0), (61, 60, NULL, 2, '2', 'Safety', 0);
INSERT INTO Reports (ReportID, ReportCollectionID, CompanyID, AuthorID, MeetingLeaderID, ReportStatusModelID, ReportCode, ReportSubject, DocumentNumber, AuthorSign, MeetingPlace,
    ReportCreationDate, MeetingDate, MeetingDateTimeFrom, MeetingDateTimeTill, FollowUpMeetingAsTextBlock, FollowUpMeetingPrintPositionOrHide) VALUES
    (601, 60, 3, 3, 3, 1, '001', 'Site meeting 1', '<<ProjectNumber>>-S-<<ReportCode>>', 'pn', 'Site container',
     '2024-03-22 00:00:00', '2024-03-21 00:00:00', '2024-03-21 08:00:00', '2024-03-21 09:00:00', 0, 0);
INSERT INTO ParticipantMailingItems (ParticipantMailingItemID, ReportID, EmployeeProjectDataID, SortingNumber, Present, PartiallyPresent, Excused, ReceivesMail, ParticipantInvitation) VALUES
    (60, 601, 3, 1, 1, 0, 0, 1, 1), (61, 601, 5, 2, 1, 0, 0, 1, 1);
INSERT INTO ReportItems (ReportItemID, ReportID, RootID, ParentReportItemID, ChapterID, ItemStatusID, IsRoot, IsDeleted, ReportCode, ReportItemCode, SortingNumber, ReportItemShort, ReportItemFreeText,
    Reactivated, IsHistoryCompleted, ChangesWereMade, AdditionalChangesWereMade, NotPrintWholeItem, PrintThisItemByHistory) VALUES
    (601, 601, NULL, NULL, 60, 1, 1, 0, '001', '01', 1, 'Crane position', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 The tower crane stands at the north corner of the pit.\par}', 0, 0, 1, 0, 0, 0),
    (602, 601, NULL, NULL, 60, 2, 1, 0, '001', '02', 2, 'Delivery times', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Deliveries only between 7 and 10 o''clock.\par}', 0, 0, 1, 0, 0, 0),
    (603, 601, NULL, NULL, 61, 4, 1, 0, '001', '03', 3, 'Helmet duty', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Helmets are worn on the whole site.\par}', 0, 0, 1, 0, 0, 0);
INSERT INTO InvolvedEntities (InvolvedEntityID, ReportItemID, ReportID, EmployeeProjectDataID, InvolvedSortingNumber, EntityIsResponsible, IsPostAppointment, DueDateIsToBe) VALUES
    (60, 601, 601, 3, 1, 1, 0, '2024-03-28 00:00:00'), (61, 602, 601, 5, 1, 1, 0, NULL);
