-- UnsignedDriverFile: the driver files the applications install that carry no Authenticode signature, of the kind
-- {DRIVER_TYPE}: 0 kernel-mode drivers (.sys), 1 32-bit drivers (.sys, .drv, .vxd), 2 64-bit drivers (.sys),
-- 3 16-bit drivers (.drv, .vxd in the NE format).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
LEFT OUTER JOIN [dbo].[asm_pe_header] pe ON pe.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND fi.[authenticode_signed] = 0
  AND ((   {DRIVER_TYPE} = 0 AND LOWER(mf.[long_filename]) LIKE '%.sys')
       OR ({DRIVER_TYPE} = 1 AND (LOWER(mf.[long_filename]) LIKE '%.sys' OR LOWER(mf.[long_filename]) LIKE '%.drv' OR LOWER(mf.[long_filename]) LIKE '%.vxd')
                             AND ISNULL(pe.[is64], 0) = 0)
       OR ({DRIVER_TYPE} = 2 AND LOWER(mf.[long_filename]) LIKE '%.sys' AND pe.[is64] = 1)
       OR ({DRIVER_TYPE} = 3 AND (LOWER(mf.[long_filename]) LIKE '%.drv' OR LOWER(mf.[long_filename]) LIKE '%.vxd') AND fi.[ne_file] = 1))
ORDER BY mf.[application_id]
