-- WRPF_001: files the applications install over files that Windows Resource Protection guards on the image ({OS_ID}).
SELECT DISTINCT mf.[application_id], mf.[file], mf.[component_], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], mf.[filesize], os.[os_path]
FROM [dbo].[msi_file] mf
INNER JOIN (SELECT LOWER(sd.[path] + '\' + sf.[filename]) AS [os_path], LOWER(sd.[path]) AS [os_dir], LOWER(sf.[filename]) AS [os_name],
        osf.[version] AS [os_version], osf.[version_num] AS [os_version_num], osf.[size] AS [os_size], osf.[is_protected]
    FROM [dbo].[snap_os_directory_filename] osf
    INNER JOIN [dbo].[snap_directory] sd ON sd.[directory_id] = osf.[directory_id]
    INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = osf.[filename_id]
    WHERE osf.[os_id] = {OS_ID}) os ON os.[os_path] = LOWER(CASE WHEN RIGHT(mf.[target_path], 1) = '\' THEN LEFT(mf.[target_path], LEN(mf.[target_path]) - 1) ELSE mf.[target_path] END) + '\' + LOWER(mf.[long_filename])
WHERE mf.[application_id] IN ({APP_IDS})
  AND os.[is_protected] = 1
ORDER BY mf.[application_id]
