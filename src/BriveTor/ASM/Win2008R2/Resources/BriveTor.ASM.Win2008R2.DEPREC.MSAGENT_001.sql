-- The Microsoft Agent components and characters the applications install, which Windows Server 2008 R2 does not include.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) IN ('agentctl.dll', 'agentsvr.exe', 'agentdpv.dll', 'agentanm.dll', 'agentmpx.dll', 'agentsr.dll', 'agtctl15.tlb') OR LOWER(mf.[long_filename]) LIKE '%.acs')
ORDER BY mf.[application_id], mf.[long_filename]
