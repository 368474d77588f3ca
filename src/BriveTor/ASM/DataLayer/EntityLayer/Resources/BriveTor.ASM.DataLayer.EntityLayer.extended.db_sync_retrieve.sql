-- Takes the database-wide lock DEL.db_sync for the transaction (@locked: when asked, @unlocked: when had), then reads the
-- synchronisation data.
SET @locked = GETUTCDATE()
EXEC sp_getapplock @Resource = N'DEL.db_sync', @LockMode = N'Exclusive', @LockOwner = N'Transaction', @LockTimeout = -1
SET @unlocked = GETUTCDATE()

SELECT TOP 1 [sync] FROM [dbo].[db_sync] WITH (UPDLOCK)
