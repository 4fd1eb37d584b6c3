-- Sample data of the host: project, companies, employees, report collection with settings, reports, chapters, items
-- Dates are ISO text, flags 0/1, enums their integer values (src/Gartetix.GartetixX.Data/Enums.cs), colours signed ARGB.

-- Address book: functions, departments, companies and their people (central data)
INSERT INTO Functions (FunctionID, FunctionShort, FunctionLong) VALUES
    (1, 'CL', 'Client'), (2, 'AR', 'Architect'), (3, 'GC', 'General contractor'), (4, 'PM', 'Project manager'), (5, 'SE', 'Site engineer');
INSERT INTO Departments (DepartmentID, DepartmentName) VALUES (1, 'Planning'), (2, 'Site management');
INSERT INTO Companies (CompanyID, CompanyShort, CompanyLong, CompanyAddress, CompanyPostalCode, CompanyCity, CompanyState, CompanyCountry, CompanyHomepage, CompanyIsDisabled, IsDeleted) VALUES
    (1, 'CEST', 'City Estates Ltd', 'Harbour Street 12', '20457', 'Hamburg', NULL, 'DE', 'www.city-estates.example', 0, 0),
    (2, 'BARC', 'Berger Architects', 'Lindenallee 5', '10115', 'Berlin', NULL, 'DE', 'www.berger-architects.example', 0, 0),
    (3, 'NORD', 'Nord Construction GmbH', 'Industrieweg 40', '22113', 'Hamburg', NULL, 'DE', 'www.nord-construction.example', 0, 0);
INSERT INTO CompanyFunctions (CompanyFunctionID, CompanyID, FunctionID, IsDefault) VALUES (1, 1, 1, 1), (2, 2, 2, 1), (3, 3, 3, 1);
INSERT INTO CompanyMailAddresses (CompanyMailAddressID, CompanyID, IsDefault, Address) VALUES
    (1, 1, 1, 'info@city-estates.example'), (2, 2, 1, 'office@berger-architects.example'), (3, 3, 1, 'info@nord-construction.example');
INSERT INTO CompanyTelephones (CompanyTelephoneID, CompanyID, IsDefault, Type, Number) VALUES
    (1, 1, 1, 0, '+49 40 1234500'), (2, 2, 1, 0, '+49 30 5550100'), (3, 2, 0, 1, '+49 30 5550199'), (4, 3, 1, 0, '+49 40 9876500');
INSERT INTO Employees (EmployeeID, CompanyID, DepartmentID, EmployeeShort, EmployeeLongName, EmployeeIsDisabled) VALUES
    (1, 1, NULL, 'JM', 'John Miller', 0), (2, 2, 1, 'AB', 'Anna Berger', 0), (3, 3, 2, 'PN', 'Peter Novak', 0),
    (4, 2, 1, 'LW', 'Lisa Wong', 0), (5, 3, 2, 'TH', 'Tom Hardy', 0);
INSERT INTO EmployeeFunctions (EmployeeFunctionID, EmployeeID, FunctionID, IsDefault) VALUES
    (1, 1, 1, 1), (2, 2, 2, 1), (3, 3, 4, 1), (4, 4, 2, 1), (5, 5, 5, 1);
INSERT INTO EmployeeMailAddresses (EmployeeMailAddressID, EmployeeID, IsDefault, Address) VALUES
    (1, 1, 1, 'j.miller@city-estates.example'), (2, 2, 1, 'a.berger@berger-architects.example'), (3, 3, 1, 'p.novak@nord-construction.example'),
    (4, 4, 1, 'l.wong@berger-architects.example'), (5, 5, 1, 't.hardy@nord-construction.example');
INSERT INTO EmployeeTelephones (EmployeeTelephoneID, EmployeeID, IsDefault, Type, Number) VALUES
    (1, 1, 1, 0, '+49 40 1234511'), (2, 2, 1, 0, '+49 30 5550101'), (3, 2, 0, 2, '+49 170 1112233'), (4, 3, 1, 2, '+49 171 4445566'), (5, 5, 1, 0, '+49 40 9876522');

-- The project with its folder, images and users
INSERT INTO BinaryImages (BinaryImageID, ImageData) VALUES
    (1, X'89504E470D0A1A0A0000000D49484452000000080000000808020000004B6D29DC000000114944415478DA633821278715310C2D090090BF4101CF70A13C0000000049454E44AE426082'),
    (2, X'89504E470D0A1A0A0000000D49484452000000080000000808020000004B6D29DC000000114944415478DA6390B3398115310C2D090029EC4881F96943870000000049454E44AE426082'),
    (3, X'89504E470D0A1A0A0000000D49484452000000080000000808020000004B6D29DC000000114944415478DA63D058608315310C2D0900613F4101E52BEE120000000049454E44AE426082');
