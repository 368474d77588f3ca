-- The tables the code uses beside the entity layer's.

-- The synchronisation data (one row) that db_sync (022) reads and writes under the lock DEL.db_sync.
IF OBJECT_ID(N'[dbo].[db_sync]', N'U') IS NULL
CREATE TABLE [dbo].[db_sync]
(
    [sync] VARBINARY(MAX) NULL
)
GO

IF NOT EXISTS (SELECT * FROM [dbo].[db_sync])
    INSERT INTO [dbo].[db_sync] ([sync]) VALUES (NULL)
GO
