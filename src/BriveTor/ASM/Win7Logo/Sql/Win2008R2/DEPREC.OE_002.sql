-- W7_OE_002: Outlook Express files the applications install or start (msimn.exe and its libraries).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) IN ('msimn.exe', 'msoe.dll', 'msoeacct.dll', 'msoert2.dll', 'inetcomm.dll')
ORDER BY mf.[application_id]
