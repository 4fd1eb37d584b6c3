-- Meeting report print: the DMS index of collection JF also lists the participants with their attendance
INSERT INTO DocumentTags (DocumentTagID, ReportCollectionID, ReportID, Name, Value) VALUES (4, 1, NULL, '<<ParticipantMailingItems>>', '');
-- every entry of the sample counts for the history print (read by the setting "only continuous items if recurring")
UPDATE ReportItems SET PrintThisItemByHistory = 1;
