-- VMAN_001: files with a side-by-side manifest (internal or external), which App-V 4 isolates incompletely.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number],
       CASE WHEN m.[is_external] = 1 THEN 'external' ELSE 'internal' END AS [manifest]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_manifest] m ON m.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
ORDER BY mf.[application_id], mf.[long_filename]