INSERT INTO Projects (ProjectID, ProjectShort, ProjectLong, ProjectNumber, ProjectCodeOfClient, ProjectDescription, ProjectDescriptionBrief, HeaderRTF, HeaderText, FooterRTF, FooterText, ClientID, ProjectAuthorID) VALUES
    (1, 'RIV', 'Office building Riverside', '2024-017', 'CE-RIV-17', 'New office building with six floors and an underground car park',
     'Six-storey office building', NULL, NULL, NULL, NULL, 1, 2);
INSERT INTO Folders (FolderID, ProjectID, FolderShort) VALUES (1, 1, 'Meetings');
INSERT INTO UserRightsProjects (UserRightsProjectID, ProjectID) VALUES (1, 1);
-- ImagePositionIsHeaderOrFooter: 1 header, 2 footer; HorizontalAlignment: 0 left, 1 center, 2 right
INSERT INTO ProjectHeaderFooterImages (ProjectHeaderFooterImageID, ProjectID, BinaryImageID, ImagePositionIsHeaderOrFooter, HorizontalAlignment, ImageWidthPrintInMM, ImageHeightPrintInMM, ImagePaddingLeftPrintInMM) VALUES
    (1, 1, 1, 1, 2, 30, 10, 0), (2, 1, 3, 0, 1, 60, 40, 0);

-- The companies and people of the project (project data, functions, groups)
INSERT INTO CompanyProjectData (CompanyProjectDataID, ProjectID, CompanyID, CompanyShort, CompanyLong, CompanyAddress, CompanyPostalCode, CompanyCity, CompanyState, CompanyCountry, CompanyHomepage, CompanyIsDisabled, IsDeleted) VALUES
    (1, 1, 1, 'CEST', 'City Estates Ltd', 'Harbour Street 12', '20457', 'Hamburg', NULL, 'DE', 'www.city-estates.example', 0, 0),
    (2, 1, 2, 'BARC', 'Berger Architects', 'Lindenallee 5', '10115', 'Berlin', NULL, 'DE', 'www.berger-architects.example', 0, 0),
    (3, 1, 3, 'NORD', 'Nord Construction GmbH', 'Industrieweg 40', '22113', 'Hamburg', NULL, 'DE', 'www.nord-construction.example', 0, 0);
INSERT INTO CompanyProjectDataFunctions (CompanyProjectDataFunctionID, CompanyProjectDataID, FunctionID, IsDefault) VALUES (1, 1, 1, 1), (2, 2, 2, 1), (3, 3, 3, 1);
INSERT INTO CompanyProjectDataMailAddresses (CompanyProjectDataMailAddressID, CompanyProjectDataID, IsDefault, Address) VALUES
    (1, 3, 1, 'riverside@nord-construction.example');
INSERT INTO CompanyProjectDataTelephones (CompanyProjectDataTelephoneID, CompanyProjectDataID, IsDefault, Type, Number) VALUES
    (1, 3, 1, 0, '+49 40 9876577');
-- Gender: 0 male, 1 female, 2 neutral, 3 unknown
INSERT INTO EmployeeProjectData (EmployeeProjectDataID, CompanyProjectDataID, EmployeeID, DepartmentID, EmployeeShort, EmployeeLongName, Gender, EmployeeIsDisabled, UseStandardEmployeeFunctions) VALUES
    (1, 1, 1, NULL, 'JM', 'John Miller', 0, 0, 1),
    (2, 2, 2, 1, 'AB', 'Anna Berger', 1, 0, 1),
    (3, 3, 3, 2, 'PN', 'Peter Novak', 0, 0, 0),
    (4, 2, 4, 1, 'LW', 'Lisa Wong', 1, 0, 1),
    (5, 3, 5, 2, 'TH', 'Tom Hardy', 0, 0, 1);
INSERT INTO EmployeeProjectDataFunctions (EmployeeProjectDataFunctionID, EmployeeProjectDataID, FunctionID, IsDefault) VALUES (1, 3, 4, 1), (2, 3, 5, 0);
INSERT INTO EmployeeProjectDataMailAddresses (EmployeeProjectDataMailAddressID, EmployeeProjectDataID, IsDefault, Address) VALUES
    (1, 3, 1, 'riverside.novak@nord-construction.example');
INSERT INTO EmployeeProjectDataTelephones (EmployeeProjectDataTelephoneID, EmployeeProjectDataID, IsDefault, Type, Number) VALUES
    (1, 3, 1, 2, '+49 171 4445500');
INSERT INTO EmployeeProjectDataGroups (EmployeeProjectDataGroupID, GroupName, IsAllEmployeeProjectData, IsAllParticipants) VALUES
    (1, 'Planning team', 0, 0), (2, 'All participants', 0, 1);

