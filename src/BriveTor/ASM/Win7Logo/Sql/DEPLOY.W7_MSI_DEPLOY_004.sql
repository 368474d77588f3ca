-- W7_MSI_DEPLOY_004: files the package moves, duplicates or removes (MoveFile, DuplicateFile, RemoveFile), with the table.
SELECT [application_id], 'MoveFile', [sourcename], [destfolder] FROM [dbo].[msi_movefile] WHERE [application_id] IN ({APP_IDS})
UNION
SELECT [application_id], 'DuplicateFile', ISNULL([destname], [file_]), [destfolder] FROM [dbo].[msi_duplicatefile] WHERE [application_id] IN ({APP_IDS})
UNION
SELECT [application_id], 'RemoveFile', [filename], [dirproperty] FROM [dbo].[msi_removefile] WHERE [application_id] IN ({APP_IDS})
ORDER BY 1
