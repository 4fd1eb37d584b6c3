-- Agendas and open items: the people and companies invited by agenda 1; a second collection (site meetings, its settings
-- without a header/footer template) with report 001 and the agenda of its next meeting, before that report exists;
-- open items of report 002 in the remaining states (permanent, one-time, resubmission, deferred).
UPDATE AgendaProjectDatas SET EmployeeProjectDataID = 2, InvitedFrom = '2024-03-18 09:00:00', InvitedTill = '2024-03-18 11:00:00', Comment = 'Chair' WHERE AgendaProjectDataID = 1;
UPDATE AgendaProjectDatas SET EmployeeProjectDataID = 3, InvitedFrom = '2024-03-18 10:00:00' WHERE AgendaProjectDataID = 2;
UPDATE AgendaProjectDatas SET CompanyProjectDataID = 1, Comment = 'Client, whole team' WHERE AgendaProjectDataID = 3;

INSERT INTO ReportCollections (ReportCollectionID, FolderID, CollectionShort, CollectionLong, CollectionDocumentPath, GlobalReportTitle, SortingNumber) VALUES
    (2, 1, 'SM', 'Site meetings', NULL, 'Minutes of site meeting', 2);
CREATE TEMP TABLE SettingCopy AS SELECT * FROM ReportCollectionSettings WHERE ReportCollectionSettingID = 1;
UPDATE SettingCopy SET ReportCollectionSettingID = 2, TemplateHeaderFooterID = NULL;
INSERT INTO ReportCollectionSettings SELECT * FROM SettingCopy;
DROP TABLE SettingCopy;
INSERT INTO Reports (ReportID, ReportCollectionID, PredecessorID, CompanyID, AuthorID, ReportStatusModelID, ReportCode, ReportSubject, DocumentNumber, MeetingPlace,
    ReportCreationDate, MeetingDate, FollowUpMeetingReportCode, FollowUpMeetingReportSubject, FollowUpMeetingMeetingPlace, FollowUpMeetingDate, FollowUpMeetingDateHourFrom, FollowUpMeetingDateHourTill) VALUES
    (3, 2, NULL, 3, 3, 2, '001', 'Site meeting 1', '<<ProjectNumber>>-SM-<<ReportCode>>', 'Site container',
     '2024-03-26 00:00:00', '2024-03-25 00:00:00', '002', 'Site meeting 2', 'Site container', '2024-04-08 00:00:00', '2024-04-08 08:00:00', '2024-04-08 09:30:00');
INSERT INTO Agendas (AgendaID, ReportCollectionID, ReportID, AgendaCompanyID, InvitationType, AgendaHeadline, AgendaDocumentNumber, AgendaMeetingPlace, AgendaDate, AgendaDateTimeFrom, AgendaDateTimeTill, AgendaBeforeContentRTF, AgendaAfterContentRTF) VALUES
    (2, 2, NULL, 3, 1, 'Invitation to site meeting 2', '<<ProjectNumber>>-SM-A-002', 'Site container', '2024-04-08 00:00:00', '2024-04-08 08:00:00', '2024-04-08 09:30:00',
     '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 We meet at the site container.\par}', NULL);
INSERT INTO AgendaProjectDatas (AgendaProjectDataID, AgendaID, CompanyProjectDataID, EmployeeProjectDataID, SortingNumber, InvitedFrom, InvitedTill, Comment) VALUES
    (4, 2, NULL, 3, 1, '2024-04-08 08:00:00', '2024-04-08 09:30:00', 'Site manager'),
    (5, 2, NULL, 5, 2, '2024-04-08 08:30:00', NULL, NULL),
    (6, 2, 2, NULL, 3, NULL, NULL, 'Architects on call');
INSERT INTO AgendaTextBlocks (AgendaTextBlockID, AgendaID, TextBlockTemplateID, AgendaTextBlockPosition, SortingNumber) VALUES (3, 2, 3, 4, 1), (4, 2, 4, 5, 1);

INSERT INTO ReportItems (ReportItemID, ReportID, RootID, ParentReportItemID, ChapterID, ItemStatusID, IsRoot, IsDeleted, ReportCode, ReportItemCode, SortingNumber, ReportItemShort, DeferredUntil, Reactivated) VALUES
    (21, 2, NULL, NULL, 1, 3, 1, 0, '002', '02', 5, 'Site access rules', NULL, 0),
    (22, 2, NULL, NULL, 3, 4, 1, 0, '002', '03', 6, 'Client visit on Friday', NULL, 0),
    (23, 1, NULL, NULL, 3, 7, 1, 0, '001', '04', 4, 'Parking concept', '2024-03-25 00:00:00', 0),
    (24, 2, NULL, NULL, 2, 8, 1, 0, '002', '04', 7, 'Green roof', '2024-04-15 00:00:00', 0),
    (25, 1, NULL, NULL, 1, 8, 1, 0, '001', '05', 5, 'Art on the building', '2024-06-01 00:00:00', 0);
INSERT INTO InvolvedEntities (InvolvedEntityID, ReportItemID, ReportID, EmployeeProjectDataID, EmployeeProjectDataGroupID, InvolvedSortingNumber, EntityIsResponsible, IsPostAppointment, DueDateIsToBe) VALUES
    (21, 21, 2, 5, NULL, 1, 1, 0, NULL), (22, 24, 2, 4, NULL, 1, 1, 0, '2024-04-15 00:00:00');