-- Templates: layouts come from src/Templates (TemplateXML NULL is filled by the builder)
INSERT INTO TemplateReportCoreData (TemplateReportCoreDataID, TemplateXML, DefaultTemplate, Gartetix7Template) VALUES (1, NULL, 1, 1);
INSERT INTO TemplateHeaderFooter (TemplateHeaderFooterID, TemplateXML, DefaultTemplate, Gartetix7Template) VALUES (1, NULL, 1, 1);
INSERT INTO TemplateChapters (TemplateChapterID, TemplateXML, DefaultTemplate, Gartetix7Template) VALUES (1, NULL, 1, 1);
INSERT INTO TemplateParticipants (TemplateParticipantID, Salutation_Male, Salutation_Female, Salutation_Neutral, Salutation_Unknown, TemplateXML, DefaultTemplate, Gartetix7Template) VALUES
    (1, 'Mr', 'Ms', '', '', NULL, 1, 1);
INSERT INTO TemplateReportItemChains (TemplateReportItemChainID, DefaultFontName, ContentWidth, FirstColumnXLocation, SecondColumnXLocation, TemplateXML, DefaultTemplate, Gartetix7Template) VALUES
    (1, 'Arial', 1760, 0, 250, NULL, 1, 1);
-- Type: 0 current content, 1 former version content
INSERT INTO TemplateReportItems (TemplateReportItemID, TemplateReportItemChainID, Type, TemplateXML, DefaultTemplate, Gartetix7Template) VALUES
    (1, 1, 0, NULL, 1, 1), (2, 1, 1, NULL, 1, 1);
INSERT INTO TemplateInvolved (TemplateInvolvedID, TemplateReportItemChainID, Type, Salutation_Male, Salutation_Female, Salutation_Neutral, Salutation_Unknown, TemplateXML, DefaultTemplate, Gartetix7Template) VALUES
    (1, 1, 0, 'Mr', 'Ms', '', '', NULL, 1, 1), (2, 1, 1, 'Mr', 'Ms', '', '', NULL, 1, 1);

