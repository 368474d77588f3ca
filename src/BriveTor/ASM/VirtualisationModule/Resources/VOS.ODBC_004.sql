-- VODBC_004: ODBC registrations that the package writes to the registry (ODBC.INI, ODBCINST.INI).
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND (r.[key] LIKE '%\ODBC\ODBC.INI%' OR r.[key] LIKE '%\ODBC\ODBCINST.INI%')
ORDER BY r.[application_id], r.[expanded_target_path]
