-- The app database that FileAccessHelper copies from the assets (AlteDorDB.db3 is made from this file:
-- python3 -c "import sqlite3; sqlite3.connect('AlteDorDB.db3').executescript(open('AlteDorDB.sql').read())").
-- The tables of the [Table] classes of 002_AlteDor, as sqlite-net creates them.
CREATE TABLE "Auth" ("AuthID" integer primary key autoincrement not null, "Username" varchar, "Password" varchar );
CREATE TABLE "Bank" ("BankID" integer primary key autoincrement not null, "BankName" varchar, "Image" blob, "Code" integer );
CREATE TABLE "Branch" ("BranchID" integer primary key autoincrement not null, "CityID" integer, "Name" varchar, "Code" integer, "Address" varchar, "PreNumber" integer, "MobileNumber1" varchar, "MobileNumber2" varchar, "PostalCode" varchar, "BranchType" varchar, "Coordinate" varchar, "Distance" float );
CREATE TABLE "Card" ("CardID" integer primary key autoincrement not null, "BankID" integer, "BankName" varchar, "CardName" varchar, "CardNo" varchar, "CVV2" varchar, "ExpireYear" varchar, "ExpireMonth" varchar, "IsOwner" integer );
CREATE TABLE "Charity" ("CharityID" integer primary key autoincrement not null, "CharityName" varchar, "Code" integer, "Lat" float, "Lng" float, "Distance" float, "CityID" integer, "ProvinceID" integer, "AccountNumber" varchar );
CREATE TABLE "City" ("CityID" integer primary key autoincrement not null, "Name" varchar, "ProvinceID" integer );
CREATE TABLE "Credit" ("ID" integer primary key autoincrement not null, "TransactionNumber" varchar, "CardNumber" varchar, "Operator" varchar, "Price" varchar, "VerificationNumber" varchar, "SerialNumber" varchar, "TrackingNumber" varchar, "ReferenceNumber" varchar, "Date" varchar, "Time" varchar, "Status" varchar );
CREATE TABLE "Currency" ("CurrencyID" integer primary key autoincrement not null, "CurrencyName" varchar, "CurrencyValue" float, "Image" blob, "Category" varchar, "ShamsiDate" varchar );
CREATE TABLE "DepositInterestRate" ("Code" integer, "Name" varchar, "Rate" integer );
CREATE TABLE "Invoice" ("InvoiceID" integer primary key autoincrement not null, "TransactionDate" bigint, "TransactionAmount" integer, "RemainnAmount" integer );
CREATE TABLE "Log" ("ID" integer primary key autoincrement not null, "TransactionNumber" varchar, "Source" varchar, "Destination" varchar, "Owner" varchar, "Price" varchar, "TrackingNumber" varchar, "ReferenceNumber" varchar, "Date" varchar, "Time" varchar, "Status" varchar, "Description" varchar, "Type" integer );
CREATE TABLE "OtherCard" ("OtherCardID" integer primary key autoincrement not null, "CardName" varchar, "Code" varchar );
CREATE TABLE "OtherDeposit" ("OtherDepositID" integer primary key autoincrement not null, "DepositNo" varchar, "DepositName" varchar );
CREATE TABLE "Province" ("ProvinceID" integer primary key autoincrement not null, "Name" varchar );
CREATE TABLE "Setting" ("SettingID" integer primary key autoincrement not null, "SettingName" varchar, "Value" varchar );
CREATE TABLE "SimChargeType" ("SimChargeTypeID" integer primary key autoincrement not null, "ServiceID" varchar, "ForeignTitle" varchar, "Title" varchar );
CREATE TABLE "TbVersion" ("TbVersionID" integer primary key autoincrement not null, "Name" varchar, "version" varchar, "IsUpdated" integer, "Code" integer );
CREATE TABLE "Loan" ("LoanNo" varchar primary key not null, "Amount" varchar, "Installment" varchar, "Payment" integer, "Late" integer, "Date" integer);

INSERT INTO Setting (SettingID, SettingName, Value) VALUES (1, 'font', ''), (2, 'connection', 'net');
INSERT INTO Bank (BankID, BankName, Code) VALUES (39, 'نمونه', 627412), (41, 'نامشخص', NULL);
-- Provinces, cities and branches (pgBranch, pgBranchFilter, pgCharitiesFilter); Coordinate is "latitude,longitude".
INSERT INTO Province (ProvinceID, Name) VALUES (4, 'اصفهان'), (8, 'تهران');
INSERT INTO City (CityID, Name, ProvinceID) VALUES (1, 'تهران', 8), (2, 'شمیرانات', 8), (3, 'اصفهان', 4), (4, 'کاشان', 4);
INSERT INTO Branch (CityID, Name, Code, Address, PreNumber, MobileNumber1, PostalCode, BranchType, Coordinate, Distance) VALUES
 (1, 'شعبه مرکزی', 200, 'تهران، خیابان فردوسی، پلاک ۱۰', 21, '02166700000', '1131700000', 'درجه یک', '35.6961,51.4231', 0),
 (1, 'شعبه ونک', 210, 'تهران، میدان ونک، خیابان ملاصدرا', 21, '02188600000', '1991700000', 'درجه دو', '35.7575,51.4098', 0),
 (2, 'شعبه تجریش', 220, 'تجریش، میدان قدس', 21, '02122700000', '1965700000', 'درجه دو', '35.8045,51.4336', 0),
 (3, 'شعبه چهارباغ', 300, 'اصفهان، خیابان چهارباغ عباسی', 31, '03132200000', '8143700000', 'درجه یک', '32.6539,51.6660', 0);
-- Currency rows the rates feed updates, by Category (pgCurrency2).
INSERT INTO Currency (CurrencyName, CurrencyValue, Category, ShamsiDate) VALUES
 ('دلار آمریکا', 1000000, 'دلار آمریکا', '1403/01/01'), ('یورو', 1100000, 'یورو', '1403/01/01'),
 ('پوند انگلیس', 1300000, 'پوند انگلیس', '1403/01/01'), ('درهم امارات', 270000, 'درهم امارات', '1403/01/01');
-- The charge types' and Charities' table versions: not yet fetched, so pgBuyCreditPin and pgCharities load them from the server.
INSERT INTO TbVersion (TbVersionID, Name, version, IsUpdated, Code) VALUES (7, 'SimCardChargeTypes', '1', 0, 7), (8, 'Charities', '1', 0, 8);
