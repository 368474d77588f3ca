-- IE7_OS_UAC_015b: as IE7_OS_UAC_015a, a row per file with the administrator functions it imports ({API_CALLS})
-- listed together; files importing the service and driver functions ({API_CALLS2}) are left out.
SELECT f.application_id, f.long_filename AS filename, f.target_path, f.version, CAST(f.version_number AS nvarchar(20)) AS version_number,
       STUFF((SELECT ', ' + lfn.name
              FROM [dbo].[asm_fileinfo_import_function] limp
              INNER JOIN [dbo].[asm_function] lfn ON lfn.function_id = limp.function_id
              WHERE limp.fileinfo_id = fi.fileinfo_id
                AND lfn.name IN ({API_CALLS})
              FOR XML PATH('')), 1, 2, '') AS admin_functions
FROM [dbo].[msi_file] f
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
WHERE f.application_id IN ({APP_IDS})
  AND EXISTS (SELECT 1
              FROM [dbo].[asm_fileinfo_import_function] aimp
              INNER JOIN [dbo].[asm_function] afn ON afn.function_id = aimp.function_id
              WHERE aimp.fileinfo_id = fi.fileinfo_id
                AND afn.name IN ({API_CALLS}))
  AND NOT EXISTS (SELECT 1
                  FROM [dbo].[asm_fileinfo_import_function] simp
                  INNER JOIN [dbo].[asm_function] sfn ON sfn.function_id = simp.function_id
                  WHERE simp.fileinfo_id = fi.fileinfo_id
                    AND sfn.name IN ({API_CALLS2}))
ORDER BY f.application_id;
