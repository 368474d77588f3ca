-- The version of the schema these scripts install: Library.DBVersion (022) expects it, through [dbo].[db_compare_version].
IF NOT EXISTS (SELECT * FROM [dbo].[db_version] WHERE [major] = 7 AND [minor] = 0 AND [build] = 0 AND [revision] = 58)
    INSERT INTO [dbo].[db_version] ([installed_date], [major], [minor], [build], [revision], [release_notes], [upgrade_date])
    VALUES (GETUTCDATE(), 7, 0, 0, 58, N'LanroNia 7.0.0.58', GETUTCDATE())
GO
