-- DEP_009: legacy drivers (.drv, .vxd, .386) the applications install that the image's Windows ({OS_ID}) does not have.
SELECT DISTINCT mf.[application_id], mf.[target_path], mf.[long_filename]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.drv' OR LOWER(mf.[long_filename]) LIKE '%.vxd' OR LOWER(mf.[long_filename]) LIKE '%.386')
  AND NOT EXISTS (SELECT 1 FROM (SELECT LOWER(sd.[path] + '\' + sf.[filename]) AS [os_path], LOWER(sd.[path]) AS [os_dir], LOWER(sf.[filename]) AS [os_name],
        osf.[version] AS [os_version], osf.[version_num] AS [os_version_num], osf.[size] AS [os_size], osf.[is_protected]
    FROM [dbo].[snap_os_directory_filename] osf
    INNER JOIN [dbo].[snap_directory] sd ON sd.[directory_id] = osf.[directory_id]
    INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = osf.[filename_id]
    WHERE osf.[os_id] = {OS_ID}) os WHERE os.[os_name] = LOWER(mf.[long_filename]))
ORDER BY mf.[application_id]
