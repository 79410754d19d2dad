-- Update mirror stand-in: POS 1.2.3 (CP 2) metadata, in the SQL the SQL Server stand-in runs.
USE NPOS
GO
INSERT SysInfo (CP, Version) VALUES (N'2', N'001002003');
GO
INSERT DocScheme (DocSchemeId, Name, PrefixFormat, SuffixFormat, SeqStartFrom, SeqSegmentLength, SeqPaddingChar, ResetType, ResetDay, ResetMonth, IsExtinct, SampleNo, MenuName, LastModifiedOn)
VALUES (1, N'POS Bill', N'[SDI]B', NULL, 1, 7, N'0', N'S', 1, 4, 0, N'001B0000001', N'POS Bill', GETDATE()),
       (2, N'Credit Note', N'CN', NULL, 1, 5, N'0', N'S', 1, 4, 0, N'CN00001', N'Credit Note', GETDATE()),
       (3, N'Goods Receive', N'GRC', NULL, 1, 5, N'0', N'S', 1, 4, 0, N'GRC00001', N'Goods Receive', GETDATE()),
       (4, N'Goods Return', N'GRT', NULL, 1, 5, N'0', N'S', 1, 4, 0, N'GRT00001', N'Goods Return', GETDATE());
GO
INSERT recoveryInfo (POS_TABLE) VALUES (N'SysInfo'), (N'DocScheme'), (N'DocNumberSeries'), (N'POSBill'), (N'PTCBill'),
    (N'POSGVBill'), (N'POSBillCN'), (N'POSBILLDN'), (N'POSDEPREFBILL'), (N'GRCDoc'), (N'GRTDoc'), (N'PacketDoc'),
    (N'STFDoc'), (N'POSOrder'), (N'DeliverySlip'), (N'Stock'), (N'recoveryInfo');
GO
