-- Keeps the application's complexity as a RAG (green 0, amber 5, red 10) from the files and registry values it installs.
DELETE FROM [dbo].[asm_application_threshold_complexity]
WHERE [application_id] IN (SELECT [application_id] FROM [dbo].[asm_sticky_application] WHERE [sticky_application_id] = {APP_SID})

INSERT INTO [dbo].[asm_application_threshold_complexity] ([application_id], [threshold_id], [complexity_rag])
SELECT      a.[application_id], NULL,
            CASE WHEN c.[items] < 500 THEN 0 WHEN c.[items] < 5000 THEN 5 ELSE 10 END
FROM        [dbo].[asm_sticky_application] AS a
CROSS APPLY (SELECT (SELECT COUNT(*) FROM [dbo].[msi_file] AS f WHERE f.[application_id] = a.[application_id])
                  + (SELECT COUNT(*) FROM [dbo].[msi_registry] AS r WHERE r.[application_id] = a.[application_id]) AS [items]) AS c
WHERE       a.[sticky_application_id] = {APP_SID}
