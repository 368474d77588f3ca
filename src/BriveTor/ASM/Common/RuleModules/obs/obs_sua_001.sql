-- obs_sua_001: the applications' programs for the Subsystem for UNIX-based Applications (Interix), which the target OS no
-- longer has: files whose PE header names the POSIX subsystem (7) or that import its psxdll.dll. The target path and file.
SELECT DISTINCT mf.[application_id], mf.[target_path], mf.[long_filename] AS [filename]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS})
  AND (EXISTS (SELECT 1 FROM [dbo].[asm_pe_header] ph WHERE ph.[fileinfo_id] = fi.[fileinfo_id] AND ph.[subsystem] = 7)
       OR EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] imp
                  WHERE imp.[fileinfo_id] = fi.[fileinfo_id] AND imp.[filename] = N'psxdll.dll'))
ORDER BY mf.[application_id], mf.[target_path], [filename]
