-- W7_MSAGENT_001: Microsoft Agent files the applications install or characters they ship (.acs): Windows 7 no longer includes
-- Microsoft Agent.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) IN ('agentsvr.exe', 'agentctl.dll', 'agentdpv.dll', 'agentmpx.dll', 'agentanm.dll', 'agentsr.dll')
       OR LOWER(mf.[long_filename]) LIKE '%.acs')
ORDER BY 1