-- The report collection and its print settings (they share the collection's key)
INSERT INTO ReportCollections (ReportCollectionID, FolderID, CollectionShort, CollectionLong, CollectionDocumentPath, GlobalReportTitle, SortingNumber, HeaderRTF, HeaderText, FooterRTF, FooterText) VALUES
    (1, 1, 'JF', 'Jour fixe planning', NULL, 'Minutes of meeting', 1,
     '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs16 Riverside planning meetings\par}', 'Riverside planning meetings',
     '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs14 City Estates Ltd - confidential\par}', 'City Estates Ltd - confidential');
INSERT INTO ReportCollectionHeaderFooterImages (ReportCollectionHeaderFooterImageID, ReportCollectionID, BinaryImageID, ImagePositionIsHeaderOrFooter, HorizontalAlignment, ImageWidthPrintInMM, ImageHeightPrintInMM, ImagePaddingLeftPrintInMM) VALUES
    (1, 1, 2, 1, 0, 40, 12, 0), (2, 1, 1, 2, 0, 20, 8, 0);

INSERT INTO ReportCollectionSettings (
    ReportCollectionSettingID, TemplateReportCoreDataID, TemplateHeaderFooterID, TemplateChapterID, TemplateParticipantsID, TemplateReportItemChainsID,
    Font_NewItemContent_ReportItemFontUsage, Font_TextAndHeader_Alignment, ApplyScheduleColorFor_RelationDate, CrossThroughInvolvedDateTimeBlock, ItemSortingForReport, PrintSettingsForItemContent,
    N_entriesForPrintSettingsForItemContent, PrintAttachments, PrintLanguage, PrintReportItemImageCodes, PageNumberPosition, ResponsibilitySign,
    SalutationForGartetix7Involved, SalutationForGartetix7Participants, NumberOfDigitsForReportCode, SpaceBetweenItemsInMM, SpaceToLineBeneathItemInMM, SpaceToNextItemInMM,
    Prepare_IgnoreDoNotPrintHistory, Prepare_IgnoreDoNotPrintItem, Prepare_PrintOnlyOpenItems, Prepare_SpacingAfterItems, PrintFreeText_ForReport, PrintInternalNote_ForReport,
    DeadLineDate, CreatorName, DateFormatForColumns, AddFilteredByUserAutomaticTextblock, ApplyNewStyleToCompleted, ApplyNewStyleToItemVersion,
    ApplyScheduleColorFor_CurrentItems, ApplyScheduleColorFor_HistoryItems, ApplyScheduleColorFor_Completed, ApplyScheduleColorFor_InProgress, ApplyScheduleColorFor_OneTimeInfo, ApplyScheduleColorFor_Open,
    ApplyScheduleColorFor_PermanentInfo, ApplyScheduleColorFor_PermanentTemplate, ChapterListAtTheBeginning, ItemListAtTheBeginning, DoNotPrintChapterTitle, DoNotPrintItemContent,
    DoNotPrintItemShort, DoNotPrintProjectImage, HighlightNewContentEvenIfItsTheFirstReport, HighlightNewInvolved, HyphenationActive, IfPermanentInfoPrintOnlyLastEntry,
    IncludeAllPreviousItems, ItemsWithContentPrintedBold, KeepPageBreakBeforeCoverToC, NoLineBetweenItems, PageBreakAfterProjectImage, PageBreakAfterTOC,
    Prepare_SpacingEditable, PrintAttributes, PrintAuthorAddressOnCover, PrintChapterWithoutContent, PrintCompanyNameOnEachPage, PrintDateOfReportForEachItem,
    PrintFooterOnlyOnFirstPage, PrintHeaderRepeatedlyOnEachSide, PrintItemFreeText, PrintItemStatusPermanentInfoAsOneTimeInfo, PrintLicenceBelowFooter, PrintItemStatusLabel_Open,
    PrintItemStatusLabel_InProgress, PrintItemStatusLabel_PermanentInfo, PrintItemStatusLabel_OneTimeInfo, PrintItemStatusLabel_Closed, PrintItemStatusLabel_Canceled, PrintItemStatusLabel_Resubmission,
    PrintItemStatusLabel_Deferred, PrintItemStatusLabel_PermanentTemplate, PrintReportStatusLabel_Draft, PrintReportStatusLabel_Concept, PrintReportStatusLabel_Clearance, PrintReportStatusLabel_WorkingBasis,
    PrintReportStatusLabel_Rework, PrintReportStatusLabel_Sent, PrintReportStatusLabel_Revision1, PrintReportStatusLabel_Revision2, PrintReportStatusLabel_ComplementAndAdjustment, PrintReportStatusLabel_Revision,
    PrintReportStatusLabel_DraftGerman, PrintReportStatusLabel_Final, PrintNoLineBetweenFooterAndGartetixLicence, PrintOnlyItemShort, PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees, PrintProjectDescriptionOnCover,
    PrintProjectShortOnCover, PrintRootCreationDateInShort, PrintToCForReportItemDocuments, PrintToCForReportItemImages, PunchHolesOnLeftEdge, Reporting_NewPageForEachCollection,
    Reporting_StartItemsOnCover, ReverseReportItemEntriesSequence, StartNewPageForEachChapter, StartPrintingItemsOnCover, UseOptionalPDFPrinting, Font_ClosedItem_Bold,
    Font_ClosedItem_Italic, Font_ClosedItem_Underline, Font_ClosedItem_Size, Font_ItemHistoryContent_Bold, Font_ItemHistoryContent_Italic, Font_ItemHistoryContent_Underline,
    Font_ItemHistoryContent_Size, Font_ItemReschedule_Bold, Font_ItemReschedule_Italic, Font_ItemReschedule_Underline, Font_ItemReschedule_Size, Font_NewItemContent_Bold,
    Font_NewItemContent_Italic, Font_NewItemContent_Underline, Font_ShortAndCode_Bold, Font_ShortAndCode_Italic, Font_ShortAndCode_Underline, Font_ShortAndCode_Size,
    Font_SubItem_ShortAndCode_Bold, Font_SubItem_ShortAndCode_Italic, Font_SubItem_ShortAndCode_Underline, Font_SubItem_ShortAndCode_Size, Font_ScheduleDue_Bold, Font_ScheduleNotDue_Bold,
    Font_ScheduleOverDue_Bold, Font_TextAndHeader_Size, Font_TextAndHeader_FontName, Font_ToC_Size, Font_ToC_FontName, Font_ParticipantMailing_Size,
    Font_ParticipantMailing_FontName, Font_Cover_FontName, Font_ClosedItem_ForeColorArgb, Font_ItemHistoryContent_ForeColorArgb, Font_ItemReschedule_ForeColorArgb, Font_ItemReschedule_BackColorArgb,
    Font_ShortAndCode_ForeColorArgb, Font_ShortAndCode_BackColorArgb, Font_SubItem_ShortAndCode_ForeColorArgb, Font_SubItem_ShortAndCode_BackColorArgb, Font_ScheduleDue_ForeColorArgb, Font_ScheduleDue_BackColorArgb,
    Font_ScheduleNotDue_ForeColorArgb, Font_ScheduleNotDue_BackColorArgb, Font_ScheduleOverDue_ForeColorArgb, Font_ScheduleOverDue_BackColorArgb, Font_NewItemContent_ForeColorArgb, Font_NewItemContent_BackColorArgb)
VALUES (
    1, 1, 1, 1, 1, 1,
    1, 0, 0, 0, 0, 1,
    3, 1, 3, 0, 1, 1,
    3, 3, 3, 2, 1, 2,
    NULL, NULL, NULL, NULL, NULL, 0,
    NULL, 'Anna Berger', NULL, 0, 0, 1,
    1, 0, 0, 1, 0, 1,
    0, 0, 1, 0, 0, 0,
    0, 0, 0, 1, 0, 0,
    0, 0, 0, 0, 0, 0,
    0, 1, 1, 0, 1, 1,
    0, 1, 0, 0, 0, 1,
    1, 1, 1, 1, 1, 1,
    1, 1, 1, 1, 0, 0,
    0, 0, 0, 0, 0, 0,
    0, 0, 0, 0, 0, 1,
    1, 0, 0, 0, 0, 1,
    0, 0, 0, 1, 0, 0,
    1, 0, 9, 0, 0, 0,
    9, 1, 0, 0, 8, 0,
    0, 0, 1, 0, 0, 10,
    1, 1, 0, 9, 1, 0,
    1, 9, 'Arial', 9, 'Arial', 9,
    'Arial', 'Arial', -8355712, -8355712, -7667712, -64,
    -16777216, -2894893, -16777216, -1, -23296, -1,
    -16751616, -1, -65536, -1, -16776961, -64);

INSERT INTO DocumentTags (DocumentTagID, ReportCollectionID, ReportID, Name, Value) VALUES
    (1, 1, NULL, 'Project', '<<ProjectLong>>'), (2, 1, NULL, 'Meeting', '<<ReportCode>> <<MeetingDate>>'), (3, 1, 2, 'Subject', '<<ReportSubject>>');

-- Chapters (two levels) and item states
INSERT INTO Chapters (ChapterID, ReportCollectionID, ParentChapterID, SortingNumber, ChapterShort, ChapterLong, IsArchived) VALUES
    (1, 1, NULL, 1, '1', 'General', 0), (2, 1, 1, 2, '1.1', 'Schedule', 0), (3, 1, NULL, 3, '2', 'Design', 0);
-- StatusType: 0 open, 1 in progress, 2 permanent, 3 one-time, 4 completed, 5 canceled, 6 resubmission, 7 deferred, 8 permanent template
INSERT INTO ReportItemStatus (ItemStatusID, StatusType, FontName, FontSize, FontBold, FontItalic, FontUnderline, FontForeColorArgb, FontBackColorArgb) VALUES
    (1, 0, 'Arial', 8, 1, 0, 0, -65536, -1), (2, 1, 'Arial', 8, 1, 0, 0, -23296, -1), (3, 2, 'Arial', 8, 0, 0, 0, -16777088, -1),
    (4, 3, 'Arial', 8, 0, 0, 0, -16777088, -1), (5, 4, 'Arial', 8, 0, 1, 0, -16751616, -1), (6, 5, 'Arial', 8, 0, 1, 0, -8355712, -1),
    (7, 6, 'Arial', 8, 0, 0, 0, -16777216, -1), (8, 7, 'Arial', 8, 0, 0, 0, -16777216, -1), (9, 8, 'Arial', 8, 0, 0, 0, -16777216, -1);
-- StatusType: 0 draft, 11 final
INSERT INTO ReportStatus (ReportStatusID, StatusType, FontName, FontSize, FontBold, FontForeColorArgb, FontBackColorArgb) VALUES
    (1, 0, 'Arial', 36, 1, -4144960, NULL), (2, 11, 'Arial', 36, 1, -4144960, NULL);

-- Two reports: 001 (earlier, final) and 002 (current, draft; its predecessor is 001)
INSERT INTO Reports (ReportID, ReportCollectionID, PredecessorID, CompanyID, FollowUpMeetingCompanyID, AuthorID, MeetingLeaderID, ReportStatusModelID, ReportCode, ReportSubject, DocumentNumber, OutgoingMailCode, AuthorSign, MeetingPlace,
    ReportCreationDate, MeetingDate, MeetingDateTimeFrom, MeetingDateTimeTill, FollowUpMeetingReportCode, FollowUpMeetingReportSubject, FollowUpMeetingMeetingPlace, FollowUpMeetingDate, FollowUpMeetingDateHourFrom, FollowUpMeetingDateHourTill,
    FollowUpMeetingAsTextBlock, FollowUpMeetingPrintPositionOrHide, IndividualTextOneRTF, IndividualTextOneText, IndividualTextTwoRTF, IndividualTextTwoText, IndividualTextEndRTF, IndividualTextEndText) VALUES
    (1, 1, NULL, 3, 3, 2, 1, 2, '001', 'Kick-off meeting', '<<ProjectNumber>>-<<ReportCode>>', 'OUT-2024-031', 'ab', 'Site office Riverside',
     '2024-03-05 00:00:00', '2024-03-04 00:00:00', '2024-03-04 09:00:00', '2024-03-04 11:00:00', '002', 'Planning meeting 2', 'Site office Riverside', '2024-03-18 00:00:00', '2024-03-18 09:00:00', '2024-03-18 11:00:00',
     0, 0, NULL, NULL, NULL, NULL, NULL, NULL),
    (2, 1, 1, 3, 2, 2, 1, 1, '002', 'Planning meeting 2', '<<ProjectNumber>>-<<ReportCode>>', 'OUT-2024-044', 'ab', 'Site office Riverside',
     '2024-03-19 00:00:00', '2024-03-18 00:00:00', '2024-03-18 09:00:00', '2024-03-18 11:00:00', '003', 'Planning meeting 3', 'Berger Architects, meeting room 2', '2024-04-01 00:00:00', '2024-04-01 10:00:00', '2024-04-01 12:00:00',
     0, 2, NULL, NULL, NULL, NULL, NULL, NULL);

-- Participants with attendance (report 002: Lisa Wong excused, substituted by Tom Hardy)
INSERT INTO ParticipantMailingItems (ParticipantMailingItemID, ReportID, EmployeeProjectDataID, SubstituteEmployeeProjectDataID, SortingNumber, Present, PartiallyPresent, Excused, ReceivesMail, ParticipantInvitation) VALUES
    (1, 1, 1, NULL, 1, 1, 0, 0, 1, 1), (2, 1, 2, NULL, 2, 1, 0, 0, 1, 1), (3, 1, 3, NULL, 3, 1, 0, 0, 1, 1),
    (4, 2, 1, NULL, 1, 1, 0, 0, 1, 1), (5, 2, 2, NULL, 2, 1, 0, 0, 1, 1), (6, 2, 3, NULL, 3, 0, 1, 0, 1, 1), (7, 2, 4, 5, 4, 0, 0, 1, 0, 1);

-- Text blocks with macros; TextblockPosition: 1 at beginning, 2 before items, 3 at the end, 4 upper (agenda), 5 lower (agenda)
INSERT INTO TextBlockTemplates (TextBlockTemplateID, TextBlockTemplateType, ContentRTF) VALUES
    (1, 0, '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Meeting <<ReportCode>> of project <<ProjectLong>> on <<MeetingDate>>.\par}'),
    (2, 0, '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Objections to these minutes within one week, otherwise they are deemed accepted.\par}'),
    (3, 0, '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Please confirm your attendance by <<AgendaDate>>.\par}'),
    (4, 0, '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Please bring the current plans.\par}');
INSERT INTO ReportTextBlocks (ReportTextBlockID, ReportID, TextBlockTemplateID, ReportTextBlockPosition, SortingNumber) VALUES
    (1, 2, 1, 1, 1), (2, 2, 2, 3, 1), (3, 1, 2, 3, 1);

-- Attributes with options
-- AttributeDataType: 1 text, 10 option list (image collections), 12 multiple values (options of items and tasks)
INSERT INTO Attributes (AttributeID, AttributeShort, AttributeLong, PrintedName, AttributeDataType, PrintAttributeShort, PrintAttributeLong, PrintOptionShort, PrintOptionLong) VALUES
    (1, 'PRI', 'Priority', 'Priority', 12, 0, 1, 0, 1), (2, 'COST', 'Cost estimate', 'Cost estimate', 1, 0, 1, 0, 0), (3, 'LOC', 'Location', 'Location', 1, 0, 1, 0, 0),
    (4, 'COND', 'Condition', 'Condition', 10, 0, 1, 0, 1);
INSERT INTO AttributeOptions (AttributeOptionID, AttributeID, AttributeOptionShort, AttributeOptionLong, IsDeleted) VALUES
    (1, 1, 'H', 'High', 0), (2, 1, 'M', 'Medium', 0), (3, 1, 'L', 'Low', 0), (4, 4, 'G', 'Good', 0), (5, 4, 'D', 'Damaged', 0);

-- Report items: chains 1 (with sub-item chain 3), 2 and 7; versions in report 002 point to their root by RootID
INSERT INTO ReportItems (ReportItemID, ReportID, RootID, ParentReportItemID, ChapterID, ItemStatusID, IsRoot, IsDeleted, ReportCode, ReportItemCode, SortingNumber, ReportItemShort, ReportItemFreeText, ReportItemComment,
    StatusText, StatusCompletedDate, DeferredUntil, Reactivated, IsHistoryCompleted, HistoryCompletedDate, ChangesWereMade, AdditionalChangesWereMade, NotPrintWholeItem, PrintThisItemByHistory,
    HistoricItemIdsToNotBePrintedAsString, HistoricItemIdsToNotPrintImagesAsString, HistoricInvolvedIdsToBeCrossedThroughDateTimeAsString) VALUES
    (1, 1, NULL, NULL, 2, 2, 1, 0, '001', '01', 1, 'Construction schedule', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 The general contractor presents the draft schedule.\par}', NULL,
     NULL, NULL, NULL, 0, 0, NULL, 1, 0, 0, 0, NULL, NULL, NULL),
    (2, 1, NULL, NULL, 3, 1, 1, 0, '001', '02', 2, 'Facade materials', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Samples of the facade panels are requested.\par}', NULL,
     NULL, NULL, NULL, 0, 0, NULL, 1, 0, 0, 0, NULL, NULL, NULL),
    (3, 1, NULL, 1, 2, 1, 1, 0, '001', '03', 3, 'Crane permit', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Apply for the crane permit.\par}', NULL,
     NULL, NULL, NULL, 0, 0, NULL, 1, 0, 0, 0, NULL, NULL, NULL),
    (4, 2, 1, NULL, 2, 2, 0, 0, '001', '01', 1, 'Construction schedule', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Schedule updated: start of works on 2 April.\par}', 'Check the crane slot.',
     NULL, NULL, NULL, 0, 0, NULL, 1, 0, 0, 0, NULL, NULL, NULL),
    (5, 2, 2, NULL, 3, 5, 0, 0, '001', '02', 2, 'Facade materials', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Samples approved by the client.\par}', NULL,
     NULL, '2024-03-18 00:00:00', NULL, 0, 0, NULL, 1, 0, 0, 0, NULL, NULL, NULL),
    (6, 2, 3, 4, 2, 2, 0, 0, '001', '03', 3, 'Crane permit', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Permit application submitted to the city.\par}', NULL,
     NULL, NULL, NULL, 0, 0, NULL, 1, 0, 0, 0, NULL, NULL, NULL),
    (7, 2, NULL, NULL, 3, 1, 1, 0, '002', '01', 4, 'Fire protection concept', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 The architect delivers the fire protection concept.\par}', NULL,
     NULL, NULL, NULL, 0, 0, NULL, 1, 0, 0, 0, NULL, NULL, NULL);
