-- Stand-in for a MYOB AccountRight company file (MYOB is a host program that cannot run here):
-- the SQLite database that stubs/MYOB/setup.sh makes and the stand-in driver (myob_odbc.c)
-- opens. It holds the lists the program reads, with a few entries each, and the IMPORT_* tables
-- it writes to, which keep what is written (nothing turns them into transactions). Names follow
-- the program's SQL; SQLite matches table and column names without regard to case.
-- StandInSettings is what the stand-in of ODBC_VER_DETECT answers for this file.

CREATE TABLE StandInSettings (DriverName TEXT, Country TEXT, CompanyFileVersion TEXT);
INSERT INTO StandInSettings VALUES ('MYOAU1001', 'Australia', '19.0');

CREATE TABLE AccountClassification (AccountClassificationID TEXT PRIMARY KEY, Description TEXT);
INSERT INTO AccountClassification VALUES ('A', 'Asset'), ('L', 'Liability'), ('I', 'Income'), ('EXP', 'Expense');

CREATE TABLE TaxCodes (TaxCodeID INTEGER PRIMARY KEY, TaxCode TEXT, TaxCodeTypeID TEXT,
    TaxPercentageRate REAL, TaxThreshold REAL);
INSERT INTO TaxCodes VALUES (1, 'GST', 'G', 10, 0), (2, 'FRE', 'G', 0, 0), (3, 'N-T', 'N', 0, 0),
    (4, 'LCT', 'L', 25, 60000), (5, 'GCT', 'C', 0, 0);

CREATE TABLE TaxCodeConsolidations (ConsolidatedTaxCodeID INTEGER, ElementTaxCodeID INTEGER);
INSERT INTO TaxCodeConsolidations VALUES (5, 1), (5, 4);

CREATE TABLE Accounts (AccountID INTEGER PRIMARY KEY, AccountNumber TEXT, AccountName TEXT,
    AccountClassificationID TEXT, SubAccountClassificationID TEXT, AccountTypeID TEXT,
    IsInactive TEXT, TaxCodeID INTEGER);
INSERT INTO Accounts VALUES
    (1, '1-1110', 'Cheque Account', 'A', 'B', 'D', 'N', 3),
    (2, '1-1180', 'Credit Card', 'A', 'CC', 'D', 'N', 3),
    (3, '1-1310', 'Inventory', 'A', 'OA', 'D', 'N', 3),
    (4, '4-1000', 'Sales', 'I', 'I', 'D', 'N', 1),
    (5, '5-1000', 'Cost of Sales', 'EXP', 'COS', 'D', 'N', 1),
    (6, '6-1000', 'Freight Paid', 'EXP', 'EXP', 'D', 'N', 1);

CREATE TABLE CustomLists (CustomListID INTEGER PRIMARY KEY, CustomListText TEXT);
INSERT INTO CustomLists VALUES (1, 'Length'), (2, 'Width'), (3, 'Height');

CREATE TABLE Items (ItemID INTEGER PRIMARY KEY, ItemNumber TEXT, ItemName TEXT,
    SupplierItemNumber TEXT, BaseSellingPrice REAL, TaxInclusiveLastPurchasePrice REAL,
    SellUnitMeasure TEXT, SellTaxCodeID INTEGER, BuyTaxCodeID INTEGER,
    CustomList1ID INTEGER, CustomList2ID INTEGER, CustomList3ID INTEGER,
    CustomField1 TEXT, CustomField2 TEXT, CustomField3 TEXT);
INSERT INTO Items VALUES
    (1, 'WIDGET', 'Widget', 'S-WID', 22.00, 12.10, 'Each', 1, 1, 1, 2, 3, '10', '5', '2'),
    (2, 'GADGET', 'Gadget', 'S-GAD', 55.00, 33.00, 'Each', 1, 1, NULL, NULL, NULL, NULL, NULL, NULL),
    (3, 'BOOK', 'Book', 'S-BOO', 30.00, 18.00, 'Each', 2, 2, NULL, NULL, NULL, NULL, NULL, NULL);

CREATE TABLE Cards (CardRecordID INTEGER PRIMARY KEY, CardIdentification TEXT, CardTypeID TEXT,
    Name TEXT, LastName TEXT, FirstName TEXT);
INSERT INTO Cards VALUES
    (1, 'C001', 'C', 'Smith, John', 'Smith', 'John'),
    (2, 'C002', 'C', 'Brown, Mary', 'Brown', 'Mary'),
    (3, 'S001', 'S', 'Parts Supply', 'Parts Supply', NULL),
    (4, 'E001', 'E', 'Jones, Peter', 'Jones', 'Peter');

