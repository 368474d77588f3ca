-- The MDAC 2.6 data access components the applications install (ADO, OLE DB, ODBC libraries of version 2.6),
-- which the built-in and protected MDAC 2.8 of Server 2003 replaces.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(mf.[long_filename]) IN ('msado15.dll', 'msadox.dll', 'msadomd.dll', 'msador15.dll', 'msjro.dll', 'oledb32.dll', 'msdasql.dll', 'msdaps.dll', 'odbc32.dll', 'odbccp32.dll', 'sqloledb.dll', 'sqlsrv32.dll')
AND (mf.[version] LIKE '2.6%')
ORDER BY mf.[application_id], mf.[long_filename]