INSERT INTO InvolvedEntities (InvolvedEntityID, ReportItemID, ReportID, EmployeeProjectDataID, EmployeeProjectDataGroupID, InvolvedSortingNumber, EntityIsResponsible, IsPostAppointment, DueDateIsToBe, DueDateActual, StartDateIsToBe, StartDateActual) VALUES
    (1, 1, 1, 3, NULL, 1, 1, 0, '2024-03-15 00:00:00', NULL, NULL, NULL),
    (2, 2, 1, 2, NULL, 1, 1, 0, '2024-03-18 00:00:00', NULL, NULL, NULL),
    (3, 3, 1, 5, NULL, 1, 1, 0, '2024-03-15 00:00:00', NULL, NULL, NULL),
    (4, 4, 2, 3, NULL, 1, 1, 0, '2024-04-02 00:00:00', NULL, '2024-03-20 00:00:00', NULL),
    (5, 4, 2, 2, NULL, 2, 0, 0, '2024-03-28 00:00:00', '2024-03-27 00:00:00', NULL, NULL),
    (6, 5, 2, 1, NULL, 1, 1, 0, '2024-03-15 00:00:00', '2024-03-14 00:00:00', NULL, NULL),
    (7, 6, 2, 5, NULL, 1, 1, 0, '2024-03-29 00:00:00', NULL, NULL, NULL),
    (8, 7, 2, 2, NULL, 1, 1, 0, '2024-04-15 00:00:00', NULL, NULL, NULL),
    (9, 7, 2, NULL, 1, 2, 0, 0, NULL, NULL, NULL, NULL);