CREATE TABLE Customers (CustomerID INTEGER PRIMARY KEY, CardRecordID INTEGER,
    CardIdentification TEXT, Name TEXT, LastName TEXT, FirstName TEXT);
INSERT INTO Customers VALUES (1, 1, 'C001', 'Smith, John', 'Smith', 'John'),
    (2, 2, 'C002', 'Brown, Mary', 'Brown', 'Mary');

CREATE TABLE Suppliers (SupplierID INTEGER PRIMARY KEY, CardRecordID INTEGER, Name TEXT);
INSERT INTO Suppliers VALUES (1, 3, 'Parts Supply');

CREATE TABLE Address (CardRecordID INTEGER, Location INTEGER, ContactName TEXT, Phone1 TEXT,
    StreetLine1 TEXT, StreetLine2 TEXT, City TEXT, State TEXT, Postcode TEXT, Country TEXT,
    Email TEXT);
INSERT INTO Address VALUES
    (1, 1, 'John Smith', '02 9000 0001', '1 George St', '', 'Sydney', 'NSW', '2000', 'Australia', 'john@example.com'),
    (3, 1, 'Sam Parts', '03 9000 0003', '9 Dock Rd', '', 'Melbourne', 'VIC', '3000', 'Australia', 'sales@example.com');

CREATE TABLE ShippingMethods (ShippingMethodID INTEGER PRIMARY KEY, ShippingMethod TEXT);
INSERT INTO ShippingMethods VALUES (1, 'Courier'), (2, 'Post');

CREATE TABLE Sales (SaleID INTEGER PRIMARY KEY, InvoiceNumber TEXT, CardRecordID INTEGER,
    InvoiceStatusID TEXT, InvoiceDate TEXT, PromisedDate TEXT, ShipToAddress TEXT,
    ShipToAddressLine1 TEXT, ShipToAddressLine2 TEXT, ShipToAddressLine3 TEXT,
    ShipToAddressLine4 TEXT, CustomerPONumber TEXT, Comment TEXT, ShippingMethodID INTEGER,
    SalespersonID INTEGER);
INSERT INTO Sales VALUES
    (1, '00000101', 1, 'OR', '2024-03-01 00:00:00', '2024-03-08 00:00:00', 'John Smith',
     '1 George St', 'Sydney NSW 2000', '', '', 'PO-77', 'Leave at door', 1, 4),
    (2, '00000102', 2, 'O', '2024-03-05 00:00:00', '2024-03-12 00:00:00', 'Mary Brown',
     '5 Pitt St', 'Sydney NSW 2000', '', '', 'PO-78', '', 2, 4);

CREATE TABLE ItemSaleLines (SaleID INTEGER, LineNumber INTEGER, ItemID INTEGER, Quantity REAL,
    Discount REAL);
INSERT INTO ItemSaleLines VALUES (1, 1, 1, 2, 0), (1, 2, 2, 1, 0), (2, 1, 3, 2, 0);
CREATE VIEW ItemSaleLinesAll AS SELECT * FROM ItemSaleLines;

CREATE TABLE Purchases (PurchaseID INTEGER PRIMARY KEY, PurchaseNumber TEXT,
    CardRecordID INTEGER, PurchaseStatusID TEXT, PurchaseDate TEXT, PromisedDate TEXT);
INSERT INTO Purchases VALUES (1, '00000201', 3, 'OR', '2024-03-02 00:00:00', '2024-03-09 00:00:00');

CREATE TABLE ItemPurchaseLines (PurchaseID INTEGER, ItemID INTEGER, Quantity REAL);
INSERT INTO ItemPurchaseLines VALUES (1, 1, 10), (1, 3, 5);

CREATE TABLE Jobs (JobNumber TEXT, JobName TEXT, IsHeader TEXT);
INSERT INTO Jobs VALUES ('100', 'Fit-out', 'N'), ('1', 'All jobs', 'Y');

CREATE TABLE Import_Customer_Cards (CoLastName TEXT, FirstName TEXT, CardID TEXT,
    Address1AddressLine1 TEXT, Address1AddressLine2 TEXT, Address1AddressLine3 TEXT,
    Address1AddressLine4 TEXT, Address1Phone1 TEXT, Address1Phone2 TEXT, Address1Phone3 TEXT,
    Address1Fax TEXT, Address1Email TEXT);

CREATE TABLE Import_Custom_List (CustomListName TEXT, Type TEXT, Number TEXT);

