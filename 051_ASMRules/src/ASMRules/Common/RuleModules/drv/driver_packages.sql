-- The driver packages (.inf files, with their text) of the applications that install a kernel, 16 bit or
-- virtual device driver whose Authenticode signature is {SIGNED} (1 signed, 0 unsigned).
SELECT mf.[application_id], mf.[long_filename], COALESCE(fd.[binary], fd.[large_binary])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(mf.[long_filename]) LIKE '%.inf'
AND EXISTS (SELECT 1 FROM [dbo].[msi_file] df
            INNER JOIN [dbo].[asm_fileinfo] daf ON df.[file_hash] = daf.[hash]
            WHERE df.[application_id] = mf.[application_id]
            AND daf.[authenticode_signed] = {SIGNED}
            AND (LOWER(df.[long_filename]) LIKE '%.sys' OR LOWER(df.[long_filename]) LIKE '%.drv'
                 OR LOWER(df.[long_filename]) LIKE '%.386' OR LOWER(df.[long_filename]) LIKE '%.vxd'))
ORDER BY mf.[application_id]
