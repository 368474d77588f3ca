-- UAC_013: the applications' executables with their manifests and version information (the rule reports those without a
-- requested execution level).
SELECT DISTINCT mf.[application_id], mf.[file], mf.[component_], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number],
    im.[manifest], vs.[file_description], vs.[internal_name], vs.[product_name], vs.[original_filename],
    em_fi.[fileinfo_id], em_fd.[binary], em_fd.[large_binary]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
LEFT OUTER JOIN [dbo].[asm_fileinfo_manifest] im ON im.[fileinfo_id] = fi.[fileinfo_id] AND im.[is_external] = 0
OUTER APPLY (SELECT TOP 1 v.[file_description], v.[internal_name], v.[product_name], v.[original_filename]
             FROM [dbo].[asm_fileinfo_version_strings] v WHERE v.[fileinfo_id] = fi.[fileinfo_id]) vs
LEFT OUTER JOIN [dbo].[msi_file] em ON em.[application_id] = mf.[application_id] AND em.[target_path] = mf.[target_path]
    AND LOWER(em.[long_filename]) = LOWER(mf.[long_filename]) + '.manifest'
LEFT OUTER JOIN [dbo].[asm_fileinfo] em_fi ON em_fi.[hash] = em.[file_hash]
LEFT OUTER JOIN [dbo].[asm_filedata] em_fd ON em_fd.[fileinfo_id] = em_fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.exe')
ORDER BY mf.[application_id]
