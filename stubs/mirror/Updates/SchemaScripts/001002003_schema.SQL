-- Update mirror stand-in: POS 1.2.3 (CP 2) database schema, in the SQL the SQL Server stand-in runs.
USE NPOS
GO
CREATE TABLE SysInfo (CP varchar(10), Version varchar(20));
GO
CREATE TABLE DocScheme (DocSchemeId int PRIMARY KEY, Name varchar(100), PrefixFormat varchar(50), SuffixFormat varchar(50),
    SeqStartFrom int, SeqSegmentLength int, SeqPaddingChar varchar(1), ResetType char(1), ResetDay int, ResetMonth int,
    IsExtinct smallint, SampleNo varchar(50), MenuName varchar(50), LastModifiedOn timestamp);
GO
CREATE TABLE DocNumberSeries (Id int IDENTITY(1,1) PRIMARY KEY, DocSchemeId int REFERENCES DocScheme, SeriesCode varchar(20), CurrentValue int);
GO
CREATE TABLE POSBill (Id int PRIMARY KEY, BillNo varchar(30), BillDate timestamp, DocSchemeId int REFERENCES DocScheme, GSTDOCSeq int);
CREATE TABLE PTCBill (Id int PRIMARY KEY, BillNo varchar(30), BillDate timestamp, DocSchemeId int REFERENCES DocScheme);
CREATE TABLE POSGVBill (Id int PRIMARY KEY, BillNo varchar(30), BillDate timestamp, DocSchemeId int REFERENCES DocScheme);
CREATE TABLE POSBillCN (Id int PRIMARY KEY, CNNo varchar(30), CNDate timestamp, DocSchemeId int REFERENCES DocScheme);
CREATE TABLE POSBILLDN (Id int PRIMARY KEY, DNNo varchar(30), DNDate timestamp, DocSchemeId int REFERENCES DocScheme);
CREATE TABLE POSDEPREFBILL (Id int PRIMARY KEY, BillNo varchar(30), BillDate timestamp, DocSchemeId int REFERENCES DocScheme);
CREATE TABLE GRCDoc (Id int PRIMARY KEY, DocNo varchar(30), DocDate timestamp, DocSchemeId int REFERENCES DocScheme);
CREATE TABLE GRTDoc (Id int PRIMARY KEY, DocNo varchar(30), DocDate timestamp, DocSchemeId int REFERENCES DocScheme,
    GSTDOCno varchar(30), GSTDOCSeq int);
CREATE TABLE PacketDoc (Id int PRIMARY KEY, PacketNo varchar(30), PacketDate timestamp, DocSchemeId int REFERENCES DocScheme);
CREATE TABLE STFDoc (Id int PRIMARY KEY, DocNo varchar(30), DocDate timestamp, DocSchemeId int REFERENCES DocScheme);
CREATE TABLE POSOrder (Id int PRIMARY KEY, OrderNo varchar(30), OrderDate timestamp, DocSchemeId int REFERENCES DocScheme);
CREATE TABLE DeliverySlip (Id int PRIMARY KEY, SlipNo varchar(30), SlipDate timestamp, DocSchemeId int REFERENCES DocScheme);
GO
CREATE TABLE Stock (Id int IDENTITY(1,1) PRIMARY KEY, StockType varchar(50), Qty numeric(12, 3));
GO
CREATE VIEW V_STOCK_VALIDATION AS SELECT StockType AS SYS_STOCKTYPE, sum(Qty) AS Qty FROM Stock GROUP BY StockType;
GO
CREATE TABLE recoveryInfo (ID int IDENTITY(1,1) PRIMARY KEY, POS_TABLE varchar(50));
GO
CREATE PROCEDURE spForeignKeyConstraints_Enable_Disable(Flag int) LANGUAGE plpgsql AS $$
DECLARE t record;
BEGIN
    FOR t IN SELECT tablename FROM pg_tables WHERE schemaname = 'public' LOOP
        EXECUTE format('ALTER TABLE %I %s TRIGGER ALL', t.tablename, CASE WHEN Flag = 0 THEN 'DISABLE' ELSE 'ENABLE' END);
    END LOOP;
END$$
GO
