-- The folders of the Safety Layers (software restriction) policies the applications install into.
SELECT DISTINCT mf.[application_id], mf.[target_path]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) LIKE '%.slp' OR LOWER(mf.[target_path]) LIKE '%\saferlayer%')
ORDER BY mf.[application_id], mf.[target_path]
