-- MDACCOMMON_001: MDAC redistributables and core files the applications install over the system's own MDAC.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) IN ('msado15.dll', 'msadox.dll', 'msadomd.dll', 'msadrh15.dll', 'msadco.dll', 'msadce.dll', 'msdasql.dll', 'oledb32.dll', 'msdadc.dll', 'msdaps.dll', 'msdatt.dll', 'msdaosp.dll', 'msdaprst.dll', 'msdarem.dll', 'msdaora.dll', 'sqloledb.dll', 'odbc32.dll', 'odbccp32.dll', 'mdac_typ.exe'))
ORDER BY mf.[application_id]
