-- The references to Actctrl.dll (IIS activation context control) in the applications' text files and registry:
-- file, where, the line and the kind of reference.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], CAST(fd.[large_text] AS NVARCHAR(4000)), 'File'
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(fd.[large_text]) LIKE '%actctrl.dll%'
UNION ALL
SELECT r.[application_id], r.[name], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]), 'Registry'
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND LOWER(ISNULL(r.[value_resolved], r.[value])) LIKE '%actctrl.dll%'
ORDER BY 1, 2
