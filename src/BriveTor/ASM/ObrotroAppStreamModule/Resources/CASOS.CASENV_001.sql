-- CASENV_001: environment variables that the package sets (Environment table).
SELECT e.[application_id], e.[name], e.[value], e.[environment]
FROM [dbo].[msi_environment] e
WHERE e.[application_id] IN ({APP_IDS})
ORDER BY e.[application_id], e.[name]
