-- Reporting: a second collection of project RIV with its own reports, chapters and items, and tasks of a second project
INSERT INTO Folders (FolderID, ProjectID, FolderShort) VALUES (40, 1, 'Site');
INSERT INTO ReportCollections (ReportCollectionID, FolderID, CollectionShort, CollectionLong, CollectionDocumentPath, GlobalReportTitle, SortingNumber, HeaderRTF, HeaderText, FooterRTF, FooterText) VALUES
    (40, 40, 'SM', 'Site meetings', NULL, 'Site meeting minutes', 2, NULL, NULL, NULL, NULL);
-- its settings: those of collection JF
CREATE TEMP TABLE SettingCopy AS SELECT * FROM ReportCollectionSettings WHERE ReportCollectionSettingID = 1;
UPDATE SettingCopy SET ReportCollectionSettingID = 40;
INSERT INTO ReportCollectionSettings SELECT * FROM SettingCopy;
DROP TABLE SettingCopy;
INSERT INTO Chapters (ChapterID, ReportCollectionID, ParentChapterID, SortingNumber, ChapterShort, ChapterLong, IsArchived) VALUES
    (40, 40, NULL, 1, 'A', 'Site logistics', 0), (41, 40, NULL, 2, 'B', 'Safety', 0);
INSERT INTO Reports (ReportID, ReportCollectionID, PredecessorID, CompanyID, AuthorID, MeetingLeaderID, ReportStatusModelID, ReportCode, ReportSubject, DocumentNumber, MeetingPlace, ReportCreationDate, MeetingDate, MeetingDateTimeFrom, MeetingDateTimeTill) VALUES
    (40, 40, NULL, 3, 3, 3, 2, '001', 'Site meeting 1', '<<ProjectNumber>>-S-<<ReportCode>>', 'Site container', '2024-03-21 00:00:00', '2024-03-20 00:00:00', '2024-03-20 08:00:00', '2024-03-20 09:00:00'),
    (41, 40, 40, 3, 3, 3, 1, '002', 'Site meeting 2', '<<ProjectNumber>>-S-<<ReportCode>>', 'Site container', '2024-03-28 00:00:00', '2024-03-27 00:00:00', '2024-03-27 08:00:00', '2024-03-27 09:00:00');
-- chain 40 (root in 001, version 41 in 002) and item 42 new in 002
INSERT INTO ReportItems (ReportItemID, ReportID, RootID, ParentReportItemID, ChapterID, ItemStatusID, IsRoot, IsDeleted, ReportCode, ReportItemCode, SortingNumber, ReportItemShort, ReportItemFreeText,
    Reactivated, IsHistoryCompleted, ChangesWereMade, AdditionalChangesWereMade, NotPrintWholeItem, PrintThisItemByHistory) VALUES
    (40, 40, NULL, NULL, 40, 1, 1, 0, '001', '01', 1, 'Crane position', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 The crane stands at the north corner.\par}', 0, 0, 1, 0, 0, 0),
    (41, 41, 40, NULL, 40, 2, 0, 0, '001', '01', 1, 'Crane position', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Crane foundation poured on 25 March.\par}', 0, 0, 1, 0, 0, 0),
    (42, 41, NULL, NULL, 41, 1, 1, 0, '002', '01', 2, 'Safety helmets', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Helmets are compulsory on the whole site.\par}', 0, 0, 1, 0, 0, 0);
INSERT INTO InvolvedEntities (InvolvedEntityID, ReportItemID, ReportID, EmployeeProjectDataID, EmployeeProjectDataGroupID, InvolvedSortingNumber, EntityIsResponsible, IsPostAppointment, DueDateIsToBe) VALUES
    (40, 40, 40, 5, NULL, 1, 1, 0, '2024-03-25 00:00:00'), (41, 41, 41, 5, NULL, 1, 1, 0, '2024-04-05 00:00:00'), (42, 42, 41, 3, NULL, 1, 1, 0, NULL);

-- a second project with one task; one more task of RIV
INSERT INTO Projects (ProjectID, ProjectShort, ProjectLong, ProjectNumber, ClientID, ProjectAuthorID) VALUES (40, 'HAR', 'Harbour warehouse', '2024-023', 1, 2);
INSERT INTO Folders (FolderID, ProjectID, FolderShort) VALUES (41, 40, 'Meetings');
INSERT INTO UserRightsProjects (UserRightsProjectID, ProjectID) VALUES (40, 40);
INSERT INTO CompanyProjectData (CompanyProjectDataID, ProjectID, CompanyID, CompanyShort, CompanyLong, CompanyIsDisabled, IsDeleted) VALUES (40, 40, 2, 'BARC', 'Berger Architects', 0, 0);
INSERT INTO EmployeeProjectData (EmployeeProjectDataID, CompanyProjectDataID, EmployeeID, EmployeeShort, EmployeeLongName, Gender, EmployeeIsDisabled, UseStandardEmployeeFunctions) VALUES
    (40, 40, 4, 'LW', 'Lisa Wong', 1, 0, 1);
INSERT INTO TaskItems (TaskItemID, ProjectID, TaskItemStatusID, TaskItemPriorityID, TaskItemTypeID, TaskItemCode, Subject, DescriptionRTF, Location, Mail, Phone, MeetingDateTime) VALUES
    (40, 40, 1, 1, 1, 'H-001', 'Check the loading ramps', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Measure the height of the three ramps.\par}', 'Harbour warehouse', NULL, NULL, '2024-04-03 10:00:00'),
    (41, 1, 1, 2, 1, 'T-003', 'Order site toilets', NULL, 'Riverside site', NULL, NULL, NULL);
INSERT INTO TaskInvolveds (TaskItemInvolvedEntityID, TaskItemID, EmployeeProjectDataID, EmployeeProjectDataGroupID) VALUES (40, 40, 40, NULL), (41, 41, 5, NULL);
INSERT INTO TaskItemComments (TaskItemCommentID, TaskItemID, Comment, CreatedBy, CreatedOn) VALUES (40, 40, 'Ramp 2 is damaged.', 'Lisa Wong', '2024-03-28 15:00:00');
