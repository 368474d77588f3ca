-- THEME_001: files that draw with visual styles (uxtheme.dll) or visual styles the applications install (.msstyles, .theme).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.msstyles' OR LOWER(mf.[long_filename]) LIKE '%.theme'
       OR EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo] fi
                  INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
                  WHERE fi.[hash] = mf.[file_hash] AND LOWER(ifn.[filename]) = 'uxtheme.dll'))
ORDER BY mf.[application_id]
