-- Address lists and photo documentation (ids from 50): a company without a homepage, a company and a person whose default
-- mail address and phone number are not filled in, project functions that differ from the central ones, a second project
-- person with the short name AB, and an image with a room number, a date, a yes/no value, several options and a rich text.

INSERT INTO Functions (FunctionID, FunctionShort, FunctionLong) VALUES (50, 'BS', 'Building services'), (51, 'FP', 'Fire protection');
INSERT INTO Companies (CompanyID, CompanyShort, CompanyLong, CompanyAddress, CompanyPostalCode, CompanyCity, CompanyState, CompanyCountry, CompanyHomepage, CompanyIsDisabled, IsDeleted) VALUES
    (50, 'HANS', 'Hansen Building Services', 'Am Kanal 3', '21073', 'Hamburg', NULL, 'DE', NULL, 0, 0);
INSERT INTO CompanyFunctions (CompanyFunctionID, CompanyID, FunctionID, IsDefault) VALUES (50, 50, 50, 1);
INSERT INTO CompanyMailAddresses (CompanyMailAddressID, CompanyID, IsDefault, Address) VALUES (50, 50, 1, NULL);
INSERT INTO CompanyTelephones (CompanyTelephoneID, CompanyID, IsDefault, Type, Number) VALUES (50, 50, 1, 0, NULL), (51, 50, 0, 1, '+49 40 7770199');
INSERT INTO Employees (EmployeeID, CompanyID, DepartmentID, EmployeeShort, EmployeeLongName, EmployeeIsDisabled) VALUES (50, 50, NULL, 'AB', 'Alex Brandt', 0);
INSERT INTO EmployeeFunctions (EmployeeFunctionID, EmployeeID, FunctionID, IsDefault) VALUES (50, 50, 50, 1);
INSERT INTO EmployeeMailAddresses (EmployeeMailAddressID, EmployeeID, IsDefault, Address) VALUES (50, 50, 1, NULL);
INSERT INTO EmployeeTelephones (EmployeeTelephoneID, EmployeeID, IsDefault, Type, Number) VALUES (50, 50, 1, 0, NULL), (51, 50, 0, 2, '+49 172 7770150');

INSERT INTO CompanyProjectData (CompanyProjectDataID, ProjectID, CompanyID, CompanyShort, CompanyLong, CompanyAddress, CompanyPostalCode, CompanyCity, CompanyState, CompanyCountry, CompanyHomepage, CompanyIsDisabled, IsDeleted) VALUES
    (50, 1, 50, 'HANS', 'Hansen Building Services', 'Am Kanal 3', '21073', 'Hamburg', NULL, 'DE', NULL, 0, 0);
INSERT INTO CompanyProjectDataFunctions (CompanyProjectDataFunctionID, CompanyProjectDataID, FunctionID, IsDefault) VALUES (50, 50, 51, 1), (51, 50, 50, 0);
INSERT INTO EmployeeProjectData (EmployeeProjectDataID, CompanyProjectDataID, EmployeeID, DepartmentID, EmployeeShort, EmployeeLongName, Gender, EmployeeIsDisabled, UseStandardEmployeeFunctions) VALUES
    (50, 50, 50, NULL, 'AB', 'Alex Brandt', 0, 0, 0);
INSERT INTO EmployeeProjectDataFunctions (EmployeeProjectDataFunctionID, EmployeeProjectDataID, FunctionID, IsDefault) VALUES (50, 50, 51, 1);

-- AttributeDataType: 5 yes/no, 6 date, 10 option list, 11 several options, 14 rich text; an option is named by its id in Value
INSERT INTO Attributes (AttributeID, AttributeShort, AttributeLong, PrintedName, AttributeDataType, PrintAttributeShort, PrintAttributeLong, PrintOptionShort, PrintOptionLong) VALUES
    (50, 'ROOM', 'Raumnummer', 'Room', 10, 0, 1, 1, 1), (51, 'TAKEN', 'Taken on', 'Taken on', 6, 0, 1, 0, 0), (52, 'FIXED', 'Defect fixed', 'Defect fixed', 5, 0, 1, 0, 0),
    (53, 'TRADE', 'Trades', 'Trades', 11, 0, 1, 1, 1), (54, 'NOTE', 'Note', 'Note', 14, 0, 1, 0, 0);
INSERT INTO AttributeOptions (AttributeOptionID, AttributeID, AttributeOptionShort, AttributeOptionLong, IsDeleted) VALUES
    (50, 50, '0.01', 'Entrance hall', 0), (51, 53, 'EL', 'Electrical', 0), (52, 53, 'HV', 'Heating', 0);
INSERT INTO Images (ImageID, ImageCollectionID, BinaryImageID, ImageNumber, RepositoryImagePath, OriginalImagePath, IsDeleted) VALUES (50, 1, 2, 3, NULL, 'entrance.png', 0);
INSERT INTO ImageAttributeValues (ImageAttributeValueID, ImageID, AttributeID, AttributeOptionID, Value, IsDeleted) VALUES
    (50, 50, 50, NULL, '50', 0), (51, 50, 51, NULL, '2024-03-14', 0), (52, 50, 52, NULL, 'true', 0), (53, 50, 53, NULL, '51;52', 0),
    (54, 50, 54, NULL, '{\rtf1\ansi Crack in the plaster beside the door\par}', 0);
