-- MDAC2_7_001: MDAC 2.7 components the applications install (ADO, OLE DB and ODBC core files of that release).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) IN ('msado15.dll', 'msadox.dll', 'msadomd.dll', 'msadrh15.dll', 'msadco.dll', 'msadce.dll', 'msdasql.dll', 'oledb32.dll', 'msdadc.dll', 'msdaps.dll', 'msdatt.dll', 'msdaosp.dll', 'msdaprst.dll', 'msdarem.dll', 'msdaora.dll', 'sqloledb.dll', 'odbc32.dll', 'odbccp32.dll')
  AND mf.[version] LIKE '2.7%'
ORDER BY mf.[application_id]
