-- The Online (Windows) Error Reporting settings the applications write (PCHealth ErrorReporting), replaced by Windows Error Reporting.
SELECT r.[application_id], r.[expanded_target_path], r.[value], r.[value_resolved]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND (LOWER(r.[key]) LIKE '%\pchealth\errorreporting%')
ORDER BY r.[application_id], r.[key], r.[name]
