-- Writes the synchronisation data (its one row).
UPDATE [dbo].[db_sync] SET [sync] = @sync
IF @@ROWCOUNT = 0
    INSERT INTO [dbo].[db_sync] ([sync]) VALUES (@sync)
