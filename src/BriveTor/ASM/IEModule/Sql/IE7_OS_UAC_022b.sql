-- IE7_OS_UAC_022b: the application's files whose manifest asks for the highest rights the user has
-- (highestAvailable), which user account control prompts administrators for: the file, its path, version and the
-- execution level.
SELECT f.application_id, f.long_filename AS filename, f.target_path, f.version, CAST(f.version_number AS nvarchar(20)) AS version_number, 'highestAvailable' AS admin_function
FROM [dbo].[msi_file] f
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
INNER JOIN [dbo].[asm_fileinfo_manifest] m ON m.fileinfo_id = fi.fileinfo_id
WHERE f.application_id IN ({APP_IDS})
  AND m.manifest LIKE '%highestAvailable%'
ORDER BY f.application_id;
