-- IE7_OS_UAC_015a: the application's files that import functions needing administrator rights ({API_CALLS}), which
-- fail for a standard user under user account control; service and driver files (those importing {API_CALLS2}) run
-- elevated and are left out. A row per file and function.
SELECT f.application_id, f.long_filename AS filename, f.target_path, f.version, CAST(f.version_number AS nvarchar(20)) AS version_number, fn.name AS admin_function
FROM [dbo].[msi_file] f
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.fileinfo_id = fi.fileinfo_id
INNER JOIN [dbo].[asm_function] fn ON fn.function_id = imp.function_id
WHERE f.application_id IN ({APP_IDS})
  AND fn.name IN ({API_CALLS})
  AND NOT EXISTS (SELECT 1
                  FROM [dbo].[asm_fileinfo_import_function] simp
                  INNER JOIN [dbo].[asm_function] sfn ON sfn.function_id = simp.function_id
                  WHERE simp.fileinfo_id = fi.fileinfo_id
                    AND sfn.name IN ({API_CALLS2}))
ORDER BY f.application_id;
