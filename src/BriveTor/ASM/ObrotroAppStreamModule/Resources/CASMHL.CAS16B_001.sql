-- CAS16B_001: 16-bit programs (NE files), which application streaming cannot isolate.
SELECT mf.[application_id], mf.[target_path], mf.[long_filename]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS}) AND fi.[ne_file] = 1
ORDER BY mf.[application_id], mf.[long_filename]
