-- HCP_INI_001: INI file entries the applications write with hard-coded paths or the localised folder names ({LIKE_DIRECTORY_LIST}).
SELECT DISTINCT ini.[application_id], ini.[filename], ini.[section], ini.[key], ini.[value]
FROM [dbo].[msi_inifile] ini
WHERE ini.[application_id] IN ({APP_IDS})
  AND ((ini.[value] LIKE '%[A-Za-z]:\%' OR ini.[value] LIKE '%\Program Files\%' OR ini.[value] LIKE '%\WINDOWS\%' OR ini.[value] LIKE '%\WINNT\%' OR ini.[value] LIKE '%\Documents and Settings\%') OR {LIKE_DIRECTORY_LIST})
ORDER BY ini.[application_id]
