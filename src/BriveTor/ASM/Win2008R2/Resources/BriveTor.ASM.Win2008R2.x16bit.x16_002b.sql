-- The shortcuts of the applications that start a 16 bit (NE) executable: the shortcut's folder and the program.
SELECT DISTINCT s.[application_id], s.[directory_], mf.[long_filename]
FROM [dbo].[msi_shortcut] s
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = s.[application_id] AND c.[component] = s.[component_]
INNER JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE s.[application_id] IN ({APP_IDS})
AND af.[ne_file] = 1
ORDER BY s.[application_id], mf.[long_filename]