INSERT INTO ReportItemAttributeValues (ReportItemAttributeValueID, ReportItemID, AttributeID, AttributeOptionID, Value, IsDeleted) VALUES
    (1, 4, 1, 1, NULL, 0), (2, 4, 2, NULL, '12,500 EUR', 0), (3, 7, 1, 2, NULL, 0), (4, 1, 1, 2, NULL, 0);
INSERT INTO ReportItemImages (ReportItemImageID, ReportItemID, BinaryImageID, Code, SortingNumber, ImageNameCustomized, ImagePositionIsHeaderOrBeforeText, ImageLayoutSetting, ImageStandardWidth, ModifiedImageWidthInMM, ModifiedImageHeightInMM, IsDeleted) VALUES
    (1, 4, 2, 'IMG-1', 1, 'Schedule chart', 0, 0, 0, 40, 30, 0), (2, 7, 3, 'IMG-2', 1, 'Escape routes', 0, 0, 0, 40, 30, 0);
-- AttachmentType: 0 default, 1 other; one document stored in the database, one linked file that does not exist
INSERT INTO BinaryDocuments (BinaryDocumentID, OriginalDocument) VALUES
    (1, X'255044462D312E340A312030206F626A0A3C3C202F54797065202F436174616C6F67202F5061676573203220302052203E3E0A656E646F626A0A322030206F626A0A3C3C202F54797065202F5061676573202F4B696473205B33203020525D202F436F756E742031203E3E0A656E646F626A0A332030206F626A0A3C3C202F54797065202F50616765202F506172656E74203220302052202F4D65646961426F78205B30203020353935203834325D202F5265736F7572636573203C3C202F466F6E74203C3C202F4631203420302052203E3E203E3E202F436F6E74656E7473203520302052203E3E0A656E646F626A0A342030206F626A0A3C3C202F54797065202F466F6E74202F53756274797065202F5479706531202F42617365466F6E74202F48656C766574696361203E3E0A656E646F626A0A352030206F626A0A3C3C202F4C656E677468203535203E3E0A73747265616D0A4254202F46312031382054662037322037323020546420284372616E65207065726D6974206170706C69636174696F6E2920546A2045540A656E6473747265616D0A656E646F626A0A787265660A3020360A303030303030303030302036353533352066200A30303030303030303039203030303030206E200A30303030303030303538203030303030206E200A30303030303030313135203030303030206E200A30303030303030323431203030303030206E200A30303030303030333131203030303030206E200A747261696C65720A3C3C202F53697A652036202F526F6F74203120302052203E3E0A7374617274787265660A3431360A2525454F460A');
