-- IIS_001: files the applications install under the IIS folders (inetpub, inetsrv): IIS 7 changed the metabase and the
-- folders' handlers.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (mf.[target_path] LIKE '%\inetpub\%' OR mf.[target_path] LIKE '%\inetsrv%')
ORDER BY mf.[application_id]
