-- FONT_001: font files the applications install (Font table): Windows XP SP2 blocks untrusted fonts in some contexts.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND EXISTS (SELECT 1 FROM [dbo].[msi_font] ft WHERE ft.[application_id] = mf.[application_id] AND ft.[file_] = mf.[file])
ORDER BY mf.[application_id]
