-- VODBC_002: ODBC data sources that the package installs (ODBCDataSource).
SELECT ds.[application_id], ds.[datasource], ds.[description], ds.[driverdescription]
FROM [dbo].[msi_odbcdatasource] ds
WHERE ds.[application_id] IN ({APP_IDS})
ORDER BY ds.[application_id], ds.[datasource]
