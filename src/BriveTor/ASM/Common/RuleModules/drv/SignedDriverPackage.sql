-- SignedDriverPackage: the .inf files (with their content) of the applications' driver packages that a signed
-- catalog (.cat) of the same application covers.
SELECT mf.[application_id], mf.[long_filename], fd.[binary]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) LIKE '%.inf'
  AND EXISTS (SELECT 1 FROM [dbo].[msi_file] cat
              INNER JOIN [dbo].[asm_fileinfo] cat_fi ON cat_fi.[hash] = cat.[file_hash]
              WHERE cat.[application_id] = mf.[application_id] AND cat.[target_path] = mf.[target_path]
                AND LOWER(cat.[long_filename]) LIKE '%.cat' AND cat_fi.[authenticode_signed] = 1)
ORDER BY mf.[application_id]