INSERT INTO ReportItemDocuments (ReportItemDocumentID, ReportItemID, BinaryDocumentID, AttachmentType, Code, SortingNumber, DocumentNameCustomized, DocumentExtension, DocumentFullPath, StoredInDatabase, IsDeleted) VALUES
    (1, 6, 1, 0, 'DOC-1', 1, 'Permit application', 'pdf', NULL, 1, 0),
    (2, 6, NULL, 0, 'DOC-2', 2, 'Site plan', 'pdf', '/nonexistent/GartetixX/Site plan.pdf', 0, 0);

-- The agenda of report 002 (InvitationType 1), its invited people and text blocks
INSERT INTO Agendas (AgendaID, ReportCollectionID, ReportID, AgendaCompanyID, InvitationType, AgendaHeadline, AgendaDocumentNumber, AgendaMeetingPlace, AgendaDate, AgendaDateTimeFrom, AgendaDateTimeTill, AgendaBeforeContentRTF, AgendaAfterContentRTF) VALUES
    (1, 1, 2, 3, 1, 'Invitation to planning meeting 2', '<<ProjectNumber>>-A-<<ReportCode>>', 'Site office Riverside', '2024-03-18 00:00:00', '2024-03-18 09:00:00', '2024-03-18 11:00:00',
     '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Dear all, we invite you to the next planning meeting.\par}', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Kind regards, Anna Berger\par}');
