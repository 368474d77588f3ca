-- IE_OS_VDEPNX_001: the application's files built on ATL (importing an atl*.dll) that are not marked compatible with
-- data execution prevention (asm_pe_header.dllcharacteristics without 0x100, NX_COMPAT), which Internet Explorer
-- runs with DEP/NX on: the file, its path, version and the ATL library.
SELECT f.application_id, f.long_filename AS filename, f.target_path, f.version, CAST(f.version_number AS nvarchar(20)) AS version_number, MIN(imp.filename) AS atl_filename
FROM [dbo].[msi_file] f
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
INNER JOIN [dbo].[asm_pe_header] pe ON pe.fileinfo_id = fi.fileinfo_id
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.fileinfo_id = fi.fileinfo_id
WHERE f.application_id IN ({APP_IDS})
  AND imp.filename LIKE 'atl%.dll'
  AND (pe.dllcharacteristics & 256) = 0
GROUP BY f.application_id, f.long_filename, f.target_path, f.version, f.version_number
ORDER BY f.application_id;
