-- The files that import from DLLs a Server Core installation of the image ({OS_ID}) does not have: the DLL and how
-- many of its functions they call.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(iff.[filename]), COUNT(*)
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_server_core_file] scf
                INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = scf.[filename_id]
                WHERE scf.[os_id] = {OS_ID} AND LOWER(sf.[filename]) = LOWER(iff.[filename]))
AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND LOWER(own.[long_filename]) = LOWER(iff.[filename]))
GROUP BY mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(iff.[filename])
ORDER BY mf.[application_id], mf.[long_filename]
