-- CASPLGNOFF_005: Office add-in files (.xla, .xlam, .xll, .wll, .dotm, .ppa, .ppam, .vsto).
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS}) AND (mf.[long_filename] LIKE '%.xla' OR mf.[long_filename] LIKE '%.xlam' OR mf.[long_filename] LIKE '%.xll' OR mf.[long_filename] LIKE '%.wll'
       OR mf.[long_filename] LIKE '%.dotm' OR mf.[long_filename] LIKE '%.ppa' OR mf.[long_filename] LIKE '%.ppam' OR mf.[long_filename] LIKE '%.vsto')
ORDER BY mf.[application_id], mf.[long_filename]
