-- IE7_OS_INET_GOPHER_001: the application's files that import WinINet's Gopher functions ({API_CALLS}), which
-- Internet Explorer 7's WinINet no longer supports: the file, its path, version and the function.
SELECT f.application_id, f.file_id, fi.fileinfo_id, f.long_filename AS filename, f.target_path, f.version,
       CAST(f.version_number AS nvarchar(20)) AS version_number, fn.name AS fn_name
FROM [dbo].[msi_file] f
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.fileinfo_id = fi.fileinfo_id
INNER JOIN [dbo].[asm_function] fn ON fn.function_id = imp.function_id
WHERE f.application_id IN ({APP_IDS})
  AND fn.name IN ({API_CALLS})
ORDER BY f.application_id;
