-- MAN_001: manifests the applications install that no executable or library of the same name beside them uses.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], mf.[component_]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) LIKE '%.manifest'
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] owner WHERE owner.[application_id] = mf.[application_id] AND owner.[target_path] = mf.[target_path]
                  AND LOWER(owner.[long_filename]) + '.manifest' = LOWER(mf.[long_filename]))
ORDER BY mf.[application_id]