INSERT INTO AgendaProjectDatas (AgendaProjectDataID, AgendaID, SortingNumber) VALUES (1, 1, 1), (2, 1, 2), (3, 1, 3);
INSERT INTO AgendaTextBlocks (AgendaTextBlockID, AgendaID, TextBlockTemplateID, AgendaTextBlockPosition, SortingNumber) VALUES (1, 1, 3, 4, 1), (2, 1, 4, 5, 1);

-- Tasks of the project with involved people, comments, images and attributes
INSERT INTO TaskItemStatus (TaskItemStatusID, DisplayName) VALUES (1, 'Open'), (2, 'Done');
INSERT INTO TaskItemPriorities (TaskItemPriorityID, DisplayName) VALUES (1, 'High'), (2, 'Normal');
INSERT INTO TaskItemTypes (TaskItemTypeID) VALUES (1);
INSERT INTO TaskItems (TaskItemID, ProjectID, TaskItemStatusID, TaskItemPriorityID, TaskItemTypeID, TaskItemCode, Subject, DescriptionRTF, Location, Mail, Phone, MeetingDateTime) VALUES
    (1, 1, 1, 1, 1, 'T-001', 'Order the site fence', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Fence along the river side, 120 m.\par}', 'Riverside site', 'p.novak@nord-construction.example', '+49 171 4445566', '2024-03-21 14:00:00'),
    (2, 1, 2, 2, 1, 'T-002', 'Survey of the plot', '{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 Survey done by the city surveyor.\par}', 'Riverside site', NULL, NULL, NULL);
INSERT INTO TaskInvolveds (TaskItemInvolvedEntityID, TaskItemID, EmployeeProjectDataID, EmployeeProjectDataGroupID) VALUES (1, 1, 3, NULL), (2, 1, NULL, 1), (3, 2, 5, NULL);
INSERT INTO TaskItemComments (TaskItemCommentID, TaskItemID, Comment, CreatedBy, CreatedOn) VALUES
    (1, 1, 'Offer from the supplier received.', 'Peter Novak', '2024-03-19 10:30:00'), (2, 2, 'Survey report filed.', 'Tom Hardy', '2024-03-12 08:00:00');
INSERT INTO TaskImages (TaskItemImageID, TaskItemID, BinaryImageID, Code, SortingNumber, ImageNameCustomized, ModifiedImageWidthInMM, ModifiedImageHeightInMM, IsDeleted) VALUES
    (1, 1, 3, 'TI-1', 1, 'Fence sketch', 40, 30, 0);
INSERT INTO TaskItemAttributeValues (TaskItemAttributeValueID, TaskItemID, AttributeID, AttributeOptionID, Value, IsDeleted) VALUES (1, 1, 1, 1, NULL, 0);

-- A photo documentation: image collection with images and attribute values
INSERT INTO ImageCollections (ImageCollectionID, CollectionLong, SortingNumber) VALUES (1, 'Site photos March 2024', 1);
INSERT INTO Images (ImageID, ImageCollectionID, BinaryImageID, ImageNumber, RepositoryImagePath, OriginalImagePath, IsDeleted) VALUES
    (1, 1, 1, 1, NULL, 'north-facade.png', 0), (2, 1, 3, 2, NULL, 'excavation.png', 0);
INSERT INTO ImageAttributeValues (ImageAttributeValueID, ImageID, AttributeID, AttributeOptionID, Value, IsDeleted) VALUES
    (1, 1, 3, NULL, 'North facade', 0), (2, 2, 3, NULL, 'Excavation pit', 0), (3, 2, 4, 4, NULL, 0);