CREATE TABLE Import_Items (ItemNumber TEXT, ItemName TEXT, AssetAccount TEXT,
    IncomeAccount TEXT, ExpenseAccount TEXT, Sell TEXT, Buy TEXT, TaxCodeWhenSold TEXT,
    SellingPrice TEXT, Description TEXT, CustomList1 TEXT, CustomList2 TEXT, CustomList3 TEXT,
    CustomField1 TEXT, CustomField2 TEXT, CustomField3 TEXT);

CREATE TABLE Import_Item_Sales (CoLastName TEXT, FirstName TEXT, CardID TEXT,
    AddressLine1 TEXT, AddressLine2 TEXT, AddressLine3 TEXT, AddressLine4 TEXT, Inclusive TEXT,
    InvoiceNumber TEXT, SaleDate TEXT, CustomersNumber TEXT, ShipVia TEXT, DeliveryStatus TEXT,
    ItemNumber TEXT, Quantity TEXT, Description TEXT, ExTaxPrice TEXT, IncTaxPrice TEXT,
    Discount TEXT, ExTaxTotal TEXT, IncTaxTotal TEXT, Comment TEXT, Memo TEXT,
    SalespersonLastName TEXT, SalespersonFirstName TEXT, ShippingDate TEXT, TaxCode TEXT,
    NonGSTLCTAmount TEXT, GSTAmount TEXT, LCTAmount TEXT, FreightExTaxAmount TEXT,
    FreightIncTaxAmount TEXT, FreightTaxCode TEXT, FreightNonGSTLCTAmount TEXT,
    FreightGSTAmount TEXT, FreightLCTAmount TEXT, SaleStatus TEXT, CurrencyCode TEXT,
    ExchangeRate TEXT, PaymentIsDue TEXT, DiscountDays TEXT, BalanceDueDays TEXT,
    PercentDiscount TEXT, PercentMonthlyCharge TEXT, AmountPaid TEXT, PaymentMethod TEXT,
    PaymentNotes TEXT, CardNumber TEXT, ExpiryDate TEXT, AuthorisationCode TEXT,
    DrawerBSB TEXT, DrawerAccountNumber TEXT, DrawerAccountName TEXT, DrawerChequeNumber TEXT,
    Category TEXT, Location TEXT, RecordID TEXT);

CREATE TABLE Import_Item_Purchases (PurchaseNumber TEXT, CoLastName TEXT, ShippingDate TEXT,
    ItemNumber TEXT, Quantity TEXT, Received TEXT, Billed TEXT, Comment TEXT,
    IncTaxPrice TEXT, IncTaxTotal TEXT, TaxCode TEXT);

CREATE TABLE Import_Inventory_Adjustments (AdjustmentDate TEXT, Memo TEXT, ItemNumber TEXT,
    Quantity TEXT, Amount TEXT, UnitCost TEXT);

CREATE TABLE Import_Receive_Money (DepositAccount TEXT, TransactionID TEXT, ReceiptDate TEXT,
    CoLastName TEXT, FirstName TEXT, Memo TEXT, Inclusive TEXT, AllocationAccount TEXT,
    ExTaxAmount TEXT, IncTaxAmount TEXT, Job TEXT, TaxCode TEXT, CurrencyCode TEXT,
    ExchangeRate TEXT, PaymentMethod TEXT, DrawerAccountName TEXT, DrawerBSB TEXT,
    DrawerAccountNumber TEXT, DrawerChequeNumber TEXT, CardNumber TEXT, NameOnCard TEXT,
    ExpiryDate TEXT, AuthorisationCode TEXT, PaymentNotes TEXT, AllocationMemo TEXT,
    Category TEXT, CardID TEXT, RecordID TEXT);

CREATE TABLE Import_Spend_Money (ChequeAccount TEXT, ChequeNumber TEXT, PaymentDate TEXT,
    Inclusive TEXT, CoLastName TEXT, FirstName TEXT, PayeeLine1 TEXT, PayeeLine2 TEXT,
    PayeeLine3 TEXT, PayeeLine4 TEXT, Memo TEXT, AllocationAccount TEXT, ExTaxAmount TEXT,
    IncTaxAmount TEXT, Job TEXT, TaxCode TEXT, NonGSTImportAmount TEXT, ImportDutyAmount TEXT,
    AlreadyPrinted TEXT, CurrencyCode TEXT, ExchangeRate TEXT, StatementText TEXT,
    AllocationMemo TEXT, Category TEXT, CardID TEXT, RecordID TEXT, DeliveryStatus TEXT);
